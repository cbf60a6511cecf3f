/*
 * Keeps three combo boxes filled from DataTables: fee schedules, reviewers (users) and payors.
 * Each combo is paired with a Dictionary from record ID to DataRowView that is kept in its Tag.
 * The load methods rebuild a table and its dictionary from scratch. The Reload methods patch them
 * in place: they drop rows named in update audit entries from the last hour that carry a newer
 * revision date, fetch again using the newest revision date kept in fsRevision, userRevision or
 * payorRevision, and then rewrite, add or remove rows, stopping early once the selected office
 * changes. The Set...Information methods select an item by ID and retry through a reload when it
 * is missing. The note members pass text and macros through to frm_Main.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex;
using Mibemex.UIControls;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Audit_Trail;

namespace Cydario.Patient
{

    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        #region "Section: Miscellaneous Methods"

        /// <summary>
        /// Patches the fee schedule table and the cboFeeSchedule lookup in place instead of
        /// rebinding, so loadFeeSchedules must already have filled cboFeeSchedule.Tag. Any
        /// exception is logged through frmError and rethrown to the caller.
        /// </summary>
        public void ReloadFeeSchedules()
        {
            try
            {
                // The office at entry is kept so that the loops below can return as soon as the
                // user switches to another office.
                var CurrentOfficeID = this.SelectedOffice.OfficeID;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                var auditTrailData = new AuditTrail();
                var UIDChanges = new List<Tuple<string, DateTime>>();
                var officeIDs = new List<string>();
                // Audit entries are filtered by the visit's office, while the checks below compare
                // against SelectedOffice.
                officeIDs.Add(this.Visit.OfficeID);
                var tableName = "";
                var operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
                var tableNameID = (int)AuditTrail.TableNameParameters.FeeSchedules;

                // Only audit entries from the last hour for this visit's office are read; a row is
                // taken out when an entry for its UID has a newer revision date than the row.
                foreach (AuditTrailData data in auditTrailData.GetAuditTrails(officeIDs, tableName, operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
                {
                    // PrimaryIds holds PrimaryIds/table with one child per changed record, each
                    // carrying UID and RevisionDate; unlike ReloadUsers, this loop expects every
                    // child to have a RevisionDate element.
                    foreach (XNode node in data.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                    {
                        string UID = (node as XElement).Element("UID").Value;
                        DateTime RevDate = DataConversion.ToDateTime((node as XElement).Element("RevisionDate").Value);
                        UIDChanges.Add(new Tuple<string, DateTime>(UID, RevDate));
                    }
                }

                List<DataRow> rowsToRemove = new List<DataRow>();
                // When the audit query gives nothing, the removal pass is skipped and only the
                // merge below runs.
                if (UIDChanges.Count > 0)
                {
                    foreach (DataRow dr in frm_Main.dt_FeeSchedules.Rows)
                    {
                        clsFeeScheduleWithoutXMLData rowData = new clsFeeScheduleWithoutXMLData();
                        // Rows whose Data cell is DBNull give null here and so are never removed
                        // by this pass.
                        rowData = dr["Data"].GetType() != typeof(System.DBNull) ? (clsFeeScheduleWithoutXMLData)dr["Data"] : null;
                        if (rowData != null)
                        {
                            DateTime RevisionDate = rowData.RevisionDate;
                        }

                        // Example: a row revised at 09:00 with an audit entry for its ID at 09:30
                        // is removed and can come back from the fresh fetch; an entry at 08:45
                        // leaves the row alone.
                        if (rowData != null && UIDChanges.Exists(change => change.Item1 == rowData.FeeScheduleID && change.Item2 > rowData.RevisionDate))
                        {
                            // Rows are only collected while the Rows collection is being
                            // enumerated; they are removed in the loop below, while the lookup
                            // entry is dropped at once.
                            rowsToRemove.Add(dr);
                            ((Dictionary<string, DataRowView>)cboFeeSchedule.Tag).Remove(rowData.FeeScheduleID);
                        }
                    }
                    // The selection is saved so that, if a removed row was the selected item, the
                    // combo falls back to index 0.
                    var SelectedItemBackup = cboFeeSchedule.SelectedItem;
                    foreach (DataRow dr in rowsToRemove)
                    {
                        if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                        {
                            return;
                        }
                        frm_Main.dt_FeeSchedules.Rows.Remove(dr);
                    }
                    if (SelectedItemBackup != null && !cboFeeSchedule.Items.Contains(SelectedItemBackup))
                    {
                        cboFeeSchedule.SelectedIndex = 0;
                    }
          
                }

                //Now, Get data and tack on new AND changed items.
                IEnumerable<clsFeeScheduleWithoutXMLData> FeeSchedules = RunLoadFeeSchedules(fsRevision);

                // The fetch above receives fsRevision, the newest revision date recorded so far;
                // the lookup is read again after the removals so it matches the trimmed table.
                var cboFeedScheduleTag = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;



                // Nothing is merged when the lookup was never built or the fetch returned null.
                if (cboFeedScheduleTag != null && FeeSchedules != null)
                {
                    foreach (clsFeeScheduleWithoutXMLData FeeSchedule in FeeSchedules)
                    {
                        if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                        {
                            return;
                        }
                        DataRow FeeSchedulesDataRow = null;
                        // An archived schedule stays listed only when its row already ends in
                        // "(Archived)", and is then refreshed in place; a listed row without that
                        // suffix is removed, and an archived ID not yet listed is not added.
                        if (FeeSchedule.Archive == true)
                        {
                            if (cboFeedScheduleTag.ContainsKey(FeeSchedule.FeeScheduleID) && cboFeedScheduleTag[FeeSchedule.FeeScheduleID].Row["Name"].ToString().EndsWith("(Archived)"))
                            {
                                FeeSchedulesDataRow = cboFeedScheduleTag[FeeSchedule.FeeScheduleID].Row;
                                FeeSchedulesDataRow["FeeScheduleID"] = FeeSchedule.FeeScheduleID;
                                FeeSchedulesDataRow["Name"] = FeeSchedule.FeeScheduleName + " (Archived)";
                                FeeSchedulesDataRow["Data"] = FeeSchedule;
                            }
                            else if (cboFeedScheduleTag.ContainsKey(FeeSchedule.FeeScheduleID))
                            {
                                // When the schedule being removed is the visit's final fee
                                // schedule, the combo moves to index 0 before the row disappears.
                                if (this.Visit.Final.FeeSchedule != null && (Visit.Final.FeeScheduleID == FeeSchedule.FeeScheduleID))
                                {
                                    cboFeeSchedule.SelectedIndex = 0;
                                }
                                DataRowView payorRow = cboFeedScheduleTag[FeeSchedule.FeeScheduleID];
                                frm_Main.dt_FeeSchedules.Rows.Remove(payorRow.Row);
                                cboFeedScheduleTag.Remove(FeeSchedule.FeeScheduleID);
                            }
                        }
                        else
                        {
                            // A non-archived schedule is upserted: an existing row keyed by its ID
                            // is rewritten, otherwise a new row is built, appended and registered
                            // in the lookup.
                            if (cboFeedScheduleTag.ContainsKey(FeeSchedule.FeeScheduleID))
                            {
                                FeeSchedulesDataRow = cboFeedScheduleTag[FeeSchedule.FeeScheduleID].Row;
                            }
                            else
                            {
                                FeeSchedulesDataRow = frm_Main.dt_FeeSchedules.NewRow();
                            }
                            FeeSchedulesDataRow["FeeScheduleID"] = FeeSchedule.FeeScheduleID;
                            FeeSchedulesDataRow["Name"] = FeeSchedule.FeeScheduleName;
                            FeeSchedulesDataRow["Data"] = FeeSchedule;
                            if (cboFeedScheduleTag.ContainsKey(FeeSchedule.FeeScheduleID) == false)
                            {
                                frm_Main.dt_FeeSchedules.Rows.Add(FeeSchedulesDataRow);

                                // After Rows.Add, the view entry at the last DefaultView index is
                                // stored as the lookup value for the new ID.
                                DataRowView packageRow = frm_Main.dt_FeeSchedules.DefaultView[frm_Main.dt_FeeSchedules.Rows.Count - 1];
                                cboFeedScheduleTag.Add(FeeSchedule.FeeScheduleID, packageRow);
                            }

                            DateTime FeeScheduleRevisionDate = FeeSchedule.RevisionDate;
                            // fsRevision only moves forward and only from non-archived schedules.
                            // Example: with fsRevision at 10:00 and fetched revisions of 09:50 and
                            // 10:20, it ends at 10:20.
                            if (fsRevision == null)
                            {
                                fsRevision = FeeSchedule.RevisionDate;
                            }
                            else if (FeeSchedule.RevisionDate > fsRevision)
                            {
                                fsRevision = FeeSchedule.RevisionDate;
                            }
                        }
                    }
                }
                sw.Stop();
                // The timing goes to the console only.
                Console.WriteLine("Reload Fee Schedules: " + sw.ElapsedMilliseconds.ToString() + "ms");

            }
            catch (Exception exception)
            {
                frmError.logException(exception);
                throw;
            }

        }
        /// <summary>
        /// Fills the fee schedule structures through RunLoadFeeSchedules and binds cboFeeSchedule
        /// to frm_Main.dt_FeeSchedules, showing Name and yielding the Data object as value. It then
        /// builds the ID-to-row-view dictionary that ReloadFeeSchedules and
        /// SetFeeScheduleInformation read from Tag.
        /// </summary>
        private void loadFeeSchedules()
        {
            //Create the structures only
            RunLoadFeeSchedules();

            // Registers the fee schedule item with frm_Main under the same key that
            // SetFeeScheduleInformation later passes to handleElementChange.
            frm_Main.AddToChangedItems("ctrlPatient.Feeschedule", "", null);

            cboFeeSchedule.DisplayMember = "Name";
            cboFeeSchedule.ValueMember = "Data";

            cboFeeSchedule.DataSource = frm_Main.dt_FeeSchedules;
            var dicFeeSchedule = new Dictionary<String, DataRowView>();
            foreach (DataRowView item in cboFeeSchedule.Items)
            {
                // Dictionary.Add throws on a repeated FeeScheduleID, so each ID may appear only
                // once in dt_FeeSchedules.
                dicFeeSchedule.Add((String)item["FeeScheduleID"], item);
            }
            cboFeeSchedule.Tag = dicFeeSchedule;
        }
        /// <summary>
        /// A null ID, or any ID once Tries reaches RetryLimit, is replaced by the empty string and
        /// looked up like any other key.
        /// </summary>
        public void SetFeeScheduleInformation(string FeeScheduleID, int Tries = 0)
        {
            if (FeeScheduleID == null||Tries >= RetryLimit)
            {
                FeeScheduleID = "";
            }
            // Tag must already hold the dictionary from loadFeeSchedules; with a null Tag, the
            // ContainsKey call below throws.
            Dictionary<String, DataRowView> dicFeeSchedule = (Dictionary<String, DataRowView>)cboFeeSchedule.Tag;

            DataRowView rowView = null;
            if (dicFeeSchedule.ContainsKey(FeeScheduleID))
            {
                rowView = dicFeeSchedule[FeeScheduleID];
            }

            if (rowView == null)
            {

                // On a miss, a background reload starts unless one is already running, and the
                // method calls itself at once with Tries + 1 without waiting for the worker.
                // Example with a RetryLimit of 2 and an unknown ID: Tries 0 and 1 miss and
                // recurse, then Tries 2 swaps in "", which either selects an entry keyed "" or
                // returns with nothing changed.
                if (Tries < RetryLimit)
                {
                    if (!this.bwFeeScheduleReload.IsBusy)
                    {
                        this.bwFeeScheduleReload.RunWorkerAsync();
                    }
                    this.SetFeeScheduleInformation(FeeScheduleID, Tries + 1);
                }
                return;
            }
            cboFeeSchedule.SelectedItem = rowView;

            // After selecting, the change is reported to frm_Main under "ctrlPatient.Feeschedule"
            // with the ID's hash code.
            frm_Main.handleElementChange(cboFeeSchedule, "ctrlPatient.Feeschedule", "Fee Schedule", 3, FeeScheduleID.GetHashCode());
        }
        /// <summary>
        /// Passes the record's ID to the string overload, or the empty string for a null record or
        /// when Tries has reached RetryLimit; that overload starts its own retry count at zero.
        /// </summary>
        public void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0)
        {
            string FsID = "";
            if (FeeScheduleRow != null && Tries < RetryLimit)
            {
                FsID = FeeScheduleRow.FeeScheduleID;
            }
            SetFeeScheduleInformation(FsID);
        }

        /// <summary>
        /// Works the same way as the overload above, for the clsFeeScheduleData type.
        /// </summary>
        public void SetFeeScheduleInformation(clsFeeScheduleData FeeScheduleRow, int Tries = 0)
        {
            string FsID = "";
            if (FeeScheduleRow != null && Tries < RetryLimit)
            {
                FsID = FeeScheduleRow.FeeScheduleID;
            }
            SetFeeScheduleInformation(FsID);
        }
        private IEnumerable<clsUsersData> RunLoadUsers(DateTime? LastTimestamp)
        {
            // Calls Users.GetUsers with the timestamp and no office; ReloadUsers filters the
            // results by office itself.
            return new Users().GetUsers(LastTimestamp);
        }

        /// <summary>
        /// Rebuilds dt_Users from scratch: a blank row first, then the current user unless
        /// IsMibemexUser is set or the user is already in the office list, then every user of the
        /// selected office.
        /// </summary>
        private void RunLoadUsers()
        {
            Stopwatch mainStopWatch = new System.Diagnostics.Stopwatch();
            mainStopWatch.Start();
            IEnumerable<clsUsersData> Users = new Users().GetOfficeUsers(SelectedOffice.OfficeID);

            var OfficeID = frm_Main.SelectedOffice.OfficeID;

            // The combo is unbound before dt_Users is replaced, so it does not stay bound to the
            // old table.
            cboReviewer.DataSource = null;
            /* Create a DataTable. */
            dt_Users = new DataTable();
            dt_Users.Columns.Add(new DataColumn("UserID", typeof(System.String)));
            dt_Users.Columns.Add(new DataColumn("Name", typeof(System.String)));
            // The Data column is typed iLoginUser, while ReloadUsers casts its values back to
            // clsUsersData.
            dt_Users.Columns.Add(new DataColumn("Data", typeof(iLoginUser)));

            // BeginLoadData suspends notifications, index maintenance and constraints until
            // EndLoadData below.
            dt_Users.BeginLoadData();

            DataRow dr = dt_Users.NewRow();
            dr["UserID"] = "";
            dr["Name"] = "";
            // The blank row has the key "", the key that SetUsersInformation falls back to when it
            // gives up.
            dr["Data"] = null;
            dt_Users.Rows.Add(dr);

            // The current user's row gets no Data object, so ReloadUsers' audit pass never removes
            // it; null entries in the office list are ignored by this check.
            if (SelectedUser.IsMibemexUser == false && !Users.Any(u => u != null && u.UserID == SelectedUser.UserID))
            {
                dr = dt_Users.NewRow();
                dr["UserID"] = SelectedUser.UserID;
                dr["Name"] = SelectedUser.UserDisplay;
                dt_Users.Rows.Add(dr);
            }

            // Add the data to the data table!
            foreach (clsUsersData Users_Result in Users)
            {
                if (Users_Result != null)
                {
                    dr = dt_Users.NewRow();
                    dr["UserID"] = Users_Result.UserID;
                    dr["Name"] = Users_Result.UserDisplay;
                    dr["Data"] = Users_Result;

                    dt_Users.Rows.Add(dr);

                    // userRevision keeps the newest RevisionDate across loads and is never lowered
                    // here.
                    if (userRevision == null)
                    {
                        userRevision = Users_Result.RevisionDate;
                    }
                    else if (Users_Result.RevisionDate > userRevision)
                    {
                        userRevision = Users_Result.RevisionDate;
                    }
                }
            }
            dt_Users.EndLoadData();
            mainStopWatch.Stop();

            long elapse = mainStopWatch.ElapsedMilliseconds;
            Console.WriteLine("getting Users: {0}", elapse);

        }

        #region Reloading

        /// <summary>
        /// Runs the same audit-then-merge pass as ReloadFeeSchedules, for dt_Users and the
        /// cboReviewer lookup. It differs in three ways: users who leave the selected office are
        /// removed, the signed-in user's record is refreshed, and security level revisions also
        /// advance userRevision.
        /// </summary>
        public void ReloadUsers()
        {
            try
            {

                Stopwatch sw = new Stopwatch();
                sw.Start();

                string CurrentOfficeID = this.SelectedOffice.OfficeID;

                var auditTrailData = new AuditTrail();
                var UIDChanges = new List<Tuple<string, DateTime>>();

                var officeIDs = new List<string>();
                officeIDs.Add(this.Visit.OfficeID);
                var tableName = "";
                var operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
                var tableNameID = (int)AuditTrail.TableNameParameters.Users;

                foreach (AuditTrailData data in auditTrailData.GetAuditTrails(officeIDs, tableName, operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
                {
                    foreach (XNode node in data.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                    {
                        string UID = (node as XElement).Element("UID").Value;
                        DateTime RevDate;
                        // A child with no RevisionDate gets DateTime.MinValue, which is never
                        // later than a row's revision, so such entries never cause a removal.
                        if ((node as XElement).Element("RevisionDate") != null)
                        {
                            RevDate = DataConversion.ToDateTime((node as XElement).Element("RevisionDate").Value);
                        }
                        else
                        {
                            RevDate = DateTime.MinValue;
                        }
                        UIDChanges.Add(new Tuple<string, DateTime>(UID, RevDate));
                    }
                }

                List<DataRow> rowsToRemove = new List<DataRow>();
                if (UIDChanges.Count > 0)
                {
                    foreach (DataRow dr in dt_Users.Rows)
                    {
                        clsUsersData rowData = new clsUsersData();
                        rowData = dr["Data"].GetType() != typeof(System.DBNull) ? (clsUsersData)dr["Data"] : null;
                        if (rowData != null)
                        {
                            DateTime RevisionDate = rowData.RevisionDate;
                        }

                        if (rowData != null && UIDChanges.Exists(change => change.Item1 == rowData.UserID && change.Item2 > rowData.RevisionDate))
                        {
                            rowsToRemove.Add(dr);
                            ((Dictionary<string, DataRowView>)cboReviewer.Tag).Remove(rowData.UserID);
                        }
                    }
                    // Here the office is checked once before all removals rather than before each
                    // one, and the selection is not reset afterwards.
                    if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                    {
                        return;
                    }
                    foreach (DataRow dr in rowsToRemove)
                    {
                        dt_Users.Rows.Remove(dr);
                    }
                }


                //Now, Get data and tack on new AND changed items.
                IEnumerable<clsUsersData> Users = RunLoadUsers(userRevision);

                // The fetch above receives userRevision; the lookup is read again after the
                // removals.
                var cboUserTag = (Dictionary<String, DataRowView>)cboReviewer.Tag;


                if (cboUserTag != null)
                {
                    var currentUsersUpdate = new List<clsUsersData>();
                    foreach (clsUsersData Users_Result in Users)
                    {
                        if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                        {
                            return;
                        }

                        DateTime RevisionDate = Users_Result.RevisionDate;
                        // userRevision advances to the later of the user's own revision and its
                        // security level's revision when either is newer. Example: userRevision at
                        // 10:00, the user revised at 09:00 and the level at 10:30 gives 10:30;
                        // with both before 10:00 it stays unchanged.
                        if ((userRevision == null) || (RevisionDate > userRevision) || Users_Result.SecurityLevel?.RevisionDate > userRevision)
                        {
                            DateTime maxRevisionDate;
                            if (Users_Result.SecurityLevel != null)
                            {
                                maxRevisionDate = Users_Result.RevisionDate > Users_Result.SecurityLevel.RevisionDate
                                    ? Users_Result.RevisionDate
                                : Users_Result.SecurityLevel.RevisionDate;
                            }
                            else
                            {
                                maxRevisionDate = Users_Result.RevisionDate;
                            }
                            userRevision = maxRevisionDate;
                        }

                        DataRow Users_DataRow = null;
                        // A user who is missing from OfficeLookup for the selected office, or who
                        // is archived, is removed from both the table and the lookup if listed.
                        if ((Users_Result.OfficeLookup.ContainsKey(this.SelectedOffice.OfficeID) == false) || Users_Result.Archive == true)
                        {
                            if (cboUserTag.ContainsKey(Users_Result.UserID))
                            {
                                dt_Users.Rows.Remove(cboUserTag[Users_Result.UserID].Row);
                                cboUserTag.Remove(Users_Result.UserID);
                            }
                        }
                        else
                        {
                            if (cboUserTag.ContainsKey(Users_Result.UserID))
                            {
                                Users_DataRow = cboUserTag[Users_Result.UserID].Row;
                                // When the listed user is the signed-in one, SelectedUser becomes
                                // the fresh record and its security level ID is stored under
                                // "UserLevelID".
                                if (this.SelectedUser != null && this.SelectedUser.UserID == Users_Result.UserID)
                                {
                                    this.SelectedUser = Users_Result;
                                    Mibemex.MibemexVariables.SetData<string>("UserLevelID", Users_Result.UserSecurityLevelID);
                                }
                            }
                            else
                            {
                                Users_DataRow = dt_Users.NewRow();
                            }
                            Users_DataRow["UserID"] = Users_Result.UserID;
                            // Reloaded rows show "LastName, FirstName #UserID" instead of the
                            // UserDisplay text that RunLoadUsers uses, so a row's caption can
                            // change after a reload.
                            Users_DataRow["Name"] = Users_Result.LastName + ", " + Users_Result.FirstName + " #" + Users_Result.UserID;
                            // The Data cell holds the result of UserOnly() rather than the fetched
                            // record itself.
                            Users_DataRow["Data"] = Users_Result.UserOnly();

                            if (cboUserTag.ContainsKey(Users_Result.UserID) == false)
                            {
                                dt_Users.Rows.Add(Users_DataRow);

                                DataRowView URow = dt_Users.DefaultView[dt_Users.Rows.Count - 1];
                                cboUserTag.Add(Users_Result.UserID, URow);
                            }
                        }
                    }
                }
                sw.Stop();
                Console.WriteLine("Reload Users: " + sw.ElapsedMilliseconds.ToString() + "ms");


            }
            catch (Exception exception)
            {
                frmError.logException(exception);
                throw;
            }

        }

        #endregion
        /// <summary>
        /// Rebuilds dt_Users, binds cboReviewer to it, rebuilds the ID lookup in Tag, and selects
        /// the signed-in user when that ID is listed.
        /// </summary>
        public void loadUsers()
        {
            RunLoadUsers();

            cboReviewer.ValueMember = "Data";
            cboReviewer.DisplayMember = "Name";
            cboReviewer.DataSource = dt_Users;
            var dic = new Dictionary<String, DataRowView>();
            foreach (DataRowView item in cboReviewer.Items)
            {
                // Add throws if two rows share a UserID; RunLoadUsers adds the current user only
                // when the office list does not hold it.
                dic.Add((String)item["UserID"], item);
            }
            cboReviewer.Tag = dic;
            DataRowView dataRow = null;
            // TryGetValue does not throw when the signed-in user is absent from the list; in that
            // case no selection is made here.
            if(dic.TryGetValue(this.SelectedUser.UserID,out dataRow))
            {
                cboReviewer.SelectedItem = dataRow;
            }
        }

        /// <summary>
        /// Unlike the fee schedule and payor setters, a miss runs a full synchronous loadUsers
        /// before retrying. For a null record, or once Tries reaches RetryLimit, the key becomes
        /// "", which matches the blank row that RunLoadUsers puts first, so the reviewer is
        /// cleared.
        /// </summary>
        public void SetUsersInformation(clsUsersData UserRow, int Tries = 0)
        {
            string UserID = "";
            if (UserRow != null && Tries < RetryLimit)
            {
                UserID = UserRow.UserID;
            }

            Dictionary<String, DataRowView> dicUsers = (Dictionary<String, DataRowView>)cboReviewer.Tag;

            DataRowView rowView = null;
            if (dicUsers.ContainsKey(UserID))
            {
                rowView = dicUsers[UserID];
            }
            if (rowView == null)
            {
                if (Tries < RetryLimit)
                {
                    this.loadUsers();
                    this.SetUsersInformation(UserRow, Tries + 1);
                }
                return;
            }
            cboReviewer.SelectedItem = rowView;
        }

        /// <summary>
        /// The grid row's Data cell is cast to clsUsersData; a null cell passes null on, which
        /// leads to the blank row being selected.
        /// </summary>
        public void SetUsersInformation(DataGridViewRow UserRow)
        {
            clsUsersData tempuser = (clsUsersData)UserRow.Cells["Data"].Value;
            SetUsersInformation(tempuser);
        }

        private IEnumerable<clsPayorsData> RunLoadPayors(DateTime? LastTimestamp)
        {
            // Uses the visit's office and passes the timestamp on, whereas the full load in
            // RunLoadPayors uses frm_Main.SelectedOffice.
            return new Payors().GetPayors(Visit.OfficeID, LastTimestamp);
        }

        /// <summary>
        /// Rebuilds dt_Payors: first a blank row, then the "---New Payor…---" entry keyed
        /// NEW_MANAGEMENT_ITEM_ID, then each payor of the office, while advancing payorRevision to
        /// the newest RevisionDate seen.
        /// </summary>
        private void RunLoadPayors()
        {
            Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            IEnumerable<clsPayorsData> Payors = new Payors().GetPayors(frm_Main.SelectedOffice.OfficeID);

            // Unbinds cboPayor before dt_Payors is replaced by a new table.
            cboPayor.DataSource = null;

            /* Create a DataTable. */
            dt_Payors = new DataTable();
            dt_Payors.Columns.Add(new DataColumn("PayorID", typeof(System.String)));
            dt_Payors.Columns.Add(new DataColumn("Name", typeof(System.String)));
            dt_Payors.Columns.Add(new DataColumn("DefaultFeeSchedule", typeof(System.String)));
            dt_Payors.Columns.Add(new DataColumn("Data", typeof(clsPayorsData)));

            dt_Payors.BeginLoadData();

            DataRow rowPayors = dt_Payors.NewRow();
            rowPayors["PayorID"] = "";
            rowPayors["Name"] = "";
            rowPayors["Data"] = null;
            dt_Payors.Rows.Add(rowPayors);
            rowPayors = dt_Payors.NewRow();
            rowPayors["PayorID"] = NEW_MANAGEMENT_ITEM_ID;
            rowPayors["Name"] = "---New Payor…---";
            // Both leading rows have null Data, so ReloadPayors' audit pass never removes them.
            rowPayors["Data"] = null;
            dt_Payors.Rows.Add(rowPayors);

            // Add the data to the data table!
            if (Payors != null)
            {
                foreach (clsPayorsData Payors_Result in Payors)
                {
                    DateTime RevDate = Payors_Result.RevisionDate;
                    if (payorRevision == null)
                    {
                        payorRevision = Payors_Result.RevisionDate;
                    }
                    else if (Payors_Result.RevisionDate > payorRevision)
                    {
                        payorRevision = Payors_Result.RevisionDate;
                    }

                    rowPayors = dt_Payors.NewRow();
                    rowPayors["PayorID"] = Payors_Result.PayorID;
                    rowPayors["Name"] = Payors_Result.PayorName;
                    // A payor with no default fee schedule stores "" instead of DBNull.
                    rowPayors["DefaultFeeSchedule"] = (Payors_Result.DefaultFeeScheduleID??"");
                    rowPayors["Data"] = Payors_Result;

                    dt_Payors.Rows.Add(rowPayors);
                }
            }

            dt_Payors.EndLoadData();

            sw.Stop();

            long elapse = sw.ElapsedMilliseconds;
            Console.WriteLine("getting Payors: {0}", elapse);

        }

        #region Reloading

        /// <summary>
        /// Runs the same audit-then-merge pass as ReloadFeeSchedules, for dt_Payors and the
        /// cboPayor lookup, but with no archive handling: every fetched payor is rewritten in place
        /// or added.
        /// </summary>
        public void ReloadPayors()
        {
            try
            {
                //This is the current office ID. If it changes at all in the middle of this function, the ignore the rest and let process itself die through garbage collection.
                string CurrentOfficeID = this.SelectedOffice.OfficeID;

                Stopwatch sw = new Stopwatch();
                sw.Start();

                var auditTrailData = new AuditTrail();
                var UIDChanges = new List<Tuple<string, DateTime>>();

                var officeIDs = new List<string>();
                officeIDs.Add(this.Visit.OfficeID);
                var tableName = "";
                var operationTypeID = (int)AuditTrail.OperationTypeParameters.UPDATE;
                var tableNameID = (int)AuditTrail.TableNameParameters.Payors;

                foreach (AuditTrailData data in auditTrailData.GetAuditTrails(officeIDs, tableName, operationTypeID, tableNameID, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null))
                {
                    foreach (XNode node in data.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                    {
                        string UID = (node as XElement).Element("UID").Value;
                        DateTime RevDate = DataConversion.ToDateTime((node as XElement).Element("RevisionDate").Value);
                        UIDChanges.Add(new Tuple<string, DateTime>(UID, RevDate));
                    }
                }

                List<DataRow> rowsToRemove = new List<DataRow>();
                if (UIDChanges.Count > 0)
                {
                    foreach (DataRow dr in dt_Payors.Rows)
                    {
                        clsPayorsData rowData = new clsPayorsData();
                        // A DBNull Data cell, such as in the blank row or the new-payor row, gives
                        // null and is skipped.
                        rowData = dr["Data"].GetType() != typeof(System.DBNull) ? (clsPayorsData)dr["Data"] : null;
                        if (rowData != null)
                        {
                            DateTime RevisionDate = rowData.RevisionDate;
                        }

                        // A row is removed only when an audit entry for its PayorID is newer than
                        // the row's RevisionDate.
                        if (rowData != null && UIDChanges.Exists(change => change.Item1 == rowData.PayorID && change.Item2 > rowData.RevisionDate))
                        {
                            rowsToRemove.Add(dr);
                            ((Dictionary<string, DataRowView>)cboPayor.Tag).Remove(rowData.PayorID);
                        }
                    }
                    // If the selected payor's row was removed, the combo falls back to index 0.
                    var SelectedItemBackup = cboPayor.SelectedItem;
                    foreach (DataRow dr in rowsToRemove)
                    {
                        if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                        {
                            return;
                        }
                        dt_Payors.Rows.Remove(dr);
                    }
                    if (SelectedItemBackup != null && !cboPayor.Items.Contains(SelectedItemBackup)) cboPayor.SelectedIndex = 0;
                }

                //Now, Get data and tack on new AND changed items.
                IEnumerable<clsPayorsData> Payors = RunLoadPayors(payorRevision);

                 var cboPayorTag = (Dictionary<String, DataRowView>)cboPayor.Tag;


                if (cboPayorTag != null)
                {
                    foreach (clsPayorsData Payors_Result in Payors)
                    {
                        if (CurrentOfficeID != this.SelectedOffice?.OfficeID)
                        {
                            return;
                        }

                        DataRow Payors_DataRow = null;

                        if (cboPayorTag.ContainsKey(Payors_Result.PayorID))
                        {
                            Payors_DataRow = cboPayorTag[Payors_Result.PayorID].Row;
                        }
                        else
                        {
                            Payors_DataRow = dt_Payors.NewRow();
                        }
                        // ReloadSettingPayor is true only while the row for the visit's payor is
                        // being written and added; it is reset to false before the next payor.
                        if(Visit != null && Visit.PayorID == Payors_Result.PayorID)
                        {
                            ReloadSettingPayor = true;
                        }
                        Payors_DataRow["PayorID"] = Payors_Result.PayorID;
                        Payors_DataRow["Name"] = Payors_Result.PayorName;
                        Payors_DataRow["DefaultFeeSchedule"] = (Payors_Result.DefaultFeeScheduleID ?? "");
                        Payors_DataRow["Data"] = Payors_Result;

                        if (cboPayorTag.ContainsKey(Payors_Result.PayorID) == false)
                        {
                            dt_Payors.Rows.Add(Payors_DataRow);

                            DataRowView PayorRow = dt_Payors.DefaultView[dt_Payors.Rows.Count - 1];
                            cboPayorTag.Add(Payors_Result.PayorID, PayorRow);
                        }
                        this.ReloadSettingPayor = false;
                        DateTime RevisionDate = Payors_Result.RevisionDate;
                        // payorRevision moves forward to the newest fetched revision, counting
                        // every payor.
                        if (payorRevision == null)
                        {
                            payorRevision = Payors_Result.RevisionDate;
                        }
                        else if (Payors_Result.RevisionDate > payorRevision)
                        {
                            payorRevision = Payors_Result.RevisionDate;
                        }
                    }
                }
                sw.Stop();
                Console.WriteLine("Reload Payors: " + sw.ElapsedMilliseconds.ToString() + "ms");


            }
            catch (Exception exception)
            {
                frmError.logException(exception);
                throw;
            }

        }
        #endregion

        /// <summary>
        /// Rebuilds dt_Payors, registers "ctrlPatient.Payor" with frm_Main, binds cboPayor showing
        /// Name with the payor object as value, and stores the ID lookup in Tag.
        /// </summary>
        public void loadPayors()
        {
            RunLoadPayors();

            frm_Main.AddToChangedItems("ctrlPatient.Payor", "", null);
            cboPayor.ValueMember = "Data";
            cboPayor.DisplayMember = "Name";
            cboPayor.DataSource = dt_Payors;
            var dicPayor = new Dictionary<String, DataRowView>();
            foreach (DataRowView item in cboPayor.Items)
            {
                // The indexer assignment keeps the last row for a repeated PayorID instead of
                // throwing, as Add does in loadUsers.
                dicPayor[(String)item["PayorID"]] = item;
            }
            cboPayor.Tag = dicPayor;
        }

        /// <summary>
        /// Finds the PayorID by scanning the combo items one by one rather than using the Tag
        /// dictionary. It retries the way SetFeeScheduleInformation does, starting bwPayorReload
        /// when idle and recursing at once. Past RetryLimit, or for a null record, the empty ID
        /// matches the blank first row, which is then selected and reported.
        /// </summary>
        public void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0)
        {
            string PayorID = "";
            if (ProviderRow != null && Tries < RetryLimit)
            {
                PayorID = ProviderRow.PayorID;
            }

            var comboSource = from item in cboPayor.Items.Cast<DataRowView>()
                              where item["PayorID"].ToString() == PayorID
                              select item;

            // comboSource is a deferred query, so Any here and First below each scan the items
            // again.
            if (comboSource.Any() == false)
            {
                if (Tries < RetryLimit)
                {
                    if (!this.bwPayorReload.IsBusy)
                    {
                        this.bwPayorReload.RunWorkerAsync();
                    }
                    this.SetPayorInformation(ProviderRow, Tries + 1);
                }
                return;
            }
            cboPayor.SelectedItem = comboSource.First();
            // The selection is reported to frm_Main with the ID's hash code, as for fee schedules.
            frm_Main.handleElementChange(cboPayor, "ctrlPatient.Payor", "Payor", 3, PayorID.GetHashCode());
        }

        #endregion "Section: Miscellaneous Methods"

        #region iPatient Members

        public void LoadOfficeData()
        {
        }

        #endregion iPatient Members

        public void AddMacroToVisit(String textToAdd)
        {
            // Forwards the text to frm_Main.AddTextToNotes.
            this.frm_Main.AddTextToNotes(textToAdd);
        }

        public void AddMacrosToVisit(List<clsNoteMacrosData> macros)
        {
            frm_Main.SetNoteMacros(macros);
        }

        public string getNotes()
        {
            // The notes come from the main form as RTF text.
            return frm_Main.NotesRTF;
        }

        public List<clsNoteMacrosData> getNoteMacros()
        {
            // Reads the macros from frm_Main's Visit, not from this control's Visit property.
            return frm_Main.Visit.NoteMacros;
        }

        public void setNoteMacros(List<clsNoteMacrosData> macros, string noteText)
        {
            frm_Main.SetNoteMacros(macros);
            // Subscribers are notified only after frm_Main holds the new macros, with the macro
            // list as sender; with no subscriber, only frm_Main is updated.
            if (onNoteMacroUpdate != null)
            {
                this.onNoteMacroUpdate(macros, new EventArgs());
            }
        }
    }

}
