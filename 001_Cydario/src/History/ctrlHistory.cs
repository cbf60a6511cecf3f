using System.Windows.Forms;

namespace Cydario.History
{
    /// <summary>
    /// The standard History screen of a visit.
    /// </summary>
    public class ctrlHistory : UserControl
    {
        private frmMain frm_Main;
        public CheckBox cbxChiefComplaintDocumented;

        public ctrlHistory(frmMain main)
        {
            frm_Main = main;
            cbxChiefComplaintDocumented = new CheckBox { Name = "cbxChiefComplaintDocumented", Text = "Chief Complaint Documented", AutoSize = true };
            Controls.Add(cbxChiefComplaintDocumented);
        }
    }
}
