/*
 * Merges lists supplied from outside into the cached DataTables behind the visit's combo boxes,
 * and links an audited document and a visit date to the current visit. Each combo's Tag holds a
 * dictionary from item ID to the DataRowView of that item's row, and every list setter keeps the
 * table and the dictionary in step. A list setter finds cached IDs that are missing from the
 * incoming list (sparing NEW_MANAGEMENT_ITEM_ID), deletes those rows, then updates or adds a row
 * for each incoming item and records the latest RevisionDate. For attending providers, requesting
 * providers, residents and payors, ShouldAlterSource decides whether the combo is unbound during
 * the merge and rebound afterwards; those setters then reselect the visit's value, or null if that
 * item was removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Mibemex;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.FeeSchedules;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.Document;
using Mibemex.UIControls;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        #region frm_Main helper functions
        /// <summary>
        /// Links an audited document to the visit, or unlinks it when none is given, and reports
        /// the change through frm_Main.handleElementChange with the document ID's hash.
        /// </summary>
        public void setDocument(clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen)
        {
            // When the call comes from the patient screen's audit preparation, nothing is changed
            // at all, not even for a null document.
            if (auditPrepCalledFromPatientScreen)
            {
                return;
            }
            // A null wrapper or a null inner doc both count as no document: the text box, the
            // visit's document and ID and the stored session value are all cleared, and the report
            // carries code 10 and the hash of an empty string.
            if (Document == null || Document.doc == null)
            {
                txtDocument.Text = "";
                this.Visit.AuditedDocument = null;
                this.Visit.AuditedDocumentID = "";
                MibemexVariables.RemoveData("CurrentVisitAuditedDocumentID");
                frm_Main.handleElementChange(null, "ctrlPatient.AuditedDocument", "Audited Document "
                            , 10, "".GetHashCode(), null, null, null, 2);
                return;
            }

            // Stamps the document with the session's current VisitID before it is attached, so the
            // document points at the visit it is being linked to.
            Document.doc.VisitID = MibemexVariables.GetData<string>("VisitID");
            // The change code depends on whether oldAuditedDocumentID was empty: 9 when it was
            // null or "", 3 otherwise; both reports carry the same name and hash.
            if (oldAuditedDocumentID == null || oldAuditedDocumentID == "")
            {
                frm_Main.handleElementChange(null, "ctrlPatient.AuditedDocument", "Audited Document - " + Document.doc.DocumentName
                             , 9, Document.doc.DocumentID.GetHashCode(), null, null, null, 2);
            }
            else
            {
                frm_Main.handleElementChange(null, "ctrlPatient.AuditedDocument", "Audited Document - " + Document.doc.DocumentName
                     , 3, Document.doc.DocumentID.GetHashCode(), null, null, null, 2);
            }

            txtDocument.Text = Document.doc.DocumentName;
            this.Visit.AuditedDocument = Document.doc;
            this.Visit.AuditedDocumentID = Document.doc.DocumentID;
            // Stores the new ID under CurrentVisitAuditedDocumentID, the same key that the
            // clearing branch removes.
            MibemexVariables.SetData<string>("CurrentVisitAuditedDocumentID", this.Visit.AuditedDocumentID);
        }

        public void setVisitDate(DateTime newDate)
        {
            // isSetElsewhere is true only while dtpVisitDate.Value is assigned, so a value-changed
            // handler that checks it during this call sees the change as set in code; it is reset
            // right after.
            isSetElsewhere = true;
            dtpVisitDate.Value = newDate;
            isSetElsewhere = false;
        }
        #endregion

        #region  data providers
        /// <summary>
        /// A null list is ignored and leaves the lookup and the patient display unchanged.
        /// </summary>
        public void SetPatientList(IEnumerable<clsPatientData> ManagementPatientList)
        {
            if (ManagementPatientList != null)
            {
                ResetPatientLookup(ManagementPatientList);
                if (Visit.PatientID != null)
                {
                    // The lookup key is the trimmed ID, but the match also needs the stored
                    // PatientID to equal the visit's untrimmed ID. Example: Visit.PatientID "P1 "
                    // trims to "P1"; the entry's PatientID "P1" is not equal to "P1 ", so the code
                    // falls back to the exact-match search below.
                    string key = Visit.PatientID.Trim();
                    if (patientLookup.ContainsKey(key) && Visit.PatientID == patientLookup[key].PatientID)
                    {
                        SetPatientInformation(patientLookup[key]);
                    }
                    else
                    {
                        // A linear search with exact equality; if no patient matches, the
                        // displayed patient information is left as it was.
                        clsPatientData newPatient = ManagementPatientList.Where(p => p.PatientID == Visit.PatientID).FirstOrDefault();
                        if (newPatient != null)
                        {
                            SetPatientInformation(newPatient);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges attending providers into dt_AttendingProviders and cboAttendingProvider. Archived
        /// providers are dropped unless their cached row already shows "(Archived)", in which case
        /// that row is refreshed. The visit's provider is reselected at the end, or cleared if it
        /// was removed.
        /// </summary>
        public void SetAttendingProviderList(IEnumerable<clsAttendingProviderData> ManagementAPList)
        {
            Stopwatch w = new Stopwatch();
            w.Start();

            // currentValue is what gets reselected at the end; it is set to null wherever the
            // visit's own provider row is removed.
            clsAttendingProviderData currentValue = Visit.AttendingProvider;
            List<clsAttendingProviderData> ManagementAPListFiltered = ManagementAPList.ToList();
            // The set of incoming IDs makes each membership test in the obsolete scan a hash
            // lookup.
            var filteredAPIDs = new HashSet<string>(ManagementAPListFiltered.Select(x => x.ProviderID));
            // Tag must hold a Dictionary<string, DataRowView>: any other object makes the cast
            // throw, and a null Tag makes dict.Count throw.
            var dict = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;

            // Example: 50 cached entries and 45 incoming give a difference of 5 and 55 touched
            // entries, and ShouldAlterSource decides from these two values.
            var difference = (dict.Count - ManagementAPListFiltered.Count);
            var absDifference = Math.Abs(difference);

            var totalTouchedEntries = dict.Count + absDifference;
            var shouldAlterSource = ShouldAlterSource(totalTouchedEntries, absDifference);

            //  figure out what to clear out from the cached data
            if (shouldAlterSource)
            {
                // BeginLoadData turns off notifications, index maintenance and constraints until
                // the matching EndLoadData below, and unbinding the combo keeps row edits from
                // reaching it while the merge runs.
                ReloadSettingAP = true;
                dt_AttendingProviders.BeginLoadData();
                cboAttendingProvider.DataSource = null;
            }

            // IDs are collected first and removed in a second loop because a Dictionary cannot be
            // changed while its keys are being enumerated.
            var obsoleteCachedData = new List<string>();
            foreach (var currentProviderId in dict.Keys)
            {
                // Keys of length zero and the NEW_MANAGEMENT_ITEM_ID entry are never treated as
                // obsolete, so they stay in the table.
                if (currentProviderId?.Length > 0)
                {
                    if (currentProviderId != NEW_MANAGEMENT_ITEM_ID && !filteredAPIDs.Contains(currentProviderId))
                    {
                        obsoleteCachedData.Add(currentProviderId);
                    }
                }
            }

            //  wipe out obsolete from the cached data
            foreach (var w1 in obsoleteCachedData)
            {
                // When the visit's own provider is removed, the combo falls back to index 0 and
                // nothing is reselected later.
                if (Visit.AttendingProviderID == w1)
                {
                    cboAttendingProvider.SelectedIndex = 0;
                    currentValue = null;
                }

                var dataView = dict[w1];
                dt_AttendingProviders.Rows.Remove(dataView.Row);
                dict.Remove(w1);
            }

            foreach (clsAttendingProviderData apd in ManagementAPListFiltered)
            {
                // ReloadSettingAP is raised while the visit's own provider is being processed.
                if (Visit != null && (Visit.AttendingProviderID == apd.ProviderID))
                {
                    ReloadSettingAP = true;
                }

                DataRow row;

                if (dict.ContainsKey(apd.ProviderID))
                {
                    row = dict[apd.ProviderID].Row;
                    // An archived provider keeps a row only if its cached Name already ends in
                    // "(Archived)"; then all columns are rewritten with the suffix. Otherwise the
                    // row is removed, clearing the selection if it was the visit's. Either path
                    // skips the rest of the loop.
                    if (apd.Archive)
                    {
                        if (!row["Name"].ToString().EndsWith("(Archived)"))
                        {
                            if (Visit.AttendingProviderID == apd.ProviderID)
                            {
                                cboAttendingProvider.SelectedIndex = 0;
                                currentValue = null;
                            }
                            dt_AttendingProviders.Rows.Remove(row);
                            dict.Remove(apd.ProviderID);
                        }
                        else
                        {
                            row["ProviderID"] = apd.ProviderID;
                            row["Name"] = apd.LastName + ", " + apd.FirstName + " #" + apd.ProviderID + " (Archived)";
                            row["DefaultFeeSchedule"] = apd.FeeScheduleID ?? "";
                            row["ProviderDefaultExam"] = apd.ExamTypeID.ToString();
                            row["Data"] = apd;
                        }

                        // Clears the flag for every archived item, whichever way ShouldAlterSource
                        // went.
                        ReloadSettingAP = false;
                        continue;
                    }
                }
                else
                {
                    // The new row stays detached until Rows.Add below. Its Data column holds no
                    // provider yet, so the as cast gives null and every column is filled.
                    row = dt_AttendingProviders.NewRow();
                }

                var data = row["Data"] as clsAttendingProviderData;
                var dataChanged = false;
                // Example: LastName "B", FirstName "A", ProviderID "7" give the display name "B, A
                // #7".
                var name = apd.LastName + ", " + apd.FirstName + " #" + apd.ProviderID;
                var fee = apd.FeeScheduleID ?? "";
                var exam = apd.ExamTypeID.ToString();

                if (data == null)
                {
                    row["ProviderID"] = apd.ProviderID;
                    row["Name"] = name;
                    row["DefaultFeeSchedule"] = fee;
                    row["ProviderDefaultExam"] = exam;
                    row["Data"] = apd;
                }
                else
                {
                    // Each column is compared as a string. A DBNull value casts to null, so it
                    // differs from any non-null value and is overwritten.
                    if (row["ProviderID"] as string != apd.ProviderID)
                    {
                        dataChanged = true;
                        row["ProviderID"] = apd.ProviderID;
                    }

                    if (row["Name"] as string != name)
                    {
                        dataChanged = true;
                        row["Name"] = name;
                    }

                    if (row["DefaultFeeSchedule"] as string != fee)
                    {
                        dataChanged = true;
                        row["DefaultFeeSchedule"] = fee;
                    }

                    if (row["ProviderDefaultExam"] as string != exam)
                    {
                        dataChanged = true;
                        row["ProviderDefaultExam"] = exam;
                    }

                    // The stored object is replaced when any shown column changed or the incoming
                    // one is newer. Example: columns unchanged, incoming Revision 3 against cached
                    // Revision 2, so Data becomes the incoming object.
                    if (dataChanged || apd.Revision > data.Revision || apd.RevisionDate > data.RevisionDate)
                    {
                        row["Data"] = apd;
                    }
                }

                // Only non-archived providers not yet cached are added, so an archived provider
                // with no cached row never appears.
                if (!apd.Archive && !dict.ContainsKey(apd.ProviderID))
                {
                    dt_AttendingProviders.Rows.Add(row);
                    // Takes the last DefaultView entry as the row just added, which holds only
                    // while the default view is unsorted and unfiltered.
                    DataRowView dataView = dt_AttendingProviders.DefaultView[dt_AttendingProviders.Rows.Count - 1];
                    dict.Add(apd.ProviderID, dataView);
                }

                // Without a rebind, the flag is dropped after each item, so it only lasts while
                // that one item is processed.
                if (!shouldAlterSource)
                {
                    ReloadSettingAP = false;
                }
            }

            // Raised before any rebind, so the text passed is what the combo showed before this
            // merge finished.
            if (onProviderListUpdate != null)
            {
                // separating the data table from the current string being displayed in the combo box
                // because this dataTable is already being displayed and if you change the display member
                // then it will retrigger events for everything that's currently displayed.
                Tuple<DataTable, string> ds = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                onProviderListUpdate(ds, new EventArgs());
            }

            // Enumerates the original sequence again. Archived items count toward the latest
            // RevisionDate, and an empty list resets APRevision to null.
            if (ManagementAPList.Count() > 0)
            {
                APRevision = (from o in ManagementAPList
                              select o.RevisionDate).Max();
            }
            else
            {
                APRevision = null;
            }

            if (shouldAlterSource)
            {
                // Loading ends before the rebind, and ValueMember and DisplayMember are set before
                // DataSource so the combo binds with them already in place.
                dt_AttendingProviders.EndLoadData();
                cboAttendingProvider.ValueMember = "Data";
                cboAttendingProvider.DisplayMember = "Name";
                cboAttendingProvider.DataSource = dt_AttendingProviders;
            }

            // Reselects the remembered provider, or passes null if it was removed during the
            // merge.
            SetAttendingProviderInformation(currentValue, 0);
            // The flag is cleared at the end whether or not the source was rebound.
            ReloadSettingAP = false;

            w.Stop();
            Console.WriteLine("Reload AP from management: " + w.ElapsedMilliseconds);
        }

        /// <summary>
        /// Merges requesting providers into dt_RequestingProviders and cboRequestingProvider, with
        /// the same archive rule as attending providers but without BeginLoadData or a reload flag.
        /// </summary>
        public void SetRequestingProviderList(IEnumerable<clsProvidersRequestingData> ManagementRPList)
        {
            Stopwatch w = new Stopwatch();

            w.Start();

            clsProvidersRequestingData currentValue = Visit.RequestingProvider;
            // The incoming sequence is used as is, and its list copy is what the merge walks.
            var fitleredRPlist = ManagementRPList;
            List<clsProvidersRequestingData> ManagementRPListFiltered = fitleredRPlist.ToList();

            var filteredRPIDs = new HashSet<string>(ManagementRPListFiltered.Select(m => m.ProviderID));

            var dict = (Dictionary<string, DataRowView>)cboRequestingProvider.Tag;

            // The size difference uses Count() on the incoming sequence, which matches the list
            // copy's count.
            var difference = (dict.Count - ManagementRPList.Count());
            var absDifference = Math.Abs(difference);

            var totalTouchedEntries = dict.Count + absDifference;
            var shouldAlterSource = ShouldAlterSource(totalTouchedEntries, absDifference);

            //  figure out what to clear out from the cached data
            if (shouldAlterSource)
            {
                // Only the combo is unbound here; the table keeps raising its events during the
                // merge.
                cboRequestingProvider.DataSource = null;
            }

            var obsoleteCachedData = new List<string>();
            foreach (var currentProviderId in dict.Keys)
            {
                if (currentProviderId?.Length > 0)
                {
                    if (currentProviderId != NEW_MANAGEMENT_ITEM_ID && !filteredRPIDs.Contains(currentProviderId))
                    {
                        obsoleteCachedData.Add(currentProviderId);
                    }
                }
            }

            //  wipe out obsolete from the cached data
            foreach (var w1 in obsoleteCachedData)
            {
                if (Visit.RequestingProviderID == w1)
                {
                    currentValue = null;
                    cboRequestingProvider.SelectedIndex = 0;
                }
                var dataView = dict[w1];
                dt_RequestingProviders.Rows.Remove(dataView.Row);
                dict.Remove(w1);
            }

            foreach (clsProvidersRequestingData clsrp in ManagementRPListFiltered)
            {
                DataRow row;
                if (dict.ContainsKey(clsrp.ProviderID))
                {
                    row = dict[clsrp.ProviderID].Row;
                    // An archived entry is removed unless its row already carries the suffix. If
                    // it does, ProviderID, Name and Data are rewritten with no revision check.
                    if (clsrp.Archive)
                    {
                        // if this is archived and is not already in the md index, then don't add it
                        if (!row["Name"].ToString().EndsWith("(Archived)"))
                        {
                            if (Visit.RequestingProviderID == clsrp.ProviderID)
                            {
                                currentValue = null;
                                cboRequestingProvider.SelectedIndex = 0;
                            }
                            dt_RequestingProviders.Rows.Remove(row);
                            dict.Remove(clsrp.ProviderID);

                            continue;
                        }

                        row["ProviderID"] = clsrp.ProviderID;
                        row["Name"] = clsrp.LastName + ", " + clsrp.FirstName + " #" + clsrp.ProviderID + " (Archived)";
                        row["Data"] = clsrp;

                        continue;
                    }
                }
                else
                {
                    row = dt_RequestingProviders.NewRow();
                }

                // Only ProviderID, Name and Data are kept per row; the name format matches the
                // attending provider list.
                var name = clsrp.LastName + ", " + clsrp.FirstName + " #" + clsrp.ProviderID;
                var data = row["Data"] as clsProvidersRequestingData;

                if (data == null)
                {
                    row["ProviderID"] = clsrp.ProviderID;
                    row["Name"] = name;
                    row["Data"] = clsrp;
                }
                else
                {
                    bool dataChanged = false;

                    if (row["ProviderID"] as string != clsrp.ProviderID)
                    {
                        dataChanged = true;
                        row["ProviderID"] = clsrp.ProviderID;
                    }

                    if (row["Name"] as string != name)
                    {
                        dataChanged = true;
                        row["Name"] = name;
                    }

                    // Data is replaced only when a column changed or the incoming Revision or
                    // RevisionDate is newer.
                    if (dataChanged || clsrp.Revision > data.Revision || clsrp.RevisionDate > data.RevisionDate)
                    {
                        row["Data"] = clsrp;
                    }
                }

                // Adding is keyed on ProviderID, so an ID already cached is updated in place and
                // never duplicated.
                if (!clsrp.Archive && !dict.ContainsKey(clsrp.ProviderID))
                {
                    dt_RequestingProviders.Rows.Add(row);
                    DataRowView dataView = dt_RequestingProviders.DefaultView[dt_RequestingProviders.Rows.Count - 1];
                    dict.Add(clsrp.ProviderID, dataView);
                }
            }

            // Records the latest RevisionDate of all incoming items, archived ones included, or
            // null for an empty list.
            if (ManagementRPList.Count() > 0)
            {
                RPRevision = (from o in ManagementRPList
                              select o.RevisionDate).Max();
            }
            else
            {
                RPRevision = null;
            }

            // Rebinds only when the combo was unbound above.
            if (shouldAlterSource)
            {
                cboRequestingProvider.ValueMember = "Data";
                cboRequestingProvider.DisplayMember = "Name";
                cboRequestingProvider.DataSource = dt_RequestingProviders;
            }

            SetRequestingProviderInformation(currentValue, 0);

            w.Stop();
            Console.WriteLine("Reload RP from management: " + w.ElapsedMilliseconds);
        }

        /// <summary>
        /// Merges residents into dt_Residents and cboResident, using ResidentID as the key and the
        /// same archive rule as the provider lists.
        /// </summary>
        public void SetResidentList(IEnumerable<clsResidentsData> ManagementResidentList)
        {
            Stopwatch w = new Stopwatch();

            w.Start();

            clsResidentsData currentValue = Visit.Resident;
            var fitlertedResidents = ManagementResidentList;
            List<clsResidentsData> ManagementResidentListFiltered = fitlertedResidents.ToList();

            var filteredResidentIDs = new HashSet<string>(ManagementResidentListFiltered.Select(m => m.ResidentID));

            var dict = (Dictionary<string, DataRowView>)cboResident.Tag;

            // The difference and touched count are built the same way as for providers and passed
            // to ShouldAlterSource.
            var difference = (dict.Count - ManagementResidentListFiltered.Count);
            var absDifference = Math.Abs(difference);

            var totalTouchedEntries = dict.Count + absDifference;
            var shouldAlterSource = ShouldAlterSource(totalTouchedEntries, absDifference);

            //  figure out what to clear out from the cached data
            if (shouldAlterSource)
            {
                cboResident.DataSource = null;
            }

            var obsoleteCachedData = new List<string>();
            foreach (var currentProviderId in dict.Keys)
            {
                if (currentProviderId?.Length > 0)
                {
                    if (currentProviderId != NEW_MANAGEMENT_ITEM_ID && !filteredResidentIDs.Contains(currentProviderId))
                    {
                        obsoleteCachedData.Add(currentProviderId);
                    }
                }
            }

            //  wipe out obsolete from the cached data
            foreach (var w1 in obsoleteCachedData)
            {
                // Removing the visit's resident resets the combo to index 0 and clears the value
                // reselected at the end.
                if (Visit.ResidentID == w1)
                {
                    currentValue = null;
                    cboResident.SelectedIndex = 0;
                }
                var dataView = dict[w1];
                dt_Residents.Rows.Remove(dataView.Row);
                dict.Remove(w1);
            }

            foreach (clsResidentsData clsrp in ManagementResidentListFiltered)
            {
                DataRow row;

                if (dict.ContainsKey(clsrp.ResidentID))
                {
                    row = dict[clsrp.ResidentID].Row;
                    // A cached archived row is kept only if its Name already ends in "(Archived)".
                    // Otherwise it is deleted and the resident is not added back.
                    if (clsrp.Archive)
                    {
                        // if this is archived and is not already in the md index, then don't add it
                        if (!row["Name"].ToString().EndsWith("(Archived)"))
                        {
                            if (Visit.ResidentID == clsrp.ResidentID)
                            {
                                currentValue = null;
                                cboResident.SelectedIndex = 0;
                            }
                            dt_Residents.Rows.Remove(row);
                            dict.Remove(clsrp.ResidentID);
                            continue;
                        }

                        row["ResidentID"] = clsrp.ResidentID;
                        row["Name"] = clsrp.LastName + ", " + clsrp.FirstName + " #" + clsrp.ResidentID + " (Archived)";
                        row["Data"] = clsrp;
                        continue;
                    }
                }
                else
                {
                    row = dt_Residents.NewRow();
                }

                var data = row["Data"] as clsResidentsData;
                var name = clsrp.LastName + ", " + clsrp.FirstName + " #" + clsrp.ResidentID;

                if (data == null)
                {
                    row["ResidentID"] = clsrp.ResidentID;
                    row["Name"] = name;
                    row["Data"] = clsrp;
                }
                else
                {
                    bool dataChanged = false;

                    if (row["ResidentID"] as string != clsrp.ResidentID)
                    {
                        dataChanged = true;
                        row["ResidentID"] = clsrp.ResidentID;
                    }

                    if (row["Name"] as string != name)
                    {
                        dataChanged = true;
                        row["Name"] = name;
                    }

                    // Same rule as the provider lists: replace Data when a column changed or a
                    // revision is newer.
                    if (dataChanged || clsrp.Revision > data.Revision || clsrp.RevisionDate > data.RevisionDate)
                    {
                        row["Data"] = clsrp;
                    }
                }

                // Each resident is indexed by the DefaultView position of the row just added.
                if (!clsrp.Archive && !dict.ContainsKey(clsrp.ResidentID))
                {
                    dt_Residents.Rows.Add(row);
                    DataRowView dataView = dt_Residents.DefaultView[dt_Residents.Rows.Count - 1];
                    dict.Add(clsrp.ResidentID, dataView);
                }
            }

            // ResidentRevision is the latest incoming RevisionDate, or null when the list is
            // empty.
            if (ManagementResidentList.Count() > 0)
            {
                ResidentRevision = (from o in ManagementResidentList
                                    select o.RevisionDate).Max();
            }
            else
            {
                ResidentRevision = null;
            }

            if (shouldAlterSource)
            {
                cboResident.ValueMember = "Data";
                cboResident.DisplayMember = "Name";
                cboResident.DataSource = dt_Residents;
            }

            // Restores the resident selection after any rebind.
            SetResidentInformation(currentValue, 0);

            w.Stop();
            Console.WriteLine("Reload Resident from management: " + w.ElapsedMilliseconds);
        }

        /// <summary>
        /// Merges fee schedules into frm_Main.dt_FeeSchedules, a table owned by frm_Main, while the
        /// ID index lives in cboFeeSchedule.Tag. The combo is never unbound and nothing is
        /// reselected at the end.
        /// </summary>
        public void SetFeeScheduleList(IEnumerable<clsFeeScheduleWithoutXMLData> ManagementFSList)
        {
            Stopwatch w = new Stopwatch();

            w.Start();

            var filteredFSList = ManagementFSList;
            List<clsFeeScheduleWithoutXMLData> ManagementFSIDListFiltered = filteredFSList.ToList();

            var filteredFSIDs = new HashSet<string>(ManagementFSIDListFiltered.Select(m => m.FeeScheduleID));

            var dict = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;

            List<string> obsoleteCachedData = new List<string>();
            foreach (var currentProviderId in dict.Keys)
            {
                if (currentProviderId?.Length > 0)
                {
                    if (currentProviderId != NEW_MANAGEMENT_ITEM_ID && !filteredFSIDs.Contains(currentProviderId))
                    {
                        obsoleteCachedData.Add(currentProviderId);
                    }
                }
            }

            //  wipe out obsolete from the cached data
            foreach (var w1 in obsoleteCachedData)
            {
                // Removing the fee schedule on the visit's Final record moves cboFeeSchedule back
                // to index 0.
                if (Visit.Final.FeeScheduleID == w1)
                {
                    cboFeeSchedule.SelectedIndex = 0;
                }
                var dataView = dict[w1];
                frm_Main.dt_FeeSchedules.Rows.Remove(dataView.Row);
                dict.Remove(w1);
            }

            foreach (clsFeeScheduleWithoutXMLData vfsid in ManagementFSIDListFiltered)
            {
                DataRow row;
                if (dict.ContainsKey(vfsid.FeeScheduleID))
                {
                    row = dict[vfsid.FeeScheduleID].Row;
                }
                else
                {
                    row = frm_Main.dt_FeeSchedules.NewRow();
                }

                // Every incoming fee schedule overwrites all three columns, with no revision
                // comparison and no archive handling.
                row["FeeScheduleID"] = vfsid.FeeScheduleID;
                row["Name"] = vfsid.FeeScheduleName;
                row["Data"] = vfsid;

                if (!dict.ContainsKey(vfsid.FeeScheduleID))
                {
                    frm_Main.dt_FeeSchedules.Rows.Add(row);
                    // The view position comes from DefaultView.Count - 1 here, where the other
                    // lists use Rows.Count - 1.
                    DataRowView dataView = frm_Main.dt_FeeSchedules.DefaultView[frm_Main.dt_FeeSchedules.DefaultView.Count - 1];
                    dict.Add(vfsid.FeeScheduleID, dataView);
                }
            }

            // fsRevision holds the latest incoming RevisionDate, or null for an empty list.
            if (ManagementFSList.Count() > 0)
            {
                fsRevision = (from o in ManagementFSList
                              select o.RevisionDate).Max();
            }
            else
            {
                fsRevision = null;
            }

            w.Stop();
            Console.WriteLine("Reload FS from management: " + w.ElapsedMilliseconds);
        }

        /// <summary>
        /// Merges payors into dt_Payors and cboPayor. Archive flags are not checked, so every
        /// incoming payor gets a row, and the visit's payor is reselected at the end.
        /// </summary>
        public void SetPayorList(IEnumerable<clsPayorsData> ManagementPayorList)
        {
            Stopwatch w = new Stopwatch();

            w.Start();

            clsPayorsData currentValue = Visit.Payor;
            List<clsPayorsData> ManagementPayorListFiltered = ManagementPayorList.ToList();
            var filteredPayorIDs = new HashSet<string>(ManagementPayorListFiltered.Select(m => m.PayorID));

            var dict = (Dictionary<string, DataRowView>)cboPayor.Tag;

            var difference = (dict.Count - ManagementPayorListFiltered.Count);
            var absDifference = Math.Abs(difference);

            var totalTouchedEntries = dict.Count + absDifference;
            var shouldAlterSource = ShouldAlterSource(totalTouchedEntries, absDifference);

            //  figure out what to clear out from the cached data
            if (shouldAlterSource)
            {
                // ReloadSettingPayor marks a merge that unbinds the combo; it stays set until the
                // end of the method.
                ReloadSettingPayor = true;
                cboPayor.DataSource = null;
            }

            var obsoleteCachedData = new List<string>();
            foreach (var currentProviderId in dict.Keys)
            {
                if (currentProviderId?.Length > 0)
                {
                    if (currentProviderId != NEW_MANAGEMENT_ITEM_ID && !filteredPayorIDs.Contains(currentProviderId))
                    {
                        obsoleteCachedData.Add(currentProviderId);
                    }
                }
            }

            //  wipe out obsolete from the cached data
            foreach (var w1 in obsoleteCachedData)
            {
                // A removed payor that was the visit's selection resets the combo to index 0 and
                // clears currentValue.
                if (Visit.PayorID == w1)
                {
                    currentValue = null;
                    cboPayor.SelectedIndex = 0;
                }

                var dataView = dict[w1];
                dt_Payors.Rows.Remove(dataView.Row);
                dict.Remove(w1);
            }

            foreach (clsPayorsData vpayor in ManagementPayorListFiltered)
            {
                // The flag is also raised while the visit's own payor is processed.
                if (Visit != null && (Visit.PayorID == vpayor.PayorID))
                {
                    ReloadSettingPayor = true;
                }

                DataRow row;
                if (dict.ContainsKey(vpayor.PayorID))
                {
                    row = dict[vpayor.PayorID].Row;
                }
                else
                {
                    row = dt_Payors.NewRow();
                }

                var data = row["Data"] as clsPayorsData;

                if (data == null)
                {
                    row["PayorID"] = vpayor.PayorID;
                    row["Name"] = vpayor.PayorName;
                    row["DefaultFeeSchedule"] = vpayor.DefaultFeeScheduleID ?? "";
                    row["Data"] = vpayor;
                }
                else
                {
                    bool dataChanged = false;

                    if (row["PayorID"] as string != vpayor.PayorID)
                    {
                        dataChanged = true;
                        row["PayorID"] = vpayor.PayorID;
                    }

                    if (row["Name"] as string != vpayor.PayorName)
                    {
                        dataChanged = true;
                        row["Name"] = vpayor.PayorName;
                    }

                    // A null default fee schedule is stored as "", so null and "" compare equal
                    // and do not count as a change.
                    var feeScheduleID = vpayor.DefaultFeeScheduleID ?? "";
                    if (row["DefaultFeeSchedule"] as string != feeScheduleID)
                    {
                        dataChanged = true;
                        row["DefaultFeeSchedule"] = feeScheduleID;
                    }

                    // Data is replaced only when a column changed or the incoming Revision or
                    // RevisionDate is newer.
                    if (dataChanged || vpayor.Revision > data.Revision || vpayor.RevisionDate > data.RevisionDate)
                    {
                        row["Data"] = vpayor;
                    }
                }

                if (!dict.ContainsKey(vpayor.PayorID))
                {
                    dt_Payors.Rows.Add(row);
                    DataRowView dataView = dt_Payors.DefaultView[dt_Payors.Rows.Count - 1];
                    dict.Add(vpayor.PayorID, dataView);
                }

                // Without a rebind, the flag is dropped after each payor, so it only lasts while
                // that one item is processed.
                if (!shouldAlterSource)
                {
                    ReloadSettingPayor = false;
                }
            }

            // payorRevision holds the latest incoming RevisionDate, or null for an empty list.
            if (ManagementPayorList.Count() > 0)
            {
                payorRevision = (from o in ManagementPayorList
                                 select o.RevisionDate).Max();
            }
            else
            {
                payorRevision = null;
            }

            if (shouldAlterSource)
            {
                cboPayor.ValueMember = "Data";
                cboPayor.DisplayMember = "Name";
                cboPayor.DataSource = dt_Payors;
            }

            // Reselects the remembered payor, then clears the flag in all cases.
            SetPayorInformation(currentValue, 0);
            ReloadSettingPayor = false;

            w.Stop();
            Console.WriteLine("Reload Payor from management: " + w.ElapsedMilliseconds);
        }

        public void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList)
        {
            // Risk elements are kept by frm_Main rather than by this control, so the list is
            // passed straight on.
            frm_Main.SetRiskElementList(ManagementRiskList);
        }
        #endregion

        #region iPatient
        public string getIPatientType()
        {
            // Returns a fixed type name for this implementation.
            return "ctrlPatient";
        }

        public void UpdateDocumentName()
        {
            // Shows an empty string when there is no visit or no audited document.
            txtDocument.Text = Visit?.AuditedDocument?.DocumentName ?? "";
        }
        #endregion


        /// <summary>
        /// The sender must be a TabPage, or the cast throws.
        /// </summary>
        private void ctrlPatient_TextChanged(object sender, EventArgs e)
        {
            // The consult counts as valid only when the tab text contains "[Y]"; required data is
            // then checked again to set the button state.
            if (((TabPage)sender).Text.Contains("[Y]"))
            {
                this.bool_IsConsultValid = true;
            }
            else
            {
                this.bool_IsConsultValid = false;
            }
            frm_Main.SetButtonEnableState(ValidateRequiredData());
        }



        public bool isDirtyDocument { get; set; }
    }
}
