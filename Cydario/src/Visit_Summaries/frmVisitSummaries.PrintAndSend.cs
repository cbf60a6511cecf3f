/*
 * Prepares selected visit rows for printing, gates the grid's context menu by permission and
 * product, handles column resizing and drag auto-scroll, and sends selected visits to other
 * offices. For printing, GetPrintingVisits passes selected rows with no Data to
 * FindRowsWithoutData, which fills two lookups keyed by visit id. AssociateRowData then loads
 * those rows in batches through GetRowData, writes the results back, and deselects any row that
 * could not be loaded; LogMissingVisits can write the returned numbers to a file. SendVisits
 * collects conflict and note-macro mappings row by row through SendVisitManagementItems, runs the
 * SendVisits database function once per office, and queues two audit rows per returned visit
 * through AddVisitSendLogs. The mouse handlers and ScrollTimer_Elapsed share the columnDragging,
 * ResizingColumns and AutoScrollDirection fields.
 */
using Mibemex;
using Mibemex.Business.Management;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Npgsql;
using NpgsqlTypes;

namespace Cydario.Visit_Summaries
{
    public partial class frmVisitSummaries : Form, iReportable, iLockable
    {
        /// <summary>
        /// Returns true only when at least one id was written to the log; an empty list or a write
        /// failure returns false. For example, [12, 5] becomes "Visit IDs", a dashed line, then 5
        /// and 12, one per line.
        /// </summary>
        private bool LogMissingVisits(List<int> MissingVisits)
        {
            bool result;
            // With an empty list nothing is written, so any earlier log file is left as it was.
            if (MissingVisits.Count == 0)
            {
                result = false;
            }
            else
            {
                try
                {
                    // Sorts the caller's list in place, so the caller sees ascending order
                    // afterwards.
                    MissingVisits.Sort();
                    string contents = "Visit IDs\r\n---------\r\n" + string.Join("\r\n", MissingVisits);
                    // WriteAllText replaces the whole file on every call. The path is plain string
                    // concatenation, so the directory value needs a trailing separator for the
                    // file to land inside it.
                    File.WriteAllText(MibemexVariables.MibemexDirectory + "MissingVisits.log", contents);
                    result = true;
                }
                catch (Exception ex)
                {
                    // A failure is logged and reported as false rather than thrown, so a caller
                    // cannot tell it apart from an empty list.
                    frmError.logException(ex);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the grid rows by index and reads the same index from the DataTable's DefaultView,
        /// so grid order must match the view's sort and filter. It returns the visit numbers that
        /// could not be loaded, and as a side effect it deselects rows that have no data source.
        /// </summary>
        private List<int> GetPrintingVisits()
        {
            Dictionary<string, DataRow> printRowLookup = new Dictionary<string, DataRow>();
            Dictionary<string, int> printIndexLookup = new Dictionary<string, int>();
            // The grid must be bound to a DataTable, or this cast throws InvalidCastException.
            DataTable dataTable = (DataTable)grdVisits.DataSource;
            int i = 0;
            int count = grdVisits.Rows.Count;
            while (i < count)
            {
                // Only selected rows are considered, and only those whose Data cell is still empty
                // are passed on. Rows that already hold data need no work.
                if (grdVisits.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                {
                    DataRow row = dataTable.DefaultView[i].Row;
                    if (row["Data"] is DBNull || row["Data"] == null)
                    {
                        this.FindRowsWithoutData(dataTable, row, i, printRowLookup, printIndexLookup);
                    }
                }
                i++;
            }
            return this.AssociateRowData(printRowLookup, printIndexLookup);
        }

        /// <summary>
        /// Queues a row with no data, plus its linked parent and child rows, for loading. Linked
        /// rows go only into PrintRowLookup, so if they fail to load they are neither deselected
        /// nor reported. The selected row itself goes into both lookups, which lets
        /// AssociateRowData deselect and report it.
        /// </summary>
        private void FindRowsWithoutData(DataTable dtVisits, DataRow row, int index, Dictionary<string, DataRow> PrintRowLookup, Dictionary<string, int> PrintIndexLookup)
        {
            if (row["Data"] is DBNull || row["Data"] == null)
            {
                // The "as string" cast gives null for DBNull or any non-string value, which is
                // treated the same as no link.
                string parentVisitID = row["ParentVisitID"] as string;
                if (!string.IsNullOrEmpty(parentVisitID))
                {
                    // FirstOrDefault yields null when no row in the table has that VisitMasterID,
                    // so a link to a visit that is not loaded is ignored.
                    DataRow parentRow = dtVisits.Select("VisitMasterID = '" + parentVisitID + "'").FirstOrDefault<DataRow>();
                    // A parent that already holds data is not queued again.
                    if (parentRow != null && (parentRow["Data"] == null || parentRow["Data"] is DBNull))
                    {
                        // The indexer overwrites instead of adding, so a parent shared by several
                        // selected rows is queued once.
                        PrintRowLookup[parentVisitID] = parentRow;
                    }
                }
                string childVisitID = row["ChildVisitID"] as string;
                if (!string.IsNullOrEmpty(childVisitID))
                {
                    // Same lookup as for the parent, applied to the child link.
                    DataRow childRow = dtVisits.Select("VisitMasterID = '" + childVisitID + "'").FirstOrDefault<DataRow>();
                    if (childRow != null && (childRow["Data"] == null || childRow["Data"] is DBNull))
                    {
                        PrintRowLookup[childVisitID] = childRow;
                    }
                }
                if (row["Data"] == null || row["Data"] is DBNull)
                {
                    // A cached VisitMasterObject on the summaries object is reused, so no database
                    // load is needed for this row.
                    VisitSummariesObjects visitSummariesObjects = row["VisitSummariesObject"] as VisitSummariesObjects;
                    if (visitSummariesObjects != null)
                    {
                        if (visitSummariesObjects.VisitMasterObject != null)
                        {
                            // The cached object fills the Data cell directly, and the return keeps
                            // the row out of both lookups.
                            row["Data"] = visitSummariesObjects.VisitMasterObject;
                            return;
                        }
                        // The row and its grid index are keyed by the summaries object's VisitID.
                        // A second row with the same id replaces the first.
                        PrintRowLookup[visitSummariesObjects.VisitID] = row;
                        PrintIndexLookup[visitSummariesObjects.VisitID] = index;
                        return;
                    }
                    else
                    {
                        // A row with no summaries object cannot be loaded, so it drops out of the
                        // selection.
                        this.grdVisits.Rows[index].Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Loads every queued id in one GetRowData call. For each id that is found, the data goes
        /// into the row's Data cell and is also cached on its summaries object, so a later pass
        /// reuses it through FindRowsWithoutData. For example, if the lookup holds a selected row A
        /// at grid index 3 and its parent P, and only P comes back, P gets its data while grid row
        /// 3 is deselected and A's VisitID (say 42) is returned as [42].
        /// </summary>
        private List<int> AssociateRowData(Dictionary<string, DataRow> PrintRowLookup, Dictionary<string, int> PrintIndexLookup)
        {
            List<int> missingVisitNumbers = new List<int>();
            // The keys are copied to a list because GetRowData takes a List.
            List<string> visitIDs = PrintRowLookup.Keys.ToList<string>();
            // An empty lookup returns an empty list without opening a database context.
            if (visitIDs.Count > 0)
            {
                Dictionary<string, clsVisitMasterData> rowData = this.GetRowData(visitIDs);
                foreach (string visitID in PrintRowLookup.Keys)
                {
                    if (rowData.ContainsKey(visitID))
                    {
                        VisitSummariesObjects visitSummariesObjects = PrintRowLookup[visitID]["VisitSummariesObject"] as VisitSummariesObjects;
                        if (visitSummariesObjects != null)
                        {
                            visitSummariesObjects.VisitMasterObject = rowData[visitID];
                        }
                        PrintRowLookup[visitID]["Data"] = rowData[visitID];
                    }
                    else if (PrintIndexLookup.ContainsKey(visitID))
                    {
                        this.grdVisits.Rows[PrintIndexLookup[visitID]].Selected = false;
                        // "as int?" yields null when the VisitID cell is not a boxed int, such as
                        // DBNull. The row is still deselected, but no number is reported for it.
                        int? visitNumber = PrintRowLookup[visitID]?["VisitID"] as int?;
                        if (visitNumber != null)
                        {
                            missingVisitNumbers.Add(visitNumber.Value);
                        }
                    }
                }
            }
            return missingVisitNumbers;
        }

        /// <summary>
        /// Ids are queried in slices of 100 so each Contains list stays bounded. For example, 250
        /// ids run as offsets 0, 100 and 200 with slices of 100, 100 and 50. The related tables
        /// named in the Include calls are loaded in the same query. Ids with no matching
        /// VisitMaster are simply absent from the result, which AssociateRowData treats as missing.
        /// </summary>
        private Dictionary<string, clsVisitMasterData> GetRowData(List<string> VisitIDs)
        {
            Dictionary<string, clsVisitMasterData> visits = new Dictionary<string, clsVisitMasterData>();
            int offset = 0;
            int batchSize = 100;
            int count = VisitIDs.Count;
            // One context serves all the batches and is disposed once they finish.
            using (efOffice entity = this.cls_Office.GetEntity(true))
            {
                while (offset < count)
                {
                    List<string> batchIDs = VisitIDs.Skip(offset).Take(batchSize).ToList<string>();
                    foreach (OfficeServer.VisitMaster visitMaster in entity.VisitMaster.Include("VisitFinal").Include("VisitCMSDecision").Include("VisitTrailblazerDecision").Include("VisitAMADecision").Include("VisitHistoryUnobtainable").Include("VisitHistoryLevels").Include("Patients").Include("ProvidersAttending").Include("ProvidersRequesting").Include("Residents").Include("Payors").Where(o => batchIDs.Contains(o.VisitID)).ToList<OfficeServer.VisitMaster>())
                    {
                        // Each entity is converted to clsVisitMasterData through an explicit cast.
                        // A repeated VisitID overwrites the earlier entry.
                        visits[visitMaster.VisitID] = (clsVisitMasterData)visitMaster;
                    }
                    offset += batchSize;
                }
            }
            return visits;
        }

        /// <summary>
        /// Exact, case-sensitive matches on "delete", "archive" and "show history" set Enabled from
        /// the matching permission check. Any other string leaves the item as it was.
        /// </summary>
        private void loadPermissions(MenuItem item, string itemType)
        {
            if (!(itemType == "delete"))
            {
                if (!(itemType == "archive"))
                {
                    if (!(itemType == "show history"))
                    {
                        return;
                    }
                    item.Enabled = this.UserHasViewHistoryPermissions();
                }
                else
                {
                    item.Enabled = this.UserHasArchivePermissions();
                }
            }
            else
            {
                item.Enabled = this.UserHasDeletePermissions();
                return;
            }
        }

        /// <summary>
        /// A ProductID of -1 means the setting has not been read yet. After the first call the
        /// value is cached in the field. A missing ProductID setting is stored as 0, which counts
        /// as a report viewer.
        /// </summary>
        private bool isReportViewer()
        {
            // Only the first call reaches the settings store; later calls reuse the cached field.
            if (this.ProductID == -1)
            {
                if (MibemexVariables.DataExists("ProductID"))
                {
                    this.ProductID = DataConversion.ToInteger(MibemexVariables.GetData<string>("ProductID"));
                }
                else
                {
                    this.ProductID = 0;
                }
            }
            return this.ProductID == 0;
        }

        private bool UserHasDeletePermissions()
        {
            // A report viewer never gets delete, even when the user holds the permission.
            return !this.isReportViewer() && this.SelectedUser.HasPermission("5d8bf1f204e745d9ac230d76eed80cbe");
        }

        private bool UserHasArchivePermissions()
        {
            // Archive follows the same rule as delete: no report viewer, plus the permission.
            return !this.isReportViewer() && this.SelectedUser.HasPermission("afbd43ae691c435f91c5c498fba10306");
        }

        private bool UserHasViewHistoryPermissions()
        {
            // Unlike delete, archive and send, history only needs the permission, so report
            // viewers can still open it.
            return this.SelectedUser.HasPermission("c0263cac6af245fc85c64544c9791ea4");
        }

        private bool UserHasSendPermissions()
        {
            // Sending is blocked for report viewers regardless of permission.
            return !this.isReportViewer() && this.SelectedUser.HasPermission("8fe9ad52ae4d49ac884628d081e4903a");
        }

        /// <summary>
        /// A right-click builds a fresh menu every time, so permissions are re-checked on each
        /// open. A left release ends any column drag and column resize that the mouse-down handler
        /// started.
        /// </summary>
        private void grdVisits_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu contextMenu = new ContextMenu();
                MenuItem menuItem = new MenuItem("Select Grid Columns...");
                menuItem.Click += this.cmnuVisitsGrid_ItemClicked;
                contextMenu.MenuItems.Add(menuItem);
                MenuItem menuItem2 = new MenuItem("Reorder Grid Columns...");
                menuItem2.Click += this.cmnuVisitsGrid_ItemClicked;
                contextMenu.MenuItems.Add(menuItem2);
                contextMenu.MenuItems.Add(new MenuItem("-"));
                MenuItem menuItem3 = new MenuItem("Reset Grid to Default");
                menuItem3.Click += this.mnuResetGrid_Click;
                contextMenu.MenuItems.Add(menuItem3);
                MenuItem menuItem4 = new MenuItem("Export Grid Layout...");
                menuItem4.Click += this.mnuExportGridLayout_Click;
                contextMenu.MenuItems.Add(menuItem4);
                MenuItem menuItem5 = new MenuItem("Import Grid Layout...");
                menuItem5.Click += this.mnuImportGridLayout_Click;
                contextMenu.MenuItems.Add(menuItem5);
                // The send item is created before the switch so that the ProductID check after it
                // can still disable it. It is added to the menu only in the archive and normal
                // summary modes.
                MenuItem menuItem6 = new MenuItem("Send Visit(s) to Another Office...");
                menuItem6.Enabled = this.UserHasSendPermissions();
                // The history item is added only when the user may view history, not just shown
                // disabled.
                if (this.UserHasViewHistoryPermissions())
                {
                    contextMenu.MenuItems.Add(new MenuItem("-"));
                    MenuItem menuItem7 = new MenuItem("Show History...");
                    menuItem7.Click += this.cmnuVisitsGrid_ItemClicked;
                    contextMenu.MenuItems.Add(menuItem7);
                }
                // Summary types not listed here get only the common items.
                switch (this.summary_Type)
                {
                    case SummaryType.VisitSummaryArchive:
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        MenuItem menuItem8 = new MenuItem("Restore Archived Visit(s)");
                        this.loadPermissions(menuItem8, "archive");
                        menuItem8.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem8);
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        MenuItem menuItem9 = new MenuItem("Delete Visit(s)");
                        this.loadPermissions(menuItem9, "delete");
                        menuItem9.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem9);
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        // The send handler is attached only in the modes that actually add the
                        // item to the menu.
                        menuItem6.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem6);
                        break;
                    case SummaryType.VisitSummary:
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        MenuItem menuItem10 = new MenuItem("Delete Visit(s)");
                        this.loadPermissions(menuItem10, "delete");
                        menuItem10.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem10);
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        MenuItem menuItem11 = new MenuItem("Archive Visit(s)");
                        this.loadPermissions(menuItem11, "archive");
                        menuItem11.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem11);
                        contextMenu.MenuItems.Add(new MenuItem("-"));
                        menuItem6.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem6);
                        break;
                    // In DeletedVisits mode the send item is never added, and both the permanent
                    // delete and the restore item depend on the delete permission.
                    case SummaryType.DeletedVisits:
                        MenuItem menuItem12 = new MenuItem("Permanently Delete Visit(s)");
                        this.loadPermissions(menuItem12, "delete");
                        menuItem12.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem12);
                        MenuItem menuItem13 = new MenuItem("Restore Deleted Visit(s)");
                        // Restoring a deleted visit is gated by the delete permission, not by
                        // archive.
                        this.loadPermissions(menuItem13, "delete");
                        menuItem13.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem13);
                        break;
                }
                // This reads the raw setting and checks for "1", separately from isReportViewer,
                // which checks for 0. It overrides whatever the send permission check set.
                if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
                {
                    menuItem6.Enabled = false;
                }
                // The point is relative to the grid, so the menu opens where the user clicked.
                contextMenu.Show(this.grdVisits, new Point(e.X, e.Y));
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                this.columnDragging = false;
                // Double buffering, turned off when the resize began, is switched back on.
                if (this.ResizingColumns)
                {
                    this.SetGridDoubleBuffered(true);
                    this.ResizingColumns = false;
                }
            }
        }

        /// <summary>
        /// A left press on a column header counts as a resize when the grid is showing the
        /// east-west sizing cursor; otherwise it starts a column drag. The drag starts ScrollTimer,
        /// which auto-scrolls until the mouse-up handler clears columnDragging.
        /// </summary>
        private void grdVisits_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.grdVisits.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader)
            {
                if (Cursor.Current == Cursors.SizeWE)
                {
                    // Double buffering is switched off for the length of the resize and restored
                    // on mouse-up.
                    this.SetGridDoubleBuffered(false);
                    this.ResizingColumns = true;
                    return;
                }
                this.columnDragging = true;
                this.ScrollTimer.Start();
            }
        }

        /// <summary>
        /// DoubleBuffered is a protected Control property, so it is reached through reflection with
        /// NonPublic flags. The PropertyInfo is cached after the first lookup, and if it is not
        /// found the call does nothing.
        /// </summary>
        private void SetGridDoubleBuffered(bool val)
        {
            if (this.PropDoubleBuffered == null)
            {
                this.PropDoubleBuffered = this.grdVisits.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (this.PropDoubleBuffered != null)
            {
                this.PropDoubleBuffered.SetValue(this.grdVisits, val, null);
            }
        }

        /// <summary>
        /// The Elapsed event of System.Timers.Timer runs off the UI thread, so the grid is changed
        /// through BeginInvoke. The timer stops itself and resets the direction as soon as dragging
        /// ends.
        /// </summary>
        private void ScrollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!this.columnDragging)
            {
                // Resetting the direction here means the next drag starts without a leftover
                // scroll.
                this.AutoScrollDirection = 0;
                this.ScrollTimer.Stop();
                return;
            }
            // A direction of 0 leaves the grid where it is while the timer keeps ticking.
            if (this.AutoScrollDirection != 0)
            {
                // For example, an offset of 30 with direction -1 and magnitude 50 gives -20, which
                // is clamped to 0 below.
                int newPOS = this.grdVisits.HorizontalScrollingOffset + this.AutoScrollDirection * this.AutoScrollMagnitude;
                if (newPOS < 0)
                {
                    newPOS = 0;
                }
                base.BeginInvoke(new MethodInvoker(delegate()
                {
                    this.grdVisits.HorizontalScrollingOffset = newPOS;
                    // Only the header strip is redrawn, which is enough to repaint the dragged
                    // header at its new position.
                    this.grdVisits.Invalidate(new Rectangle(0, 0, this.grdVisits.Width, this.grdVisits.ColumnHeadersHeight));
                }));
            }
        }

        /// <summary>
        /// With auto-query on and no clear in progress, the change refilters at once behind the
        /// working image. Otherwise shouldQuery is set so a later query can pick up the change.
        /// </summary>
        private void rbtnVisitDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bool_AutoQuery && !this.isClearing)
            {
                this.cls_LoadingImage.ShowWorkingImage(false);
                this.HandleDateChange();
                // bool_isFilter is true only while FilterVisits runs.
                this.bool_isFilter = true;
                this.cls_VisitSummary.FilterVisits(true);
                this.bool_isFilter = false;
                this.cls_LoadingImage.CloseWorkingImage();
                return;
            }
            this.shouldQuery = true;
        }

        /// <summary>
        /// Asks for target offices and a confirmation, then handles one office after another. For
        /// each office, every selected row runs through SendVisitManagementItems in its own
        /// transaction, which fills sentVisits, unSentVisits and the two mapping tables. Then the
        /// SendVisits database function is called, and the rows it returns become send and receive
        /// audit entries. Any exception clears the send lookups and shows a critical dialog, and
        /// both dialogs are disposed in finally.
        /// </summary>
        private void SendVisits()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            frmOfficePicker frmOfficePicker = null;
            frmError frmError = null;
            try
            {
                // This instance is used only to open the entity context for the function call.
                clsOffice clsOffice = new clsOffice();
                clsOfficesData selectedOffice = this.frm_Main.SelectedOffice;
                frmOfficePicker = new frmOfficePicker(this, selectedOffice, null, true, true);
                // The picker's onUnlock event is routed to this form's Unlock handler.
                frmOfficePicker.onUnlock += new EventHandler(this.Unlock);
                DialogResult dialogResult = frmOfficePicker.ShowDialog(this);
                if (dialogResult == DialogResult.OK)
                {
                    IEnumerable<clsOfficesData> offices = frmOfficePicker.Offices;
                    // A null office list ends the send silently, with no message.
                    if (offices != null)
                    {
                        frmError = new frmError(new DialogInfo
                        {
                            DlgButtons = DialogButtons.YesNo,
                            DlgTitle = "Send Visit(s)",
                            DlgReason = "Send Visit(s)",
                            DlgMessage = "Would you like to send the selected visits?",
                            DlgType = DialogType.Question
                        });
                        if (frmError.ShowDialog(this) == DialogResult.Yes)
                        {
                            this.cls_LoadingImage.ShowWorkingImage(false);
                            // The issuing user's XML is built once and reused for every office's
                            // audit logs.
                            XDocument issuingUser = AuditTrail.MakeUserXML(this.SelectedUser);
                            DataTable dtGridVisits = (DataTable)this.grdVisits.DataSource;
                            // unSentVisits is shared across all offices, and the HashSet lists a
                            // visit rejected for several offices only once.
                            HashSet<int> unSentVisits = new HashSet<int>();
                            int sentVisitCount = 0;
                            bool sentToSelectedOffice = false;
                            using (IEnumerator<clsOfficesData> enumerator = offices.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    clsOfficesData officeData = enumerator.Current;
                                    // Both mapping tables are recreated for each office, so
                                    // mappings for one office never reach another. Their column
                                    // names become the JSON keys.
                                    DataTable dtConflicts = new DataTable();
                                    dtConflicts.Columns.Add("sourceVisitID");
                                    dtConflicts.Columns.Add("oldItemOfficeID");
                                    dtConflicts.Columns.Add("targetOfficeID");
                                    dtConflicts.Columns.Add("newPatientID");
                                    dtConflicts.Columns.Add("newProviderID");
                                    dtConflicts.Columns.Add("newRequesterID");
                                    dtConflicts.Columns.Add("newPayorID");
                                    dtConflicts.Columns.Add("newResidentID");
                                    dtConflicts.Columns.Add("newDocumentID");
                                    dtConflicts.Columns.Add("newFeeScheduleID");
                                    // newRisk is the only typed column; every other column uses
                                    // the default string type.
                                    dtConflicts.Columns.Add("newRisk", typeof(System.Data.SqlTypes.SqlBinary));
                                    dtConflicts.Columns.Add("newAdditionalProviderID");
                                    DataTable dtVisitNoteMacros = new DataTable();
                                    dtVisitNoteMacros.Columns.Add("sourceVisitID");
                                    dtVisitNoteMacros.Columns.Add("sourceNoteMacroID");
                                    dtVisitNoteMacros.Columns.Add("targetNoteMacroID");
                                    Console.WriteLine("{1}: Office:{0} sending", officeData.Name, DateTime.Now.ToShortTimeString());
                                    // sentVisits is rebuilt for each office and becomes the
                                    // @sourceVisits array.
                                    HashSet<string> sentVisits = new HashSet<string>();
                                    // The selected count lets the loop stop right after the last
                                    // selected row instead of scanning the rest of the grid.
                                    int selectedCount = this.grdVisits.Rows.GetRowCount(DataGridViewElementStates.Selected);
                                    // Every row is counted (Rows.Count, as GetRowCount(None) gives
                                    // on .NET; Mono's gives 0). The loop walks grid row indexes as
                                    // DefaultView indexes, so grid order must match the view's sort
                                    // and filter.
                                    int allRowCount = this.grdVisits.Rows.Count;
                                    int handledCount;
                                    int rowIndex = handledCount = 0;
                                    while (rowIndex < allRowCount)
                                    {
                                        if (this.grdVisits.Rows.GetRowState(rowIndex).HasFlag(DataGridViewElementStates.Selected))
                                        {
                                            DataRowView dataRowView = dtGridVisits.DefaultView[rowIndex];
                                            // Each row's work runs in its own scope, which
                                            // completes only if SendVisitManagementItems returns.
                                            // An exception disposes the scope uncompleted, so that
                                            // row's work is rolled back, and the error goes to the
                                            // catch block, which stops all later rows and offices.
                                            using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                                            {
                                                this.SendVisitManagementItems(dtGridVisits, officeData, dataRowView.Row, sentVisits, unSentVisits, dtConflicts, dtVisitNoteMacros, null);
                                                transactionScope.Complete();
                                                // Set whenever a row is handled for the office
                                                // currently shown, which triggers the poll nudge
                                                // after the loop.
                                                if (officeData.OfficeID == selectedOffice.OfficeID)
                                                {
                                                    sentToSelectedOffice = true;
                                                }
                                            }
                                            handledCount++;
                                            if (handledCount >= selectedCount)
                                            {
                                                break;
                                            }
                                        }
                                        rowIndex++;
                                    }
                                    // sentVisitCount totals visit ids queued across all offices. Any value
                                    // above zero switches the messages below to also say the other
                                    // visits were sent.
                                    sentVisitCount += sentVisits.Count;
                                    // The office schema's SendVisits function (OfficeServer/SendVisits.sql)
                                    // takes both tables as JSON rows, the risk's bytes as base64.
                                    NpgsqlParameter sourceVisitsParam = new NpgsqlParameter("@sourceVisits", sentVisits.ToArray());
                                    // The function receives the sent ids, the receiving office,
                                    // and the two mapping tables as JSON.
                                    NpgsqlParameter receivingOfficeParam = new NpgsqlParameter("@receivingOfficeID", officeData.OfficeID);
                                    NpgsqlParameter oldToNewParam = new NpgsqlParameter("@oldToNewParam", NpgsqlDbType.Json);
                                    // Each conflict row becomes a dictionary from column name to
                                    // value, and SqlBinary is unwrapped to a byte array or to
                                    // null. For example, a row whose newRisk holds bytes 0x01 0x02
                                    // serializes newRisk as "AQI=".
                                    oldToNewParam.Value = JsonConvert.SerializeObject(dtConflicts.Rows.Cast<DataRow>().Select(r => dtConflicts.Columns.Cast<DataColumn>()
                                        .ToDictionary(c => c.ColumnName, c => r[c] is System.Data.SqlTypes.SqlBinary b ? (b.IsNull ? null : b.Value) : r[c])));
                                    // Json.NET writes a DataTable as an array of row objects keyed
                                    // by column name.
                                    NpgsqlParameter noteMacrosParam = new NpgsqlParameter("@oldToNewNoteMacros", NpgsqlDbType.Json)
                                    {
                                        Value = JsonConvert.SerializeObject(dtVisitNoteMacros)
                                    };
                                    DataTable dtSentVisits = new DataTable();
                                    // The same transaction options are read again, for the second
                                    // scope and for the command timeout.
                                    TransactionOptions transactionOptions = MibemexVariables.GetData<TransactionOptions>("TransactionOptions");
                                    using (TransactionScope transactionScope2 = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
                                    {
                                        // The EF connection is cast to NpgsqlConnection, so the
                                        // context must be Npgsql-backed or the cast throws.
                                        using (efOffice entity = clsOffice.GetEntity(false))
                                        {
                                            NpgsqlCommand selectCommand = new NpgsqlCommand
                                            {
                                                Connection = (NpgsqlConnection)entity.Database.GetDbConnection(),
                                                CommandText = "SendVisits",
                                                CommandType = CommandType.StoredProcedure
                                            };
                                            // The transaction timeout is reused as the command
                                            // timeout. For example, a one minute timeout gives 60.
                                            // A negative value is clamped to 0, which Npgsql
                                            // treats as no limit.
                                            int commandTimeout = DataConversion.ToInteger(transactionOptions.Timeout.TotalSeconds);
                                            if (commandTimeout < 0)
                                            {
                                                commandTimeout = 0;
                                            }
                                            selectCommand.CommandTimeout = commandTimeout;
                                            selectCommand.Parameters.Add(sourceVisitsParam);
                                            selectCommand.Parameters.Add(receivingOfficeParam);
                                            selectCommand.Parameters.Add(oldToNewParam);
                                            selectCommand.Parameters.Add(noteMacrosParam);
                                            NpgsqlDataAdapter sqlDataAdapter = new NpgsqlDataAdapter(selectCommand);
                                            // Fill opens a closed connection and closes it again
                                            // afterwards. Because it runs inside
                                            // transactionScope2, the function's work commits only
                                            // when Complete runs after it.
                                            sqlDataAdapter.Fill(dtSentVisits);
                                            transactionScope2.Complete();
                                        }
                                    }
                                    List<AuditTrailData> auditRows = new List<AuditTrailData>();
                                    // One timestamp is shared by every audit row for this office.
                                    DateTime timeStamp = AuditTrail.GetTimeStamp(false);
                                    foreach (DataRow sentRow in dtSentVisits.Rows)
                                    {
                                        // Returned rows are matched back to dt_Visits by
                                        // SourceVisitID. A returned row with no match produces no
                                        // audit entries.
                                        DataRow sourceRow = this.cls_VisitSummary.dt_Visits.Select("VisitMasterID = '" + sentRow["SourceVisitID"].ToString() + "'").FirstOrDefault<DataRow>();
                                        if (sourceRow != null)
                                        {
                                            // The (int) casts need VisitID, Revision and
                                            // TargetSecondaryID to hold boxed ints; any other
                                            // value throws InvalidCastException, which goes to the
                                            // catch block.
                                            VisitSendLogData visitSendLogData = new VisitSendLogData
                                            {
                                                SourceVisitID = sourceRow["VisitMasterID"].ToString(),
                                                SourceSecondaryID = (int)sourceRow["VisitID"],
                                                SourceOfficeID = sourceRow["OfficeID"].ToString(),
                                                SourceOfficeName = sourceRow["Office"].ToString(),
                                                SourceRevision = (int)sourceRow["Revision"],
                                                TargetVisitID = sentRow["TargetVisitID"].ToString(),
                                                TargetSecondaryID = (int)sentRow["TargetSecondaryID"],
                                                TargetOfficeID = officeData.OfficeID,
                                                TargetOfficeName = officeData.Name,
                                                RevisionDate = timeStamp
                                            };
                                            // Each sent visit gets two entries: a send-side row
                                            // followed by a receive-side row.
                                            this.AddVisitSendLogs(auditRows, visitSendLogData, true);
                                            this.AddVisitSendLogs(auditRows, visitSendLogData, false);
                                        }
                                    }
                                    // The logs for this office are saved only after the function's
                                    // transaction has committed.
                                    this.SaveCollectedLogs(auditRows, issuingUser);
                                    Console.WriteLine("{1}: Office:{0} sent", officeData.Name, DateTime.Now.ToShortTimeString());
                                }
                            }
                            if (sentToSelectedOffice)
                            {
                                // The poll interval is dropped to 1 for 200 ms and then restored.
                                // This gives the main form's poll timer a brief window to fire and
                                // pick up visits that landed in the office on screen.
                                double interval = this.frm_Main.PollTimer.Interval;
                                this.frm_Main.PollTimer.Interval = 1.0;
                                Thread.Sleep(200);
                                this.frm_Main.PollTimer.Interval = interval;
                            }
                            // The working image is closed before the summary message box appears.
                            this.cls_LoadingImage.CloseWorkingImage();
                            string message;
                            // unSentVisits holds visit numbers reported as lacking a Patient,
                            // deduplicated across offices. For example, {7, 3} with sentVisitCount above zero
                            // yields the "Some of the selected visits" text followed by "3, 7".
                            if (unSentVisits.Count == 0)
                            {
                                // An empty unSentVisits means every selected visit was accepted
                                // for every chosen office.
                                message = "The visit(s) have been sent.";
                            }
                            else if (unSentVisits.Count > 1)
                            {
                                List<int> unSentNumbers = unSentVisits.ToList<int>();
                                unSentNumbers.Sort();
                                if (sentVisitCount > 0)
                                {
                                    message = "Some of the selected visits did not have Patients and could not be sent.";
                                    message += "\n\nAll other visit(s) have been sent.";
                                }
                                else
                                {
                                    message = "The selected visits did not have Patients and could not be sent.";
                                }
                                message = message + "\n\nThe following visits were not sent: " + string.Join(", ", unSentNumbers);
                            }
                            else
                            {
                                // For a single unsent visit such as {9}, the message reads "Visit
                                // #9 does not have a Patient...". The "All other visit(s)" line is
                                // added only if at least one visit id was queued.
                                message = "Visit #" + unSentVisits.First<int>().ToString() + " does not have a Patient and could not be sent.";
                                if (sentVisitCount > 0)
                                {
                                    message += "\n\nAll other visit(s) have been sent.";
                                }
                            }
                            stopwatch.Stop();
                            Console.WriteLine("Sent Visits in: " + stopwatch.ElapsedMilliseconds.ToString() + "ms");
                            MessageBox.Show(this, message, "Sent Visits");
                        }
                    }
                }
                else if (dialogResult == DialogResult.Abort)
                {
                    // An Abort from the picker closes this form with an Abort result, and nothing
                    // is sent.
                    base.DialogResult = DialogResult.Abort;
                    base.Close();
                }
            }
            catch (Exception ex)
            {
                // Clearing the lookups on failure keeps cached mappings from one failed send out
                // of the next attempt.
                this.ClearSendLookups();
                frmError frmError2 = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.Ok,
                    DlgTitle = "Send Error",
                    DlgReason = "The visit(s) have not been sent.",
                    DlgMessage = ex.Message,
                    DlgType = DialogType.Critical
                });
                // The exception is attached to the dialog so it can show the full details.
                frmError2.e = ex;
                frmError2.ShowDialog(this);
            }
            finally
            {
                // Forms shown with ShowDialog are not disposed when they close, so both dialogs
                // are disposed here whatever the outcome.
                if (frmOfficePicker != null && !frmOfficePicker.IsDisposed)
                {
                    frmOfficePicker.Dispose();
                }
                if (frmError != null && !frmError.IsDisposed)
                {
                    frmError.Dispose();
                }
            }
        }

        /// <summary>
        /// Empties all nine sent-item lookup dictionaries, for patients, APs, RPs, payors, fee
        /// schedules, residents, risks, specialties and note macros.
        /// </summary>
        private void ClearSendLookups()
        {
            this.dictSentPatients.Clear();
            this.dictSentAPs.Clear();
            this.dictSentRPs.Clear();
            this.dictSentPayors.Clear();
            this.dictSentFeeSchedules.Clear();
            this.dictSentResidents.Clear();
            this.dictSentRisks.Clear();
            this.dictSentSpecialties.Clear();
            this.dictSentNoteMacros.Clear();
        }

        /// <summary>
        /// Builds one audit row and appends it to the list without saving it. With Send true, the
        /// primary id and office XML describe the source side and the affected office is the
        /// target; with Send false, the roles are mirrored. The affected ids always list both
        /// visits: the target at revision 1 and the source at its current revision.
        /// </summary>
        private void AddVisitSendLogs(List<AuditTrailData> lstAuditTrail, VisitSendLogData data, bool Send)
        {
            // PrimaryIds holds one row with UID, OfficeID, a display name and RevisionDate.
            XDocument primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XElement visitRow = new XElement("row");
            visitRow.Add(new XElement("UID", Send ? data.SourceVisitID : data.TargetVisitID));
            visitRow.Add(new XElement("OfficeID", Send ? data.SourceOfficeID : data.TargetOfficeID));
            // For example, a SourceSecondaryID of 42 on the send side gives "Visit 42".
            visitRow.Add(new XElement("displayedName", "Visit " + (Send ? data.SourceSecondaryID : data.TargetSecondaryID).ToString()));
            // RevisionDate is formatted with DateTime.ToString, so the text follows the current
            // culture.
            visitRow.Add(new XElement("RevisionDate", data.RevisionDate.ToString()));
            primaryIDs.Element("PrimaryIds").Element("table").Add(visitRow);
            XDocument affectedIDs = XDocument.Parse("<table />");
            // The office name goes through escapeString because it is spliced into text that
            // XElement.Parse reads.
            XElement officeRow = XElement.Parse(string.Concat(new string[]
            {
                "<row><officeID>",
                Send ? data.TargetOfficeID : data.SourceOfficeID,
                "</officeID><Name>",
                DataConversion.escapeString(Send ? data.TargetOfficeName : data.SourceOfficeName),
                "</Name></row>"
            }));
            affectedIDs.Element("table").Add(officeRow);
            // The target visit's revision is written as 1 whatever its actual revision is.
            XElement targetVisitRow = XElement.Parse("<row><visitID>" + data.TargetVisitID + "</visitID><SecondaryID>" + data.TargetSecondaryID.ToString() + "</SecondaryID><revision>1</revision></row>");
            affectedIDs.Element("table").Add(targetVisitRow);
            XElement sourceVisitRow = XElement.Parse(string.Concat(new string[]
            {
                "<row><visitID>",
                data.SourceVisitID,
                "</visitID><SecondaryID>",
                data.SourceSecondaryID.ToString(),
                "</SecondaryID><revision>",
                data.SourceRevision.ToString(),
                "</revision></row>"
            }));
            affectedIDs.Element("table").Add(sourceVisitRow);
            // The office XML names the office on the primary side of this row.
            XDocument officeXml = XDocument.Parse("<table></table>");
            XElement officeXmlRow = new XElement("row");
            officeXmlRow.Add(new XElement("OfficeID", Send ? data.SourceOfficeID : data.TargetOfficeID));
            officeXmlRow.Add(new XElement("Name", Send ? data.SourceOfficeName : data.TargetOfficeName));
            officeXml.Element("table").Add(officeXmlRow);
            // The event class is 5 for the send-side row and 6 for the receive side.
            int eventClassID = 5;
            if (!Send)
            {
                eventClassID = 6;
            }
            AuditTrailData auditTrailData = AuditTrail.CreateAuditTrailRow("Visit", eventClassID, 2, 1, primaryIDs);
            auditTrailData.AffectedIDs = affectedIDs;
            auditTrailData.OfficeXML = officeXml;
            // The row is only queued; SendVisits saves the whole batch through SaveCollectedLogs.
            lstAuditTrail.Add(auditTrailData);
        }
    }
}
