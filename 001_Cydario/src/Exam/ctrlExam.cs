using System.Windows.Forms;

namespace Cydario.Exam
{
    /// <summary>
    /// The Exam screen of a visit, one tab per exam type.
    /// </summary>
    public class ctrlExam : UserControl
    {
        private frmMain frm_Main;
        public TabControl tabcExam;

        public ctrlExam(frmMain main)
        {
            frm_Main = main;
            tabcExam = new TabControl { Name = "tabcExam", Dock = DockStyle.Fill };
            Controls.Add(tabcExam);
        }
    }
}
