/*
 * Builds the list of attending providers due for re-audit from the office's point preferences, and
 * loads, refreshes and edits the audit-prep grid. ApplyPoints reads percentage tiers from the
 * preferences XML, scales them to the possible points, turns each provider's applied points into a
 * month or day period, and binds the result to lbxReauditProviders. RunLoadAuditPrep rebuilds
 * dt_AuditPrep and binds it to dgrAuditPrep; LoadVisitAuditPrep then indexes its rows by
 * VisitAuditPrepID in dgrAuditPrep.Tag. ReloadAuditPrep relies on that index and on
 * AuditPrepRevision to fetch only later changes, merge them into the bound table and drop deleted
 * rows. Grid and list changes from background threads are passed to the UI thread through Invoke.
 */
using Mibemex;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.PointPreferences;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Dialog;
using Mibemex.UIControls;
using Cydario.Audit_Prep;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, Mibemex.UIControls.iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// Cancellation is checked before and after the slow points query and again before the list
        /// is touched, so a cancelled run leaves the list box as it was. ReloadPoints forces a new
        /// read of the preferences even when they are already cached on the office.
        /// </summary>
        public void ApplyPoints(CancellationTokenSource cancellationTokenSource, bool ReloadPoints)
        {
            // Rows of this table feed lbxReauditProviders; Months and Days hold the re-audit
            // period, and Data keeps the provider object for later use.
            DataTable dt_Providers = new DataTable();
            dt_Providers.Columns.Add(new DataColumn("ProviderID", typeof(string)));
            dt_Providers.Columns.Add(new DataColumn("Name", typeof(string)));
            dt_Providers.Columns.Add(new DataColumn("Months", typeof(int)));
            dt_Providers.Columns.Add(new DataColumn("Days", typeof(int)));
            dt_Providers.Columns.Add(new DataColumn("Data", typeof(clsAttendingProviderData)));

            PointPreferences PointPrefereneces = new PointPreferences();
            clsPointPreferencesData objPoints;

            if (ReloadPoints == true || this.SelectedOffice.PointPreferences == null)
            {
                // The office ID is captured before the fetch and compared afterwards, so
                // preferences are stored only if the selected office did not change and the run
                // was not cancelled while they loaded.
                lock (frm_Main.OfficeLock)
                {
                    string OfficeID = this.SelectedOffice.OfficeID;
                    clsPointPreferencesData dataunused = PointPrefereneces.GetPointPreferences(OfficeID);
                    if (
                        OfficeID == SelectedOffice.OfficeID &&
                        !cancellationTokenSource.IsCancellationRequested)
                    {
                        SelectedOffice.PointPreferences = dataunused;
                    }
                }
            }

            // This reads frm_Main.SelectedOffice rather than this.SelectedOffice; when no
            // preferences exist, the list is bound to an empty table.
            objPoints = frm_Main.SelectedOffice.PointPreferences;

            if (objPoints != null)
            {
                int int_Min1;
                int int_Min2;
                int int_Min3;
                int int_Min4;
                int int_Min5;
                int int_Max1;
                int int_Max2;
                int int_Max3;
                int int_Max4;
                int int_Max5;

                XDocument xmldoc = XDocument.Parse(objPoints.PercentagesXML);

                // BeginDate and EndDate are optional, and DateTime.MinValue stands for an unset
                // bound when passed to GetAppliedPoints.
                DateTime dtParent_Begins = DateTime.MinValue;
                if (xmldoc.Element("Percentages").Elements("BeginDate").Any())
                {
                    dtParent_Begins = DataConversion.ToDateTime(xmldoc.Element("Percentages").Element("BeginDate").Value.ToString());
                }
                DateTime dtParent_Ends = DateTime.MinValue;
                if (xmldoc.Element("Percentages").Elements("EndDate").Any())
                {
                    dtParent_Ends = DataConversion.ToDateTime(xmldoc.Element("Percentages").Element("EndDate").Value.ToString());
                    // The end date is moved to 23:59:59 so that activity on the last day still
                    // falls inside the range.
                    dtParent_Ends = new DateTime(dtParent_Ends.Year, dtParent_Ends.Month, dtParent_Ends.Day, 23, 59, 59);
                }

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }
                DataTable dt_Points = PointPrefereneces.GetAppliedPoints(dtParent_Begins, dtParent_Ends, frm_Main.SelectedOffice, cancellationTokenSource);

                if (cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                stopWatch.Stop();
                var ts = stopWatch.ElapsedMilliseconds;
                Console.WriteLine("GetApplied Points whole thing, without cast: {0}", ts);
                int divider;

                // PossiblePoints sets the scale, and the tier limits in the XML are percentages of
                // it. A missing, zero or negative value falls back to 100, which leaves the
                // percentages unchanged.
                if (xmldoc.Element("Percentages").Elements("PossiblePoints").Count() == 0)
                {
                    divider = 100;
                }
                else
                {
                    divider = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("PossiblePoints").Value.ToString());
                    if (divider <= 0)
                    {
                        divider = 100;
                    }
                }

                // Lower limits are floored and upper limits ceiled, so each band grows outward to
                // whole points. With PossiblePoints 80 (factor 0.8), Min 75 gives 60, and Max 89
                // gives 71.2, which rounds up to 72.
                double PercentageToEarn = divider / 100.0;
                int_Min1 = (int)Math.Floor(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("One").Attribute("Min").Value.ToString()) * PercentageToEarn);
                int_Min2 = (int)Math.Floor(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Two").Attribute("Min").Value.ToString()) * PercentageToEarn);
                int_Min3 = (int)Math.Floor(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Three").Attribute("Min").Value.ToString()) * PercentageToEarn);
                int_Min4 = (int)Math.Floor(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Four").Attribute("Min").Value.ToString()) * PercentageToEarn);
                int_Min5 = (int)Math.Floor(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Five").Attribute("Min").Value.ToString()) * PercentageToEarn);

                int_Max1 = (int)Math.Ceiling(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("One").Attribute("Max").Value.ToString()) * PercentageToEarn);
                int_Max2 = (int)Math.Ceiling(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Two").Attribute("Max").Value.ToString()) * PercentageToEarn);
                int_Max3 = (int)Math.Ceiling(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Three").Attribute("Max").Value.ToString()) * PercentageToEarn);
                int_Max4 = (int)Math.Ceiling(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Four").Attribute("Max").Value.ToString()) * PercentageToEarn);
                int_Max5 = (int)Math.Ceiling(DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Five").Attribute("Max").Value.ToString()) * PercentageToEarn);

                // Tiers One to Three give a period in months and tiers Four and Five a period in
                // days. A period of 0 switches a tier off, because every band check below also
                // requires a positive period.
                int NinetyToAll = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("One").Attribute("Months").Value.ToString());
                int SeventyFiveToEightyNine = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Two").Attribute("Months").Value.ToString());
                // When tier Three has no Months attribute, Months="0" is added and its Days
                // attribute removed, which switches tier Three off. Only the parsed copy changes;
                // PercentagesXML is left as it was.
                if (xmldoc.Element("Percentages").Element("Three").Attributes("Months").Count() == 0)
                {
                    xmldoc.Element("Percentages").Element("Three").Add(new XAttribute("Months", "0"));
                    xmldoc.Element("Percentages").Element("Three").Attribute("Days").Remove();
                }

                int SixtyToSeventyFour = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Three").Attribute("Months").Value.ToString());
                int SixtyTwoToFiftyNine = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Four").Attribute("Days").Value.ToString());
                int LessThan62 = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Five").Attribute("Days").Value.ToString());

                // Reaudit is the number of days before a provider's re-audit date at which that
                // provider starts to appear in the list.
                int int_ReauditDays = DataConversion.ToInteger(xmldoc.Element("Percentages").Element("Reaudit").Value.ToString());
                HashSet<string> alreadyListed = new HashSet<string>();
                // Distinct on DataRow compares row references. Repeats of the same provider are
                // skipped by the alreadyListed set further down, so only the first row seen for
                // each provider counts.
                foreach (DataRow dr_Points in dt_Points.AsEnumerable().Where(r => r["ProviderID"] != DBNull.Value).Distinct())
                {
                    int point_months = 0;
                    int point_days = 0;
                    // The tiers are tested in order from One to Five, and the first band that
                    // holds the points and has a positive period wins, so overlapping bands go to
                    // the lower tier number. Points that match no band leave both months and days
                    // at 0.
                    if (DataConversion.ToDouble(dr_Points["Points"]) >= int_Min1 && DataConversion.ToDouble(dr_Points["Points"]) <= int_Max1 && NinetyToAll > 0)
                    {
                        point_months = NinetyToAll;
                    }
                    else if (DataConversion.ToDouble(dr_Points["Points"]) >= int_Min2 && DataConversion.ToDouble(dr_Points["Points"]) <= int_Max2 && SeventyFiveToEightyNine > 0)
                    {
                        point_months = SeventyFiveToEightyNine;
                    }
                    else if (DataConversion.ToDouble(dr_Points["Points"]) >= int_Min3 && DataConversion.ToDouble(dr_Points["Points"]) <= int_Max3 && SixtyToSeventyFour > 0)
                    {
                        point_months = SixtyToSeventyFour;
                    }
                    else if (DataConversion.ToDouble(dr_Points["Points"]) >= int_Min4 && DataConversion.ToDouble(dr_Points["Points"]) <= int_Max4 && SixtyTwoToFiftyNine > 0)
                    {
                        point_days = SixtyTwoToFiftyNine;
                    }
                    else if (DataConversion.ToDouble(dr_Points["Points"]) >= int_Min5 && DataConversion.ToDouble(dr_Points["Points"]) <= int_Max5 && LessThan62 > 0)
                    {
                        point_days = LessThan62;
                    }

                    clsAttendingProviderData objAttendingProvider = dr_Points["Data"] as clsAttendingProviderData;
                    // The provider ID is added to alreadyListed even when the provider is filtered
                    // out, so later rows for that provider cannot add it.
                    if (objAttendingProvider != null && objAttendingProvider.ProviderID != null && !alreadyListed.Contains(objAttendingProvider.ProviderID))
                    {
                        // Archived providers are left out. A provider with a re-audit date is also
                        // left out while that date minus Reaudit days is still after today: with
                        // Reaudit 14, a provider whose date is 20 days away is hidden, and one
                        // whose date is 14 or fewer days away is listed.
                        if (
                            objAttendingProvider.Archive == false
                            && !(objAttendingProvider.ReauditDate != DateTime.MinValue && objAttendingProvider.ReauditDate.AddDays(-1 * int_ReauditDays) > DateTime.Today)
                            )
                        {
                            DataRow dr_Insert = dt_Providers.NewRow();
                            dr_Insert["ProviderID"] = objAttendingProvider.ProviderID;
                            dr_Insert["Name"] = objAttendingProvider.LastName + ", " + objAttendingProvider.FirstName + " #" + objAttendingProvider.ProviderID;
                            dr_Insert["Months"] = point_months;
                            dr_Insert["Days"] = point_days;
                            dr_Insert["Data"] = objAttendingProvider;

                            dt_Providers.Rows.Add(dr_Insert);
                        }
                        alreadyListed.Add(objAttendingProvider.ProviderID);
                    }
                }
            }

            // The list box binds to the table's DefaultView, so this sort orders the displayed
            // names.
            dt_Providers.DefaultView.Sort = "Name";

            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            // The current selection is read before the new table is bound and set again by value
            // afterwards. When nothing was selected, SelectedIndex -1 clears the first item that
            // binding selects on its own.
            if (lbxReauditProviders.InvokeRequired)
            {
                lbxReauditProviders.Invoke(new MethodInvoker(() =>
                {
                    string selectedValue = (string)lbxReauditProviders.SelectedValue;
                    lbxReauditProviders.ValueMember = "ProviderID";
                    lbxReauditProviders.DisplayMember = "Name";
                    lbxReauditProviders.DataSource = dt_Providers;
                    if (!string.IsNullOrEmpty(selectedValue))
                    {
                        lbxReauditProviders.SelectedValue = selectedValue;
                    }
                    else
                    {
                        lbxReauditProviders.SelectedIndex = -1;
                    }
                }));
            }
            else
            {
                string selectedValue = (string)lbxReauditProviders.SelectedValue;
                lbxReauditProviders.ValueMember = "ProviderID";
                lbxReauditProviders.DisplayMember = "Name";
                lbxReauditProviders.DataSource = dt_Providers;
                if (!string.IsNullOrEmpty(selectedValue))
                {
                    lbxReauditProviders.SelectedValue = selectedValue;
                }
                else
                {
                    lbxReauditProviders.SelectedIndex = -1;
                }
            }
            // This runs after the list is rebound, on every path that does not return early,
            // including when no preferences were found.
            GetProviderReauditPeriod();
        }

        #region AuditPrep

        /// <summary>
        /// The wizard runs modally. Its unlock and data-changed events go to this control only
        /// while the dialog is open and are detached before the form is disposed.
        /// </summary>
        private void bttnAuditPrep_Click(object sender, EventArgs e)
        {
            frm_Main?.HideSpellCheck();
            Cursor.Current = Cursors.WaitCursor;
            using (frmAuditPrep AuditPrepForm = new frmAuditPrep(this.frm_Main))
            {
                AuditPrepForm.onUnlock += Unlock;
                AuditPrepForm.OnDataChanged += frm_Main_OnDataChanged;
                // Abort from the wizard marks the main form as aborting and closes the whole
                // application. Any other result starts a background grid reload, unless one is
                // already running, and refreshes the patient data.
                if (AuditPrepForm.ShowDialog(frm_Main) == DialogResult.Abort)
                {//shows the AuditPrep Wizard
                    frm_Main.aborting = true;
                    Application.Exit();
                }
                else
                {
                    if (!bwAuditPrepReload.IsBusy)
                    {
                        bwAuditPrepReload.RunWorkerAsync();
                    }
                    GetPatientDataFromLookup(false, false);
                }
                AuditPrepForm.onUnlock -= Unlock;
                AuditPrepForm.OnDataChanged -= frm_Main_OnDataChanged;
            }
            // The cursor stays as a wait cursor until the dialog has closed and a full garbage
            // collection has run.
            GC.Collect();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// RunLoadAuditPrep must run first because it creates and binds the table read here. The
        /// ID-to-row dictionary stored in dgrAuditPrep.Tag is what ReloadAuditPrep uses to find
        /// existing rows, and Dictionary.Add throws if two rows share a VisitAuditPrepID.
        /// </summary>
        private void LoadVisitAuditPrep()
        {
            RunLoadAuditPrep();
            Dictionary<string, DataRow> dict = new Dictionary<string, DataRow>();

            foreach (DataRow row in (dgrAuditPrep.DataSource as DataTable).Rows)
            {
                dict.Add((string)row["VisitAuditPrepID"], row);
            }


            dgrAuditPrep.Tag = dict;
        }

        /// <summary>
        /// Fetches the audit-prep records for Visit.OfficeID with the given timestamp;
        /// ReloadAuditPrep passes AuditPrepRevision here to ask only for records changed after the
        /// last known revision.
        /// </summary>
        private IEnumerable<clsVisitAuditPrepData> RunLoadAuditPrep(DateTime? LastTimestamp)
        {
            VisitAuditPrep at = new VisitAuditPrep();
            return at.GetVisitAuditPrep(Visit.OfficeID, LastTimestamp);

        }

        /// <summary>
        /// Merges changed and deleted audit-prep records into the bound table without rebuilding
        /// it. If the selected office changes partway through, the method stops, and the finally
        /// block still resumes the grid layout. Errors are logged and then rethrown.
        /// </summary>
        public void ReloadAuditPrep()
        {
            try
            {
                string OfficeID = SelectedOffice.OfficeID;
                if (dgrAuditPrep.InvokeRequired)
                {
                    dgrAuditPrep.Invoke(new MethodInvoker(() =>
                    {
                        dgrAuditPrep.SuspendLayout();
                    }));
                }
                else
                {
                    dgrAuditPrep.SuspendLayout();
                }
                // cboAttendingProvider.Tag has to hold a provider-ID-to-row dictionary whose rows
                // carry the provider object in a Data column, and patientLookup is read the same
                // way for patients.
                IEnumerable<clsVisitAuditPrepData> auditPreps = RunLoadAuditPrep(AuditPrepRevision);
                Dictionary<string, DataRowView> providerLookup = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
                Dictionary<string, DataRow> VisitAuditPrepLookup = (Dictionary<string, DataRow>)dgrAuditPrep.Tag;


                // Changes are merged only when LoadVisitAuditPrep has already built the row index.
                if (VisitAuditPrepLookup != null)
                {
                    foreach (clsVisitAuditPrepData APData in auditPreps)
                    {
                        if (OfficeID != SelectedOffice?.OfficeID)
                        {
                            return;
                        }
                        DataRow dr_Insert = null;
                        DataRow dr_Existing = null;
                        // Values are filled into a detached row; existing rows are updated and
                        // new rows are added to the table on the UI thread when needed, since the
                        // table is bound to the grid.
                        if (VisitAuditPrepLookup.ContainsKey(APData.VisitAuditPrepID))
                        {
                            dr_Existing = VisitAuditPrepLookup[APData.VisitAuditPrepID];
                            dr_Insert = dt_AuditPrep.NewRow();
                        }
                        else
                        {
                            dr_Insert = dt_AuditPrep.NewRow();
                        }

                        dr_Insert["VisitAuditPrepID"] = APData.VisitAuditPrepID;
                        if (APData.VisitDate == DateTime.MinValue)
                        {
                            dr_Insert["VisitDate"] = "";
                        }
                        else
                        {
                            dr_Insert["VisitDate"] = APData.VisitDate.ToShortDateString();
                        }

                        dr_Insert["PatientID"] = APData.PatientID;
                        dr_Insert["AttendingProviderID"] = APData.AttendingProviderID;


                        // A patient or provider ID missing from the lookups leaves the name cell
                        // empty. The row is still added or updated in that case.
                        if (APData.PatientID != null && patientLookup.TryGetValue(APData.PatientID, out var patientData))
                        {
                            dr_Insert["Patient_name"] = patientData.LastName + ", " + patientData.FirstName + " #" + patientData.PatientID;
                            APData.Patient = patientData;
                        }
                        else
                        {
                            dr_Insert["Patient_name"] = null;
                        }

                        if (APData.AttendingProviderID != null && providerLookup.TryGetValue(APData.AttendingProviderID, out var providerData))
                        {
                            var provider = (clsAttendingProviderData)providerData["Data"];
                            APData.AttendingProvider = provider;
                            dr_Insert["Provider_name"] = provider.LastName + ", " + provider.FirstName + " #" + provider.ProviderID;
                        }
                        else
                        {
                            dr_Insert["Provider_name"] = null;
                        }

                        dr_Insert["Data"] = APData;
                        // Assigning the whole ItemArray updates every column of the bound row in
                        // one step, and it runs on the UI thread because the grid listens to the
                        // table.
                        if (dr_Existing != null)
                        {
                            if (dgrAuditPrep.InvokeRequired)
                            {
                                dgrAuditPrep.Invoke(new MethodInvoker(() =>
                                {
                                    dr_Existing.ItemArray = dr_Insert.ItemArray;
                                }));
                            }
                            else
                            {
                                dr_Existing.ItemArray = dr_Insert.ItemArray;
                            }
                        }
                        // New rows go into the index straight away, so later records in the same
                        // batch with this ID, and the deletion check below, can find them.
                        if (!VisitAuditPrepLookup.ContainsKey(APData.VisitAuditPrepID))
                        {
                            if (dgrAuditPrep.InvokeRequired)
                            {
                                dgrAuditPrep.Invoke(new MethodInvoker(() =>
                                {
                                    dt_AuditPrep.Rows.Add(dr_Insert);
                                }));
                            }
                            else
                            {
                                dt_AuditPrep.Rows.Add(dr_Insert);
                            }

                            VisitAuditPrepLookup.Add(APData.VisitAuditPrepID, dr_Insert);
                        }

                        // The test uses the record's own RevisionDate, and the stored value is the
                        // latest date across the record and its linked objects. The stored value
                        // is never earlier than the record's own date, so in the else branch
                        // AuditPrepRevision only moves forward.
                        var checkRevised = GetAuditPrepRevision(APData);

                        if (!AuditPrepRevision.HasValue)
                        {
                            AuditPrepRevision = checkRevised;
                        }
                        else if (APData.RevisionDate > AuditPrepRevision)
                        {
                            AuditPrepRevision = checkRevised;
                        }
                    }
                }

                if (OfficeID != SelectedOffice?.OfficeID)
                {
                    return;
                }

                // The server is given every ID the grid knows and returns those that no longer
                // exist. A row is removed only when it holds a Data value. A selected audit prep
                // that has been removed is cleared so that it does not point at a row that is
                // gone.
                List<string> idsDeleted = new VisitAuditPrep().GetDeletedAuditPrepIDs(VisitAuditPrepLookup.Keys);
                if (idsDeleted != null)
                {
                    foreach (string id in idsDeleted)
                    {
                        if (VisitAuditPrepLookup.TryGetValue(id, out DataRow row) &&
                            row["Data"] != null && !(row["Data"] is DBNull))
                        {
                            if (dgrAuditPrep.InvokeRequired)
                            {
                                dgrAuditPrep.Invoke(new MethodInvoker(() =>
                                {
                                    dt_AuditPrep.Rows.Remove(row);
                                }));
                            }
                            else
                            {
                                dt_AuditPrep.Rows.Remove(row);
                            }
                            VisitAuditPrepLookup.Remove(id);
                            if (SelectedAuditPrep != null && SelectedAuditPrep.VisitAuditPrepID == id)
                            {
                                SelectedAuditPrep = null;
                            }
                        }
                    }
                }

                return;
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                throw;
            }
            finally
            {
                // This block runs on success, on early return and on error, so the SuspendLayout
                // at the start is always matched.
                if (dgrAuditPrep.InvokeRequired)
                {
                    dgrAuditPrep.Invoke(new MethodInvoker(() =>
                    {
                        dgrAuditPrep.ResumeLayout();
                    }));
                }
                else
                {
                    dgrAuditPrep.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Returns the latest RevisionDate among the record and any linked patient, attending
        /// provider, requesting provider, payor and fee schedule. For example, record 10:00,
        /// patient 11:30 and provider 09:00 give 11:30. When every date is DateTime.MinValue, the
        /// value from AuditTrail.GetTimeStamp(false) is used instead.
        /// </summary>
        private DateTime GetAuditPrepRevision(clsVisitAuditPrepData APData)
        {
            DateTime latestRevDate = APData.RevisionDate;
            if (APData.Patient != null && APData.Patient.RevisionDate > latestRevDate)
            {
                latestRevDate = APData.Patient.RevisionDate;
            }
            if (APData.AttendingProvider != null && APData.AttendingProvider.RevisionDate > latestRevDate)
            {
                latestRevDate = APData.AttendingProvider.RevisionDate;
            }
            if (APData.RequestingProvider != null && APData.RequestingProvider.RevisionDate > latestRevDate)
            {
                latestRevDate = APData.RequestingProvider.RevisionDate;
            }
            if (APData.Payor != null && APData.Payor.RevisionDate > latestRevDate)
            {
                latestRevDate = APData.Payor.RevisionDate;
            }
            if (APData.Feeschedule != null && APData.Feeschedule.RevisionDate > latestRevDate)
            {
                latestRevDate = APData.Feeschedule.RevisionDate;
            }

            if (latestRevDate == DateTime.MinValue)
            {
                latestRevDate = AuditTrail.GetTimeStamp(false);
            }

            return latestRevDate;
        }

        /// <summary>
        /// Replaces dt_AuditPrep with a new table holding every audit prep for
        /// frm_Main.SelectedOffice and binds it to the grid. The method sets grid properties
        /// directly, so it has to run on the UI thread. Afterwards the row index in
        /// dgrAuditPrep.Tag belongs to the old table until LoadVisitAuditPrep rebuilds it.
        /// </summary>
        public void RunLoadAuditPrep()
        {
            DataGridView dgrPlaceholder = dgrAuditPrep;
            Dictionary<string, DataRowView> providerLookup = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
            // Despite its name, AuditPrepIDsLookup caches display names by attending-provider ID,
            // and PatientIDsLookup does the same by patient ID. A miss is cached as null, so each
            // ID is looked up and formatted only once per load.
            Dictionary<string, string> AuditPrepIDsLookup = new Dictionary<string, string>();
            Dictionary<string, string> PatientIDsLookup = new Dictionary<string, string>();

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            VisitAuditPrep at = new VisitAuditPrep();
            dt_AuditPrep = new DataTable();
            dt_AuditPrep.Columns.Add("VisitAuditPrepID", typeof(string));
            dt_AuditPrep.Columns.Add("VisitDate", typeof(string));
            dt_AuditPrep.Columns.Add("PatientID", typeof(string));
            dt_AuditPrep.Columns.Add("AttendingProviderID", typeof(string));
            dt_AuditPrep.Columns.Add("Patient_name", typeof(string));
            dt_AuditPrep.Columns.Add("Provider_name", typeof(string));
            dt_AuditPrep.Columns.Add("Data", typeof(clsVisitAuditPrepData));
            IEnumerable<clsVisitAuditPrepData> auditPreps = at.GetVisitAuditPrep(frm_Main.SelectedOffice.OfficeID);
            // BeginLoadData turns off notifications, index maintenance and constraints while rows
            // are added in bulk; EndLoadData turns them back on once all rows are in.
            dt_AuditPrep.BeginLoadData();
            foreach (clsVisitAuditPrepData APData in auditPreps)
            {
                // This is computed before the loop attaches Patient and AttendingProvider below,
                // so those two links only count here if the data layer already set them.
                APData.RevisionDate = GetAuditPrepRevision(APData);
                DataRow dr_Insert = dt_AuditPrep.NewRow();

                dr_Insert["VisitAuditPrepID"] = APData.VisitAuditPrepID;
                if (APData.VisitDate == DateTime.MinValue)
                {
                    dr_Insert["VisitDate"] = "";
                }
                else
                {
                    dr_Insert["VisitDate"] = APData.VisitDate.ToShortDateString();
                }

                dr_Insert["PatientID"] = APData.PatientID;
                dr_Insert["AttendingProviderID"] = APData.AttendingProviderID;


                if (string.IsNullOrEmpty(APData.PatientID))
                {
                    dr_Insert["Patient_name"] = null;
                }
                else if (PatientIDsLookup.TryGetValue(APData.PatientID, out string name))
                {
                    if (patientLookup.TryGetValue(APData.PatientID, out var cachedPatient) && cachedPatient != null)
                    {
                        APData.Patient = cachedPatient;
                    }
                    dr_Insert["Patient_name"] = name;
                }
                else if (patientLookup.TryGetValue(APData.PatientID, out var patientData) && patientData != null)
                {
                    string patientName = patientData.LastName + ", " + patientData.FirstName + " #" + patientData.PatientID;
                    APData.Patient = patientData;
                    PatientIDsLookup[APData.PatientID] = patientName;
                    dr_Insert["Patient_name"] = patientName;
                }
                else
                {
                    PatientIDsLookup[APData.PatientID] = null;
                    dr_Insert["Patient_name"] = null;
                }

                if (string.IsNullOrEmpty(APData.AttendingProviderID))
                {
                    dr_Insert["Provider_name"] = null;
                }
                else if (AuditPrepIDsLookup.TryGetValue(APData.AttendingProviderID, out string providerName))
                {
                    if (providerLookup.TryGetValue(APData.AttendingProviderID, out var cachedProvider) && cachedProvider != null)
                    {
                        APData.AttendingProvider = (clsAttendingProviderData)cachedProvider["Data"];
                    }
                    dr_Insert["Provider_name"] = providerName;
                }
                else if (providerLookup.TryGetValue(APData.AttendingProviderID, out var providerData) && providerData != null)
                {
                    var provider = (clsAttendingProviderData)providerData["Data"];
                    APData.AttendingProvider = provider;
                    string attendingName = provider.LastName + ", " + provider.FirstName + " #" + provider.ProviderID;
                    AuditPrepIDsLookup[APData.AttendingProviderID] = attendingName;
                    dr_Insert["Provider_name"] = attendingName;
                }
                else
                {
                    AuditPrepIDsLookup[APData.AttendingProviderID] = null;
                    dr_Insert["Provider_name"] = null;
                }

                dr_Insert["Data"] = APData;
                dt_AuditPrep.Rows.Add(dr_Insert);

                var checkRevised = GetAuditPrepRevision(APData);
                // When AuditPrepRevision has no value, this lifted comparison is false, so the
                // full load only raises a revision that already exists and never sets the first
                // one.
                if (checkRevised > AuditPrepRevision)
                {
                    AuditPrepRevision = checkRevised;
                }
            }
            dt_AuditPrep.EndLoadData();
            // Layout is suspended while the grid is rebound and styled. ID and Data columns stay
            // in the bound table for lookups, and the ones marked invisible are hidden.
            dgrPlaceholder.SuspendLayout();
            dgrPlaceholder.AllowUserToAddRows = false;
            dgrPlaceholder.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            dgrPlaceholder.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgrPlaceholder.AllowUserToResizeColumns = true;
            dgrPlaceholder.AllowUserToResizeRows = false;
            dgrPlaceholder.ReadOnly = true;
            dgrPlaceholder.DataSource = dt_AuditPrep;
            dgrPlaceholder.Columns["VisitAuditPrepID"].Visible = false;
            dgrPlaceholder.Columns["VisitDate"].Visible = true;
            dgrPlaceholder.Columns["PatientID"].Visible = true;
            dgrPlaceholder.Columns["AttendingProviderID"].Visible = true;
            dgrPlaceholder.Columns["Patient_name"].Visible = true;
            dgrPlaceholder.Columns["Provider_name"].Visible = true;
            dgrPlaceholder.RowHeadersVisible = false;
            dgrPlaceholder.Columns["VisitDate"].HeaderText = "Visit Date";
            dgrPlaceholder.Columns["VisitDate"].MinimumWidth = 70;
            dgrPlaceholder.Columns["VisitDate"].Width = 80;
            dgrPlaceholder.Columns["PatientID"].HeaderText = "Patient ID";
            dgrPlaceholder.Columns["PatientID"].MinimumWidth = 82;
            dgrPlaceholder.Columns["Patient_name"].HeaderText = "Patient Name";
            dgrPlaceholder.Columns["Patient_name"].MinimumWidth = 97;
            dgrPlaceholder.Columns["AttendingProviderID"].HeaderText = "Provider ID";
            dgrPlaceholder.Columns["AttendingProviderID"].MinimumWidth = 87;
            dgrPlaceholder.Columns["Provider_name"].HeaderText = "Provider Name";
            dgrPlaceholder.Columns["Provider_name"].MinimumWidth = 105;
            dgrPlaceholder.Columns["Data"].Visible = false;
            dgrPlaceholder.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            dgrPlaceholder.ResumeLayout();
            dgrPlaceholder.Refresh();
            stopWatch.Stop();
            var ts = stopWatch.ElapsedMilliseconds;
            Console.WriteLine("Initial Audit Prep Load: {0}", ts);
        }

        /// <summary>
        /// Handles right-clicks on data rows only; RowIndex is negative on the header row. The
        /// clicked row is selected and made current first, so that the menu actions, which read
        /// SelectedRows, work on that row.
        /// </summary>
        private void dgrAuditPrep_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex < 0) { return; }

                Int32 currentMouseOverRow = e.RowIndex;

                if (currentMouseOverRow != -1)
                {
                    dgrAuditPrep.Rows[currentMouseOverRow].Selected = true;
                    dgrAuditPrep.CurrentCell = dgrAuditPrep.Rows[currentMouseOverRow].Cells["PatientID"];

                    ContextMenu m = new ContextMenu();

                    MenuItem deleteMenuItem = new MenuItem("Delete");
                    m.MenuItems.Add(deleteMenuItem);
                    deleteMenuItem.Click += mnui_Click;

                    Point p = this.PointToClient(new Point(Cursor.Position.X - 7, Cursor.Position.Y - 80));

                    // Attach Documentation, with a separator before it, is offered only when the
                    // shared IsEditorEnabled flag is set.
                    if (MibemexVariables.GetData<bool>("IsEditorEnabled"))
                    {
                        m.MenuItems.Add("-");

                        MenuItem attachDocMenuItem = new MenuItem("Attach Documentation");
                        m.MenuItems.Add(attachDocMenuItem);
                        attachDocMenuItem.Click += mnui_Click;
                    }

                    m.Show(dgrAuditPrep, p);
                }
            }
        }

        private void dgrAuditPrep_MouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// Menu items are told apart by their lower-cased text, so the case labels must keep
        /// matching the captions built in the right-click handler.
        /// </summary>
        private void mnui_Click(object sender, EventArgs e)
        {
            if (sender is MenuItem)
            {
                switch (((MenuItem)sender).Text.ToLower())
                {
                    case "delete":
                        {
                            DeleteAuditPreps();
                            break;
                        }
                    // The shared ElementsToUnsetOnSaveVisitOrLoadDocument entry is taken out of
                    // MibemexVariables while the documentation is attached and saved, and put back
                    // afterwards, so those calls run without it.
                    case "attach documentation":
                        {
                            if (dgrAuditPrep.SelectedRows.Count > 0)
                            {
                                List<InteliNoteUnsetEventArgs> cachedDocumentEvents = MibemexVariables.GetData<List<InteliNoteUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
                                MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");

                                // The audit-prep object in the hidden Data cell of the first
                                // selected row is changed by attachDocumentation and saved as it
                                // is. A background reload, if one is not already running, then
                                // brings the grid up to date.
                                clsVisitAuditPrepData APData = (clsVisitAuditPrepData)dgrAuditPrep.SelectedRows[0].Cells["Data"].Value;
                                attachDocumentation(this, APData, null);

                                new VisitAuditPrep().SaveAuditPrep(APData);
                                if (!bwAuditPrepReload.IsBusy)
                                {
                                    bwAuditPrepReload.RunWorkerAsync();
                                }

                                MibemexVariables.SetData("ElementsToUnsetOnSaveVisitOrLoadDocument", cachedDocumentEvents);
                            }
                            else
                            {
                                MessageBox.Show(this, "Please select the row to attach a document to before proceeding.", "No Rows Selected");
                            }
                            break;
                        }
                }
            }
        }
        #endregion
    }
}
