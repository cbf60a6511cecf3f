/*
 * Shows a visit's history elements in three columns of controls and grades the history level from
 * what is filled in. Each control is bound, through a HistoryTag, to the visit's history row for
 * its element. The constructor builds the columns from the provided element list by ID range and
 * then loads the current visit. After that, every edit writes into the tag's row and reruns
 * Calculate, which stores the level on the visit and on the main form. On a visit change,
 * HandleVisitChange rebinds every tag to the new visit's rows, while isLoading keeps the control
 * events from writing back or regrading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.HistoryElements;
using Mibemex.UIControls;

namespace Cydario.History
{
    /// <summary>
    /// The standard History screen of a visit: the chief complaint, the HPI elements, the review
    /// of systems and the past, family and social history, and the history level (1995/1997
    /// documentation guidelines) they reach.
    /// </summary>
    public class ctrlHistory : UserControl, iInteliNoteSettable
    {
        /// <summary>History levels 0 (none) to 4.</summary>
        public static readonly string[] Names = { "", "Problem Focused", "Expanded Problem Focused", "Detailed", "Comprehensive" };

        /// <summary>
        /// Supplies the current visit, the visit change event and HistoryValue; Calculate writes
        /// its results back through it.
        /// </summary>
        private frmMain frm_Main;
        public CheckBox cbxChiefComplaintDocumented;
        /// <summary>
        /// One tag per element control, in the order they were added. Calculate counts only from
        /// these, and HandleVisitChange rebinds only these.
        /// </summary>
        private readonly List<HistoryTag> Tags = new List<HistoryTag>();
        private Label lblLevel;
        /// <summary>
        /// True only inside HandleVisitChange, so the control handlers and Calculate ignore the
        /// changes made while a visit's values are loaded.
        /// </summary>
        private bool isLoading;

        public ctrlHistory(frmMain main)
        {
            frm_Main = main;
            cbxChiefComplaintDocumented = new CheckBox { Name = "cbxChiefComplaintDocumented", Text = "Chief Complaint Documented", Location = new Point(10, 8), Size = new Size(250, 22) };
            // The chief complaint has no history row of its own; ticking it only regrades, and
            // Calculate stores it on the visit.
            cbxChiefComplaintDocumented.CheckedChanged += (s, e) => Calculate();
            Controls.Add(cbxChiefComplaintDocumented);
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy };
            Controls.Add(lblLevel);
            AutoScroll = true;

            // Element IDs choose the column: below 20 HPI, 20 to 39 ROS, 40 to 49 PFSH. An ID of
            // 50 or more lands in no column and never counts. The x offsets passed here also set
            // the tag types in AddGroup.
            var elements = new HistoryElements().GetHistoryElements();
            AddGroup("History of Present Illness", elements.Where(o => o.HistoryElementID < 20), 10, true);
            AddGroup("Review of Systems", elements.Where(o => o.HistoryElementID >= 20 && o.HistoryElementID < 40), 320, false);
            AddGroup("Past, Family, Social History", elements.Where(o => o.HistoryElementID >= 40 && o.HistoryElementID < 50), 600, false);

            // The groups must exist before the first load, since HandleVisitChange rebinds only
            // tags already in Tags.
            frm_Main.OnVisitChange += HandleVisitChange;
            if (frm_Main.Visit != null)
                HandleVisitChange(frm_Main.Visit);   // the visit made before the screens
            // Publishes this control under the key HistoryControl through
            // MibemexVariables.SetData.
            MibemexVariables.SetData("HistoryControl", this);
        }

        private void AddGroup(string title, IEnumerable<clsHistoryElementsData> elements, int x, bool hpi)
        {
            Controls.Add(new Label { Text = title, Location = new Point(x, 40), Size = new Size(270, 20), Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold) });
            // Rows start under the group title and step down 30 px per element.
            int y = 64;
            foreach (clsHistoryElementsData element in elements)
            {
                if (hpi)
                {
                    var hpiControl = new ctrlHPI { ElementID = element.HistoryElementID, Text = element.Element, AutoSize = false, Size = new Size(290, 28), Location = new Point(x, y) };
                    hpiControl.Items.AddRange(new object[] { "", "1", "2", "3", "4" });
                    // The tag is read back from Tag after SetTag, so SetTag must leave a
                    // HistoryTag there for the handler and the Tags list.
                    hpiControl.SetTag(element, frm_Main, Element_PropertyChanged);
                    HistoryTag tag = (HistoryTag)hpiControl.Tag;
                    // An empty choice is stored as null rather than an empty string, and nothing
                    // is written while a visit loads.
                    hpiControl.ValueChanged += (s, e) => { if (!isLoading) tag.Data.HistoryElementValue = hpiControl.Value == "" ? null : hpiControl.Value; };
                    Controls.Add(hpiControl);
                    Tags.Add(tag);
                }
                else
                {
                    var cbx = new CheckBox { Text = element.Element, Location = new Point(x, y), Size = new Size(260, 24) };
                    // The type comes from the column position: x 320 gives ROS and x 600 gives
                    // PFSH, so moving a column across 550 changes how its elements count.
                    var tag = new HistoryTag { ID = element.HistoryElementID, Owner = cbx, frm_Main = frm_Main, HistoryType = x < 550 ? "ROS" : "PFSH", ElementName = element.Element };
                    // A placeholder row that belongs to no visit; HandleVisitChange replaces it
                    // with the visit's own row.
                    tag.Data = new clsVisitHistoryData { HistoryItemID = element.HistoryElementID };
                    tag.PropertyChanged += Element_PropertyChanged;
                    cbx.Tag = tag;
                    // A ticked box stores Y and an unticked one null; Calculate counts any
                    // non-null value.
                    cbx.CheckedChanged += (s, e) => { if (!isLoading) tag.Data.HistoryElementValue = cbx.Checked ? "Y" : null; };
                    Controls.Add(cbx);
                    Tags.Add(tag);
                }
                y += 30;
            }
        }

        /// <summary>
        /// Runs for every tag's PropertyChanged, so any change to an element's row regrades the
        /// visit.
        /// </summary>
        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Calculate();
        }

        /// <summary>
        /// History level: problem focused with a brief HPI (1-3 elements); expanded problem
        /// focused adds a problem pertinent ROS (1 system); detailed needs an extended HPI (4+),
        /// an extended ROS (2-9) and a pertinent PFSH (1 area); comprehensive an extended HPI, a
        /// complete ROS (10+) and a complete PFSH (2 areas, 3 for a new patient). No chief
        /// complaint or no HPI gives none.
        /// </summary>
        public static int HistoryLevel(bool chiefComplaint, int hpi, int ros, int pfsh, bool isNewPatient)
        {
            if (!chiefComplaint || hpi == 0)
                return 0;
            // Example: chief complaint, HPI 4, ROS 10, PFSH 2, new patient. PFSH needs 3 here, so
            // 4 fails; ROS 2+ and PFSH 1+ then give 3. With HPI 2 and ROS 5, only ROS 1+ holds,
            // giving 2.
            if (hpi >= 4 && ros >= 10 && pfsh >= (isNewPatient ? 3 : 2))
                return 4;
            if (hpi >= 4 && ros >= 2 && pfsh >= 1)
                return 3;
            if (ros >= 1)
                return 2;
            return 1;
        }

        private void Calculate()
        {
            // Nothing is graded halfway through a load, and without a visit there is nowhere to
            // store the result.
            if (isLoading || frm_Main.Visit == null)
                return;
            // The HPI elements are the tags owned by a ctrlHPI. Example: two elements at 3 and 2
            // give 5 with MultipleHPI and 2 without.
            var hpiControls = Tags.Select(t => t.Owner).OfType<ctrlHPI>().ToList();
            // With MultipleHPI the count of each element counts; otherwise each element counts once.
            int hpi = frm_Main.Visit.Final.MultipleHPI ? hpiControls.Sum(c => c.intValue) : hpiControls.Count(c => c.intValue > 0);
            int ros = Tags.Count(t => t.HistoryType == "ROS" && t.Data.HistoryElementValue != null);
            int pfsh = Tags.Count(t => t.HistoryType == "PFSH" && t.Data.HistoryElementValue != null);
            int level = HistoryLevel(cbxChiefComplaintDocumented.Checked, hpi, ros, pfsh, frm_Main.Visit.IsNewPatient);
            lblLevel.Text = "HPI: " + hpi + "   ROS: " + ros + "   PFSH: " + pfsh + "   History: " + Names[level];
            // HistoryLevel returns only 0 to 4, the indexes of Names.
            frm_Main.HistoryValue = Names[level];
            frm_Main.Visit.ChiefComplaintDocumented = cbxChiefComplaintDocumented.Checked;
            // Level 0 is stored as null, not 0.
            frm_Main.Visit.Final.HistoryLevel = level == 0 ? (int?)null : level;
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            isLoading = true;
            // Set while isLoading, so its CheckedChanged does not regrade before the rows are
            // rebound.
            cbxChiefComplaintDocumented.Checked = visit.ChiefComplaintDocumented;
            // Rebinding goes through VisitRow, so afterwards the visit holds a row for every
            // element on screen.
            foreach (HistoryTag tag in Tags)
                tag.Data = VisitRow(visit, tag.ID);
            isLoading = false;
            // The stored level is shown as it is, not regraded; the counts appear in the label
            // only after the next Calculate.
            int level = visit.Final?.HistoryLevel ?? 0;
            // Clamped before indexing Names: a stored 7 shows Names[4], and a negative value shows
            // the blank name.
            frm_Main.HistoryValue = Names[Math.Max(0, Math.Min(4, level))];
            lblLevel.Text = "History: " + frm_Main.HistoryValue;
        }

        /// <summary>The visit's history row of the element (its value shows on the screen), added to the visit when it has none.</summary>
        internal static clsVisitHistoryData VisitRow(clsVisitMasterData visit, int id)
        {
            // If the visit holds several rows for one element, the first one is used.
            clsVisitHistoryData row = visit.History.FirstOrDefault(o => o.HistoryItemID == id);
            if (row == null)
            {
                row = new clsVisitHistoryData { HistoryItemID = id, VisitID = visit.VisitID };
                visit.History.Add(row);
            }
            return row;
        }

        public void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal)
        {
            // Matched on the ID's text, so elementID must be the integer as ToString writes it. An
            // unknown ID changes nothing.
            HistoryTag tag = Tags.FirstOrDefault(t => t.ID.ToString() == elementID);
            // Setting Checked raises CheckedChanged, which writes the row as a click would. An HPI
            // element gets 1 for true and 0 for false.
            if (tag?.Owner is CheckBox cbx)
                cbx.Checked = value;
            else if (tag?.Owner is ctrlHPI hpi)
                hpi.intValue = value ? 1 : 0;
        }
    }
}
