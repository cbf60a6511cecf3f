/*
 * Scores the decision from points. Weighted problem counts give option points and seven weighted
 * data boxes give data points; DecisionLevels.PointsToLevel turns each total into a level. A third
 * level comes from the checked risk items. Any input change runs CalculateNow, which updates the
 * label and, only for visits of this decision type, writes elements, risk and levels to the
 * visit's CMSDecision record and sets the main form's decision value. A visit change reloads the
 * inputs under isLoading and then shows the visit's own final level as the decision value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The Marshfield (CMS) medical decision making screen: points for the number of diagnoses or
    /// management options and for the data reviewed, the risk from the table of risk, and the
    /// decision level that two of the three reach.
    /// </summary>
    public class ctrlMarshfieldDecision : UserControl, iDecision, iInteliNoteSettable
    {
        private frmMain frm_Main;
        public TabControl tabcMarshfield;
        private NumericUpDown nudMinor, nudStable, nudWorse, nudNewNoWorkup, nudNewWorkup;
        private CheckBox[] cbxData;
        /// <summary>
        /// Point weight of each data box, matched by index with cbxData. It must hold as many
        /// entries as there are data texts (seven), or DataPointsTotal throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly int[] DataPoints = { 1, 1, 1, 1, 1, 2, 2 };
        private ListView lsvRisk;
        private Label lblLevel;
        private bool isLoading;

        public ctrlMarshfieldDecision(frmMain MainForm)
        {
            InitializeComponent();
            frm_Main = MainForm;
            frm_Main.OnVisitChange += HandleVisitChange;
            MibemexVariables.SetData("DecisionControl", this);
        }

        /// <summary>
        /// Minor problems are capped at 2 points and new problems without workup at 3 points. For
        /// example: 3 minor (2) + 1 stable (1) + 2 worse (4) + 2 new without workup (3) + 1 new
        /// with workup (4) gives 14 points.
        /// </summary>
        public int OptionPoints =>
            Math.Min(2, (int)nudMinor.Value) + (int)nudStable.Value + 2 * (int)nudWorse.Value
            + 3 * Math.Min(1, (int)nudNewNoWorkup.Value) + 4 * (int)nudNewWorkup.Value;

        private NumericUpDown[] Counts => new[] { nudMinor, nudStable, nudWorse, nudNewNoWorkup, nudNewWorkup };

        /// <summary>
        /// Sums the weights of the checked boxes; for example, the first and last boxes checked
        /// give 1 + 2 = 3.
        /// </summary>
        public int DataPointsTotal => cbxData.Select((c, i) => c.Checked ? DataPoints[i] : 0).Sum();

        public bool IsClean()
        {
            return OptionPoints == 0 && DataPointsTotal == 0 && DecisionLevels.RiskLevel(lsvRisk) == 0;
        }

        public void CalculateNow()
        {
            if (isLoading || frm_Main.Visit == null)
                return;
            byte[] levels = GetDecisionLevels();
            int level = DecisionLevels.ShowLevel(lblLevel, levels);
            // The visit's CMSDecision record changes only when the visit uses this decision type.
            if (!DecisionLevels.IsVisitDecisionType(frm_Main, DecisionType.Marshfield))
                return;
            clsVisitCMSDecisionData cms = frm_Main.Visit.CMSDecision;
            cms.Risk = DecisionLevels.RiskTable(lsvRisk);
            cms.Elements = DecisionLevels.Elements(Counts, cbxData);
            cms.OptionLevel = levels?[0];
            cms.DataLevel = levels?[1];
            cms.RiskLevel = levels?[2];
            DecisionLevels.SetDecisionValue(frm_Main, level);
        }

        /// <summary>The option, data and risk levels (1 to 4), or null when nothing is chosen.</summary>
        public byte[] GetDecisionLevels()
        {
            if (IsClean())
                return null;
            // Risk is raised to at least 1, so a screen with points but no risk item still yields
            // three levels.
            return new byte[] { (byte)DecisionLevels.PointsToLevel(OptionPoints), (byte)DecisionLevels.PointsToLevel(DataPointsTotal), (byte)Math.Max(1, DecisionLevels.RiskLevel(lsvRisk)) };
        }

        public void bringStartingTabToFocus()
        {
            tabcMarshfield.SelectedIndex = 0;
            tabcMarshfield.Focus();
        }

        public void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal)
        {
            DecisionLevels.CheckRiskElement(lsvRisk, elementID, value);
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            isLoading = true;
            foreach (var nud in Counts)
                nud.Value = 0;
            foreach (var cbx in cbxData)
                cbx.Checked = false;
            DecisionLevels.SetElements(visit.CMSDecision?.Elements, Counts, cbxData);
            DecisionLevels.FillRiskList(lsvRisk, frm_Main);
            DecisionLevels.CheckRiskTable(lsvRisk, visit.CMSDecision?.Risk);
            isLoading = false;
            DecisionLevels.ShowLevel(lblLevel, GetDecisionLevels());
            // Uses the visit's final decision level, or index 0 when there is no final record or
            // no level.
            frm_Main.DecisionValue = DecisionLevels.Names[visit.Final?.DecisionLevel ?? 0];   // the visit's level, as the other screens show theirs
        }

        private void Input_Changed(object sender, EventArgs e)
        {
            CalculateNow();
        }

        /// <summary>
        /// Refills the risk list under isLoading each time the control is shown, so the refill
        /// doesn't recalculate.
        /// </summary>
        private void ctrlMarshfieldDecision_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                isLoading = true;
                DecisionLevels.FillRiskList(lsvRisk, frm_Main);
                isLoading = false;
            }
        }

        /// <summary>
        /// The position of each data text is its index into DataPoints, so the texts and the
        /// weights must stay in the same order.
        /// </summary>
        private void InitializeComponent()
        {
            tabcMarshfield = new TabControl();
            SuspendLayout();
            tabcMarshfield.Dock = DockStyle.Fill;
            tabcMarshfield.Name = "tabcMarshfield";
            var tpProblems = new TabPage("Diagnoses / Management Options");
            var tpData = new TabPage("Data Reviewed");
            var tpRisk = new TabPage("Risk");
            tabcMarshfield.TabPages.AddRange(new[] { tpProblems, tpData, tpRisk });
            nudMinor = DecisionLevels.AddCount(tpProblems, "Self-limited or minor problems (1 point each, at most 2)", 0);
            nudStable = DecisionLevels.AddCount(tpProblems, "Established problems, stable or improving (1 point each)", 1);
            nudWorse = DecisionLevels.AddCount(tpProblems, "Established problems, worsening (2 points each)", 2);
            nudNewNoWorkup = DecisionLevels.AddCount(tpProblems, "New problems, no additional workup planned (3 points, at most 1)", 3);
            nudNewWorkup = DecisionLevels.AddCount(tpProblems, "New problems, additional workup planned (4 points each)", 4);
            string[] data =
            {
                "Review or order of clinical lab tests (1)", "Review or order of radiology tests (1)", "Review or order of medicine section tests (1)",
                "Discussion of test results with the performing physician (1)", "Decision to obtain old records or history from others (1)",
                "Review and summary of old records or history from others (2)", "Independent visualization of an image, tracing or specimen (2)"
            };
            cbxData = data.Select((t, i) => DecisionLevels.AddCheck(tpData, t, i)).ToArray();
            lsvRisk = DecisionLevels.MakeRiskList(tpRisk);
            foreach (var nud in Counts)
                nud.ValueChanged += Input_Changed;
            foreach (var cbx in cbxData)
                cbx.CheckedChanged += Input_Changed;
            lsvRisk.ItemChecked += (s, e) => CalculateNow();
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy, Text = "Decision: " };
            Controls.Add(tabcMarshfield);
            Controls.Add(lblLevel);
            Name = "ctrlMarshfieldDecision";
            VisibleChanged += ctrlMarshfieldDecision_VisibleChanged;
            ResumeLayout(false);
        }
    }
}
