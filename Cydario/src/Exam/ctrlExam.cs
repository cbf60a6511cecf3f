/*
 * Builds one tab per provided exam type, each holding a checkbox list of that type's elements
 * beside their body area or organ system, and keeps the checks in step with the current visit's
 * exam element rows. On a visit change every item is rebound to its visit row, or to a fresh row,
 * while isLoading holds back the check handlers. A user check adds or removes the row, reports the
 * change to the main form, makes that exam type the visit's, and recalculates. Calculate scores
 * every tab, records the highest-scoring type, and stores the selected type's level on the visit
 * and main form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess.Office.VisitExamElements;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.ExamElements;
using Mibemex.DataAccess.Provided.ExamSystemAreas;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.UIControls;

namespace Cydario.Exam
{
    /// <summary>
    /// The Exam screen of a visit, one tab per exam type with its elements by body area/organ
    /// system. Each exam type gets its level (1995/1997 documentation guidelines); the visit's
    /// exam is the one of the selected tab, and the highest is offered on the End screen.
    /// </summary>
    public class ctrlExam : UserControl, iInteliNoteSettable
    {
        /// <summary>Exam levels 0 (none) to 4.</summary>
        public static readonly string[] Names = { "", "Problem Focused", "Expanded Problem Focused", "Detailed", "Comprehensive" };

        private frmMain frm_Main;
        public TabControl tabcExam;
        private Label lblLevel;
        /// <summary>
        /// Set while this control changes checks or the selected tab itself, so the ItemChecked,
        /// SelectedIndexChanged and property-change handlers do not write those changes back to the
        /// visit.
        /// </summary>
        private bool isLoading;

        public ctrlExam(frmMain main)
        {
            frm_Main = main;
            tabcExam = new TabControl { Name = "tabcExam", Dock = DockStyle.Fill };
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy };
            Controls.Add(tabcExam);
            Controls.Add(lblLevel);

            var provided = new ExamElements();
            List<clsExamSystemAreasData> areas = provided.GetSystemAreas();
            List<clsExamElementsData> elements = provided.GetExamElements();
            foreach (clsExamTypesData examType in provided.GetExamTypes())
            {
                var page = new TabPage(examType.ExamType);
                var list = new ExamListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, Dock = DockStyle.Fill };
                list.Columns.Add("Element", 320);
                list.Columns.Add("Body area / organ system", 240);
                // The page tag carries the exam type ID and its list, which is how ExamLevel,
                // Calculate and HandleVisitChange find each tab's ID and items.
                page.Tag = new ExamTag(examType.ExamTypeID, Types.ExamType) { ExamType = examType, TargetListControl = list };
                foreach (clsExamElementsData element in elements.Where(o => o.ExamTypeID == examType.ExamTypeID))
                {
                    var item = new ListViewItem(element.Element) { Tag = new ExamListViewTag(element) };
                    // Shows the element's own text when no system area matches, which includes an
                    // element whose SystemAreaID is null.
                    item.SubItems.Add(areas.FirstOrDefault(a => a.SystemAreaID == element.SystemAreaID)?.SystemArea ?? element.Element);
                    list.Items.Add(item);
                }
                list.ItemChecked += List_ItemChecked;
                page.Controls.Add(list);
                tabcExam.TabPages.Add(page);
            }
            // Choosing a tab by hand makes its exam type the visit's. Tab selections made while
            // loading, or by Calculate, are skipped.
            tabcExam.SelectedIndexChanged += (s, e) => { if (!isLoading && frm_Main.Visit != null && tabcExam.SelectedTab != null) frm_Main.Visit.Final.ExamTypeID = ((ExamTag)tabcExam.SelectedTab.Tag).ID; };
            frm_Main.OnVisitChange += HandleVisitChange;
            if (frm_Main.Visit != null)
                HandleVisitChange(frm_Main.Visit);   // the visit made before the screens
            frm_Main.VisitPropertyChanged += Visit_PropertyChanged;
            MibemexVariables.SetData("ExamControl", this);
        }

        /// <summary>1995: 1 body area/organ system problem focused, 2-4 expanded, 5-7 detailed, 8+ comprehensive.</summary>
        public static int Level1995(int areas)
        {
            // Counts areas, e.g. 3 areas gives 2 (expanded) and 0 gives 0 (no exam).
            if (areas >= 8) return 4;
            if (areas >= 5) return 3;
            if (areas >= 2) return 2;
            return areas >= 1 ? 1 : 0;
        }

        /// <summary>
        /// 1997 general multi-system, given the elements (bullets) per area: 1-5 problem focused,
        /// 6+ expanded, 2 in each of 6 areas or 12 in 2+ areas detailed, 2 in each of 9 areas
        /// comprehensive.
        /// </summary>
        public static int Level1997(IEnumerable<int> bulletsPerArea)
        {
            // Zero counts are dropped, so counts.Count is the number of areas with at least one
            // bullet.
            var counts = bulletsPerArea.Where(c => c > 0).ToList();
            int total = counts.Sum();
            int areasWithTwo = counts.Count(c => c >= 2);
            if (areasWithTwo >= 9) return 4;
            // E.g. {6, 6} has total 12 in 2 areas and gives 3 (detailed), though only two areas
            // have two bullets.
            if (areasWithTwo >= 6 || (total >= 12 && counts.Count >= 2)) return 3;
            // E.g. {3, 3} has total 6 and only two areas with two bullets, so it gives 2.
            if (total >= 6) return 2;
            return total >= 1 ? 1 : 0;
        }

        /// <summary>The level of the exam type's tab; its elements with a system area count by the 1997 rule, otherwise each is an area of the 1995 rule.</summary>
        public int ExamLevel(TabPage page)
        {
            // Only checked items count toward the level.
            var tags = ((ExamTag)page.Tag).TargetListControl.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => (ExamListViewTag)i.Tag).ToList();
            // The rule depends on every item of the tab, checked or not. A tab with any
            // area-linked element always uses the 1997 rule, and gives 0 with nothing checked.
            bool bySystemArea = ((ExamTag)page.Tag).TargetListControl.Items.Cast<ListViewItem>().Any(i => ((ExamListViewTag)i.Tag).ExamElementData.SystemAreaID != null);
            // Checked elements are grouped by area. Null-area elements in a mixed tab form one
            // group. E.g. checks in areas A, A, B give counts {2, 1}, total 3, so level 1.
            return bySystemArea
                ? Level1997(tags.GroupBy(t => t.ExamElementData.SystemAreaID).Select(g => g.Count()))
                : Level1995(tags.Count);
        }

        private void List_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (isLoading || frm_Main.Visit == null)
                return;
            var tag = (ExamListViewTag)e.Item.Tag;
            // The row is removed first and added back only when checked, so there is a single
            // entry for the element whichever way the box turned.
            frm_Main.Visit.ExamElements.Remove(tag.Data);
            if (e.Item.Checked)
                frm_Main.Visit.ExamElements.Add(tag.Data);
            // Passes 9 for a check and 10 for an uncheck. Checked.GetHashCode() is 1 for true and
            // 0 for false.
            frm_Main.handleElementChange((Control)sender, "ctrlExam." + tag.ExamElementData.ExamElementID, "Exam - " + tag.ExamElementData.Element, e.Item.Checked ? 9 : 10, e.Item.Checked.GetHashCode());
            // A check on any tab makes that tab's exam type the visit's exam, so Calculate then
            // selects its tab.
            frm_Main.Visit.Final.ExamTypeID = tag.Data.ExamTypeID;
            Calculate();
        }

        private void Visit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Recalculates when the visit's exam type is reported changed, unless a load is
            // running.
            if (e.PropertyName == "VisitMaster.VisitFinal.ExamTypeID" && !isLoading)
                Calculate();
        }

        /// <summary>
        /// Sets the highest exam type and shows the level of the visit's exam type (its tab is
        /// selected).
        /// </summary>
        private void Calculate()
        {
            // ToDictionary needs each tab's exam type ID to be unique.
            var levels = tabcExam.TabPages.Cast<TabPage>().ToDictionary(p => ((ExamTag)p.Tag).ID, ExamLevel);
            if (levels.Count == 0)
                return;
            // The highest level wins and ties go to the lowest ID, e.g. {1: 2, 2: 3, 3: 3} gives
            // 2.
            frm_Main.HighestExamID = levels.OrderByDescending(o => o.Value).ThenBy(o => o.Key).First().Key;
            int examTypeID = frm_Main.Visit.Final.ExamTypeID;
            // If the visit's exam type has no tab, TryGetValue leaves level at 0.
            levels.TryGetValue(examTypeID, out int level);
            // The flag keeps the selection below from reaching the SelectedIndexChanged handler.
            isLoading = true;
            TabPage page = tabcExam.TabPages.Cast<TabPage>().FirstOrDefault(p => ((ExamTag)p.Tag).ID == examTypeID);
            if (page != null)
                tabcExam.SelectedTab = page;
            isLoading = false;
            // Lists every tab's level and then the visit's, e.g. "General: Detailed   Eye:
            // Exam: Detailed" (an empty name for level 0).
            lblLevel.Text = string.Join("   ", tabcExam.TabPages.Cast<TabPage>().Select(p => p.Text + ": " + Names[levels[((ExamTag)p.Tag).ID]])) + "   Exam: " + Names[level];
            frm_Main.ExamValue = Names[level];
            // Level 0 is stored as null.
            frm_Main.Visit.Final.ExamLevel = level == 0 ? (int?)null : level;
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            isLoading = true;
            foreach (TabPage page in tabcExam.TabPages)
            {
                foreach (ListViewItem item in ((ExamTag)page.Tag).TargetListControl.Items)
                {
                    var tag = (ExamListViewTag)item.Tag;
                    // A row matches on both element ID and exam type ID.
                    clsVisitExamElementsData row = visit.ExamElements.FirstOrDefault(o => o.ExamElementID == tag.ExamElementData.ExamElementID && o.ExamTypeID == tag.ExamElementData.ExamTypeID);
                    // An unchecked element gets a fresh row with this visit's ID, so a later check
                    // adds a complete row.
                    tag.Data = row ?? new clsVisitExamElementsData { ExamElementID = tag.ExamElementData.ExamElementID, ExamTypeID = tag.ExamElementData.ExamTypeID, VisitID = visit.VisitID };
                    item.Checked = row != null;
                }
            }
            if (tabcExam.TabPages.Count > 0)
            {
                // A visit with no exam type (0 or below) takes the first tab's type.
                if (visit.Final.ExamTypeID <= 0)
                    visit.Final.ExamTypeID = ((ExamTag)tabcExam.TabPages[0].Tag).ID;
                TabPage page = tabcExam.TabPages.Cast<TabPage>().FirstOrDefault(p => ((ExamTag)p.Tag).ID == visit.Final.ExamTypeID);
                if (page != null)
                    tabcExam.SelectedTab = page;
            }
            // On load the highest type is the visit's own type. Levels are not recomputed, so the
            // label shows the stored level until the next check.
            frm_Main.HighestExamID = visit.Final.ExamTypeID;
            // The stored level is clamped to 0..4 so it always indexes Names, and null reads as 0.
            frm_Main.ExamValue = Names[Math.Max(0, Math.Min(4, visit.Final.ExamLevel ?? 0))];
            lblLevel.Text = "Exam: " + frm_Main.ExamValue;
            isLoading = false;
        }

        /// <summary>
        /// Sets the element with this ID on every tab, matched as text. Setting Checked raises
        /// ItemChecked, so each change is recorded like a user check.
        /// </summary>
        public void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal)
        {
            foreach (TabPage page in tabcExam.TabPages)
                foreach (ListViewItem item in ((ExamTag)page.Tag).TargetListControl.Items)
                    if (((ExamListViewTag)item.Tag).ExamElementData.ExamElementID.ToString() == elementID)
                        item.Checked = value;
        }
    }
}
