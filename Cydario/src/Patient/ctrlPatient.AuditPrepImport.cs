/*
 * Imports audit-prep visits from a user-mapped CSV table into the selected office. The handler
 * pauses the main form's idle and poll timers, gets the mapped table, checks the required columns,
 * and then makes two passes over the rows. The first pass builds patient data from each row and
 * validates it. It queues unknown patients on one entity context and collects conflicts where a
 * file patient matches a stored one by ID but not name, or by name, gender and DOB under another
 * ID. A modal dialog resolves those conflicts into adds, updates and an old-to-new ID map. After
 * the patients are saved, the second pass turns each row into a VisitAuditPrep record and saves
 * them all, then starts a background reload; each return path and the normal end restart both
 * timers.
 */
using Mibemex.Business;
using Mibemex.UIControls;
using Mibemex.UIControls.Resources;
using Mibemex;
using Newtonsoft.Json;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using static Mibemex.Business.frmSyncConflictInterface;
using Newtonsoft.Json.Serialization;
using System.Linq.Expressions;
using System.Data.Entity;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.Revenue_Cycle;
using static Mibemex.Revenue_Cycle.frmRevenueCycle;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// Runs the whole import on the UI thread inside one entity context. A return before the
        /// first SaveChanges discards every queued patient. A return during the visit pass leaves
        /// the patients stored but adds no visits.
        /// </summary>
        private void bttnAuditPrepImport_Click(object sender, EventArgs e)
        {
            // Both timers stay stopped for the whole import, and every return below starts them
            // again before leaving.
            frm_Main.IdleTimer.Stop();
            frm_Main.PollTimer.Stop();
            // A null table ends the import with no other work. Otherwise the table's column names
            // are the mapped field names that the checks below test.
            DataTable csvFile = Mibemex.Business.Management.frmManagement.doDataImport(frm_Main, "AuditPrep", false);
            if (csvFile == null)
            {
                frm_Main.IdleTimer.Start();
                frm_Main.PollTimer.Start();
                return;
            }
            // From here on, every exit closes the working image before showing a message.
            cls_LoadingImage.ShowWorkingImage(false);
            // PatientID, Patient Status, Patient Gender and Visit Date are required, and each
            // missing one aborts with its own message. Every other column is optional and is
            // checked where it is read.
            if (!csvFile.Columns.Contains("PatientID"))
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Patient ID was not set. Please match Patient ID with a field in your file");
                frm_Main.IdleTimer.Start();
                frm_Main.PollTimer.Start();
                return;
            }
            if (!csvFile.Columns.Contains("Patient Status"))
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Patient Status was not set. Please match Patient Status with a field in your file");
                frm_Main.IdleTimer.Start();
                frm_Main.PollTimer.Start();
                return;
            }
            if (!csvFile.Columns.Contains("Patient Gender"))
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Patient Gender was not set. Please match Patient Gender with a field in your file");
                frm_Main.IdleTimer.Start();
                frm_Main.PollTimer.Start();
                return;
            }
            if (!csvFile.Columns.Contains("Visit Date"))
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Visit Date was not set. Please match Visit Date with a field in your file");
                frm_Main.IdleTimer.Start();
                frm_Main.PollTimer.Start();
                return;
            }
            // The office ID scopes every query below and is stamped on every new patient and
            // visit.
            string officeID = frm_Main.SelectedOffice.OfficeID;
            Mibemex.DataAccess.Office.clsOffice clso = new Mibemex.DataAccess.Office.clsOffice();

            // The matched ID arrays are filled after the patients are saved. The visit pass uses
            // them to keep only provider, payor and user IDs that exist.
            string[] matchedUsers;
            string[] matchedAttendingPhysicians;
            string[] matchedRequestingPhysicians;
            string[] matchedPayors;

            // Caches fee schedule name to ID so each distinct name is queried once. A name that
            // found nothing caches null.
            Dictionary<string, string> importNameToFeeSchedID;

            var selectedOfficeData = SelectedOffice;
            // The office's RVU facility flag, false when no office data is available, is used when
            // a row gives no place of service.
            bool facilityRvu = selectedOfficeData?.RVUFacility ?? false;
            using (efOffice db = clso.GetEntity(false))
            {
                // patientsInDataSource feeds the conflict dialog, addedPatientsTuples feeds
                // LogPatients, and oldPatientIDsToNewIDs maps a file ID to the ID chosen in the
                // dialog for the visit pass.
                List<Tuple<string, string>> patientsInDataSource = new List<Tuple<string, string>>();
                List<Tuple<string, string>> addedPatientsTuples = new List<Tuple<string, string>>();
                List<Mibemex.Business.frmSyncConflictInterface.conflict> patientsWhoMatchOnID = new List<Mibemex.Business.frmSyncConflictInterface.conflict>();
                List<Mibemex.Business.frmSyncConflictInterface.conflict> patientsWhoMatchOnDemo = new List<Mibemex.Business.frmSyncConflictInterface.conflict>();
                Dictionary<string, string> oldPatientIDsToNewIDs = new Dictionary<string, string>();

                // Loads the office's patients once, and first-pass matching runs in memory against
                // this list. Patients queued from the file are not in it, so repeated file IDs are
                // caught through patientsFromFile instead.
                List<Patients> patientEntities = db.Patients.Where(o => o.OfficeID == officeID).ToList();
                List<IDDisplayPair<string, string>> patientLookupData = patientEntities.Select(o => new IDDisplayPair<string, string>(o.PatientID, o.LastName + ", " + o.FirstName)).ToList();

                List<Mibemex.DataAccess.Office.Patient.clsPatientData> patientsFromFile = new List<Mibemex.DataAccess.Office.Patient.clsPatientData>();
                // Holds one key per distinct patient row, so a patient repeated on several visit
                // rows is examined only once.
                HashSet<string> patientsWhoHaveBeenProcessed = new HashSet<string>();

                foreach (DataRow r in csvFile.Rows)
                {
                    Mibemex.DataAccess.Office.Patient.clsPatientData sourcePatient = new Mibemex.DataAccess.Office.Patient.clsPatientData();
                    patientsInDataSource.AddRange(patientLookupData.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));
                    // The ID is trimmed, and a blank result is rejected further down.
                    sourcePatient.PatientID = r["PatientID"].ToString().Trim();
                    if (csvFile.Columns.Contains("Patient DOB"))
                    {
                        // DOB is stored as yyyy-MM-dd text, for example 1980-05-02. A parsed value
                        // whose date is not after DateTime.MinValue's date is stored as an empty
                        // string, as is a missing column.
                        DateTime dob = Mibemex.DataConversion.ToDateFromImport(r["Patient DOB"]);
                        if (dob.Date > DateTime.MinValue.Date)
                            sourcePatient.DOB = dob.ToString("yyyy-MM-dd");
                        else
                            sourcePatient.DOB = "";
                    }
                    else
                        sourcePatient.DOB = "";
                    // A missing name column gives an empty string. A DBNull cell also becomes
                    // empty through ToString.
                    sourcePatient.FirstName = (!csvFile.Columns.Contains("Patient First Name")) || r["Patient First Name"] == null ? "" : r["Patient First Name"].ToString().Trim();
                    sourcePatient.LastName = (!csvFile.Columns.Contains("Patient Last Name")) || r["Patient Last Name"] == null ? "" : r["Patient Last Name"].ToString().Trim();
                    // Only the first letter, lowercased, decides the gender: "F" or "female" gives
                    // Female. An empty cell yields '\0' and, like any other letter, gives Unknown.
                    switch (r["Patient Gender"].ToString().ToLower().FirstOrDefault())
                    {
                        case 'm':
                            sourcePatient.Gender = "Male";
                            break;
                        case 'f':
                            sourcePatient.Gender = "Female";
                            break;
                        case 'o':
                            sourcePatient.Gender = "Other";
                            break;
                        case 'u':
                        default:
                            sourcePatient.Gender = "Unknown";
                            break;
                    }
                    sourcePatient.OfficeID = officeID;
                    // A blank ID aborts the whole import. No SaveChanges has run yet, so patients
                    // queued from earlier rows are not stored.
                    if (sourcePatient.PatientID == "")
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The Patient ID field may not be blank. The CSV contains patient(s) with no ID specified. Please make the necessary changes to the file before attempting to import the CSV.", "Invalid Patient ID");
                        frm_Main.IdleTimer.Start();
                        frm_Main.PollTimer.Start();
                        return;
                    }
                    // IDs longer than 255 characters abort the import with the offending ID in the
                    // message.
                    if (sourcePatient.PatientID.Length > 255)
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The Patient ID field may not be longer than 255 characters. The CSV contains a patient with the ID of \"" + sourcePatient.PatientID + "\" which is longer than 255 characters. Please make the necessary changes to the file before attempting to import the CSV.", "Invalid Field Length");
                        frm_Main.IdleTimer.Start();
                        frm_Main.PollTimer.Start();
                        return;
                    }
                    // The name length limit is 50, applied separately to the first and last name.
                    if ((sourcePatient.FirstName != null && sourcePatient.FirstName.Length > 50) || (sourcePatient.LastName != null && sourcePatient.LastName.Length > 50))
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The patient name fields may not be longer than 50 characters each. The CSV contains a patient with the ID of \"" + sourcePatient.PatientID + "\" with a first and/or last name that is longer than 50 characters. Please make the necessary changes to the file before attempting to import the CSV.", "Invalid Field Length");
                        frm_Main.IdleTimer.Start();
                        frm_Main.PollTimer.Start();
                        return;
                    }
                    // The key joins ID, first name, last name, DOB and gender with semicolons, for
                    // example "123;Ann;Lee;1980-05-02;Female". Rows differing in any part are
                    // processed separately.
                    string orig = sourcePatient.PatientID + ";" + sourcePatient.FirstName + ";" + sourcePatient.LastName + ";" + sourcePatient.DOB + ";" + sourcePatient.Gender;
                    if (!patientsWhoHaveBeenProcessed.Contains(orig))
                    {
                        patientsWhoHaveBeenProcessed.Add(orig);
                        // A stored patient with the same ID but a different first or last name
                        // becomes an ID conflict. Same ID and same names counts as that patient
                        // and queues nothing, because DOB and gender are not compared here.
                        Patients match = patientEntities.Where(o => o.PatientID == sourcePatient.PatientID).FirstOrDefault();
                        if (match != null)
                        {
                            if (match.FirstName != sourcePatient.FirstName || match.LastName != sourcePatient.LastName)
                            {
                                // Suggests a stored patient with identical name, gender and DOB as
                                // the default new ID. An empty string means no suggestion.
                                String suggestedPatientId = patientEntities.Where(o => o.FirstName == sourcePatient.FirstName && o.LastName == sourcePatient.LastName && o.Gender == sourcePatient.Gender && o.DOB == sourcePatient.DOB).Select(o => o.PatientID).FirstOrDefault();
                                if (suggestedPatientId == null)
                                    suggestedPatientId = "";
                                // Target holds the stored patient and source the file patient.
                                // Both arrays follow the columns order, and the Data slot carries
                                // the object the dialog hands back in its results. A DOB equal to
                                // DateTime.MinValue's short-date text is shown empty.
                                patientsWhoMatchOnID.Add(new frmSyncConflictInterface.conflict
                                {
                                    target = new object[] { match.PatientID, match.FirstName, match.LastName, (match.DOB == DateTime.MinValue.ToShortDateString()) ? "" : match.DOB, match.Gender, match, match.LastName + ", " + match.FirstName, suggestedPatientId },
                                    source = new object[] { sourcePatient.PatientID, sourcePatient.FirstName, sourcePatient.LastName, (sourcePatient.DOB == DateTime.MinValue.ToShortDateString()) ? "" : sourcePatient.DOB, sourcePatient.Gender, sourcePatient, sourcePatient.LastName + ", " + sourcePatient.FirstName, suggestedPatientId },
                                    columns = new string[] { "PatientID", "FirstName", "LastName", "DOB", "Gender", "Data", "Display", "DefaultNewID" }
                                });
                            }
                        }
                        else
                        {
                            // With no ID match, a stored patient under another ID is sought by
                            // name, gender and DOB. The check that first plus last name is
                            // non-empty keeps nameless rows from matching on gender and DOB alone.
                            Patients match2 = patientEntities.Where(o => o.FirstName == sourcePatient.FirstName && o.LastName == sourcePatient.LastName && o.Gender == sourcePatient.Gender && o.DOB == sourcePatient.DOB && o.FirstName + o.LastName != "").FirstOrDefault();
                            if (match2 != null)
                            {
                                // Demographic conflicts use the same array layout as ID conflicts
                                // but without the DefaultNewID column.
                                patientsWhoMatchOnDemo.Add(new frmSyncConflictInterface.conflict
                                {
                                    target = new object[] { match2.PatientID, match2.FirstName, match2.LastName, (match2.DOB == DateTime.MinValue.ToShortDateString()) ? "" : match2.DOB, match2.Gender, match2, match2.LastName + ", " + match2.FirstName },
                                    source = new object[] { sourcePatient.PatientID, sourcePatient.FirstName, sourcePatient.LastName, (sourcePatient.DOB == DateTime.MinValue.ToShortDateString()) ? "" : sourcePatient.DOB, sourcePatient.Gender, sourcePatient, sourcePatient.LastName + ", " + sourcePatient.FirstName },
                                    columns = new string[] { "PatientID", "FirstName", "LastName", "DOB", "Gender", "Data", "Display" }
                                });
                            }
                            else if (!patientsFromFile.Exists(p => p.PatientID == sourcePatient.PatientID))
                            {
                                // A truly new patient is queued only if no earlier row already
                                // queued the same ID. A later row with that ID but different
                                // details is then skipped silently.
                                Patients _newEntry = new Patients();
                                // RevisionDate is set before CopyProperties, so the new entity
                                // receives it.
                                sourcePatient.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                                Mibemex.DataAccess.Office.Patient.clsPatientData.CopyProperties(sourcePatient, _newEntry, db);
                                _newEntry.OfficeID = officeID;
                                db.Patients.Add(_newEntry);
                                // Patients kept in patientsFromFile are passed to
                                // AddToPatientLookup after the first save.
                                patientsFromFile.Add(sourcePatient);

                                // New patients join both the dialog's data source and the list
                                // sent to LogPatients.
                                patientsInDataSource.Add(new Tuple<string, string>(sourcePatient.PatientID, sourcePatient.LastName + ", " + sourcePatient.FirstName));
                                addedPatientsTuples.Add(new Tuple<string, string>(sourcePatient.PatientID, sourcePatient.LastName + ", " + sourcePatient.FirstName));
                            }
                        }
                    }
                }
                // Collects the IDs of patients updated through the dialog, and these are passed to
                // LogPatients.
                List<string> selectedPatients = new List<string>();
                // The dialog opens only when there is at least one conflict. Otherwise the import
                // goes straight to saving the queued patients.
                if (patientsWhoMatchOnID.Count > 0 || patientsWhoMatchOnDemo.Count > 0)
                {
                    cls_LoadingImage.CloseWorkingImage();
                    frmSyncConflictInterface syncConflicts;
                    // Uses the constructor that takes the demographic conflict list when any
                    // exist, and the ID-only overload with flags otherwise.
                    if (patientsWhoMatchOnDemo.Count > 0)
                    {
                        syncConflicts = new frmSyncConflictInterface(patientsInDataSource, patientsWhoMatchOnID, patientsWhoMatchOnDemo, true);
                    }
                    else
                    {
                        syncConflicts = new frmSyncConflictInterface(patientsInDataSource, patientsWhoMatchOnID, false, false, true);
                    }
                    try
                    {
                        // OK applies the dialog's results and Cancel aborts. Any other result
                        // skips both branches and continues the import without applying conflict
                        // results.
                        DialogResult res = syncConflicts.ShowDialog(this.frm_Main);
                        if (res == DialogResult.OK)
                        {
                            // Re-reads the office's patients from the database so the ID checks
                            // below see the current rows.
                            patientEntities = db.Patients.Where(o => o.OfficeID == officeID).ToList();
                            foreach (frmSyncConflictInterface.dataInfo patToAdd in syncConflicts.dataToAddToServer)
                            {
                                Patients newPatient = new Patients();
                                Mibemex.DataAccess.Office.Patient.clsPatientData dat;
                                // The Data slot may hold a stored Patients entity or the file's
                                // clsPatientData, and both are cast to clsPatientData before use.
                                if (patToAdd.data is Patients)
                                {
                                    dat = (Mibemex.DataAccess.Office.Patient.clsPatientData)(Patients)patToAdd.data;
                                }
                                else
                                {
                                    dat = (Mibemex.DataAccess.Office.Patient.clsPatientData)patToAdd.data;
                                }
                                dat.OfficeID = officeID;
                                bool _pidAlreadyExists;
                                // When the dialog assigned a new ID, existence is tested on that
                                // new ID. The file's old ID is mapped to it so the visit rows
                                // follow the patient.
                                if (patToAdd.newID != null)
                                {
                                    _pidAlreadyExists = patientEntities.Where(o => o.PatientID == patToAdd.newID).FirstOrDefault() != null;
                                    string oldPatientid = dat.PatientID;
                                    dat.PatientID = patToAdd.newID;
                                    oldPatientIDsToNewIDs.Add(oldPatientid, dat.PatientID);
                                }
                                else
                                {
                                    _pidAlreadyExists = patientEntities.Where(o => o.PatientID == dat.PatientID).FirstOrDefault() != null;
                                }
                                // Only IDs not already stored are added. Either way the pair is
                                // appended to patientsInDataSource.
                                if (!_pidAlreadyExists)
                                {
                                    dat.OfficeID = officeID;
                                    dat.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                                    newPatient = (Patients)Mibemex.DataAccess.Office.Patient.clsPatientData.CopyProperties(dat, newPatient, db);
                                    newPatient.OfficeID = officeID;
                                    db.Patients.Add(newPatient);
                                    AddToPatientLookup(dat);

                                    addedPatientsTuples.Add(new Tuple<string, string>(dat.PatientID, dat.LastName + ", " + dat.FirstName));
                                }
                                patientsInDataSource.Add(new Tuple<string, string>(dat.PatientID, dat.LastName + ", " + dat.FirstName));
                            }
                            // Updates are written at once through Patient.UpdatePatient, not
                            // through this context, with a fresh revision date. Their IDs go into
                            // both logging lists.
                            foreach (dataInfo datToUpdate in syncConflicts.dataToUpdateOnServer)
                            {
                                Mibemex.DataAccess.Office.Patient.Patient patientUpdater = new Mibemex.DataAccess.Office.Patient.Patient();
                                Mibemex.DataAccess.Office.Patient.clsPatientData dat;
                                if (datToUpdate.data is Patients)
                                {
                                    dat = (Mibemex.DataAccess.Office.Patient.clsPatientData)(Patients)datToUpdate.data;
                                }
                                else
                                {
                                    dat = (Mibemex.DataAccess.Office.Patient.clsPatientData)datToUpdate.data;
                                }
                                dat.OfficeID = officeID;
                                dat.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                                patientUpdater.UpdatePatient(dat);
                                dat.isNewPatient = false;
                                AddToPatientLookup(dat);

                                addedPatientsTuples.Add(new Tuple<string, string>(dat.PatientID, dat.LastName + ", " + dat.FirstName));
                                selectedPatients.Add(dat.PatientID);
                            }
                            // oldToNewRangeForMatch pairs a file patient with the stored patient
                            // picked as its match. The pair maps the file ID to the stored ID
                            // unless a dialog-assigned ID already claimed that file ID.
                            if (syncConflicts.oldToNewRangeForMatch.Count > 0)
                            {
                                foreach (KeyValuePair<object, object> kvp in syncConflicts.oldToNewRangeForMatch)
                                {
                                    string oldPatientid = ((Mibemex.DataAccess.Office.Patient.clsPatientData)kvp.Key).PatientID;
                                    if (!oldPatientIDsToNewIDs.ContainsKey(oldPatientid))
                                    {
                                        if (kvp.Value is Patients)
                                        {
                                            oldPatientIDsToNewIDs.Add(oldPatientid, ((Mibemex.DataAccess.Office.Patient.clsPatientData)(Patients)kvp.Value).PatientID);
                                        }
                                        else
                                        {
                                            oldPatientIDsToNewIDs.Add(oldPatientid, ((Mibemex.DataAccess.Office.Patient.clsPatientData)kvp.Value).PatientID);
                                        }
                                    }
                                }
                            }
                        }
                        else if (res == DialogResult.Cancel)
                        {
                            // Cancel returns before any update or save, so nothing from this
                            // import is stored.
                            frm_Main.IdleTimer.Start();
                            frm_Main.PollTimer.Start();
                            return;
                        }
                    }
                    finally
                    {
                        // The finally block disposes the dialog on every path, including the
                        // Cancel return.
                        if (syncConflicts?.IsDisposed == false)
                            syncConflicts?.Dispose();

                    }
                    // The working image is shown again for the remaining database work.
                    cls_LoadingImage.ShowWorkingImage(false);
                }
                // LogPatients receives the added and updated pairs before the first save runs.
                LogPatients(addedPatientsTuples, officeID,selectedPatients);
                patientsInDataSource.Clear();
                addedPatientsTuples.Clear();
                selectedPatients.Clear();
                patientsWhoMatchOnID.Clear();
                // The first save stores all queued patients before any visit is built. A later
                // return leaves these patients stored without visits.
                db.SaveChanges();
                // After the save, file patients are marked as no longer new and passed to
                // AddToPatientLookup.
                foreach (Mibemex.DataAccess.Office.Patient.clsPatientData p in patientsFromFile)
                {
                    p.isNewPatient = false;
                    AddToPatientLookup(p);
                }
                // Only non-archived attending and requesting provider IDs are accepted. Payors are
                // limited to the office, and users are taken from the whole Users table.
                matchedAttendingPhysicians = db.ProvidersAttending.Where(o => o.OfficeID == officeID && o.Archive == false).Select(o => o.ProviderID).Distinct().ToArray();
                matchedRequestingPhysicians = db.ProvidersRequesting.Where(o => o.OfficeID == officeID && o.Archive == false).Select(o => o.ProviderID).Distinct().ToArray();
                matchedPayors = db.Payors.Where(o => o.OfficeID == officeID).Select(o => o.PayorID).Distinct().ToArray();
                matchedUsers = db.Users.Select(o => o.UserID).Distinct().ToArray();

                importNameToFeeSchedID = new Dictionary<string, string>();
                // The second pass covers every row, including rows whose patient was skipped as a
                // repeat, so each row becomes one visit.
                foreach (DataRow r in csvFile.Rows)
                {
                    VisitAuditPrep entry = new VisitAuditPrep();

                    // The status cell goes through isTrue: a true result marks the visit
                    // Established, anything else New.
                    entry.PatientStatus = isTrue(r["Patient Status"].ToString().Trim()) ? "Established" : "New";
                    // A file ID remapped in the dialog is replaced with its chosen ID. Unmapped
                    // IDs are used as given.
                    if (oldPatientIDsToNewIDs.ContainsKey(r["PatientID"].ToString().Trim()))
                    {
                        entry.PatientID = oldPatientIDsToNewIDs[r["PatientID"].ToString().Trim()];
                    }
                    else
                    {
                        entry.PatientID = r["PatientID"].ToString().Trim();
                    }
                    // Visit Date is a required column, so a parse result not after
                    // DateTime.MinValue aborts here. Visits queued before that row are not saved.
                    DateTime visitDate = DateTime.MinValue;
                    if (csvFile.Columns.Contains("Visit Date"))
                    {
                        visitDate = Mibemex.DataConversion.ToDateFromImport(r["Visit Date"]);
                    }
                    entry.VisitDate = visitDate;
                    if (entry.VisitDate <= DateTime.MinValue)
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The import file contains a row with an invalid Visit Date.\nThe Patient ID in this row is \"" + entry.PatientID + "\".\r\nPlease make the necessary changes to the file before attempting to import this file.", "Invalid Visit Date");
                        frm_Main.IdleTimer.Start();
                        frm_Main.PollTimer.Start();
                        return;
                    }
                    // A visit date earlier than the visit date picker's MinDate also aborts, and
                    // the message quotes that limit.
                    if (entry.VisitDate < dtpVisitDate.MinDate)
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The import file contains a row with an invalid Visit Date.\nThe Patient ID in this row is \"" + entry.PatientID + "\".\r\nVisit dates must be after " + dtpVisitDate.MinDate.ToShortDateString() + ".\r\nPlease make the necessary changes to the file before attempting to import this file.", "Invalid Visit Date");
                        frm_Main.IdleTimer.Start();
                        frm_Main.PollTimer.Start();
                        return;
                    }
                    // An attending ID is kept only when it names an active provider of the office.
                    // Blank, unknown or missing values become null without any error, so "DR1" not
                    // in the list gives null.
                    if (csvFile.Columns.Contains("Attending ProviderID") && r["Attending ProviderID"] != null && (matchedAttendingPhysicians.Contains(r["Attending ProviderID"].ToString().Trim()) || r["Attending ProviderID"].ToString().Trim() == ""))
                    {
                        entry.AttendingProviderID = r["Attending ProviderID"].ToString().Trim() != "" ? r["Attending ProviderID"].ToString().Trim() : null;
                    }
                    else
                    {
                        entry.AttendingProviderID = null;
                    }
                    // The requesting provider follows the same rule against the requesting
                    // provider list.
                    if (csvFile.Columns.Contains("Requesting ProviderID") && r["Requesting ProviderID"] != null && (matchedRequestingPhysicians.Contains(r["Requesting ProviderID"].ToString().Trim()) || r["Requesting ProviderID"].ToString().Trim() == ""))
                    {
                        entry.RequestingProviderID = r["Requesting ProviderID"].ToString().Trim() != "" ? r["Requesting ProviderID"].ToString().Trim() : null;
                    }
                    else
                    {
                        entry.RequestingProviderID = null;
                    }
                    string asp;
                    // A UserID not found in the Users table is dropped to null, as is a missing
                    // column. ADUserSID is always null.
                    if (csvFile.Columns.Contains("UserID"))
                    {
                        asp = (r["UserID"] != null) && matchedUsers.Contains(r["UserID"].ToString().Trim()) ? r["UserID"].ToString().Trim() : null;
                    }
                    else
                    {
                        asp = null;
                    }
                    entry.UserID = asp != null
                        ? asp
                        : null;
                    entry.ADUserSID = null;
                    // PayorID is kept only when it matches one of the office's payors, otherwise
                    // null.
                    entry.PayorID = csvFile.Columns.Contains("PayorID") && r["PayorID"] != null && matchedPayors.Contains(r["PayorID"].ToString().Trim()) ? r["PayorID"].ToString().Trim() : null;
                    // A DBNull fee schedule cell becomes an empty string through ToString. That
                    // empty name looks up nothing, and the blank-name check further down then
                    // allows default schedules.
                    var feeschedName = (csvFile.Columns.Contains("Fee Schedule Name") && r["Fee Schedule Name"] != null) ? r["Fee Schedule Name"].ToString().Trim() : null;
                    if (feeschedName != null)
                    {
                        if (importNameToFeeSchedID.TryGetValue(feeschedName, out string existingFeeSchedID))
                        {
                            entry.FeeScheduleID = existingFeeSchedID;
                        }
                        else
                        {
                            // Finds a non-archived office schedule by its trimmed name.
                            // FirstOrDefault gives null when none matches, and that null is cached
                            // like any other result.
                            entry.FeeScheduleID = db.FeeSchedules.Where(o => o.OfficeID == officeID && o.FeeScheduleName.Trim() == feeschedName && o.Archive == false).Select(o => o.FeeScheduleID).FirstOrDefault();
                            importNameToFeeSchedID[feeschedName] = entry.FeeScheduleID;
                        }
                    }
                    else
                    {
                        entry.FeeScheduleID = null;
                    }
                    // Each visit gets a new GUID written as 32 hex digits without hyphens.
                    entry.VisitAuditPrepID = Guid.NewGuid().ToString("N");
                    // A blank place of service falls back to the office flag and "facility" in any
                    // case gives true. Any other text, such as "Office", gives false, and a
                    // missing or DBNull cell uses the office flag.
                    if (csvFile.Columns.Contains("RVU Place Of Service") && (r["RVU Place Of Service"] != null) && !(r["RVU Place Of Service"] is DBNull))
                    {
                        string importRvuPlaceOfService = r["RVU Place Of Service"].ToString().Trim().ToLower();
                        if (importRvuPlaceOfService.Length == 0)
                        {
                            entry.RVUFacility = facilityRvu;
                        }
                        else if (importRvuPlaceOfService == "facility")
                        {
                            entry.RVUFacility = true;
                        }
                        else
                        {
                            entry.RVUFacility = false;
                        }
                    }
                    else
                    {
                        entry.RVUFacility = facilityRvu;
                    }
                    if (csvFile.Columns.Contains("Notes"))
                    {
                        var patNotesStr = r["Notes"]?.ToString().Trim();
                        if (string.IsNullOrEmpty(patNotesStr))
                        {
                            entry.Notes = null;
                        }
                        else
                        {
                            // Non-empty notes are plain text, converted to RTF by loading them
                            // into a temporary RichTextBox.
                            using (RichTextBox rtb = new RichTextBox())
                            {
                                rtb.Text = patNotesStr;
                                entry.Notes = rtb.Rtf;
                            }
                        }
                    }
                    else
                    {
                        entry.Notes = null;
                    }
                    string emCodePurged;
                    // When ValidateCode accepts the E/M code, it becomes a single procedure row
                    // with Ordinal -1. Otherwise the procedure table is empty, and every XML field
                    // is stored GZip-compressed.
                    if (csvFile.Columns.Contains("Provider EM Code") && ValidateCode(r["Provider EM Code"], entry.VisitDate, out emCodePurged))
                    {
                        entry.Procedures = Mibemex.DataConversion.StringToGZip("<table><row Ordinal=\"-1\" ProcedureCode=\"" + emCodePurged + "\" Modifier=\"\" /></table>");
                    }
                    else
                    {
                        entry.Procedures = Mibemex.DataConversion.StringToGZip("<table />");
                    }
                    entry.Diagnosis = Mibemex.DataConversion.StringToGZip("<table />");
                    entry.Modifiers = Mibemex.DataConversion.StringToGZip("<table />");
                    entry.NoteMacros = Mibemex.DataConversion.StringToGZip("<table />");

                    entry.OfficeID = officeID;
                    // Defaults are applied only when no schedule was resolved and the file gave no
                    // non-blank name. A named but unknown schedule therefore leaves the visit with
                    // no fee schedule.
                    if (entry.FeeScheduleID == null)
                    {
                        if (feeschedName == null || feeschedName.Trim() == "")
                        {
                            var fsID = "";
                            if (entry.AttendingProviderID != null)
                            {
                                // The attending provider combo's Tag maps provider ID to its row,
                                // and that row's DefaultFeeSchedule is tried first.
                                var dico = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
                                if (dico.ContainsKey(entry.AttendingProviderID))
                                {
                                    fsID = dico[entry.AttendingProviderID].Row["DefaultFeeSchedule"].ToString();
                                    // checks for attending phy fee sched

                                }
                                // When the provider has no default (a DBNull cell also reads as
                                // ""), the payor combo's mapping is tried next.
                                if (fsID == "" && entry.PayorID != null) // phy didnt have fee schedule or no phy, check for payor fee sched
                                {
                                    var dico2 = (Dictionary<string, DataRowView>)cboPayor.Tag;
                                    if (dico2.ContainsKey(entry.PayorID))
                                    {
                                        fsID = dico2[entry.PayorID].Row["DefaultFeeSchedule"].ToString();
                                    }
                                }
                            }
                            else if (entry.PayorID != null) // checks for payor fee sched
                            {
                                // With no attending provider, only the payor's default schedule is
                                // consulted.
                                var dico2 = (Dictionary<string, DataRowView>)cboPayor.Tag;
                                if (dico2.ContainsKey(entry.PayorID))
                                {
                                    fsID = dico2[entry.PayorID].Row["DefaultFeeSchedule"].ToString();
                                }
                            }
                            // An empty result leaves FeeScheduleID null.
                            if (fsID != "")
                                entry.FeeScheduleID = fsID;
                        }
                    }
                    // Every imported visit starts at revision 1 with the current audit timestamp.
                    entry.Revision = 1;
                    entry.RevisionDate = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                    db.VisitAuditPrep.Add(entry);
                }
                // The second save stores all visits together, so none are stored if a row aborted
                // earlier in this pass.
                db.SaveChanges();
            }
            cls_LoadingImage.CloseWorkingImage();
            MessageBox.Show(this, "Import Complete");
            // The reload starts only when the worker is idle. The finishing steps run after the
            // message box is closed.
            if (!bwAuditPrepReload.IsBusy)
                bwAuditPrepReload.RunWorkerAsync();
            frm_Main.IdleTimer.Start();
            frm_Main.PollTimer.Start();
        }

    }
}
