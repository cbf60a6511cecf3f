namespace Cydario.History
{
    /// <summary>
    /// The Annual Wellness Visit (AWV) history screen; frmContainer shows it for the services whose HistoryScreenID asks for it.
    /// </summary>
    public class ctrlAWVHistory : ctrlChecklistHistory
    {
        public ctrlAWVHistory(frmMain main) : base(main, "Annual Wellness Visit History", "AWV", 60, 69, "AWVHistoryControl")
        {
        }
    }
}
