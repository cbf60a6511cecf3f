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
        /// Returns false without writing when the list is empty. Otherwise the caller's list is
        /// sorted in place and the log file is overwritten. A write failure is logged and reported
        /// as false.
        /// </summary>
        private bool LogMissingVisits(List<int> MissingVisits)
        {
            bool result;
            if (MissingVisits.Count == 0)
            {
                result = false;
            }
            else
            {
                try
                {
                    MissingVisits.Sort();
                    string contents = "Visit IDs\r\n---------\r\n" + string.Join("\r\n", MissingVisits);
                    File.WriteAllText(MibemexVariables.MibemexDirectory + "MissingVisits.log", contents);
                    result = true;
                }
                catch (Exception ex)
                {
                    frmError.logException(ex);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Loads visit details for the selected rows that lack Data. It returns the VisitID numbers
        /// that could not be loaded, and those rows are deselected.
        /// </summary>
        private List<int> GetPrintingVisits()
        {
            Dictionary<string, DataRow> dictionary = new Dictionary<string, DataRow>();
            Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
            DataTable dataTable = (DataTable)grdVisits.DataSource;
            int i = 0;
            int count = grdVisits.Rows.Count;
            while (i < count)
            {
                if (grdVisits.Rows.GetRowState(i).HasFlag(DataGridViewElementStates.Selected))
                {
                    DataRow row = dataTable.DefaultView[i].Row;
                    if (row["Data"] is DBNull || row["Data"] == null)
                    {
                        this.FindRowsWithoutData(dataTable, row, i, dictionary, dictionary2);
                    }
                }
                i++;
            }
            return this.AssociateRowData(dictionary, dictionary2);
        }

        /// <summary>
        /// Besides the row itself, its parent and child visits are queued if they also lack Data,
        /// so they load in the same batch.
        /// </summary>
        private void FindRowsWithoutData(DataTable dtVisits, DataRow row, int index, Dictionary<string, DataRow> PrintRowLookup, Dictionary<string, int> PrintIndexLookup)
        {
            if (row["Data"] is DBNull || row["Data"] == null)
            {
                string text = row["ParentVisitID"] as string;
                if (!string.IsNullOrEmpty(text))
                {
                    // Only the first match is used. A parent or child already holding Data, or one
                    // not in the table, is not queued.
                    DataRow dataRow = dtVisits.Select("VisitMasterID = '" + text + "'").FirstOrDefault<DataRow>();
                    if (dataRow != null && (dataRow["Data"] == null || dataRow["Data"] is DBNull))
                    {
                        // Related rows go into the row lookup only, not the index lookup. If they
                        // fail to load, they are neither deselected nor reported as missing.
                        PrintRowLookup[text] = dataRow;
                    }
                }
                string text2 = row["ChildVisitID"] as string;
                if (!string.IsNullOrEmpty(text2))
                {
                    DataRow dataRow2 = dtVisits.Select("VisitMasterID = '" + text2 + "'").FirstOrDefault<DataRow>();
                    if (dataRow2 != null && (dataRow2["Data"] == null || dataRow2["Data"] is DBNull))
                    {
                        PrintRowLookup[text2] = dataRow2;
                    }
                }
                if (row["Data"] == null || row["Data"] is DBNull)
                {
                    VisitSummariesObjects visitSummariesObjects = row["VisitSummariesObject"] as VisitSummariesObjects;
                    if (visitSummariesObjects != null)
                    {
                        if (visitSummariesObjects.VisitMasterObject != null)
                        {
                            // A previously loaded VisitMasterObject is reused without a database
                            // round trip.
                            row["Data"] = visitSummariesObjects.VisitMasterObject;
                            return;
                        }
                        // Keys in both lookups are later passed to GetRowData as
                        // VisitMaster.VisitID values. A row queued here is also recorded by grid
                        // index so it can be deselected if nothing loads.
                        PrintRowLookup[visitSummariesObjects.VisitID] = row;
                        PrintIndexLookup[visitSummariesObjects.VisitID] = index;
                        return;
                    }
                    else
                    {
                        // A row with no VisitSummariesObject cannot be loaded, so it is dropped
                        // from the selection.
                        this.grdVisits.Rows[index].Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Loaded visits are written into Data. Selected rows that found no match are deselected
        /// and their VisitID is returned.
        /// </summary>
        private List<int> AssociateRowData(Dictionary<string, DataRow> PrintRowLookup, Dictionary<string, int> PrintIndexLookup)
        {
            List<int> list = new List<int>();
            List<string> list2 = PrintRowLookup.Keys.ToList<string>();
            if (list2.Count > 0)
            {
                Dictionary<string, clsVisitMasterData> rowData = this.GetRowData(list2);
                foreach (string text in PrintRowLookup.Keys)
                {
                    if (rowData.ContainsKey(text))
                    {
                        VisitSummariesObjects visitSummariesObjects = PrintRowLookup[text]["VisitSummariesObject"] as VisitSummariesObjects;
                        if (visitSummariesObjects != null)
                        {
                            // Caching the loaded object on the summary object lets a later print
                            // reuse it through the branch that assigns Data directly.
                            visitSummariesObjects.VisitMasterObject = rowData[text];
                        }
                        PrintRowLookup[text]["Data"] = rowData[text];
                    }
                    else if (PrintIndexLookup.ContainsKey(text))
                    {
                        this.grdVisits.Rows[PrintIndexLookup[text]].Selected = false;
                        // If VisitID is null or not an int, the row is deselected but not added to
                        // the returned list.
                        int? num = PrintRowLookup[text]?["VisitID"] as int?;
                        if (num != null)
                        {
                            list.Add(num.Value);
                        }
                    }
                }
            }
            return list;
        }

        private Dictionary<string, clsVisitMasterData> GetRowData(List<string> VisitIDs)
        {
            Dictionary<string, clsVisitMasterData> dictionary = new Dictionary<string, clsVisitMasterData>();
            int num = 0;
            // Lookups run in batches of 100 ids, each becoming one Contains query. For example,
            // 250 ids gives three queries covering 0-99, 100-199 and 200-249. Ids with no match
            // are simply absent from the result.
            int num2 = 100;
            int count = VisitIDs.Count;
            using (efOffice entity = this.cls_Office.GetEntity(true))
            {
                while (num < count)
                {
                    List<string> tmpVisits = VisitIDs.Skip(num).Take(num2).ToList<string>();
                    // The related tables are loaded eagerly here because the context is disposed
                    // before the converted objects are used.
                    foreach (OfficeServer.VisitMaster visitMaster in entity.VisitMaster.Include("VisitFinal").Include("VisitCMSDecision").Include("VisitTrailblazerDecision").Include("VisitAMADecision").Include("VisitHistoryUnobtainable").Include("VisitHistoryLevels").Include("Patients").Include("ProvidersAttending").Include("ProvidersRequesting").Include("Residents").Include("Payors").Where(o => tmpVisits.Contains(o.VisitID)).ToList<OfficeServer.VisitMaster>())
                    {
                        dictionary[visitMaster.VisitID] = (clsVisitMasterData)visitMaster;
                    }
                    num += num2;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// An unrecognised itemType leaves the item's Enabled state unchanged.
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
        /// -1 means ProductID has not been read yet. The value is cached after the first call, and
        /// a missing entry is treated as 0. Later changes to the stored value are not seen.
        /// </summary>
        private bool isReportViewer()
        {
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
            // Delete, archive and send are refused whenever isReportViewer is true, whatever the
            // permission. History depends only on the permission.
            return !this.isReportViewer() && this.SelectedUser.HasPermission("5d8bf1f204e745d9ac230d76eed80cbe");
        }

        private bool UserHasArchivePermissions()
        {
            return !this.isReportViewer() && this.SelectedUser.HasPermission("afbd43ae691c435f91c5c498fba10306");
        }

        private bool UserHasViewHistoryPermissions()
        {
            return this.SelectedUser.HasPermission("c0263cac6af245fc85c64544c9791ea4");
        }

        private bool UserHasSendPermissions()
        {
            return !this.isReportViewer() && this.SelectedUser.HasPermission("8fe9ad52ae4d49ac884628d081e4903a");
        }

        private void grdVisits_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // The menu is rebuilt on every right-click, so permissions and ProductID are
                // re-read each time.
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
                MenuItem menuItem6 = new MenuItem("Send Visit(s) to Another Office...");
                // Enabled is set before the switch. The ProductID check below runs afterwards so
                // it can override this.
                menuItem6.Enabled = this.UserHasSendPermissions();
                if (this.UserHasViewHistoryPermissions())
                {
                    contextMenu.MenuItems.Add(new MenuItem("-"));
                    MenuItem menuItem7 = new MenuItem("Show History...");
                    menuItem7.Click += this.cmnuVisitsGrid_ItemClicked;
                    contextMenu.MenuItems.Add(menuItem7);
                }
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
                    case SummaryType.DeletedVisits:
                        MenuItem menuItem12 = new MenuItem("Permanently Delete Visit(s)");
                        this.loadPermissions(menuItem12, "delete");
                        menuItem12.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem12);
                        // Restoring deleted visits is gated on the delete permission, not the
                        // archive permission.
                        MenuItem menuItem13 = new MenuItem("Restore Deleted Visit(s)");
                        this.loadPermissions(menuItem13, "delete");
                        menuItem13.Click += this.cmnuVisitsGrid_ItemClicked;
                        contextMenu.MenuItems.Add(menuItem13);
                        break;
                }
                // This reads the stored ProductID directly rather than the value cached by
                // isReportViewer.
                if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
                {
                    menuItem6.Enabled = false;
                }
                contextMenu.Show(this.grdVisits, new Point(e.X, e.Y));
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // Ending the drag here lets the next timer tick stop the timer.
                this.columnDragging = false;
                if (this.ResizingColumns)
                {
                    this.SetGridDoubleBuffered(true);
                    this.ResizingColumns = false;
                }
            }
        }

        private void grdVisits_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.grdVisits.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.ColumnHeader)
            {
                // A SizeWE cursor over the header means a column border is being dragged, so this
                // is a resize rather than a column move. Double buffering stays off until MouseUp
                // restores it.
                if (Cursor.Current == Cursors.SizeWE)
                {
                    this.SetGridDoubleBuffered(false);
                    this.ResizingColumns = true;
                    return;
                }
                this.columnDragging = true;
                // The timer keeps running until a tick sees columnDragging cleared by MouseUp.
                this.ScrollTimer.Start();
            }
        }

        private void SetGridDoubleBuffered(bool val)
        {
            if (this.PropDoubleBuffered == null)
            {
                // DoubleBuffered is not public on the grid, so it is reached through reflection.
                // The PropertyInfo is cached after the first lookup. If it is not found, the call
                // does nothing.
                this.PropDoubleBuffered = this.grdVisits.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (this.PropDoubleBuffered != null)
            {
                this.PropDoubleBuffered.SetValue(this.grdVisits, val, null);
            }
        }

        /// <summary>
        /// If the timer ticks off the UI thread, the scroll change is marshalled back with
        /// BeginInvoke. The timer stops itself on the first tick after the drag ends and resets the
        /// direction.
        /// </summary>
        private void ScrollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!this.columnDragging)
            {
                this.AutoScrollDirection = 0;
                this.ScrollTimer.Stop();
                return;
            }
            if (this.AutoScrollDirection != 0)
            {
                // For example, offset 120, direction -1 and magnitude 50 gives 70. An offset of 30
                // would give -20, clamped to 0. No upper clamp is applied here.
                int newPOS = this.grdVisits.HorizontalScrollingOffset + this.AutoScrollDirection * this.AutoScrollMagnitude;
                if (newPOS < 0)
                {
                    newPOS = 0;
                }
                base.BeginInvoke(new MethodInvoker(delegate()
                {
                    this.grdVisits.HorizontalScrollingOffset = newPOS;
                    // Only the header strip is repainted, since that is where the dragged column
                    // is drawn.
                    this.grdVisits.Invalidate(new Rectangle(0, 0, this.grdVisits.Width, this.grdVisits.ColumnHeadersHeight));
                }));
            }
        }

        private void rbtnVisitDate_CheckedChanged(object sender, EventArgs e)
        {
            if (this.bool_AutoQuery && !this.isClearing)
            {
                this.cls_LoadingImage.ShowWorkingImage(false);
                this.HandleDateChange();
                // bool_isFilter is true only for the duration of this filter call.
                this.bool_isFilter = true;
                this.cls_VisitSummary.FilterVisits(true);
                this.bool_isFilter = false;
                this.cls_LoadingImage.CloseWorkingImage();
                return;
            }
            // With auto-query off, or while clearing, the change is only flagged for a later
            // query.
            this.shouldQuery = true;
        }

        /// <summary>
        /// Per target office, each selected visit's related items are prepared. Then one SendVisits
        /// call moves them all, and the send and receive audit rows are saved.
        /// </summary>
        private void SendVisits()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            frmOfficePicker frmOfficePicker = null;
            frmError frmError = null;
            try
            {
                clsOffice clsOffice = new clsOffice();
                clsOfficesData selectedOffice = this.frm_Main.SelectedOffice;
                frmOfficePicker = new frmOfficePicker(this, selectedOffice, null, true, true);
                frmOfficePicker.onUnlock += new EventHandler(this.Unlock);
                DialogResult dialogResult = frmOfficePicker.ShowDialog(this);
                if (dialogResult == DialogResult.OK)
                {
                    IEnumerable<clsOfficesData> offices = frmOfficePicker.Offices;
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
                            XDocument issuingUser = AuditTrail.MakeUserXML(this.SelectedUser);
                            DataTable dataTable = (DataTable)this.grdVisits.DataSource;
                            HashSet<int> hashSet = new HashSet<int>();
                            int num = 0;
                            bool flag = false;
                            using (IEnumerator<clsOfficesData> enumerator = offices.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    clsOfficesData officeData = enumerator.Current;
                                    DataTable dataTable2 = new DataTable();
                                    dataTable2.Columns.Add("sourceVisitID");
                                    dataTable2.Columns.Add("oldItemOfficeID");
                                    dataTable2.Columns.Add("targetOfficeID");
                                    dataTable2.Columns.Add("newPatientID");
                                    dataTable2.Columns.Add("newProviderID");
                                    dataTable2.Columns.Add("newRequesterID");
                                    dataTable2.Columns.Add("newPayorID");
                                    dataTable2.Columns.Add("newResidentID");
                                    dataTable2.Columns.Add("newDocumentID");
                                    dataTable2.Columns.Add("newFeeScheduleID");
                                    dataTable2.Columns.Add("newRisk", typeof(System.Data.SqlTypes.SqlBinary));
                                    dataTable2.Columns.Add("newAdditionalProviderID");
                                    DataTable dataTable3 = new DataTable();
                                    dataTable3.Columns.Add("sourceVisitID");
                                    dataTable3.Columns.Add("sourceNoteMacroID");
                                    dataTable3.Columns.Add("targetNoteMacroID");
                                    Console.WriteLine("{1}: Office:{0} sending", officeData.Name, DateTime.Now.ToShortTimeString());
                                    HashSet<string> hashSet2 = new HashSet<string>();
                                    int rowCount = this.grdVisits.Rows.GetRowCount(DataGridViewElementStates.Selected);
                                    // Every row is counted (Rows.Count, as GetRowCount(None) gives
                                    // on .NET; Mono's gives 0). The loop walks grid row indexes as
                                    // DefaultView indexes, so grid order must match the view's sort
                                    // and filter.
                                    int rowCount2 = this.grdVisits.Rows.Count;
                                    int num3;
                                    int num2 = num3 = 0;
                                    while (num2 < rowCount2)
                                    {
                                        if (this.grdVisits.Rows.GetRowState(num2).HasFlag(DataGridViewElementStates.Selected))
                                        {
                                            DataRowView dataRowView = dataTable.DefaultView[num2];
                                            // Each selected visit's items are committed in their
                                            // own transaction before the SendVisits procedure
                                            // runs. If there is no ambient transaction, a later
                                            // exception leaves the earlier visits' items
                                            // committed.
                                            using (TransactionScope transactionScope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                                            {
                                                this.SendVisitManagementItems(dataTable, officeData, dataRowView.Row, hashSet2, hashSet, dataTable2, dataTable3, null);
                                                transactionScope.Complete();
                                                // Set when the current office is one of the targets,
                                                // so the poll below can pick up the visits it just
                                                // received.
                                                if (officeData.OfficeID == selectedOffice.OfficeID)
                                                {
                                                    flag = true;
                                                }
                                            }
                                            num3++;
                                            // Stops the scan once every selected row has been
                                            // handled, so rows after the last selection are never
                                            // visited.
                                            if (num3 >= rowCount)
                                            {
                                                break;
                                            }
                                        }
                                        num2++;
                                    }
                                    // num totals visit ids queued across all offices. Any value
                                    // above zero switches the messages below to also say the other
                                    // visits were sent.
                                    num += hashSet2.Count;
                                    // The office schema's SendVisits function (OfficeServer/SendVisits.sql)
                                    // takes both tables as JSON rows, the risk's bytes as base64.
                                    NpgsqlParameter sqlParameter = new NpgsqlParameter("@sourceVisits", hashSet2.ToArray());
                                    NpgsqlParameter sqlParameter2 = new NpgsqlParameter("@receivingOfficeID", officeData.OfficeID);
                                    NpgsqlParameter sqlParameter3 = new NpgsqlParameter("@oldToNewParam", NpgsqlDbType.Json);
                                    sqlParameter3.Value = JsonConvert.SerializeObject(dataTable2.Rows.Cast<DataRow>().Select(r => dataTable2.Columns.Cast<DataColumn>()
                                        .ToDictionary(c => c.ColumnName, c => r[c] is System.Data.SqlTypes.SqlBinary b ? (b.IsNull ? null : b.Value) : r[c])));
                                    NpgsqlParameter value = new NpgsqlParameter("@oldToNewNoteMacros", NpgsqlDbType.Json)
                                    {
                                        Value = JsonConvert.SerializeObject(dataTable3)
                                    };
                                    DataTable dataTable4 = new DataTable();
                                    TransactionOptions data = MibemexVariables.GetData<TransactionOptions>("TransactionOptions");
                                    using (TransactionScope transactionScope2 = new TransactionScope(TransactionScopeOption.Required, data))
                                    {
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
                                            int num4 = DataConversion.ToInteger(data.Timeout.TotalSeconds);
                                            if (num4 < 0)
                                            {
                                                num4 = 0;
                                            }
                                            selectCommand.CommandTimeout = num4;
                                            selectCommand.Parameters.Add(sqlParameter);
                                            selectCommand.Parameters.Add(sqlParameter2);
                                            selectCommand.Parameters.Add(sqlParameter3);
                                            selectCommand.Parameters.Add(value);
                                            NpgsqlDataAdapter sqlDataAdapter = new NpgsqlDataAdapter(selectCommand);
                                            sqlDataAdapter.Fill(dataTable4);
                                            transactionScope2.Complete();
                                        }
                                    }
                                    List<AuditTrailData> list = new List<AuditTrailData>();
                                    // One timestamp is shared by every audit row written for this
                                    // office.
                                    DateTime timeStamp = AuditTrail.GetTimeStamp(false);
                                    foreach (DataRow dataRow in dataTable4.Rows)
                                    {
                                        // Each returned row is matched back to the grid's visit
                                        // table. Returned rows with no match there get no audit
                                        // entry.
                                        DataRow dataRow2 = this.cls_VisitSummary.dt_Visits.Select("VisitMasterID = '" + dataRow["SourceVisitID"].ToString() + "'").FirstOrDefault<DataRow>();
                                        if (dataRow2 != null)
                                        {
                                            VisitSendLogData visitSendLogData = new VisitSendLogData
                                            {
                                                SourceVisitID = dataRow2["VisitMasterID"].ToString(),
                                                SourceSecondaryID = (int)dataRow2["VisitID"],
                                                SourceOfficeID = dataRow2["OfficeID"].ToString(),
                                                SourceOfficeName = dataRow2["Office"].ToString(),
                                                SourceRevision = (int)dataRow2["Revision"],
                                                TargetVisitID = dataRow["TargetVisitID"].ToString(),
                                                TargetSecondaryID = (int)dataRow["TargetSecondaryID"],
                                                TargetOfficeID = officeData.OfficeID,
                                                TargetOfficeName = officeData.Name,
                                                RevisionDate = timeStamp
                                            };
                                            // Two audit rows per visit: a send row from the
                                            // source's side and a receive row from the target's
                                            // side.
                                            this.AddVisitSendLogs(list, visitSendLogData, true);
                                            this.AddVisitSendLogs(list, visitSendLogData, false);
                                        }
                                    }
                                    this.SaveCollectedLogs(list, issuingUser);
                                    Console.WriteLine("{1}: Office:{0} sent", officeData.Name, DateTime.Now.ToShortTimeString());
                                }
                            }
                            if (flag)
                            {
                                // The poll interval drops to 1 for 200 ms so the main poll fires
                                // soon, then the previous interval is put back. The sleep blocks
                                // this thread for that time.
                                double interval = this.frm_Main.PollTimer.Interval;
                                this.frm_Main.PollTimer.Interval = 1.0;
                                Thread.Sleep(200);
                                this.frm_Main.PollTimer.Interval = interval;
                            }
                            this.cls_LoadingImage.CloseWorkingImage();
                            string text;
                            // hashSet holds visit numbers reported as lacking a Patient,
                            // deduplicated across offices. For example, {7, 3} with num above zero
                            // yields the "Some of the selected visits" text followed by "3, 7".
                            if (hashSet.Count == 0)
                            {
                                text = "The visit(s) have been sent.";
                            }
                            else if (hashSet.Count > 1)
                            {
                                List<int> list2 = hashSet.ToList<int>();
                                list2.Sort();
                                if (num > 0)
                                {
                                    text = "Some of the selected visits did not have Patients and could not be sent.";
                                    text += "\n\nAll other visit(s) have been sent.";
                                }
                                else
                                {
                                    text = "The selected visits did not have Patients and could not be sent.";
                                }
                                text = text + "\n\nThe following visits were not sent: " + string.Join(", ", list2);
                            }
                            else
                            {
                                text = "Visit #" + hashSet.First<int>().ToString() + " does not have a Patient and could not be sent.";
                                if (num > 0)
                                {
                                    text += "\n\nAll other visit(s) have been sent.";
                                }
                            }
                            stopwatch.Stop();
                            Console.WriteLine("Sent Visits in: " + stopwatch.ElapsedMilliseconds.ToString() + "ms");
                            MessageBox.Show(this, text, "Sent Visits");
                        }
                    }
                }
                else if (dialogResult == DialogResult.Abort)
                {
                    // Abort from the picker closes this screen with Abort as well.
                    base.DialogResult = DialogResult.Abort;
                    base.Close();
                }
            }
            catch (Exception ex)
            {
                // The per-send lookups are emptied only on failure, so a failed send leaves none
                // of its entries for the next attempt.
                this.ClearSendLookups();
                frmError frmError2 = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.Ok,
                    DlgTitle = "Send Error",
                    DlgReason = "The visit(s) have not been sent.",
                    DlgMessage = ex.Message,
                    DlgType = DialogType.Critical
                });
                frmError2.e = ex;
                frmError2.ShowDialog(this);
            }
            finally
            {
                // Forms shown with ShowDialog are hidden, not disposed, when closed, so both
                // dialogs are disposed here.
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
        /// Send true writes the source visit as the primary id with the target as the counter-party
        /// office. Send false writes the mirror. AffectedIDs always holds three rows: the
        /// counter-party office, the target visit at revision 1, and the source visit at its
        /// current revision.
        /// </summary>
        private void AddVisitSendLogs(List<AuditTrailData> lstAuditTrail, VisitSendLogData data, bool Send)
        {
            XDocument xdocument = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XElement xelement = new XElement("row");
            xelement.Add(new XElement("UID", Send ? data.SourceVisitID : data.TargetVisitID));
            xelement.Add(new XElement("OfficeID", Send ? data.SourceOfficeID : data.TargetOfficeID));
            xelement.Add(new XElement("displayedName", "Visit " + (Send ? data.SourceSecondaryID : data.TargetSecondaryID).ToString()));
            // ToString follows the current culture's date format.
            xelement.Add(new XElement("RevisionDate", data.RevisionDate.ToString()));
            xdocument.Element("PrimaryIds").Element("table").Add(xelement);
            XDocument xdocument2 = XDocument.Parse("<table />");
            // XElement.Parse takes these pieces as raw markup, unlike the values added through new
            // XElement above, which LINQ to XML escapes itself.
            XElement xelement2 = XElement.Parse(string.Concat(new string[]
            {
                "<row><officeID>",
                Send ? data.TargetOfficeID : data.SourceOfficeID,
                "</officeID><Name>",
                DataConversion.escapeString(Send ? data.TargetOfficeName : data.SourceOfficeName),
                "</Name></row>"
            }));
            xdocument2.Element("table").Add(xelement2);
            XElement xelement3 = XElement.Parse("<row><visitID>" + data.TargetVisitID + "</visitID><SecondaryID>" + data.TargetSecondaryID.ToString() + "</SecondaryID><revision>1</revision></row>");
            xdocument2.Element("table").Add(xelement3);
            XElement xelement4 = XElement.Parse(string.Concat(new string[]
            {
                "<row><visitID>",
                data.SourceVisitID,
                "</visitID><SecondaryID>",
                data.SourceSecondaryID.ToString(),
                "</SecondaryID><revision>",
                data.SourceRevision.ToString(),
                "</revision></row>"
            }));
            xdocument2.Element("table").Add(xelement4);
            XDocument xdocument3 = XDocument.Parse("<table></table>");
            XElement xelement5 = new XElement("row");
            xelement5.Add(new XElement("OfficeID", Send ? data.SourceOfficeID : data.TargetOfficeID));
            xelement5.Add(new XElement("Name", Send ? data.SourceOfficeName : data.TargetOfficeName));
            xdocument3.Element("table").Add(xelement5);
            // Event class 5 marks the send row and 6 the receive row.
            int eventClassID = 5;
            if (!Send)
            {
                eventClassID = 6;
            }
            AuditTrailData auditTrailData = AuditTrail.CreateAuditTrailRow("Visit", eventClassID, 2, 1, xdocument);
            auditTrailData.AffectedIDs = xdocument2;
            auditTrailData.OfficeXML = xdocument3;
            lstAuditTrail.Add(auditTrailData);
        }
    }
}
