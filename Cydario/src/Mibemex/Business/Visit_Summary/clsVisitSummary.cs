using Cydario.Visit_Summaries;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitSummaries;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.Business.Visit_Summary
{
    /// <summary>
    /// Runs the Visit Summaries grid for a form: its visits, filters and saved layout, and the
    /// column picker's check boxes. The form's controls are found by their names.
    /// </summary>
    public class clsVisitSummary
    {
        public enum SummaryType
        {
            Standard
        }

        private const string LayoutKey = "VisitSummariesGridLayout";
        private const string SortKey = "VisitSummariesGridSort";

        /// <summary>
        /// The grid columns the user can choose (the column picker's names) by table column, and
        /// whether a new layout shows them. Every other column of the table stays hidden.
        /// </summary>
        private static readonly (string column, string header, bool shown)[] PickerColumns =
        {
            ("VisitID", "Visit ID", true), ("Visit Dt.", "Visit Dt.", true), ("Audit Dt.", "Audit Dt.", true),
            ("Revision Dt.", "Revision Dt.", false), ("Pat. ID", "Pat. ID", true), ("Patient", "Patient", true),
            ("DOB", "DOB", false), ("Stat", "Stat", true), ("Provider", "Provider", true),
            ("Additional Provider", "Additional Provider", false), ("Specialty", "Specialty", false),
            ("Requester", "Requester", false), ("Resident", "Resident", false), ("Reviewer", "Reviewer", true),
            ("Payor", "Payor", false), ("Fee Schedule", "Fee Schedule", false), ("Service Type", "Service Type", true),
            ("SubService Type", "SubService Type", false), ("History", "History", false), ("Exam", "Exam", false),
            ("Decision", "Decision", false), ("Provider Code", "Provider Code", true), ("Reviewer Code", "Reviewer Code", true),
            ("Var", "Var", true), ("Diff", "Diff", true), ("ProviderRVU", "Provider RVU", false), ("UserRVU", "User RVU", false),
            ("DiagnosisTotal", "Diagnosis Total", false), ("DiagnosisAccurate", "Diagnosis Accurate", false),
            ("TP", "TP", false), ("SplitShared", "Split/Shared", false), ("DC", "DC", false), ("IT", "IT", false),
            ("Points", "Points", true), ("Office", "Office", true), ("AuditedDocumentName", "Audited Document Name", false),
        };

        private readonly iLoginUser SelectedUser;
        private Control.ControlCollection controls;

        /// <summary>
        /// While true, grid events do not save the layout.
        /// </summary>
        public bool isloading;

        public clsVisitSummary(SummaryType type, iLoginUser user, frmVisitSummaries form)
        {
            SelectedUser = user;
        }

        /// <summary>The visits the grid shows (its data source), null before the first query.</summary>
        public DataTable dt_Visits => Grid?.DataSource as DataTable;

        public void SetControls(Control.ControlCollection _controls)
        {
            controls = _controls;
        }

        private T Find<T>(string name) where T : Control => controls?.Find(name, true).OfType<T>().FirstOrDefault();

        private DataGridView Grid => Find<DataGridView>("grdVisits");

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

        #region Filters and totals

        private static string Quote(object value) => "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";

        private string SelectedText(string combo) => Find<ComboBox>(combo)?.SelectedItem as string;

        /// <summary>
        /// Shows only the visits that every filter lets through, colours them and fills the totals
        /// panel. With selectFirst the first shown visit is selected.
        /// </summary>
        public void FilterVisits(bool selectFirst)
        {
            DataTable table = dt_Visits;
            if (table == null)
                return;
            List<string> conditions = new List<string>();
            void Equal(string column, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    conditions.Add("[" + column + "] = " + Quote(value));
            }
            Equal("Stat", SelectedText("cboStatus"));
            Equal("Provider Code", SelectedText("cboBilledEM"));
            Equal("Service Type", SelectedText("cboServiceCategory"));
            Equal("SubService Type", SelectedText("cboSubCategory"));
            string variance = SelectedText("cboVariance");
            if (variance == "Overcoded" || variance == "Undercoded")
            {
                IEnumerable<int> steps = Enumerable.Range(1, 10).Select(o => variance == "Overcoded" ? o : -o);
                conditions.Add("[Var] IN (" + string.Join(",", steps.Select(o => Quote(o))) + ")");
            }
            else
            {
                Equal("Var", variance);
            }
            Equal("SpecialtyID", (Find<ComboBox>("cboSpecialty")?.SelectedItem as clsSpecialtiesData)?.SpecialtyID);
            Equal("ReviewerID", (Find<ComboBox>("cboReviewerUser")?.SelectedItem as DataRowView)?["UserID"] as string);
            string macroID = (Find<ComboBox>("cboNoteMacro")?.SelectedItem as clsNoteMacrosData)?.NoteMacroID;
            if (!string.IsNullOrEmpty(macroID))
                conditions.Add("[issuesAndRecommendations] LIKE " + Quote("*<NoteMacroID>" + macroID + "</NoteMacroID>*"));
            foreach (var (name, column) in new[] { ("mddAttending", "ProviderID"), ("mddRequesting", "RequestingProviderID") })
            {
                List<object> ids = Find<MultiDropDown.MultiDropDown>(name)?.SelectedItems.OfType<DataRowView>().Select(o => o["ProviderID"]).ToList();
                if (ids != null && ids.Count > 0)
                    conditions.Add("[" + column + "] IN (" + string.Join(",", ids.Select(Quote)) + ")");
            }
            table.DefaultView.RowFilter = string.Join(" AND ", conditions);

            ColourRows();
            ShowTotals(table.DefaultView.Cast<DataRowView>().Select(o => o.Row).ToList());
            DataGridView grid = Grid;
            if (selectFirst && grid.Rows.Count > 0)
            {
                grid.ClearSelection();
                grid.Rows[0].Selected = true;
            }
        }

        private static double Money(object value) => DataConversion.ToDouble(Convert.ToString(value).Replace("$", "").Replace(",", ""));

        private static int Steps(DataRow row) => int.TryParse(row["Var"] as string, out int steps) ? steps : 0;

        /// <summary>Fills the totals panel from the shown visits.</summary>
        private void ShowTotals(List<DataRow> rows)
        {
            int total = rows.Count;
            void Show(string name, string text) { TextBox box = Find<TextBox>(name); if (box != null) box.Text = text; }
            void Count(string name, int count)
            {
                Show(name, count.ToString());
                Show(name + "Percent", (total == 0 ? 0 : (double)count / total).ToString("0.00%"));
            }
            void Ratio(string name, string accurate, string all)
            {
                int right = rows.Sum(o => o[accurate] as int? ?? 0), whole = rows.Sum(o => o[all] as int? ?? 0);
                Show(name, right + "/" + whole);
                Show(name + "Percent", (whole == 0 ? 0 : (double)right / whole).ToString("0.00%"));
            }
            List<DataRow> under = rows.Where(o => Steps(o) < 0).ToList(), over = rows.Where(o => Steps(o) > 0).ToList();
            Show("txtTotalVisits", total.ToString());
            Count("txtAccuratelyCoded", rows.Count(o => (o["Var"] as string) == "0"));
            Count("txtUnderBilled", under.Count);
            Count("txtOverBilled", over.Count);
            Count("txtWrongCategory", rows.Count(o => (o["Var"] as string) == "WC"));
            Count("txtNonCompliantTP", rows.Count(o => (o["TP"] as string) == "N"));
            Ratio("txtProcedureAccuracy", "ProceduresAccurate", "ProceduresTotal");
            Ratio("txtDiagnosisAccuracy", "DiagnosisAccurate", "DiagnosisTotal");
            Show("txtUnderBilledAmount", (-under.Sum(o => Money(o["Diff"]))).ToString("0.00"));
            Show("txtOverBilledAmount", over.Sum(o => Money(o["Diff"])).ToString("0.00"));
            Show("txtTotalBilled", rows.Sum(o => Money(o["ProviderFee"])).ToString("0.00"));
            Show("txtFinancialError", rows.Sum(o => Math.Abs(Money(o["Diff"]))).ToString("0.00"));
            Show("txtProvRVU", rows.Sum(o => Money(o["ProviderRVU"])).ToString("0.00"));
            Show("txtUserRVU", rows.Sum(o => Money(o["UserRVU"])).ToString("0.00"));
            Show("txtTotalPoints", rows.Sum(o => o["Points"] as int? ?? 0).ToString());
        }

        /// <summary>The rows of split visits take the colours of the parent and child legends.</summary>
        public void ColourRows()
        {
            DataGridView grid = Grid;
            if (grid == null || dt_Visits == null)
                return;
            Label parent = Find<Label>("lblParentVisitLegend"), child = Find<Label>("lblChildVisitLegend");
            foreach (DataGridViewRow row in grid.Rows)
            {
                DataRow data = ((DataRowView)row.DataBoundItem).Row;
                if (!string.IsNullOrEmpty(data["ChildVisitID"] as string) && parent != null)
                    row.DefaultCellStyle.BackColor = parent.BackColor;
                else if (!string.IsNullOrEmpty(data["ParentVisitID"] as string) && child != null)
                    row.DefaultCellStyle.BackColor = child.BackColor;
            }
        }

        /// <summary>The filter choices are kept only while the form is open.</summary>
        public void SaveFilterSettings(TableLayoutPanel pnlFilters)
        {
        }

        #endregion

        #region Layout

        /// <summary>
        /// Saves each column's visibility, width and place (and, with withSort, the sort) to the
        /// configuration; nothing while loading.
        /// </summary>
        public void SaveGridLayout(bool withSort = true)
        {
            DataGridView grid = Grid;
            if (isloading || grid == null || grid.Columns.Count == 0)
                return;
            MibemexConfiguration config = new MibemexConfiguration();
            config.SetValue(LayoutKey, GetGridLayout().ToString(SaveOptions.DisableFormatting));
            config.SaveChanges();
            if (withSort)
                SaveSortOrder();
        }

        /// <summary>Each column's visibility, width and place, as LoadGridLayout takes them.</summary>
        public XElement GetGridLayout()
        {
            return new XElement("Columns", Grid.Columns.Cast<DataGridViewColumn>().Select(o =>
                new XElement("Column", new XAttribute("Name", o.Name), new XAttribute("Visible", o.Visible), new XAttribute("Width", o.Width), new XAttribute("DisplayIndex", o.DisplayIndex))));
        }

        public void SaveSortOrder()
        {
            DataGridView grid = Grid;
            if (isloading || grid == null)
                return;
            MibemexConfiguration config = new MibemexConfiguration();
            config.SetValue(SortKey, grid.SortedColumn == null ? "" : grid.SortedColumn.Name + "|" + grid.SortOrder);
            config.SaveChanges();
        }

        /// <summary>
        /// Applies the columns' layout (the saved one when columns is null; a new layout shows the
        /// usual columns) and the saved sort. Only the column picker's columns can be shown.
        /// </summary>
        public void LoadGridLayout(XElement columns)
        {
            DataGridView grid = Grid;
            if (grid == null || grid.Columns.Count == 0)
                return;
            bool loading = isloading;
            isloading = true;
            try
            {
                MibemexConfiguration config = new MibemexConfiguration();
                if (columns == null)
                {
                    string saved = config.GetValue(LayoutKey);
                    columns = string.IsNullOrEmpty(saved) ? null : XElement.Parse(saved);
                }
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    var picker = PickerColumns.FirstOrDefault(o => o.column == column.Name);
                    if (picker.column == null)
                    {
                        column.Visible = false;
                        continue;
                    }
                    column.HeaderText = picker.header;
                    XElement saved = columns?.Elements("Column").FirstOrDefault(o => (string)o.Attribute("Name") == column.Name);
                    column.Visible = saved == null ? columns == null && picker.shown : (bool)saved.Attribute("Visible");
                    if (saved != null)
                        column.Width = (int)saved.Attribute("Width");
                }
                IEnumerable<string> order = columns == null ? PickerColumns.Select(o => o.column)
                    : columns.Elements("Column").OrderBy(o => (int)o.Attribute("DisplayIndex")).Select(o => (string)o.Attribute("Name"));
                SetColumnOrder(grid, order.Where(grid.Columns.Contains).Select(o => grid.Columns[o]));
                string[] sort = config.GetValue(SortKey).Split('|');
                if (sort.Length == 2 && grid.Columns.Contains(sort[0]))
                    grid.Sort(grid.Columns[sort[0]], sort[1] == SortOrder.Descending.ToString() ? System.ComponentModel.ListSortDirection.Descending : System.ComponentModel.ListSortDirection.Ascending);
                ColourRows();
            }
            finally
            {
                isloading = loading;
            }
        }

        /// <summary>
        /// Puts the columns in the given order first and the hidden columns after them, each moved
        /// to the last place in turn. Under Mono setting DisplayIndex does not move the other columns:
        /// the columns are sorted by it again and the tie with the column already in that place falls
        /// either way, so a column not left last is given the place past the last one. Mono's grid
        /// scrolls by counting the columns in their collection order and draws them in display order
        /// from there, so hidden columns before the shown ones would keep the shown ones from moving.
        /// </summary>
        public static void SetColumnOrder(DataGridView grid, IEnumerable<DataGridViewColumn> order)
        {
            int last = grid.Columns.Count - 1;
            foreach (DataGridViewColumn column in order.Concat(grid.Columns.Cast<DataGridViewColumn>().Where(o => !o.Visible)).ToList())
            {
                column.DisplayIndex = last;
                if (column.DisplayIndex != last)
                    column.DisplayIndex = last + 1;
            }
        }

        /// <summary>Forgets the saved layout and sort, and shows the usual columns again.</summary>
        public void ResetGridLayout()
        {
            MibemexConfiguration config = new MibemexConfiguration();
            config.DeleteValue(LayoutKey);
            config.DeleteValue(SortKey);
            config.SaveChanges();
            LoadGridLayout(null);
        }

        #endregion

        public VisitSummariesObjects GetVisitSummariesObject(string visitID)
        {
            return dt_Visits?.Rows.Cast<DataRow>().Where(o => (string)o["VisitMasterID"] == visitID).Select(o => o["VisitSummariesObject"] as VisitSummariesObjects).FirstOrDefault();
        }

        #region Delete, archive, restore

        /// <summary>
        /// The IDs of the selected visits with their split-visit pairs, and their rows in the table.
        /// </summary>
        private List<DataRow> SelectedVisits()
        {
            DataTable table = dt_Visits;
            if (table == null)
                return new List<DataRow>();
            List<DataRow> rows = Grid.SelectedRows.Cast<DataGridViewRow>().Select(o => ((DataRowView)o.DataBoundItem).Row).ToList();
            HashSet<string> ids = new HashSet<string>(rows.SelectMany(o => new[] { o["VisitMasterID"] as string, o["ChildVisitID"] as string, o["ParentVisitID"] as string }).Where(o => !string.IsNullOrEmpty(o)));
            return table.Rows.Cast<DataRow>().Where(o => ids.Contains((string)o["VisitMasterID"])).ToList();
        }

        /// <summary>
        /// Runs the change on the selected visits (and their pairs) in the office database, then
        /// takes them off the grid and writes an audit row (VisitMaster, the given event class) per visit.
        /// </summary>
        private void ChangeVisits(int auditEvent, Action<OfficeServer.efOffice, OfficeServer.VisitMaster> change)
        {
            List<DataRow> rows = SelectedVisits();
            if (rows.Count == 0)
                return;
            List<string> ids = rows.Select(o => (string)o["VisitMasterID"]).ToList();
            using (OfficeServer.efOffice entity = new clsOffice().GetEntity(false))
            {
                foreach (OfficeServer.VisitMaster visit in entity.VisitMaster.Where(o => ids.Contains(o.VisitID)).ToList())
                    change(entity, visit);
                entity.SaveChanges();
            }
            List<AuditTrailData> audit = rows.Select(o => AuditTrail.CreateAuditTrailRow("VisitMaster", auditEvent, 1, 1,
                new XDocument(new XElement("PrimaryIds", new XElement("VisitID", o["VisitMasterID"]), new XElement("SecondaryID", o["VisitID"]), new XElement("OfficeID", o["OfficeID"]))))).ToList();
            new AuditTrail().SaveManagementAuditTrail(audit, SelectedUser);
            foreach (DataRow row in rows)
                dt_Visits.Rows.Remove(row);
            FilterVisits(false);
        }

        public void DeleteVisit(frmVisitSummaries form)
        {
            ChangeVisits(14, (entity, visit) => visit.Deleted = true);
        }

        public void ArchiveVisit(frmVisitSummaries form)
        {
            ChangeVisits((int)AuditTrail.OperationTypeParameters.UPDATE, (entity, visit) => visit.Archive = true);
        }

        public void RestoreVisit(frmVisitSummaries form)
        {
            ChangeVisits((int)AuditTrail.OperationTypeParameters.UPDATE, (entity, visit) => visit.Deleted = false);
        }

        public void RestoreArchivedVisit(frmVisitSummaries form)
        {
            ChangeVisits((int)AuditTrail.OperationTypeParameters.UPDATE, (entity, visit) => visit.Archive = false);
        }

        /// <summary>Removes the selected deleted visits, with everything recorded on them, for good.</summary>
        public void DeleteVisitPermanent(frmVisitSummaries form)
        {
            ChangeVisits(14, (entity, visit) =>
            {
                entity.Entry(visit).Reference(o => o.VisitFinal).Load();
                entity.Entry(visit).Reference(o => o.VisitCMSDecision).Load();
                entity.Entry(visit).Reference(o => o.VisitAMADecision).Load();
                entity.Entry(visit).Reference(o => o.VisitTrailblazerDecision).Load();
                entity.Entry(visit).Collection(o => o.VisitProcedures).Load();
                entity.Entry(visit).Collection(o => o.VisitDiagnosis).Load();
                entity.Entry(visit).Collection(o => o.VisitNoteMacros).Load();
                visit.ChildVisitID = null;
                entity.VisitMaster.Remove(visit);
            });
        }

        #endregion
    }
}
