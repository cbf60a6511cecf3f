using System;
using System.Linq;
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

        /// <summary>True while the visit has no decision entered (no level, no risk).</summary>
        public bool IsClean()
        {
            var d = frm_Main.Visit.AMADecision;
            return d.ProblemLevel == null && d.DataLevel == null && d.RiskLevel == null && (d.Risk == null || d.Risk.Length == 0);
        }

        /// <summary>
        /// Sets the visit's decision level: the level that two of the three parts meet or exceed
        /// (none while no part is set).
        /// </summary>
        public void CalculateNow()
        {
            byte[] levels = GetDecisionLevels();
            frm_Main.Visit.Final.DecisionLevel = levels == null ? (int?)null : levels.OrderByDescending(l => l).ElementAt(1);
        }

        /// <summary>The visit's decision levels (ProblemLevel, DataLevel, RiskLevel), or null while none is set.</summary>
        public byte[] GetDecisionLevels()
        {
            var d = frm_Main.Visit.AMADecision;
            int?[] levels = { d.ProblemLevel, d.DataLevel, d.RiskLevel };
            return levels.All(l => l == null) ? null : levels.Select(l => (byte)(l ?? 0)).ToArray();
        }

        public void bringStartingTabToFocus()
        {
            if (tabcAMA.TabCount > 0)
            {
                tabcAMA.SelectedIndex = 0;
            }
            tabcAMA.Focus();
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
