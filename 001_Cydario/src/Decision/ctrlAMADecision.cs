using System;
using System.Windows.Forms;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The AMA (2021 guidelines) medical decision making screen.
    /// </summary>
    public class ctrlAMADecision : UserControl, iDecision
    {
        private frmMain frm_Main;
        private TabControl tabcAMA;

        public ctrlAMADecision(frmMain MainForm)
        {
            InitializeComponent();
            frm_Main = MainForm;
        }

        /// <summary>
        /// True when a chosen element is not valid for the visit, which the save asks about.
        /// </summary>
        public bool HasInvalidElement
        {
            get { throw new NotImplementedException("Decision screens"); }
        }

        public void SelectTab(int index)
        {
            tabcAMA.SelectedIndex = index;
        }

        public bool IsClean()
        {
            throw new NotImplementedException("Decision screens");
        }

        public void CalculateNow()
        {
            throw new NotImplementedException("Decision screens");
        }

        public byte[] GetDecisionLevels()
        {
            throw new NotImplementedException("Decision screens");
        }

        public void bringStartingTabToFocus()
        {
            throw new NotImplementedException("Decision screens");
        }

        private void InitializeComponent()
        {
            tabcAMA = new TabControl();
            SuspendLayout();
            tabcAMA.Dock = DockStyle.Fill;
            tabcAMA.Name = "tabcAMA";
            Controls.Add(tabcAMA);
            Name = "ctrlAMADecision";
            ResumeLayout(false);
        }
    }
}
