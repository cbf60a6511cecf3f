using System.Windows.Forms;

namespace Cydario.History
{
    /// <summary>
    /// The Annual Wellness Visit (AWV) history screen; frmContainer shows it for the services whose HistoryScreenID asks for it.
    /// </summary>
    public class ctrlAWVHistory : UserControl
    {
        private frmMain frm_Main;

        public ctrlAWVHistory(frmMain main)
        {
            frm_Main = main;
        }
    }
}
