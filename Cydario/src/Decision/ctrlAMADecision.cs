/*
 * Turns the problems, data and risk a user enters into three levels from 1 to 4 and one combined
 * decision level. Every count, box or risk check that changes calls CalculateNow. CalculateNow
 * always updates the level label and recolours the risk items. Only when the visit uses this
 * decision type does it also write the elements, the risk table and the levels into the visit's
 * AMADecision record and set the main form's decision value. A visit change resets every input
 * while isLoading is set, so the resets don't recalculate, and then restores the stored elements
 * and risk. Provided risk elements whose validity period misses the visit date are shown in red.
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
    /// The AMA (2021 guidelines) medical decision making screen: the number and complexity of
    /// problems addressed, the amount and complexity of data (three categories), the risk, and
    /// the decision level that two of the three reach.
    /// </summary>
    public class ctrlAMADecision : UserControl, iDecision, iInteliNoteSettable
    {
        /// <summary>
        /// Source of the current visit, the provided risk elements and the decision type. It also
        /// raises the visit-change and visit-property events this control listens to.
        /// </summary>
        private frmMain frm_Main;
        private TabControl tabcAMA;
        private NumericUpDown nudMinor, nudStableChronic, nudAcuteUncomplicated, nudChronicWorse, nudUndiagnosed, nudSevere;
        private NumericUpDown nudNotes, nudResults, nudOrdered;
        private CheckBox cbxHistorian, cbxInterpretation, cbxDiscussion;
        private ListView lsvRisk;
        private Label lblLevel;
        /// <summary>
        /// Set while inputs are refilled from a visit or the risk list is rebuilt. Because
        /// CalculateNow returns at once while it is set, the many change events from the refill are
        /// ignored and the visit's stored data isn't overwritten with half-loaded values.
        /// </summary>
        private bool isLoading;

        public ctrlAMADecision(frmMain MainForm)
        {
            InitializeComponent();
            frm_Main = MainForm;
            frm_Main.OnVisitChange += HandleVisitChange;
            // Only the visit date affects whether a provided element is valid, so only that
            // property triggers a recolour. It does not trigger a recalculation.
            frm_Main.VisitPropertyChanged += (s, e) => { if (e.PropertyName == "VisitMaster.VisitDate") ShowInvalidElements(); };
            // Stores this instance in MibemexVariables under the "AMADecisionControl" key, where
            // other code can look it up.
            MibemexVariables.SetData("AMADecisionControl", this);
        }

        /// <summary>
        /// True when a chosen element is not valid for the visit, which the save asks about.
        /// </summary>
        public bool HasInvalidElement
        {
            // Only checked items count; an unchecked item outside its period never makes this
            // true.
            get { return lsvRisk.Items.Cast<ListViewItem>().Any(i => i.Checked && !IsValid(i)); }
        }

        /// <summary>A provided risk element is valid on the visit date when the date lies in its period.</summary>
        private bool IsValid(ListViewItem item)
        {
            // Each risk item's Tag must hold this tuple of element and element type; any other tag
            // makes the cast throw InvalidCastException.
            var tag = (Tuple<CombinedRiskElement, RiskElementType>)item.Tag;
            // Elements that are not of the provided type count as valid, and so does everything
            // while there is no visit or no provided-element lookup, so nothing is flagged.
            if (tag.Item2 != RiskElementType.Provided || frm_Main.Visit == null || frm_Main.ProvidedRiskElements == null)
                return true;
            // ElementID is a string parsed as an int, so a non-numeric ID throws FormatException.
            // A provided element missing from the lookup is invalid.
            if (!frm_Main.ProvidedRiskElements.TryGetValue(int.Parse(tag.Item1.ElementID), out var provided))
                return false;
            // Both bounds are inclusive, so a visit on the begin date or on the end date itself is
            // valid.
            return provided.BeginDate <= frm_Main.Visit.VisitDate && provided.EndDate >= frm_Main.Visit.VisitDate;
        }

        /// <summary>
        /// Items are only recoloured, never unchecked; HasInvalidElement is what reports the
        /// checked ones.
        /// </summary>
        private void ShowInvalidElements()
        {
            foreach (ListViewItem item in lsvRisk.Items)
                item.ForeColor = IsValid(item) ? SystemColors.WindowText : Color.Red;
        }

        public void SelectTab(int index)
        {
            tabcAMA.SelectedIndex = index;
        }

        public int ProblemLevel => ProblemLevelOf((int)nudMinor.Value, (int)nudStableChronic.Value, (int)nudAcuteUncomplicated.Value, (int)nudChronicWorse.Value, (int)nudUndiagnosed.Value, (int)nudSevere.Value);

        public int DataLevel => DataLevelOf((int)nudNotes.Value, (int)nudResults.Value, (int)nudOrdered.Value, cbxHistorian.Checked, cbxInterpretation.Checked, cbxDiscussion.Checked);

        /// <summary>
        /// High: a severe exacerbation or a threat to life; moderate: a chronic illness that is
        /// worse, an undiagnosed new problem (or acute with systemic symptoms) or two stable
        /// chronic illnesses; low: two minor problems, a stable chronic or an acute uncomplicated
        /// one; minimal otherwise.
        /// </summary>
        public static int ProblemLevelOf(int minor, int stableChronic, int acuteUncomplicated, int chronicWorse, int undiagnosed, int severe)
        {
            // The tests run from the highest level down and the first match wins. For example, two
            // stable chronic illnesses give 3, one gives 2, and one minor problem alone gives 1.
            if (severe > 0) return 4;
            if (chronicWorse > 0 || undiagnosed > 0 || stableChronic > 1) return 3;
            if (minor > 1 || stableChronic > 0 || acuteUncomplicated > 0) return 2;
            return 1;
        }

        /// <summary>
        /// Extensive: two of the three categories; moderate: one (category 1 is three of notes,
        /// results, tests ordered and an independent historian); limited: two of notes, results
        /// and tests ordered, or an independent historian; minimal otherwise.
        /// </summary>
        public static int DataLevelOf(int notes, int results, int ordered, bool historian, bool interpretation, bool discussion)
        {
            // Each unique note, result or ordered test counts once toward the sources.
            int sources = notes + results + ordered;
            // The historian adds one toward category 1. One note plus one result plus the
            // historian reaches 3 and meets the category; the historian alone gives 1 and does
            // not.
            bool category1 = sources + (historian ? 1 : 0) >= 3;
            int categories = (category1 ? 1 : 0) + (interpretation ? 1 : 0) + (discussion ? 1 : 0);
            if (categories >= 2) return 4;
            if (categories == 1) return 3;
            // Reached only when no category is met. For example, two results and nothing else give
            // sources 2, so the level is limited (2); the historian alone also gives 2.
            if (sources >= 2 || historian) return 2;
            return 1;
        }

        /// <summary>
        /// Both arrays are built anew on each access. The same order is used when CalculateNow
        /// saves the elements and when HandleVisitChange restores them.
        /// </summary>
        private NumericUpDown[] Counts => new[] { nudMinor, nudStableChronic, nudAcuteUncomplicated, nudChronicWorse, nudUndiagnosed, nudSevere, nudNotes, nudResults, nudOrdered };
        private CheckBox[] Checks => new[] { cbxHistorian, cbxInterpretation, cbxDiscussion };

        public bool IsClean()
        {
            // Clean means every count is zero, no data box is checked and the risk list gives
            // level 0.
            return Counts.All(n => n.Value == 0) && Checks.All(c => !c.Checked) && DecisionLevels.RiskLevel(lsvRisk) == 0;
        }

        public void CalculateNow()
        {
            // Skipped during a load, or while there is no visit, so nothing is written until the
            // inputs are settled.
            if (isLoading || frm_Main.Visit == null)
                return;
            // The levels are null when the screen is clean, and ShowLevel receives that null as it
            // is.
            byte[] levels = GetDecisionLevels();
            int level = DecisionLevels.ShowLevel(lblLevel, levels);
            ShowInvalidElements();
            // The label and colours change for any visit. The visit's AMADecision record changes
            // only when the visit uses this decision type, so another screen's stored data is left
            // alone.
            if (!DecisionLevels.IsVisitDecisionType(frm_Main, DecisionType.AMA))
                return;
            clsVisitAMADecisionData ama = frm_Main.Visit.AMADecision;
            ama.Risk = DecisionLevels.RiskTable(lsvRisk);
            ama.Elements = DecisionLevels.Elements(Counts, Checks);
            // The null-conditional index stores null for all three levels when the screen is
            // clean.
            ama.ProblemLevel = levels?[0];
            ama.DataLevel = levels?[1];
            ama.RiskLevel = levels?[2];
            // The main form's decision value is set last, after the visit record has been filled.
            DecisionLevels.SetDecisionValue(frm_Main, level);
        }

        /// <summary>The problem, data and risk levels (1 to 4), or null when nothing is chosen.</summary>
        public byte[] GetDecisionLevels()
        {
            if (IsClean())
                return null;
            // Risk is raised to at least 1, so counts with no risk element chosen still give three
            // levels. For example, two minor problems alone give {2, 1, 1}.
            return new byte[] { (byte)ProblemLevel, (byte)DataLevel, (byte)Math.Max(1, DecisionLevels.RiskLevel(lsvRisk)) };
        }

        public void bringStartingTabToFocus()
        {
            tabcAMA.SelectedIndex = 0;
            tabcAMA.Focus();
        }

        /// <summary>
        /// Only the element ID and the checked value are used; the category and ordinal are ignored
        /// here.
        /// </summary>
        public void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal)
        {
            DecisionLevels.CheckRiskElement(lsvRisk, elementID, value);
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            // Set before the resets so that each ValueChanged and CheckedChanged they raise skips
            // CalculateNow.
            isLoading = true;
            foreach (var nud in Counts)
                nud.Value = 0;
            foreach (var cbx in Checks)
                cbx.Checked = false;
            // When the visit has no AMADecision record, null is passed and the zeroed inputs stay
            // as they are.
            DecisionLevels.SetElements(visit.AMADecision?.Elements, Counts, Checks);
            // The risk list is refilled before the stored risk is checked, so the checks land on
            // the fresh items.
            DecisionLevels.FillRiskList(lsvRisk, frm_Main);
            DecisionLevels.CheckRiskTable(lsvRisk, visit.AMADecision?.Risk);
            isLoading = false;
            // After the load, the items are recoloured and the level is shown without calling
            // CalculateNow, so loading never writes to the visit.
            ShowInvalidElements();
            DecisionLevels.ShowLevel(lblLevel, GetDecisionLevels());
        }

        /// <summary>
        /// Builds the three tabs and their inputs. Change handlers are attached only after all
        /// inputs exist, and every input change leads to CalculateNow. Each time the control is
        /// shown, the risk list is refilled under isLoading and then recoloured.
        /// </summary>
        private void InitializeComponent()
        {
            tabcAMA = new TabControl();
            SuspendLayout();
            tabcAMA.Dock = DockStyle.Fill;
            tabcAMA.Name = "tabcAMA";
            var tpProblems = new TabPage("Problems Addressed");
            var tpData = new TabPage("Data Reviewed and Analyzed");
            var tpRisk = new TabPage("Risk of Patient Management");
            tabcAMA.TabPages.AddRange(new[] { tpProblems, tpData, tpRisk });
            nudMinor = DecisionLevels.AddCount(tpProblems, "Self-limited or minor problems", 0);
            nudStableChronic = DecisionLevels.AddCount(tpProblems, "Stable chronic illnesses", 1);
            nudAcuteUncomplicated = DecisionLevels.AddCount(tpProblems, "Acute uncomplicated illnesses or injuries", 2);
            nudChronicWorse = DecisionLevels.AddCount(tpProblems, "Chronic illnesses with exacerbation, progression or side effects", 3);
            nudUndiagnosed = DecisionLevels.AddCount(tpProblems, "Undiagnosed new problems with uncertain prognosis, or acute with systemic symptoms", 4);
            nudSevere = DecisionLevels.AddCount(tpProblems, "Severe exacerbations, or threats to life or bodily function", 5);
            nudNotes = DecisionLevels.AddCount(tpData, "Prior external notes reviewed (each unique source)", 0);
            nudResults = DecisionLevels.AddCount(tpData, "Results of unique tests reviewed", 1);
            nudOrdered = DecisionLevels.AddCount(tpData, "Unique tests ordered", 2);
            cbxHistorian = DecisionLevels.AddCheck(tpData, "Assessment requiring an independent historian", 3);
            cbxInterpretation = DecisionLevels.AddCheck(tpData, "Independent interpretation of a test performed by another", 4);
            cbxDiscussion = DecisionLevels.AddCheck(tpData, "Discussion of management or test interpretation with an external physician", 5);
            lsvRisk = DecisionLevels.MakeRiskList(tpRisk);
            foreach (var nud in Counts)
                nud.ValueChanged += (s, e) => CalculateNow();
            foreach (var cbx in Checks)
                cbx.CheckedChanged += (s, e) => CalculateNow();
            lsvRisk.ItemChecked += (s, e) => CalculateNow();
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy, Text = "Decision: " };
            Controls.Add(tabcAMA);
            Controls.Add(lblLevel);
            Name = "ctrlAMADecision";
            VisibleChanged += (s, e) => { if (Visible) { isLoading = true; DecisionLevels.FillRiskList(lsvRisk, frm_Main); isLoading = false; ShowInvalidElements(); } };
            ResumeLayout(false);
        }
    }
}
