using System.Windows.Forms;

namespace Cydario.History
{
    /// <summary>
    /// The Initial Preventive Physical Exam (IPPE) history screen; frmContainer shows it for the services whose HistoryScreenID asks for it.
    /// </summary>
    public class ctrlIPPEHistory : UserControl
    {
        private frmMain frm_Main;

        public ctrlIPPEHistory(frmMain main)
        {
            frm_Main = main;
        }
    }
}
