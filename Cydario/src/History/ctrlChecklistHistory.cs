/*
 * Shows the provided history elements in an inclusive ID range as check boxes, each bound through
 * a HistoryTag to a visit history row. A checked box sets the row's value to "Y", and an unchecked
 * box clears it to null. Element_PropertyChanged handles the tags' PropertyChanged events: it
 * counts the documented rows and sets the history level and text. Visit changes rebind each tag's
 * row while isLoading is set. Subclasses supply the title, history type, ID range and registration
 * key.
 */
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
    /// A preventive history screen (IPPE, AWV): the provided history elements of its kind as a
    /// checklist. The history is complete when every element is documented.
    /// </summary>
    public abstract class ctrlChecklistHistory : UserControl, iInteliNoteSettable
    {
        protected frmMain frm_Main;
        private readonly string HistoryType;
        private readonly List<HistoryTag> Tags = new List<HistoryTag>();
        private Label lblLevel;
        /// <summary>
        /// Set while rows are rebound, so check and property events do not write back or recount.
        /// </summary>
        private bool isLoading;

        /// <summary>Shows the history elements firstID..lastID and registers under the key.</summary>
        protected ctrlChecklistHistory(frmMain main, string title, string historyType, int firstID, int lastID, string key)
        {
            frm_Main = main;
            HistoryType = historyType;
            Controls.Add(new Label { Text = title, Location = new Point(10, 10), Size = new Size(500, 20), Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold) });
            lblLevel = new Label { Dock = DockStyle.Bottom, Height = 24, Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold), ForeColor = Color.Navy };
            Controls.Add(lblLevel);
            int y = 40;
            foreach (clsHistoryElementsData element in new HistoryElements().GetHistoryElements().Where(o => o.HistoryElementID >= firstID && o.HistoryElementID <= lastID))
            {
                var cbx = new CheckBox { Text = element.Element, Location = new Point(10, y), Size = new Size(400, 24) };
                var tag = new HistoryTag { ID = element.HistoryElementID, Owner = cbx, frm_Main = frm_Main, HistoryType = historyType, ElementName = element.Element };
                // A placeholder row that holds the box's value until a visit is bound.
                tag.Data = new clsVisitHistoryData { HistoryItemID = element.HistoryElementID };
                tag.PropertyChanged += Element_PropertyChanged;
                cbx.Tag = tag;
                // "Y" marks the element documented. Null leaves it out of VisitHistory.
                cbx.CheckedChanged += (s, e) => { if (!isLoading) tag.Data.HistoryElementValue = cbx.Checked ? "Y" : null; };
                Controls.Add(cbx);
                Tags.Add(tag);
                // Stacks the boxes 30 pixels apart below the title.
                y += 30;
            }
            frm_Main.OnVisitChange += HandleVisitChange;
            if (frm_Main.Visit != null)
                HandleVisitChange(frm_Main.Visit);   // the visit made before the screens
            MibemexVariables.SetData(key, this);
        }

        /// <summary>The visit's history rows: the elements documented.</summary>
        private List<clsVisitHistoryData> VisitHistory => Tags.Select(t => t.Data).Where(d => d.HistoryElementValue != null).ToList();

        private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isLoading || frm_Main.Visit == null)
                return;
            int documented = VisitHistory.Count;
            // Complete (level 4) when every element is documented, incomplete (level 1) when some are.
            int level = documented == 0 ? 0 : documented == Tags.Count ? 4 : 1;
            frm_Main.HistoryValue = level == 4 ? "Complete" : level == 1 ? "Incomplete" : "";
            lblLevel.Text = HistoryType + ": " + documented + " of " + Tags.Count + " documented   History: " + frm_Main.HistoryValue;
            // Level 0 is stored as null.
            frm_Main.Visit.Final.HistoryLevel = level == 0 ? (int?)null : level;
        }

        private void HandleVisitChange(clsVisitMasterData visit)
        {
            isLoading = true;
            foreach (HistoryTag tag in Tags)
                tag.Data = ctrlHistory.VisitRow(visit, tag.ID);
            isLoading = false;
            // The label is cleared. The level is shown again only after the next element change.
            lblLevel.Text = "";
        }

        public void InteliNoteSetElement(string elementID, bool value, int categoryID, int ordinal)
        {
            // Only the first tag with this ID is set. Changing Checked runs CheckedChanged, which
            // writes the row's value.
            if (Tags.FirstOrDefault(t => t.ID.ToString() == elementID)?.Owner is CheckBox cbx)
                cbx.Checked = value;
        }
    }
}
