/*
 * Collects problems in a grid, each with counts of plausible diagnoses and new or current drugs.
 * The counts are summed into option points, and checked data boxes are summed with their weights.
 * DecisionLevels turns both totals into levels, and the checked risk items give the third.
 * CalculateNow shows the combined level. For visits of this decision type it stores only the risk
 * table in TrailblazerDecision and sets the main form's decision value. A visit change clears the
 * grid and data boxes and restores only the stored risk.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The TrailBlazer medical decision making screen: a row per problem with its plausible
    /// diagnoses and new or current drugs (a point each), the data reviewed, the risk, and the
    /// decision level that two of the three reach.
    /// </summary>
    public class ctrlTrailblazerDecision : UserControl, iDecision
    {
        private frmMain frm_Main;
        private TabControl tabcTrailblazer;
        private DataGridView dgvProblems;
        private CheckBox[] cbxData;
        /// <summary>
        /// Weight of each data box, matched by index with cbxData; its length must equal the number
        /// of data texts.
        /// </summary>
        private static readonly int[] DataPoints = { 1, 1, 1, 1, 1, 2, 2 };
        private ListView lsvRisk;
        private Label lblLevel;
        private bool isLoading;

        public ctrlTrailblazerDecision(frmMain MainForm)
        {
            frm_Main = MainForm;
            InitializeComponent();
            frm_Main.OnVisitChange += HandleVisitChange;
        }

        /// <summary>The problems entered (rows with a problem or a count).</summary>
        public List<Problems> ProblemList
        {
            get
            {
                // Leaves out the grid's new-row placeholder. Rows with no problem text and no
                // positive counts are dropped by the last filter.
                return dgvProblems.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => new Problems
                {
                    Problem = Convert.ToString(r.Cells[0].Value) ?? "",
                    PlausibleDiagnoses = ToCount(r.Cells[1].Value),
                    NewOrCurrentDrugs = ToCount(r.Cells[2].Value)
                }).Where(p => p.Problem != "" || p.PlausibleDiagnoses > 0 || p.NewOrCurrentDrugs > 0).ToList();
            }
        }

        private static int ToCount(object value)
        {
            // Empty, non-numeric, zero or negative cells count 0. For example, "3" gives 3, while
            // "-2" and "abc" give 0.
            return int.TryParse(Convert.ToString(value), out int n) && n > 0 ? n : 0;
        }

        /// <summary>
        /// For example, rows with counts (2, 1) and (1, 0) give 4 points.
        /// </summary>
        public int OptionPoints => ProblemList.Sum(p => p.PlausibleDiagnoses + p.NewOrCurrentDrugs);

        public int DataPointsTotal => cbxData.Select((c, i) => c.Checked ? DataPoints[i] : 0).Sum();

        public bool IsClean()
        {
            // A row with only a problem name is enough to make the screen not clean.
            return ProblemList.Count == 0 && DataPointsTotal == 0 && DecisionLevels.RiskLevel(lsvRisk) == 0;
        }

        public void CalculateNow()
        {
            if (isLoading || frm_Main.Visit == null)
                return;
            byte[] levels = GetDecisionLevels();
            // Combines the three levels with TwoOfThree here; a clean screen shows level 0.
            int level = levels == null ? 0 : DecisionLevels.TwoOfThree(levels[0], levels[1], levels[2]);
            lblLevel.Text = "Decision: " + DecisionLevels.Names[level];
            if (!DecisionLevels.IsVisitDecisionType(frm_Main, DecisionType.TrailBlazer))
                return;
            // Only the risk table is stored in the visit's record.
            frm_Main.Visit.TrailblazerDecision.DecisionRisk = DecisionLevels.RiskTable(lsvRisk);
            DecisionLevels.SetDecisionValue(frm_Main, level);
        }

        public byte[] GetDecisionLevels()
        {
            if (IsClean())
                return null;
            return new byte[] { (byte)DecisionLevels.PointsToLevel(OptionPoints), (byte)DecisionLevels.PointsToLevel(DataPointsTotal), (byte)Math.Max(1, DecisionLevels.RiskLevel(lsvRisk)) };
        }

        public void bringStartingTabToFocus()
        {
            tabcTrailblazer.SelectedIndex = 0;
            tabcTrailblazer.Focus();
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            isLoading = true;
            // Clearing the rows raises RowsRemoved; isLoading keeps that from recalculating.
            dgvProblems.Rows.Clear();
            foreach (var cbx in cbxData)
                cbx.Checked = false;
            DecisionLevels.FillRiskList(lsvRisk, frm_Main);
            DecisionLevels.CheckRiskTable(lsvRisk, visit.TrailblazerDecision?.DecisionRisk);
            isLoading = false;
        }

        /// <summary>
        /// The grid recalculates when a cell value is committed and when rows are removed. The data
        /// texts' order fixes the index into DataPoints.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            tabcTrailblazer = new TabControl { Dock = DockStyle.Fill, Name = "tabcTrailblazer" };
            var tpProblems = new TabPage("Problems");
            var tpData = new TabPage("Data Reviewed");
            var tpRisk = new TabPage("Risk");
            tabcTrailblazer.TabPages.AddRange(new[] { tpProblems, tpData, tpRisk });
            dgvProblems = new DataGridView { Location = new Point(10, 10), Size = new Size(620, 300), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right };
            dgvProblems.Columns.Add("Problem", "Problem");
            dgvProblems.Columns.Add("PlausibleDiagnoses", "Plausible diagnoses");
            dgvProblems.Columns.Add("NewOrCurrentDrugs", "New or current drugs");
            dgvProblems.Columns[0].Width = 300;
            dgvProblems.Columns[1].Width = 130;
            dgvProblems.Columns[2].Width = 130;
            dgvProblems.CellValueChanged += (s, e) => CalculateNow();
            dgvProblems.RowsRemoved += (s, e) => CalculateNow();
            tpProblems.Controls.Add(dgvProblems);
            string[] data =
            {
                "Review or order of clinical lab tests (1)", "Review or order of radiology tests (1)", "Review or order of medicine section tests (1)",
                "Discussion of test results with the performing physician (1)", "Decision to obtain old records or history from others (1)",
                "Review and summary of old records or history from others (2)", "Independent visualization of an image, tracing or specimen (2)"
            };
            cbxData = data.Select((t, i) => DecisionLevels.AddCheck(tpData, t, i)).ToArray();
            foreach (var cbx in cbxData)
                cbx.CheckedChanged += (s, e) => CalculateNow();
            lsvRisk = DecisionLevels.MakeRiskList(tpRisk);
            lsvRisk.ItemChecked += (s, e) => CalculateNow();
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy, Text = "Decision: " };
            Controls.Add(tabcTrailblazer);
            Controls.Add(lblLevel);
            Name = "ctrlTrailblazerDecision";
            VisibleChanged += (s, e) => { if (Visible) { isLoading = true; DecisionLevels.FillRiskList(lsvRisk, frm_Main); isLoading = false; } };
            ResumeLayout(false);
        }
    }
}
