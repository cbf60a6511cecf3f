using Cydario.Visit_Summaries;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitSummaries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.Business.Visit_Summary
{
    /// <summary>
    /// Runs the Visit Summaries grid for a form: its visits, filters and saved layout, and the
    /// column picker's check boxes.
    /// </summary>
    public class clsVisitSummary
    {
        public enum SummaryType
        {
            Standard
        }

        private readonly SummaryType summary_Type;
        private readonly iLoginUser SelectedUser;
        private readonly frmVisitSummaries frm_VisitSummaries;
        private Control.ControlCollection controls;

        /// <summary>
        /// While true, grid events do not save the layout.
        /// </summary>
        public bool isloading;

        public clsVisitSummary(SummaryType type, iLoginUser user, frmVisitSummaries form)
        {
            summary_Type = type;
            SelectedUser = user;
            frm_VisitSummaries = form;
        }

        public DataTable dt_Visits { get; private set; }

        public void SetControls(Control.ControlCollection _controls)
        {
            controls = _controls;
        }

        /// <summary>
        /// Ticks each check box whose text, without "&amp;", is one of the visible columns.
        /// </summary>
        public void LoadGridPicker(IEnumerable<string> visibleColumns)
        {
            List<string> lstColumns = visibleColumns.ToList();
            foreach (CheckBox cbx in controls.OfType<CheckBox>())
            {
                cbx.Checked = lstColumns.Contains(cbx.Text.Replace("&", ""));
            }
        }

        public void FilterVisits(bool option)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void ColourRows()
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void SaveGridLayout(bool option = true)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void LoadGridLayout(XElement columns)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void SaveSortOrder()
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void SaveFilterSettings(TableLayoutPanel pnlFilters)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public VisitSummariesObjects GetVisitSummariesObject(string visitID)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void DeleteVisit(frmVisitSummaries form)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void ArchiveVisit(frmVisitSummaries form)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void RestoreVisit(frmVisitSummaries form)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void RestoreArchivedVisit(frmVisitSummaries form)
        {
            throw new NotImplementedException("Visit Summaries");
        }

        public void DeleteVisitPermanent(frmVisitSummaries form)
        {
            throw new NotImplementedException("Visit Summaries");
        }
    }
}
