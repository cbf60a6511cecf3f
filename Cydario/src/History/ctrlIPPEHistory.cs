namespace Cydario.History
{
    /// <summary>
    /// The Initial Preventive Physical Exam (IPPE) history screen; frmContainer shows it for the services whose HistoryScreenID asks for it.
    /// </summary>
    public class ctrlIPPEHistory : ctrlChecklistHistory
    {
        public ctrlIPPEHistory(frmMain main) : base(main, "Initial Preventive Physical Exam History", "IPPE", 50, 59, "IPPEHistoryControl")
        {
        }
    }
}
