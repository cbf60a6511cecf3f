/*
 * Partial class of the visit summaries form covering construction, loading, and the office, date
 * and filter controls that decide which visits the grid shows. Load sets the title from the
 * SummaryType, sets the date range to the past month, lists the user's offices, creates
 * clsVisitSummary and then calls ExecuteQuery. LoadVisits reads a DataTable for the selected
 * offices and dates, binds it, applies the grid layout, rebuilds every filter list from the rows,
 * and hides columns that do not hold plain values. An office, date or filter change either acts at
 * once in auto query mode or sets shouldQuery for a later query. bool_IsLoading and isClearing
 * keep the form's own control updates from starting queries.
 */
using Mibemex;
using Mibemex.Business.Visit_Summary;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.Business.Reports.Reporting;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Cydario.Visit_Summaries
{
    public partial class frmVisitSummaries : Form, iReportable, iLockable
    {
        /// <summary>
        /// Which visits the screen shows: Visit Summaries, the archive, or the deleted visits.
        /// </summary>
        public enum SummaryType
        {
            /// <summary>
            /// Load shows the "Visit Summaries" title for Normal and VisitSummary alike, and
            /// LoadVisits reads neither archived nor deleted visits for them.
            /// </summary>
            Normal,
            VisitSummary,
            VisitSummaryArchive,
            DeletedVisits
        }

        #region Controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cboBilledEM;
        private System.Windows.Forms.Label lblAttendingProviderSpecialtySubSpecialty;
        private System.Windows.Forms.ComboBox cboStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboServiceCategory;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bttnHelpVisit;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cboSubCategory;
        private System.Windows.Forms.ComboBox cboSpecialty;
        private System.Windows.Forms.ComboBox cboNoteMacro;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ComboBox cboVariance;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox cboReviewerUser;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ListBox lbxVisitMasterOffices;
        private System.Windows.Forms.Button bttnClearAllFilters;
        private System.Windows.Forms.Button bttnEditVisit;
        private System.Windows.Forms.Button bttnReports;
        private System.Windows.Forms.Button bttnPrintSelected;
        private System.Windows.Forms.GroupBox gbxPatientControlPatientStatus;
        private System.Windows.Forms.RadioButton rbtnVisitDate;
        private System.Windows.Forms.RadioButton rbtnAuditDate;
        private System.Windows.Forms.DateTimePicker dateEnd;
        private System.Windows.Forms.DateTimePicker dateBegin;
        private System.Windows.Forms.Panel pnlDateIndicator;
        private System.Windows.Forms.DataGridView grdVisits;
        private System.Windows.Forms.TableLayoutPanel pnlFilters;
        private MultiDropDown.MultiDropDown mddAttending;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TableLayoutPanel tlpEditClose;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.Panel pnlQueryMode;
        private System.Windows.Forms.Label lblQueryMode;
        private System.Windows.Forms.Button bttnQueryNow;
        private System.Windows.Forms.RadioButton rbtnManQueryMode;
        private System.Windows.Forms.RadioButton rbtnAutoQueryMode;
        private MultiDropDown.MultiDropDown mddRequesting;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox txtFinancialError;
        private System.Windows.Forms.Label lblFinancialError;
        private System.Windows.Forms.TextBox txtWrongCategoryPercent;
        private System.Windows.Forms.TextBox txtWrongCategory;
        private System.Windows.Forms.Label lblWrongCategory;
        private System.Windows.Forms.Panel pnlTotals;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtModifierAccuracy;
        private System.Windows.Forms.TextBox txtModifierAccuracyPercent;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblInvalidTP;
        private System.Windows.Forms.RichTextBox rtbxSelectedVisitNotes;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtAccuratelyCoded;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label lblTotalVisits;
        private System.Windows.Forms.TextBox txtUserRVU;
        private System.Windows.Forms.TextBox txtTotalVisits;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtDiagnosisAccuracy;
        private System.Windows.Forms.Label lblAccuratelyCoded;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtAccuratelyCodedPercent;
        private System.Windows.Forms.TextBox txtProcedureAccuracyPercent;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtProcedureAccuracy;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtUnderBilled;
        private System.Windows.Forms.Label lblUnderCoded;
        private System.Windows.Forms.TextBox txtUnderBilledPercent;
        private System.Windows.Forms.TextBox txtOverBilledPercent;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblOverCoded;
        private System.Windows.Forms.TextBox txtOverBilled;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtDiagnosisAccuracyPercent;
        private System.Windows.Forms.Label lblDiagnosisAccuracy;
        private System.Windows.Forms.TextBox txtOverBilledAmount;
        private System.Windows.Forms.TextBox txtNonCompliantTP;
        private System.Windows.Forms.Label lblProcedureAccuracy;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtTotalPoints;
        private System.Windows.Forms.TextBox txtUnderBilledAmount;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label lblParentVisitLegend;
        private System.Windows.Forms.TextBox txtNonCompliantTPPercent;
        private System.Windows.Forms.TextBox txtProvRVU;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTotalBilled;
        private System.Windows.Forms.Label lblChildVisitLegend;
        private System.Windows.Forms.RichTextBox rtxNoteMacros;
        private System.Windows.Forms.Label lblTotalPoints;
        private System.Windows.Forms.Label lblTotalBilled;
        private System.Windows.Forms.Label lblUnderBilled;
        private System.Windows.Forms.Label lblOverBilled;
        private System.Windows.Forms.Label lblNonCompliant;
        private System.Windows.Forms.Label lblProvRVU;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.ToolTip ttpDate;

        #endregion

        #region State

        /// <summary>
        /// The main form's loading image. frmMain sets it before showing this form and clears it
        /// afterwards.
        /// </summary>
        public clsLoadingImage cls_LoadingImage;

        /// <summary>
        /// The main form, which supplies the selected office and the onLock event.
        /// </summary>
        private frmMain frm_Main;
        /// <summary>
        /// Fixed at construction. It decides the title and whether LoadVisits asks for archived or
        /// deleted visits.
        /// </summary>
        private readonly SummaryType summary_Type;
        /// <summary>
        /// Null until Load creates it. FilterData, the office handler and DateValueChanged check
        /// for null, so change events raised before then never filter or query.
        /// </summary>
        private clsVisitSummary cls_VisitSummary;
        private readonly clsOffice cls_Office;
        private Mibemex.DataAccess.Office.Documents.Document cls_Documents;

        private bool bool_isFilter = false;
        /// <summary>
        /// True while Load or LoadVisits fill controls, so the change events those updates raise
        /// are ignored by FilterData and the office handler.
        /// </summary>
        private bool bool_IsLoading = false;
        /// <summary>
        /// True means office, date and filter changes act at once; false means they only set
        /// shouldQuery.
        /// </summary>
        private bool bool_AutoQuery = true;
        /// <summary>
        /// True while Clear All Filters resets the lists, so each reset only sets shouldQuery and a
        /// single filter runs afterwards.
        /// </summary>
        private bool isClearing = false;
        /// <summary>
        /// Set when a change waits for a query, because it came in manual mode or while clearing.
        /// </summary>
        private bool shouldQuery = false;
        /// <summary>
        /// Set when the last query failed, so the next one reloads the offices in full.
        /// </summary>
        private bool QueryError = false;
        private bool _locked = false;

        private bool cboVariance_isLoading = true;
        private bool cboStatus_isLoading = true;
        private bool mddProvider_isLoading = true;
        private bool cboReviewerUser_isLoading = true;
        private bool cboBilledEM_isLoading = true;
        private bool cboSpecialty_isLoading = true;
        private bool cboServiceCategory_isLoading = true;
        private bool cboSubCategory_isLoading = true;
        private bool cboNoteMacro_isLoading = true;

        /// <summary>
        /// -1 until isReportViewer reads the product ID.
        /// </summary>
        private int ProductID = -1;

        // Scrolling the grid while a column header is dragged near its edge.
        private bool columnDragging = false;
        private bool ResizingColumns = false;
        private int AutoScrollDirection = 0;
        private int AutoScrollMagnitude = 50;
        /// <summary>
        /// Created in the constructor with a 100 ms interval, then stopped and disposed when the
        /// form closes. As a System.Timers.Timer, it raises Elapsed on a thread-pool thread unless
        /// SynchronizingObject is set.
        /// </summary>
        private readonly System.Timers.Timer ScrollTimer;
        private PropertyInfo PropDoubleBuffered;

        private bool? GridSaveStatus;

        /// <summary>
        /// True while a date picker's calendar is open or an arrow key is held. A date change
        /// that arrives meanwhile is applied once the user finishes.
        /// </summary>
        private bool isDateChange = false;
        /// <summary>
        /// Set when a date changes while isDateChange is true. DateChangeFinished then applies the
        /// change once.
        /// </summary>
        private bool needsDateChange = false;

        /// <summary>
        /// The range LoadVisits reads, date part only. Only the constructor, Load and
        /// DateValueChanged set it, so a picker's value does not count until DateValueChanged takes
        /// it.
        /// </summary>
        private DateTime beginDate;
        private DateTime endDate;
        private DateTime CurrentQueryBeginDate;
        private DateTime CurrentQueryEndDate;
        /// <summary>
        /// The offices of the last query.
        /// </summary>
        private List<string> lstCurrentOffices = new List<string>();

        // Send Visits: items already mapped into the receiving office, keyed
        // "ID+sendingOffice+receivingOffice", and the conflicts the user already settled.
        private Dictionary<string, string> dictSentPatients = new Dictionary<string, string>();
        private Dictionary<string, string> dictSentAPs = new Dictionary<string, string>();
        private Dictionary<string, string> dictSentRPs = new Dictionary<string, string>();
        private Dictionary<string, string> dictSentPayors = new Dictionary<string, string>();
        private Dictionary<string, string> dictSentResidents = new Dictionary<string, string>();
        private Dictionary<string, string> dictSentRisks = new Dictionary<string, string>();
        private Dictionary<conflictCompareTuplePatient, clsPatientData> SentPatients = new Dictionary<conflictCompareTuplePatient, clsPatientData>();
        private Dictionary<conflictCompareTupleAttProv, clsAttendingProviderData> SentAttProvs = new Dictionary<conflictCompareTupleAttProv, clsAttendingProviderData>();
        private Dictionary<conflictCompareTupleReqProv, clsProvidersRequestingData> SentReqProvs = new Dictionary<conflictCompareTupleReqProv, clsProvidersRequestingData>();
        private HashSet<string> lstSentModifiers = new HashSet<string>();
        /// <summary>
        /// Keyed parent document ID + sending office ID. Item1 is the copy's document ID and Item2
        /// the receiving office.
        /// </summary>
        private Dictionary<string, Tuple<string, string>> officeToOfficeParentDocID = new Dictionary<string, Tuple<string, string>>();

        #endregion

        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        public frmVisitSummaries(SummaryType type, frmMain main)
        {
            // Runs first so the pickers and lists exist before the fields below read them.
            InitializeComponent();

            frm_Main = main;
            summary_Type = type;
            cls_Office = new clsOffice();

            // Like the Send Visits maps above, these start empty for each form.
            SentResidents = new Dictionary<conflictCompareTupleResidents, clsResidentsData>();
            SentPayors = new Dictionary<conflictCompareTuplePayors, clsPayorsData>();
            SentSpecialties = new Dictionary<conflictCompareTupleSpecialties, clsSpecialtiesData>();
            dictSentFeeSchedules = new Dictionary<string, string>();
            dictSentSpecialties = new Dictionary<string, string>();
            dictSentNoteMacros = new Dictionary<string, string>();

            // Gives the range a value from the designer's pickers before Load replaces it.
            beginDate = dateBegin.Value.Date;
            endDate = dateEnd.Value.Date;

            ScrollTimer = new System.Timers.Timer(100);
            ScrollTimer.Elapsed += ScrollTimer_Elapsed;

            // FormClosing removes this handler again.
            frm_Main.onLock += Lock;
        }

        /// <summary>
        /// The offices selected in the office list.
        /// </summary>
        private IEnumerable<clsOfficesData> selectedOffices
        {
            // Each enumeration reads the list's current selection. Cast throws on any item that is
            // not a clsOfficesData, and Load only adds those.
            get { return lbxVisitMasterOffices.SelectedItems.Cast<clsOfficesData>(); }
        }

        private void frmVisitSummaries_Load(object sender, EventArgs e)
        {
            // Set first so the picker and office changes below do not filter or query.
            // ExecuteQuery then runs once at the end.
            bool_IsLoading = true;
            switch (summary_Type)
            {
                case SummaryType.VisitSummaryArchive:
                    Text = "Visit Summaries - Archive";
                    break;
                case SummaryType.DeletedVisits:
                    Text = "Deleted Visits";
                    break;
                default:
                    Text = "Visit Summaries";
                    break;
            }
            // The default range is one month back to today. AddMonths clamps the day, so the 31st
            // of a month following a 30-day month begins on the 30th.
            dateBegin.Value = DateTime.Today.AddMonths(-1);
            dateEnd.Value = DateTime.Today;
            // The range is taken directly from the pickers here, so it does not depend on their
            // ValueChanged handlers having run.
            beginDate = dateBegin.Value.Date;
            endDate = dateEnd.Value.Date;

            // The user's offices, the current one selected.
            lbxVisitMasterOffices.DisplayMember = "Name";
            // Offices are sorted by name, and the one matching the main form's selected office is
            // preselected. The SelectedIndexChanged events this raises are ignored while
            // bool_IsLoading is set.
            foreach (clsOfficesData office in SelectedUser.OfficeLookup.Values.OrderBy(o => o.Name))
            {
                int index = lbxVisitMasterOffices.Items.Add(office);
                if (office.OfficeID == frm_Main.SelectedOffice.OfficeID)
                    lbxVisitMasterOffices.SetSelected(index, true);
            }
            // Both provider lists show the "Name" column and key on the "ProviderID" column of the
            // tables FillFilterLists builds.
            mddAttending.DisplayMember = mddRequesting.DisplayMember = "Name";
            mddAttending.ValueMember = mddRequesting.ValueMember = "ProviderID";

            // Created only after the offices are listed, and handed the form's controls.
            cls_VisitSummary = new clsVisitSummary(clsVisitSummary.SummaryType.Standard, SelectedUser, this);
            cls_VisitSummary.SetControls(Controls);
            bool_IsLoading = false;

            // The first query runs only after bool_IsLoading is cleared, so its results are not
            // ignored as loading noise.
            ExecuteQuery();
        }

        private void frmVisitSummaries_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopping the scroll timer before disposing it ends its ticks along with the form.
            ScrollTimer.Stop();
            ScrollTimer.Dispose();
        }

        /// <summary>
        /// A filter changed: the grid shows the visits that pass every filter. In manual mode a
        /// user's change waits for Query Now; a call without a sender (a query, a saved report
        /// option) filters at once.
        /// </summary>
        private void FilterData(object sender, EventArgs e)
        {
            // Ignored while controls are being filled or before clsVisitSummary exists.
            if (bool_IsLoading || cls_VisitSummary == null)
                return;
            // While clearing, and for a user's change in manual mode, the change is only recorded.
            if (isClearing || (!bool_AutoQuery && sender != null))
            {
                shouldQuery = true;
                return;
            }
            bool_isFilter = true;
            cls_VisitSummary.FilterVisits(false);
            bool_isFilter = false;
        }

        private void bttnClearAllFilters_Click(object sender, EventArgs e)
        {
            isClearing = true;
            // Each list goes back to its first entry, which FillFilterLists makes the blank entry.
            // An empty list gets -1.
            foreach (ComboBox combo in new[] { cboStatus, cboVariance, cboBilledEM, cboServiceCategory, cboSubCategory, cboSpecialty, cboReviewerUser, cboNoteMacro })
            {
                combo.SelectedIndex = combo.Items.Count > 0 ? 0 : -1;
            }
            mddAttending.SelectedItems = null;
            mddRequesting.SelectedItems = null;
            isClearing = false;
            // In auto mode, one filter runs with no sender, so it is applied at once. In manual
            // mode, the shouldQuery flag set during the resets stays for a later query.
            if (bool_AutoQuery)
                FilterData(null, null);
        }

        /// <summary>The report options for the visits the grid shows.</summary>
        private void bttnReports_Click(object sender, EventArgs e)
        {
            // The report dialog works from the grid as it stands and is disposed when it closes.
            using (frmReportOptionsMin frmReports = new frmReportOptionsMin(grdVisits, "Visit Summaries Reports"))
            {
                frmReports.ShowDialog(this);
            }
        }

        /// <summary>Shows the first selected visit's notes and the names of its note macros.</summary>
        private void grdVisits_SelectionChanged(object sender, EventArgs e)
        {
            // Only the first selected row counts. No selection, or a row not bound to a
            // DataRowView, clears both boxes.
            DataRow row = grdVisits.SelectedRows.Count == 0 ? null : (grdVisits.SelectedRows[0].DataBoundItem as DataRowView)?.Row;
            string notes = row?["Notes"] as string ?? "";
            // Notes that start with "{\rtf" are loaded as RTF with formatting; anything else is
            // shown as plain text.
            if (notes.StartsWith(@"{\rtf"))
                rtbxSelectedVisitNotes.Rtf = notes;
            else
                rtbxSelectedVisitNotes.Text = notes;
            string macros = row?["issuesAndRecommendations"] as string;
            // The column holds XML whose "row" elements each carry a "macroName". The names are
            // shown one per line, so two rows named A and B show "A" and "B" on separate lines.
            // XElement.Parse throws on text that is not XML.
            rtxNoteMacros.Text = string.IsNullOrEmpty(macros) ? "" : string.Join(Environment.NewLine, XElement.Parse(macros).Elements("row").Select(o => (string)o.Element("macroName")));
        }

        private void lbxVisitMasterOffices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bool_IsLoading || cls_VisitSummary == null)
                return;
            // In auto mode, outside clearing, the query runs at once; otherwise it is flagged for
            // later.
            if (bool_AutoQuery && !isClearing)
                ExecuteQuery();
            else
                shouldQuery = true;
        }

        private void handleOfficeChange()
        {
            LoadVisits();
        }

        private void HandleDateChange()
        {
            LoadVisits();
        }

        /// <summary>
        /// Reads the visits of the selected offices and dates (audit or visit date) for this view
        /// into the grid, and fills the filter lists from them; a failed query is shown and marked,
        /// so the next query reloads in full.
        /// </summary>
        private void LoadVisits()
        {
            DataTable table;
            try
            {
                // rbtnVisitDate picks the visit date over the audit date. The archive and deleted
                // flags come from summary_Type, and both are false for Normal and VisitSummary.
                table = new clsVisitSummaries(cls_Office).GetVisitSummaries(selectedOffices.Select(o => o.OfficeID), beginDate, endDate, rbtnVisitDate.Checked,
                    summary_Type == SummaryType.VisitSummaryArchive, summary_Type == SummaryType.DeletedVisits, null);
                // Cleared only after a successful read.
                QueryError = false;
            }
            catch (Exception ex)
            {
                QueryError = true;
                // The loading image is closed before the error dialog opens. The grid keeps its
                // previous table because the method returns before binding.
                cls_LoadingImage.CloseWorkingImage();
                ShowError("Visit Summaries", "The visits could not be read.", "If the error persists, please restart Mibemex.", ex);
                return;
            }
            // Binding the table and refilling the lists raise change events. The flag makes
            // FilterData ignore them, and finally clears it even if an exception escapes.
            bool_IsLoading = true;
            try
            {
                grdVisits.DataSource = table;
                cls_VisitSummary.LoadGridLayout(null);   // the new table's columns take the layout
                // Under Mono GetRowCount(None) in grdVisits_DataSourceChanged counts no rows, so
                // the buttons that need visits are set here from the grid's rows.
                bttnReports.Enabled = bttnPrintSelected.Enabled = grdVisits.Rows.Count > 0;
                FillFilterLists(table);
            }
            finally
            {
                bool_IsLoading = false;
            }
            // Runs after the layout is applied, so a saved layout cannot make these columns
            // visible again.
            hideUnallowedColumns();
        }

        /// <summary>Fills each filter list with the values the visits hold, keeping a choice that is still there.</summary>
        private void FillFilterLists(DataTable table)
        {
            // The rows are copied into a list once and shared by the local functions below.
            List<DataRow> rows = table.Rows.Cast<DataRow>().ToList();
            // Rebuilds a list from one column's distinct, non-empty strings, sorted, with a blank
            // first entry. For example, the values "B", null, "A", "B" give "", "A", "B".
            void Strings(ComboBox combo, string column)
            {
                object selected = combo.SelectedItem;
                combo.Items.Clear();
                combo.Items.Add("");
                combo.Items.AddRange(rows.Select(o => o[column] as string).Where(o => !string.IsNullOrEmpty(o)).Distinct().OrderBy(o => o).ToArray());
                // The earlier choice is kept if its text is still present, because Items.Contains
                // compares strings by value; otherwise the blank entry is chosen.
                combo.SelectedItem = selected != null && combo.Items.Contains(selected) ? selected : "";
            }
            Strings(cboBilledEM, "Provider Code");
            Strings(cboServiceCategory, "Service Type");
            Strings(cboSubCategory, "SubService Type");

            // The specialty is remembered by ID because the list is rebuilt from new objects
            // below.
            string specialty = (cboSpecialty.SelectedItem as clsSpecialtiesData)?.SpecialtyID;
            cboSpecialty.Items.Clear();
            cboSpecialty.Items.Add(new clsSpecialtiesData { Specialty = "" });
            // One entry per distinct SpecialtyID, named from the first row with that ID. Rows
            // whose SpecialtyID is not a string, such as DBNull, are skipped.
            cboSpecialty.Items.AddRange(rows.Where(o => o["SpecialtyID"] is string).GroupBy(o => (string)o["SpecialtyID"])
                .Select(o => new clsSpecialtiesData { SpecialtyID = o.Key, Specialty = o.First()["Specialty"] as string ?? "" }).OrderBy(o => o.Specialty).ToArray());
            // Falls back to the blank entry when the earlier specialty no longer appears.
            cboSpecialty.SelectedItem = cboSpecialty.Items.Cast<clsSpecialtiesData>().FirstOrDefault(o => o.SpecialtyID == specialty) ?? cboSpecialty.Items[0];

            string macro = (cboNoteMacro.SelectedItem as clsNoteMacrosData)?.NoteMacroID;
            cboNoteMacro.Items.Clear();
            cboNoteMacro.Items.Add(new clsNoteMacrosData { MacroName = "" });
            // Macros are gathered from every visit's XML rows, one entry per NoteMacroID, named by
            // the first row's macroName. XML rows without a NoteMacroID element group together
            // under a null ID.
            cboNoteMacro.Items.AddRange(rows.Select(o => o["issuesAndRecommendations"] as string).Where(o => !string.IsNullOrEmpty(o))
                .SelectMany(o => XElement.Parse(o).Elements("row")).GroupBy(o => (string)o.Element("NoteMacroID"))
                .Select(o => new clsNoteMacrosData { NoteMacroID = o.Key, MacroName = (string)o.First().Element("macroName") }).OrderBy(o => o.MacroName).ToArray());
            cboNoteMacro.SelectedItem = cboNoteMacro.Items.Cast<clsNoteMacrosData>().FirstOrDefault(o => o.NoteMacroID == macro) ?? cboNoteMacro.Items[0];

            // Builds a two-column table: an ID column named by id, and "Name". It has an optional
            // blank first row, then one row per distinct ID, sorted by the first name seen for it.
            // A missing name falls back to the ID, so ReviewerID "7" with no Reviewer gives ("7",
            // "7").
            DataTable People(string idColumn, string nameColumn, string id, bool blank)
            {
                DataTable people = new DataTable();
                people.Columns.Add(id);
                people.Columns.Add("Name");
                if (blank)
                    people.Rows.Add("", "");
                foreach (var person in rows.Where(o => o[idColumn] is string).GroupBy(o => (string)o[idColumn]).OrderBy(o => o.First()[nameColumn] as string))
                    people.Rows.Add(person.Key, person.First()[nameColumn] as string ?? person.Key);
                return people;
            }
            // The reviewer's UserID is read before the DataSource is replaced, because replacing
            // it changes the selection.
            string reviewer = (cboReviewerUser.SelectedItem as DataRowView)?["UserID"] as string;
            cboReviewerUser.DisplayMember = "Name";
            cboReviewerUser.DataSource = People("ReviewerID", "Reviewer", "UserID", true);
            // FindIndex returns -1 when the reviewer is gone, and Math.Max turns that into 0, the
            // blank row.
            cboReviewerUser.SelectedIndex = Math.Max(0, cboReviewerUser.Items.Cast<DataRowView>().ToList().FindIndex(o => (string)o["UserID"] == reviewer));

            // Both provider lists are built the same way with "ProviderID" as the key column, even
            // though the requesting provider's ID comes from RequestingProviderID. Neither list
            // gets a blank row.
            foreach (var (mdd, idColumn, nameColumn) in new[] { (mddAttending, "ProviderID", "Provider"), (mddRequesting, "RequestingProviderID", "Requester") })
            {
                // The chosen IDs are saved before the new DataSource is set, then reselected by
                // ID.
                List<string> chosen = mdd.SelectedItems.OfType<DataRowView>().Select(o => (string)o["ProviderID"]).ToList();
                mdd.DataSource = People(idColumn, nameColumn, "ProviderID", false);
                mdd.SetSelectedItems("ProviderID", chosen);
            }
        }

        /// <summary>
        /// Hides the grid columns the user may not see: those holding the visits' data objects and
        /// XML rather than values. A grid without columns has nothing to hide.
        /// </summary>
        private void hideUnallowedColumns()
        {
            if (grdVisits.Columns.Count == 0)
                return;
            // Columns of these types stay visible. Any other type, such as bool, decimal or
            // byte[], is hidden, and a column whose ValueType is null is left alone.
            Type[] shown = { typeof(string), typeof(DateTime), typeof(int), typeof(float), typeof(byte), typeof(object) };
            foreach (DataGridViewColumn column in grdVisits.Columns)
            {
                if (column.ValueType != null && !shown.Contains(column.ValueType))
                    column.Visible = false;
            }
        }

        private void mnuResetGrid_Click(object sender, EventArgs e)
        {
            cls_VisitSummary.ResetGridLayout();
        }

        private void mnuExportGridLayout_Click(object sender, EventArgs e)
        {
            // Saves the XML from GetGridLayout to the chosen file, which the import below can read
            // back.
            using (SaveFileDialog dialog = new SaveFileDialog { Title = "Export Grid Layout", Filter = "Grid Layout (*.xml)|*.xml", FileName = "VisitSummariesLayout.xml" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    cls_VisitSummary.GetGridLayout().Save(dialog.FileName);
            }
        }

        private void mnuImportGridLayout_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = "Import Grid Layout", Filter = "Grid Layout (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // The layout is saved only if loading it succeeds. An unreadable file, or XML
                    // that LoadGridLayout rejects, ends in the error dialog with nothing saved.
                    cls_VisitSummary.LoadGridLayout(XElement.Load(dialog.FileName));
                    cls_VisitSummary.SaveGridLayout();
                }
                catch (Exception ex)
                {
                    ShowError("Import Grid Layout", "The file holds no grid layout.", "Choose a file exported by Export Grid Layout.", ex);
                }
            }
        }

        #region Date Range

        private void dateBegining_ValueChanged(object sender, EventArgs e)
        {
            DateValueChanged();
        }

        private void dateEnd_ValueChanged(object sender, EventArgs e)
        {
            DateValueChanged();
        }

        /// <summary>
        /// Opening either calendar defers date changes until it closes.
        /// </summary>
        private void dateBegin_DropDown(object sender, EventArgs e)
        {
            isDateChange = true;
        }

        private void dateEnd_DropDown(object sender, EventArgs e)
        {
            isDateChange = true;
        }

        private void dateBegin_CloseUp(object sender, EventArgs e)
        {
            DateChangeFinished();
        }

        private void dateEnd_CloseUp(object sender, EventArgs e)
        {
            DateChangeFinished();
        }

        private void dateBegin_KeyDown(object sender, KeyEventArgs e)
        {
            DateKeyDown(e);
        }

        private void dateEnd_KeyDown(object sender, KeyEventArgs e)
        {
            DateKeyDown(e);
        }

        /// <summary>
        /// Releasing any key ends a deferral, not only Up or Down.
        /// </summary>
        private void dateBegin_KeyUp(object sender, KeyEventArgs e)
        {
            DateChangeFinished();
        }

        private void dateEnd_KeyUp(object sender, KeyEventArgs e)
        {
            DateChangeFinished();
        }

        /// <summary>
        /// Holding Up or Down steps through dates. The change waits until the key is released.
        /// </summary>
        private void DateKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                isDateChange = true;
            }
        }

        /// <summary>
        /// The flag is cleared before the deferred change is applied, so DateValueChanged does not
        /// defer it again.
        /// </summary>
        private void DateChangeFinished()
        {
            isDateChange = false;
            if (needsDateChange)
            {
                DateValueChanged();
            }
        }

        /// <summary>
        /// Takes the date range from the pickers. In auto mode the query runs at once; otherwise it
        /// is flagged for later.
        /// </summary>
        private void DateValueChanged()
        {
            // Holding Down across five days raises five changes. All are deferred, and a single
            // query runs when the key is released.
            if (isDateChange)
            {
                needsDateChange = true;
                return;
            }
            needsDateChange = false;

            beginDate = dateBegin.Value.Date;
            endDate = dateEnd.Value.Date;

            // Before Load creates cls_VisitSummary, picker changes only set shouldQuery.
            if (bool_AutoQuery && !isClearing && cls_VisitSummary != null)
            {
                ExecuteQuery();
            }
            else
            {
                shouldQuery = true;
            }
        }

        #endregion

        /// <summary>
        /// Shows a modal error dialog with an OK button and passes the exception to frmError
        /// through its e field.
        /// </summary>
        private void ShowError(string title, string reason, string message, Exception ex)
        {
            DialogInfo dlgInfo = new DialogInfo();
            dlgInfo.DlgButtons = DialogButtons.OK;
            dlgInfo.DlgTitle = title;
            dlgInfo.DlgReason = reason;
            dlgInfo.DlgMessage = message;
            dlgInfo.DlgType = DialogType.Error;

            using (frmError frmError = new frmError(dlgInfo))
            {
                frmError.e = ex;
                frmError.ShowDialog(this);
            }
        }
    }
}
