/*
 * Keeps the patient control's attending, additional and requesting provider drop-downs and the fee
 * schedule table in step with the office data. A full load rebuilds a DataTable, binds it to a
 * combo box and stores a ProviderID-to-DataRowView dictionary in that combo's Tag. A Reload method
 * then patches the same table and dictionary in place. It first drops rows that audit-trail
 * updates from the last hour flag, then merges the providers fetched since the stored revision
 * stamp (APRevision, RPRevision). The Set methods find a provider through the Tag dictionary and
 * select it, reloading and retrying when it is missing, so a full load must have built that
 * dictionary first.
 */
using Mibemex.Dialog;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Data;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using System.Diagnostics;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// Updates dt_AttendingProviders in place rather than rebuilding it, so the combos keep the
        /// same bound table and the same Tag dictionary. It makes two passes: an audit-trail pass
        /// that removes stale rows, then a fetch pass that adds, refreshes or archives rows. Any
        /// exception is logged and rethrown.
        /// </summary>
        public void ReloadAttendingProviders()
        {
            try
            {
                // The office seen at entry is compared again before each row change. If the user
                // switches office partway through, the method returns at once and leaves the table
                // partly updated rather than mixing providers from two offices.
                string initialOfficeID = this.SelectedOffice.OfficeID;
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //get audit trails
                AuditTrail auditTrail = new AuditTrail();
                // Each tuple pairs a provider UID with the RevisionDate read from one audit entry.
                List<Tuple<string, DateTime>> listTuples = new List<Tuple<string, DateTime>>();
                List<string> officeIDs = new List<string>();
                officeIDs.Add(Visit.OfficeID);
                string tableName = "";
                int operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
                int tableNameID = (int)AuditTrail.TableNameParameters.AttendingProvider;
                //NOTE: we have to do due diligence because doctors may change their names in multiple locations within +/-1 hour, so we need to give some overlap in the updates to catch the most recent one
                foreach (AuditTrailData item in auditTrail.GetAuditTrails(officeIDs, tableName, operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
                {
                    // Each audit entry's PrimaryIds XML is read as PrimaryIds/table, with one
                    // child element per changed row carrying UID and RevisionDate. A missing
                    // element raises a NullReferenceException, which the catch below logs and
                    // rethrows.
                    foreach (XNode node in item.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                    {
                        string uid = (((node as XElement).Element("UID").Value));
                        DateTime revisionDate = Mibemex.DataConversion.ToDateTime((node as XElement).Element("RevisionDate").Value);
                        listTuples.Add(new Tuple<string, DateTime>(uid, revisionDate));
                    }
                }
                // Rows are collected here and removed after the loop, because removing from
                // DataTable.Rows while enumerating it throws InvalidOperationException.
                List<DataRow> rowsToRemove = new List<DataRow>();
                if (listTuples.Count > 0)
                {
                    foreach (DataRow rowView in dt_AttendingProviders.Rows)
                    {
                        // A row is marked when IsNewerThanRow returns true for at least one audit
                        // tuple. The comparison itself lives in AttendingProviderRevisionCheck.
                        ctrlPatient.AttendingProviderRevisionCheck tmp = new ctrlPatient.AttendingProviderRevisionCheck();
                        // A row whose Data cell is DBNull has no provider object, so it gets a
                        // null rowData and is never removed.
                        tmp.rowData = rowView["Data"].GetType() != typeof(DBNull) ? (clsAttendingProviderData)(rowView["Data"]) : null;
                        if (tmp.rowData != null && listTuples.Exists(tmp.IsNewerThanRow))
                        {
                            // The key is also dropped from the Tag dictionary so it keeps matching
                            // the table. The additional-provider combo shares this dictionary, so
                            // the removal applies to both combos. If the provider comes back in
                            // the fetch pass below, it is re-added as a new row.
                            rowsToRemove.Add(rowView);
                            (cboAttendingProvider.Tag as Dictionary<string, DataRowView>).Remove(tmp.rowData.ProviderID);
                        }
                    }
                    // The selection is captured before the rows go, so the code can tell
                    // afterwards whether the selected row was one of them.
                    object selectedItemTemp = cboAttendingProvider.SelectedItem;
                    foreach (DataRow item in rowsToRemove)
                    {
                        if (initialOfficeID != this.SelectedOffice?.OfficeID)
                            return;
                        dt_AttendingProviders.Rows.Remove(item);
                    }
                    // If the selected row was removed, the selection moves to the first row.
                    if (selectedItemTemp != null && !cboAttendingProvider.Items.Contains(selectedItemTemp))
                    {
                        this.cboAttendingProvider.SelectedIndex = 0;
                    }
                }
                // APRevision holds the newest RevisionDate merged so far and is passed as
                // LastTimestamp, so this fetch is keyed on what the table already holds.
                IEnumerable<clsAttendingProviderData> rows = RunLoadAttendingProviders(APRevision);
                var dictTag = cboAttendingProvider.Tag as Dictionary<string, DataRowView>;

                // Without the Tag dictionary built by loadAttendingProviders, the whole merge pass
                // is skipped and the list-update event is not raised.
                if (dictTag != null)
                {
                    foreach (clsAttendingProviderData row in rows)
                    {
                        if (initialOfficeID != this.SelectedOffice?.OfficeID)
                            return;
                        DataRow tmpRow = null;
                        //Check if the row has been archive
                        if (row.Archive)
                        {
                            // An archived provider is handled only when it is already listed. One
                            // that is not in the dictionary is never added.
                            if (dictTag.ContainsKey(row.ProviderID))
                            {
                                // A row whose Name already ends in "(Archived)" is kept and
                                // refreshed with the new data, keeping its suffix. Any other
                                // listed row is an active provider that has just been archived, so
                                // it is removed below. Example: "Doe, Ann #12 (Archived)" is
                                // rewritten in place, while "Doe, Ann #12" is taken out of the
                                // list.
                                if (dictTag[row.ProviderID].Row["Name"].ToString().EndsWith("(Archived)"))
                                {
                                    // ReloadSettingAP is raised while the row of the visit's own
                                    // attending provider is rewritten. It is cleared again once
                                    // the visit objects further down have been updated.
                                    if (Visit != null && Visit.AttendingProvider != null && Visit.AttendingProviderID == row.ProviderID)
                                        ReloadSettingAP = true;
                                    tmpRow = dictTag[row.ProviderID].Row;
                                    tmpRow["ProviderID"] = row.ProviderID;
                                    tmpRow["Name"] = row.LastName + ", " + row.FirstName + " #" + row.ProviderID + " (Archived)";
                                    tmpRow["DefaultFeeSchedule"] = row.FeeScheduleID ?? "";
                                    tmpRow["ProviderDefaultExam"] = row.ExamTypeID.ToString();
                                    tmpRow["Data"] = row;
                                }
                                else
                                {
                                    // Before a newly archived provider is removed, each combo
                                    // whose visit ID points at it is moved to index 0. This stops
                                    // either selection from resting on the removed row.
                                    if (Visit.AttendingProviderID != null && Visit.AttendingProviderID == row.ProviderID)
                                        this.cboAttendingProvider.SelectedIndex = 0;
                                    if (cboAdditionalProvider != null && Visit.AdditionalProviderID != null && Visit.AdditionalProviderID == row.ProviderID)
                                        this.cboAdditionalProvider.SelectedIndex = 0;
                                    DataRowView p = dictTag[row.ProviderID];
                                    dt_AttendingProviders.Rows.Remove(p.Row);
                                    dictTag.Remove(row.ProviderID);
                                }
                            }
                        }
                        else
                        {
                            // A provider that is already listed is updated in its existing row,
                            // which keeps the DataRowView the combos hold. An unknown ID gets a
                            // new row, which is added after its fields are filled.
                            if (dictTag.ContainsKey(row.ProviderID))
                            {
                                tmpRow = dictTag[row.ProviderID].Row;
                            }
                            else
                            {
                                tmpRow = dt_AttendingProviders.NewRow();
                            }
                            if (Visit != null && Visit.AttendingProvider != null && Visit.AttendingProviderID == row.ProviderID)
                                ReloadSettingAP = true;
                            tmpRow["ProviderID"] = row.ProviderID;
                            // Example: LastName "Doe", FirstName "Ann" and ProviderID "12" give
                            // "Doe, Ann #12".
                            tmpRow["Name"] = row.LastName + ", " + row.FirstName + " #" + row.ProviderID;
                            // A null FeeScheduleID is stored as an empty string, and ExamTypeID is
                            // stored in its string form.
                            tmpRow["DefaultFeeSchedule"] = row.FeeScheduleID ?? "";
                            tmpRow["ProviderDefaultExam"] = row.ExamTypeID.ToString();
                            tmpRow["Data"] = row;

                            if (!dictTag.ContainsKey(row.ProviderID))
                            {
                                dt_AttendingProviders.Rows.Add(tmpRow);
                                // The view for the new row is taken as the last entry of
                                // DefaultView. That entry is the row just added only while the
                                // view keeps table order, with no sort or filter.
                                DataRowView v = dt_AttendingProviders.DefaultView[dt_AttendingProviders.Rows.Count - 1];
                                dictTag.Add(row.ProviderID, v);
                            }
                        }
                        // The visit's provider objects are swapped for the fresh data, so the
                        // visit sees revised names and defaults. This runs for archived rows as
                        // well as active ones.
                        if (Visit.AttendingProvider != null && Visit.AttendingProvider.ProviderID == row.ProviderID)
                        {
                            this.Visit.AttendingProvider = row;
                        }
                        if (Visit.AdditionalProvider != null && Visit.AdditionalProvider.ProviderID == row.ProviderID)
                        {
                            this.Visit.AdditionalProvider = row;
                        }
                        // The flag is cleared after every row, so it is true only while the
                        // matching row and the visit objects are being updated.
                        ReloadSettingAP = false;
                        // APRevision tracks the maximum RevisionDate seen. Example: starting from
                        // 09:00, rows revised at 09:30 and then 09:10 leave it at 09:30.
                        if (APRevision == null)
                        {
                            this.APRevision = row.RevisionDate;
                        }
                        else
                        {
                            DateTime rowRevisionDate = row.RevisionDate;
                            DateTime? maxApDateTime = this.APRevision;
                            if (rowRevisionDate > maxApDateTime)
                                this.APRevision = row.RevisionDate;
                        }
                    }
                    // Subscribers receive a Tuple of the whole table and the current combo text as
                    // the sender. This happens only after a complete merge pass, because an early
                    // return for an office change skips it.
                    if (onProviderListUpdate != null)
                    {
                        Tuple<DataTable, string> t = new Tuple<DataTable, string>(dt_AttendingProviders, this.cboAttendingProvider.Text);
                        onProviderListUpdate(t, new EventArgs());
                    }
                }
                stopWatch.Stop();
                Console.WriteLine("Reload Attending Providers: " + stopWatch.ElapsedMilliseconds.ToString() + "ms");
            }
            catch (Exception ex)
            {
                // The error is logged here and then rethrown, so callers still see the failure.
                frmError.logException(ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the attending provider list through RunLoadAttendingProviders() and binds both
        /// provider combos to dt_AttendingProviders. It then builds the Tag dictionary that the
        /// Reload and Set methods rely on.
        /// </summary>
        public void loadAttendingProviders()
        {
            RunLoadAttendingProviders();
            this.frm_Main.AddToChangedItems("ctrlPatient.AttendingProvider", "", null);
            // With ValueMember set to "Data", SelectedValue is the provider object, while the
            // combo shows the composed Name.
            cboAttendingProvider.ValueMember = "Data";
            cboAttendingProvider.DisplayMember = "Name";
            cboAttendingProvider.DataSource = dt_AttendingProviders;
            Dictionary<string, DataRowView> dict = new Dictionary<string, DataRowView>();
            // The dictionary is filled from the combo's Items after binding, so its values are the
            // very DataRowViews the combo shows. If a ProviderID repeats, the last view wins.
            foreach (DataRowView item in cboAttendingProvider.Items)
            {
                dict[(string)item["ProviderID"]] = item;
            }
            cboAttendingProvider.Tag = dict;

            if (cboAdditionalProvider != null)
            {
                cboAdditionalProvider.ValueMember = "Data";
                cboAdditionalProvider.DisplayMember = "Name";
                // The additional combo is given the same dictionary instance, so every add or
                // remove made by a reload affects both combos.
                cboAdditionalProvider.Tag = dict;
                // A separate BindingContext gives this combo its own CurrencyManager over the
                // shared table. Without it, the two combos bound to dt_AttendingProviders would
                // always show the same selection. It is set before DataSource so the binding uses
                // it.
                cboAdditionalProvider.BindingContext = new BindingContext();
                frm_Main.AddToChangedItems("ctrlPatient.AdditionalProvider", "", null);
                cboAdditionalProvider.DataSource = dt_AttendingProviders;
            }
        }
        /// <summary>
        /// Selects a provider in the attending combo through the Tag dictionary. When the provider
        /// is missing, it runs a full reload and calls itself again, with Tries counting the
        /// reloads. The Tag dictionary must already exist, because the lookup does not check for
        /// null.
        /// </summary>
        public void SetAttendingProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0)
        {
            providerChangedByInteliNote = false;
            string providerID = "";
            // Once Tries reaches RetryLimit, the ID stays empty and the lookup falls back to the
            // empty key. A null ProviderRow uses the empty key from the first try, so it reloads
            // only if no such key exists.
            if (ProviderRow != null && Tries < RetryLimit)
                providerID = ProviderRow.ProviderID;
            var lstAttendingProviders = cboAttendingProvider.Tag as Dictionary<string, DataRowView>;
            DataRowView x = null;
            if (lstAttendingProviders.ContainsKey(providerID))
            {
                x = lstAttendingProviders[providerID];
            }
            if (x == null)
            {
                // Trace with a RetryLimit of 2: the call with Tries 0 misses and reloads, the call
                // with Tries 1 misses and reloads, and the call with Tries 2 looks up the empty
                // key. The return after this block runs whether or not a retry was made, so only
                // the innermost call reaches the selection.
                if (Tries < RetryLimit)
                {
                    loadAttendingProviders();
                    SetAttendingProviderInformation(ProviderRow, Tries + 1);
                } return;
            }
            cboAttendingProvider.SelectedItem = x;
            // frm_Main is told about the change with the hash code of the provider ID. An empty ID
            // gives the hash of the empty string.
            this.frm_Main.handleElementChange(this.cboAttendingProvider, "ctrlPatient.AttendingProvider", "Attending Provider", 3, providerID.GetHashCode(), null);
        }

        /// <summary>
        /// Works the same way as the attending version, but for the additional combo, and does
        /// nothing when that combo is absent. Its retries call loadAttendingProviders, because both
        /// combos share one table and one dictionary.
        /// </summary>
        public void SetAdditionalProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0)
        {
            if (cboAdditionalProvider != null)
            {
                providerChangedByInteliNote = false;
                string providerID = "";
                if (ProviderRow != null && Tries < RetryLimit)
                    providerID = ProviderRow.ProviderID;
                var lstAdditionalProviders = cboAdditionalProvider.Tag as Dictionary<string, DataRowView>;
                DataRowView x = null;
                if (lstAdditionalProviders.ContainsKey(providerID))
                {
                    x = lstAdditionalProviders[providerID];
                }
                if (x == null)
                {
                    if (Tries < RetryLimit)
                    {
                        loadAttendingProviders();
                        SetAdditionalProviderInformation(ProviderRow, Tries + 1);
                    } return;
                }
                cboAdditionalProvider.SelectedItem = x;
                this.frm_Main.handleElementChange(this.cboAttendingProvider, "ctrlPatient.AdditionalProvider", "Additional Provider", 3, providerID.GetHashCode(), null);
            }
        }

        /// <summary>
        /// The Data cell must hold a clsAttendingProviderData or null; any other type throws
        /// InvalidCastException. Selection starts with Tries at 0.
        /// </summary>
        public void SetAttendingProviderInformation(DataGridViewRow ProviderRow)
        {
            providerChangedByInteliNote = false;
            clsAttendingProviderData i = (clsAttendingProviderData)ProviderRow.Cells["Data"].Value;
            SetAttendingProviderInformation(i, 0);
        }

        private IEnumerable<clsProvidersRequestingData> RunLoadRequestingProviders(DateTime? LastTimestamp)
        {
            // Fetches requesting providers for the visit's office, keyed on LastTimestamp. The
            // full load below uses frm_Main's selected office instead.
            return new ProvidersRequesting().GetProviderRequesting(Visit.OfficeID, LastTimestamp);
        }

        /// <summary>
        /// Builds a new requesting-provider DataTable holding a blank row, a new-item row and every
        /// active provider. Because the table is a new object, loadRequestingProviders must bind it
        /// again and rebuild the Tag dictionary.
        /// </summary>
        private void RunLoadRequestingProviders()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            IEnumerable<clsProvidersRequestingData> rows = new ProvidersRequesting().GetProvidersRequesting(frm_Main.SelectedOffice.OfficeID);
            // Archived providers are filtered out, so a full load lists only active ones.
            rows = rows.Where(AP => !AP.Archive);
            // The combo is unbound before the table is replaced, so it stops showing the old
            // table.
            this.cboRequestingProvider.DataSource = null;
            dt_RequestingProviders = new DataTable();
            dt_RequestingProviders.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt_RequestingProviders.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_RequestingProviders.Columns.Add(new DataColumn("Data", typeof(clsProvidersRequestingData)));

            dt_RequestingProviders.BeginLoadData();
            dt_RequestingProviders = new DataTable();
            dt_RequestingProviders.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt_RequestingProviders.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_RequestingProviders.Columns.Add(new DataColumn("Data", typeof(clsProvidersRequestingData)));
            DataRow row;
            // Row 0 is a blank entry with an empty ProviderID. It is the row that SelectedIndex =
            // 0 and the empty-key lookup land on. The null Data is stored as DBNull, which the
            // reload's removal pass skips.
            row = dt_RequestingProviders.NewRow();
            row["ProviderID"] = "";
            row["Name"] = "";
            row["Data"] = null;
            dt_RequestingProviders.Rows.Add(row);
            row = dt_RequestingProviders.NewRow();
            // Row 1 is a fixed entry keyed by NEW_MANAGEMENT_ITEM_ID, with no provider object.
            row["ProviderID"] = ctrlPatient.NEW_MANAGEMENT_ITEM_ID;
            row["Name"] = "---New Requesting Provider…---";
            row["Data"] = null;
            dt_RequestingProviders.Rows.Add(row);
            if (rows != null)
            {
                foreach (clsProvidersRequestingData item in rows)
                {
                    // RPRevision keeps the maximum RevisionDate and is not reset here, so a full
                    // load never moves it back.
                    if (RPRevision == null)
                        this.RPRevision = item.RevisionDate;
                    else
                    {
                        DateTime rowRevisionDate = item.RevisionDate;
                        DateTime? maxApDateTime = this.RPRevision;
                        if (rowRevisionDate > maxApDateTime)
                            this.RPRevision = item.RevisionDate;
                    }
                    row = dt_RequestingProviders.NewRow();
                    row["ProviderID"] = item.ProviderID;
                    // Uses the same "Last, First #ID" Name format as the attending list.
                    row["Name"] = item.LastName + ", " + item.FirstName + " #" + item.ProviderID;
                    row["Data"] = item;
                    dt_RequestingProviders.Rows.Add(row);
                }
            }
            dt_RequestingProviders.EndLoadData();
            stopWatch.Stop();
            long ts = stopWatch.ElapsedMilliseconds;
            Console.WriteLine("getting Requesting Providers: {0}", ts);
        }

        /// <summary>
        /// Runs the same two passes as ReloadAttendingProviders, but on the requesting table. It
        /// does not update the visit's provider objects, does not touch ReloadSettingAP and raises
        /// no list-update event.
        /// </summary>
        public void ReloadRequestingProviders()
        {
            try
            {
                string initialOfficeID = this.SelectedOffice.OfficeID;
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                //get audit trails
                AuditTrail auditTrail = new AuditTrail();
                List<Tuple<string, DateTime>> listTuples = new List<Tuple<string, DateTime>>();
                List<string> officeIDs = new List<string>();
                officeIDs.Add(Visit.OfficeID);
                string tableName = "";
                int operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
                int tableNameID = (int)AuditTrail.TableNameParameters.ProvidersRequesting;
                //NOTE: we have to do due diligence because doctors may change their names in multiple locations within +/-1 hour, so we need to give some overlap in the updates to catch the most recent one
                foreach (AuditTrailData item in auditTrail.GetAuditTrails(officeIDs, tableName, operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
                {
                    foreach (XNode node in item.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                    {
                        string uid = (((node as XElement).Element("UID").Value));
                        DateTime revisionDate = Mibemex.DataConversion.ToDateTime((node as XElement).Element("RevisionDate").Value);
                        listTuples.Add(new Tuple<string, DateTime>(uid, revisionDate));
                    }
                }
                List<DataRow> rowsToRemove = new List<DataRow>();
                if (listTuples.Count > 0)
                {
                    foreach (DataRow rowView in dt_RequestingProviders.Rows)
                    {
                        ctrlPatient.RequestingProviderRevisionCheck tmp = new ctrlPatient.RequestingProviderRevisionCheck();
                        tmp.rowData = new clsProvidersRequestingData();
                        // The blank and new-item rows hold DBNull in Data, so they get a null
                        // rowData and are never removed.
                        tmp.rowData = rowView["Data"].GetType() != typeof(DBNull) ? (clsProvidersRequestingData)(rowView["Data"]) : null;
                        if (tmp.rowData != null && listTuples.Exists(tmp.IsNewerThanRow))
                        {
                            // The key is dropped from the Tag dictionary as well, so the
                            // dictionary keeps matching the table.
                            rowsToRemove.Add(rowView);
                            (cboRequestingProvider.Tag as Dictionary<string, DataRowView>).Remove(tmp.rowData.ProviderID);
                        }
                    }
                    object selectedItemTemp = cboRequestingProvider.SelectedItem;
                    foreach (DataRow item in rowsToRemove)
                    {
                        if (initialOfficeID != this.SelectedOffice?.OfficeID)
                            return;
                        dt_RequestingProviders.Rows.Remove(item);
                    }
                    // If the selected row was removed, the selection falls back to index 0, which
                    // is the blank row from the full load.
                    if (selectedItemTemp != null && !cboRequestingProvider.Items.Contains(selectedItemTemp))
                    {
                        this.cboRequestingProvider.SelectedIndex = 0;
                    }
                }
                // RPRevision, the newest revision merged so far, is passed as LastTimestamp.
                IEnumerable<clsProvidersRequestingData> rows = RunLoadRequestingProviders(RPRevision);
                var dictTag = cboRequestingProvider.Tag as Dictionary<string, DataRowView>;

                if (dictTag != null)
                {
                    foreach (clsProvidersRequestingData row in rows)
                    {
                        if (initialOfficeID != this.SelectedOffice?.OfficeID)
                            return;
                        DataRow tmpRow = null;
                        //Check if the row has been archive
                        if (row.Archive)
                        {
                            if (dictTag.ContainsKey(row.ProviderID))
                            {
                                // Only a row already named with "(Archived)" is refreshed in
                                // place. A listed active row whose provider is now archived is
                                // removed.
                                if (dictTag[row.ProviderID].Row["Name"].ToString().EndsWith("(Archived)"))
                                {
                                    tmpRow = dictTag[row.ProviderID].Row;
                                    tmpRow["ProviderID"] = row.ProviderID;
                                    tmpRow["Name"] = row.LastName + ", " + row.FirstName + " #" + row.ProviderID + " (Archived)";
                                    tmpRow["Data"] = row;
                                }
                                else
                                {
                                    // If the visit's requesting provider is the one being
                                    // archived, the combo is cleared to index 0 before its row
                                    // goes.
                                    if (Visit.RequestingProviderID == row.ProviderID)
                                        this.cboRequestingProvider.SelectedIndex = 0;
                                    DataRowView p = dictTag[row.ProviderID];
                                    dt_RequestingProviders.Rows.Remove(p.Row);
                                    dictTag.Remove(row.ProviderID);
                                }
                            }
                        }
                        else
                        {
                            if (dictTag.ContainsKey(row.ProviderID))
                            {
                                tmpRow = dictTag[row.ProviderID].Row;
                            }
                            else
                            {
                                tmpRow = dt_RequestingProviders.NewRow();
                            }
                            tmpRow["ProviderID"] = row.ProviderID;
                            tmpRow["Name"] = row.LastName + ", " + row.FirstName + " #" + row.ProviderID;
                            tmpRow["Data"] = row;
                            if (!dictTag.ContainsKey(row.ProviderID))
                            {
                                dt_RequestingProviders.Rows.Add(tmpRow);
                                // The new row's view is taken as the last DefaultView entry, which
                                // relies on the view keeping table order.
                                DataRowView v = dt_RequestingProviders.DefaultView[dt_RequestingProviders.Rows.Count - 1];
                                dictTag.Add(row.ProviderID, v);
                            }
                        }
                        // RPRevision keeps the maximum RevisionDate, as in the attending reload.
                        if (RPRevision == null)
                        {
                            this.RPRevision = row.RevisionDate;
                        }
                        else
                        {
                            DateTime rowRevisionDate = row.RevisionDate;
                            DateTime? maxApDateTime = this.RPRevision;
                            if (rowRevisionDate > maxApDateTime)
                                this.RPRevision = row.RevisionDate;
                        }
                    }
                }

                stopWatch.Stop();
                Console.WriteLine("Reload Requesting Providers: " + stopWatch.ElapsedMilliseconds.ToString() + "ms");
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the requesting table, binds it to cboRequestingProvider and stores a fresh
        /// ProviderID-to-DataRowView dictionary in its Tag.
        /// </summary>
        public void loadRequestingProviders()
        {
            RunLoadRequestingProviders();
            this.frm_Main.AddToChangedItems("ctrlPatient.RequestingProvider", "", null);
            cboRequestingProvider.ValueMember = "Data";
            cboRequestingProvider.DisplayMember = "Name";
            cboRequestingProvider.DataSource = dt_RequestingProviders;
            Dictionary<string, DataRowView> dict = new Dictionary<string, DataRowView>();
            // The blank row and the new-item row are keyed too, so an empty ID finds the blank
            // row.
            foreach (DataRowView item in cboRequestingProvider.Items)
            {
                dict[(string)item["ProviderID"]] = item;
            }
            cboRequestingProvider.Tag = dict;
        }
        /// <summary>
        /// If the provider is missing, the list is reloaded before each retry, up to RetryLimit
        /// times.
        /// </summary>
        public void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0)
        {
            // Unlike the attending version, the real ID is kept on every try, and a null
            // ProviderRow maps to the blank row through the empty key.
            string providerID = "";
            if (ProviderRow != null)
                providerID = ProviderRow.ProviderID;
            var lstRequestingProviders = cboRequestingProvider.Tag as Dictionary<string, DataRowView>;
            DataRowView x = null;
            if (lstRequestingProviders.ContainsKey(providerID))
            {
                x = lstRequestingProviders[providerID];
            }
            if (x == null)
            {
                if (Tries < RetryLimit)
                {
                    // Retries use the incremental ReloadRequestingProviders rather than a full
                    // load, so a provider can appear only if it was revised since RPRevision.
                    ReloadRequestingProviders();
                    SetRequestingProviderInformation(ProviderRow, Tries + 1);
                } return;
            }
            // The selection is made only in the innermost call, because the return above ends
            // every outer call.
            cboRequestingProvider.SelectedItem = x;
            this.frm_Main.handleElementChange(this.cboRequestingProvider, "ctrlPatient.RequestingProvider", "Requesting Provider", 3, providerID.GetHashCode(), null);
        }
        public void SetRequestingProviderInformation(DataGridViewRow ProviderRow)
        {
            // The Data cell must hold a clsProvidersRequestingData or null, otherwise the cast
            // throws.
            clsProvidersRequestingData i = (clsProvidersRequestingData)ProviderRow.Cells["Data"].Value;

            SetRequestingProviderInformation(i, 0);
        }

        private IEnumerable<clsFeeScheduleWithoutXMLData> RunLoadFeeSchedules(DateTime? LastTimestamp)
        {
            // Fetches fee schedules without their XML for the visit's office, keyed on
            // LastTimestamp.
            return new FeeSchedules().GetFeeSchedulesWithoutXML(Visit.OfficeID, LastTimestamp);
        }

        /// <summary>
        /// Refills frm_Main.dt_FeeSchedules with a blank row, a new-item row and every fee schedule
        /// of frm_Main's selected office. cboFeeSchedule is unbound first.
        /// </summary>
        private void RunLoadFeeSchedules()
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            IEnumerable<clsFeeScheduleWithoutXMLData> rows = new FeeSchedules().GetFeeSchedulesWithoutXML(frm_Main.SelectedOffice.OfficeID);
            cboFeeSchedule.DataSource = null;
            // The table and its columns are created once. Later calls clear the rows and reuse the
            // same instance, so anything else holding frm_Main.dt_FeeSchedules sees the refreshed
            // rows. BeginLoadData runs in both branches, to pair with the EndLoadData below.
            if (frm_Main.dt_FeeSchedules == null)
            {
                frm_Main.dt_FeeSchedules = new DataTable();
                this.frm_Main.dt_FeeSchedules.Columns.Add(new DataColumn("FeeScheduleID", typeof(string)));
                this.frm_Main.dt_FeeSchedules.Columns.Add(new DataColumn("Name", typeof(string)));
                this.frm_Main.dt_FeeSchedules.Columns.Add(new DataColumn("FeeScheduleData", typeof(List<clsFeeSchedulesDataData>)));
                this.frm_Main.dt_FeeSchedules.Columns.Add(new DataColumn("Data", typeof(clsFeeScheduleWithoutXMLData)));
                frm_Main.dt_FeeSchedules.BeginLoadData();
            }
            else
            {
                frm_Main.dt_FeeSchedules.BeginLoadData();
                frm_Main.dt_FeeSchedules.Clear();
            }

            DataRow row;
            row = frm_Main.dt_FeeSchedules.NewRow();
            row["FeeScheduleID"] = "";
            // The blank row's Name is a single space, not an empty string.
            row["Name"] = " ";
            row["FeeScheduleData"] = null;
            row["Data"] = null;
            frm_Main.dt_FeeSchedules.Rows.Add(row);
            row = frm_Main.dt_FeeSchedules.NewRow();
            // A fixed new-item entry is keyed by NEW_MANAGEMENT_ITEM_ID.
            row["FeeScheduleID"] = ctrlPatient.NEW_MANAGEMENT_ITEM_ID;
            row["Name"] = "---New Fee Schedule…---";
            row["FeeScheduleData"] = null;
            row["Data"] = null;
            frm_Main.dt_FeeSchedules.Rows.Add(row);
            if (rows != null)
            {
                foreach (clsFeeScheduleWithoutXMLData item in rows)
                {
                    // fsRevision keeps the maximum RevisionDate across calls and is never reset
                    // here.
                    if (fsRevision == null)
                        this.fsRevision = item.RevisionDate;
                    else
                    {
                        DateTime rowRevisionDate = item.RevisionDate;
                        DateTime? maxApDateTime = this.fsRevision;
                        if (rowRevisionDate > maxApDateTime)
                            this.fsRevision = item.RevisionDate;
                    }
                    row = frm_Main.dt_FeeSchedules.NewRow();
                    row["FeeScheduleID"] = item.FeeScheduleID;
                    row["Name"] = item.FeeScheduleName;
                    // FeeScheduleData is left null for every row, because these schedules are
                    // fetched without their XML.
                    row["FeeScheduleData"] = null;
                    row["Data"] = item;
                    frm_Main.dt_FeeSchedules.Rows.Add(row);
                }
            }
            // EndLoadData ends the bulk-load mode started above.
            frm_Main.dt_FeeSchedules.EndLoadData();
            stopWatch.Stop();
            long ts = stopWatch.ElapsedMilliseconds;
            Console.WriteLine("getting FeeSchedules: {0}", ts);
        }
    }
}
