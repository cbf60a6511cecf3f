using System;
using System.Linq;
using System.Windows.Forms;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The Marshfield (CMS) medical decision making screen.
    /// </summary>
    public class ctrlMarshfieldDecision : UserControl, iDecision
    {
        private frmMain frm_Main;
        public TabControl tabcMarshfield;

        public ctrlMarshfieldDecision(frmMain MainForm)
        {
            InitializeComponent();
            frm_Main = MainForm;
        }

        /// <summary>True while the visit has no decision entered (no level, no risk).</summary>
        public bool IsClean()
        {
            var d = frm_Main.Visit.CMSDecision;
            return d.OptionLevel == null && d.DataLevel == null && d.RiskLevel == null && (d.Risk == null || d.Risk.Length == 0);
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

        /// <summary>The visit's decision levels (OptionLevel, DataLevel, RiskLevel), or null while none is set.</summary>
        public byte[] GetDecisionLevels()
        {
            var d = frm_Main.Visit.CMSDecision;
            int?[] levels = { d.OptionLevel, d.DataLevel, d.RiskLevel };
            return levels.All(l => l == null) ? null : levels.Select(l => (byte)(l ?? 0)).ToArray();
        }

        public void bringStartingTabToFocus()
        {
            if (tabcMarshfield.TabCount > 0)
            {
                tabcMarshfield.SelectedIndex = 0;
            }
            tabcMarshfield.Focus();
        }

        private void InitializeComponent()
        {
            tabcMarshfield = new TabControl();
            SuspendLayout();
            tabcMarshfield.Dock = DockStyle.Fill;
            tabcMarshfield.Name = "tabcMarshfield";
            Controls.Add(tabcMarshfield);
            Name = "ctrlMarshfieldDecision";
            ResumeLayout(false);
        }
    }
}
