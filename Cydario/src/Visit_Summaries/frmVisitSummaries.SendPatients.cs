/*
 * Moves a visit summary, together with any linked parent or child visit, from its own office into
 * a destination office by remapping each office-scoped reference it carries.
 * SendVisitManagementItems settles the patient first, by reusing an earlier answer, matching an
 * existing record or asking the user. It then passes the fee schedule, providers, resident, note
 * macros, procedures, risk element, payor and audited document through their Handle* helpers. Any
 * replacement ID is written into up to two new rows of dtConflicts, one for the visit and one for
 * its child, and those rows are added only at the end. Form-level dictionaries keyed by item,
 * source office and destination office hold earlier results, so repeated calls in one batch reuse
 * mappings and user decisions. GetMatchingPatient finds a destination patient with the same first
 * and last name.
 */
namespace Cydario.Visit_Summaries
{
    using Mibemex.Business;
    using Mibemex.Business.Visit_Summary;
    using Mibemex.DataAccess.Office.Audit_Trail;
    using Mibemex.DataAccess.Office.Office;
    using Mibemex.DataAccess.Office.Patient;
    using Mibemex.DataAccess.Office.VisitSummaries;
    using Mibemex.UIControls;
    using Mibemex.UIControls.Reports;
    using OfficeServer;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Entity.Core;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public partial class frmVisitSummaries : Form, iReportable, iLockable
    {
        /// <summary>
        /// Sends one visit, and its child if it has one, to destOffice. The visit comes either from
        /// dr_Visit, a row of dtSource, or directly through the visit argument, in which case
        /// dr_Visit may be null. sentVisits holds the VisitIDs already handled in this batch.
        /// unSentVisits collects the secondary IDs of visits skipped for lacking a patient.
        /// dtConflicts receives rows describing ID replacements, and dtVisitNoteMacros is handed to
        /// the note macro step.
        /// </summary>
        private void SendVisitManagementItems(DataTable dtSource, clsOfficesData destOffice, DataRow dr_Visit,
            HashSet<string> sentVisits, HashSet<int> unSentVisits, DataTable dtConflicts,
            DataTable dtVisitNoteMacros, VisitSummariesObjects visit = null)
        {
            // When no visit object is passed, it is read from the row's VisitSummariesObject
            // column. With neither a row nor an object there is nothing to send.
            if (visit == null)
            {
                if (dr_Visit == null) { return; }

                visit = (VisitSummariesObjects)dr_Visit["VisitSummariesObject"];
            }

            string VisitID = visit.VisitID;
            string sourceOfficeID = visit.OfficeID;

            // Skips a visit that was already sent in this batch, including one sent earlier as the
            // child of its parent. Also skips a visit whose office already is the destination.
            if (sentVisits.Contains(VisitID)) { return; }
            if (sourceOfficeID == destOffice.OfficeID) { return; }

            // old_officeid keeps the source office, which every Handle* helper and cache key below
            // needs alongside the receiving office.
            string old_officeid = sourceOfficeID;

            // A visit with a parent is never sent on its own. Control goes to the parent, whose
            // else-branch then sends this visit as its child. The parent is taken from dtSource
            // when it is loaded there, otherwise it is fetched by ID; if neither lookup finds it,
            // the exception stops the send.
            string parentVisit = visit.ParentVisitID ?? "";
            if (parentVisit != "")
            {
                // The filter is built by wrapping the parent ID in single quotes, and the first
                // matching row, if any, is used.
                DataRow pdr = dtSource.Select("VisitMasterID = '" + parentVisit.ToString() + "'").FirstOrDefault();
                if (pdr != null)
                {
                    SendVisitManagementItems(dtSource, destOffice, pdr, sentVisits, unSentVisits, dtConflicts, dtVisitNoteMacros);
                    return;
                }

                VisitSummariesObjects vs = cls_VisitSummary.GetVisitSummariesObject(parentVisit);
                if (vs != null)
                {
                    // pdr is null here, so the recursive call uses the fetched parent object, and
                    // later steps take their object-based branches (makeXML, GetRisk without
                    // caching) instead of reading row columns.
                    SendVisitManagementItems(dtSource, destOffice, pdr, sentVisits, unSentVisits, dtConflicts, dtVisitNoteMacros, vs);
                    return;
                }
                else
                {
                    throw new ObjectNotFoundException("Visit " + VisitID + " is a sick visit without a preventive visit. This visit failed to send.");
                }
            }
            else
            {
                // Reached only for visits with no parent. A child found in dtSource brings its row
                // sdr, whose columns are used for XML and risk; otherwise the child is loaded by
                // ID and sdr stays null. vs_s stays null when there is no child or the lookup
                // returns nothing, and every child step below is guarded on it.
                string childVisit = visit.ChildVisitID ?? "";
                DataRow sdr = null;
                VisitSummariesObjects vs_s = null;

                if (childVisit != "")
                {
                    sdr = dtSource.Select("VisitMasterID = '" + childVisit.ToString() + "'").FirstOrDefault();
                    if (sdr == null) { vs_s = cls_VisitSummary.GetVisitSummariesObject(childVisit); }
                    else { vs_s = (VisitSummariesObjects)sdr["VisitSummariesObject"]; }
                }

                // bail early if we don't have patient info
                if (visit.Patient == null)
                {
                    // A visit without a patient is listed once by VisitSecondaryID and is not
                    // added to sentVisits, so a later call in the batch still tries it again.
                    if (!unSentVisits.Contains(visit.VisitSecondaryID))
                    {
                        unSentVisits.Add(visit.VisitSecondaryID);
                    }
                    return;
                }

                // Marking the visit and its child as sent before any remapping means a later row
                // for the child in dtSource hits the guard above and is not sent a second time.
                sentVisits.Add(VisitID);
                if (childVisit != "")
                {
                    sentVisits.Add(childVisit);
                }

                // drConflict gathers replacements for the visit and drConflict_s those for the
                // child. Each is created lazily, only when some ID actually changes, and stays
                // detached from dtConflicts until the final step.
                DataRow drConflict = null;
                DataRow drConflict_s = null;

                string receivingOfficeID = destOffice.OfficeID;

                // Patient
                string patientID = visit.Patient.PatientID;
                // Key format is patient, source office, destination office joined by '+', e.g.
                // "P1+A+B". A cached mapping to a different ID yields conflict rows, and the child
                // always gets the same patient ID as its parent.
                if (dictSentPatients.ContainsKey(patientID + "+" + sourceOfficeID + "+" + receivingOfficeID))
                {
                    string sentPatientID = dictSentPatients[patientID + "+" + sourceOfficeID + "+" + receivingOfficeID];
                    if (sentPatientID != patientID)
                    {
                        drConflict = dtConflicts.NewRow();
                        drConflict["newPatientID"] = sentPatientID;
                        if (childVisit != "")
                        {
                            drConflict_s = dtConflicts.NewRow();
                            drConflict_s["newPatientID"] = sentPatientID;
                        }
                    }
                }
                else
                {
                    // newPatientID starts as the original ID and only changes when a decision
                    // below gives the patient another ID.
                    string newPatientID = patientID;
                    Mibemex.DataAccess.Office.Patient.Patient patientAccess = new Mibemex.DataAccess.Office.Patient.Patient();
                    // GetComparablePatients returns records from both offices, which are split by
                    // OfficeID into the source and destination copies.
                    IEnumerable<clsPatientData> comparablePatients = patientAccess.GetComparablePatients(patientID, sourceOfficeID, destOffice.OfficeID);
                    clsPatientData sourcePatient = comparablePatients.Where(p => p.OfficeID == sourceOfficeID).FirstOrDefault();
                    clsPatientData targetPatient = comparablePatients.Where(p => p.OfficeID == receivingOfficeID).FirstOrDefault();

                    // With both copies present, trimmed first and last names are compared.
                    // Matching names let UseSource choose between the copies by revision number
                    // and date: true saves the source over the destination copy, and false keeps
                    // the destination copy untouched. Names that differ leave useSource null,
                    // which leads to conflict resolution below.
                    if (sourcePatient != null && targetPatient != null)
                    {
                        bool? useSource = null;
                        // The source copy is moved to the receiving office up front, so a save
                        // below writes it into the destination rather than back to its origin.
                        sourcePatient.OfficeID = receivingOfficeID;
                        if (targetPatient.FirstName?.Trim() == sourcePatient.FirstName?.Trim()
                            && targetPatient.LastName?.Trim() == sourcePatient.LastName?.Trim())
                        {
                            if (sourcePatient != targetPatient)
                            {
                                useSource = UseSource(sourcePatient.Revision, sourcePatient.RevisionDate, targetPatient.Revision, targetPatient.RevisionDate);
                            }
                            else
                            {
                                useSource = false;
                            }
                        }

                        if (useSource == true)
                        {
                            patientAccess.SavePatient(sourcePatient);
                        }

                        // Null means the names differed or UseSource gave no answer, so the user
                        // or an earlier decision must settle which patient the visit belongs to.
                        if (!useSource.HasValue)
                        {
                            // A destination patient with identical names supplies matchingID,
                            // which is offered as the DefaultNewID column of the conflict and
                            // decides the revision handling below.
                            Patients matchingPatient = GetMatchingPatient(sourcePatient, receivingOfficeID);
                            string matchingID = null;
                            if (matchingPatient != null)
                            {
                                matchingID = matchingPatient.PatientID;
                            }
                            // The source copy takes the destination revision, and both copies are
                            // tagged with the receiving office before being shown or saved.
                            sourcePatient.Revision = targetPatient.Revision;
                            targetPatient.OfficeID = receivingOfficeID;
                            sourcePatient.OfficeID = receivingOfficeID;

                            frmSyncConflictInterface.conflict conflict = new frmSyncConflictInterface.conflict();
                            // conflict.columns names each position of the target and source
                            // arrays. Data holds the patient object itself and Display is "Last,
                            // First". A DOB equal to the short-date text of DateTime.MinValue is
                            // shown blank. The eighth column DefaultNewID is only present when a
                            // name match exists.
                            if (matchingID != null && matchingID != "")
                            {
                                conflict.target = new object[]
                                {
                                    targetPatient.PatientID,
                                    targetPatient.FirstName,
                                    targetPatient.LastName,
                                    targetPatient.Gender,
                                    targetPatient.DOB == DateTime.MinValue.ToShortDateString() ? "" : targetPatient.DOB,
                                    targetPatient,
                                    targetPatient.LastName + ", " + targetPatient.FirstName,
                                    matchingID
                                };
                                conflict.source = new object[]
                                {
                                    sourcePatient.PatientID,
                                    sourcePatient.FirstName,
                                    sourcePatient.LastName,
                                    sourcePatient.Gender,
                                    sourcePatient.DOB == DateTime.MinValue.ToShortDateString() ? "" : sourcePatient.DOB,
                                    sourcePatient,
                                    sourcePatient.LastName + ", " + sourcePatient.FirstName,
                                    matchingID
                                };
                                conflict.columns = new string[] { "PatientID", "FirstName", "LastName", "Gender", "DOB", "Data", "Display", "DefaultNewID" };
                            }
                            else
                            {
                                conflict.target = new object[]
                                {
                                    targetPatient.PatientID,
                                    targetPatient.FirstName,
                                    targetPatient.LastName,
                                    targetPatient.Gender,
                                    targetPatient.DOB == DateTime.MinValue.ToShortDateString() ? "" : targetPatient.DOB,
                                    targetPatient,
                                    targetPatient.LastName + ", " + targetPatient.FirstName
                                };
                                conflict.source = new object[]
                                {
                                    sourcePatient.PatientID,
                                    sourcePatient.FirstName,
                                    sourcePatient.LastName,
                                    sourcePatient.Gender,
                                    sourcePatient.DOB == DateTime.MinValue.ToShortDateString() ? "" : sourcePatient.DOB,
                                    sourcePatient,
                                    sourcePatient.LastName + ", " + sourcePatient.FirstName
                                };
                                conflict.columns = new string[] { "PatientID", "FirstName", "LastName", "Gender", "DOB", "Data", "Display" };
                            }

                            // choices lists every patient in the receiving office as an (ID,
                            // "Last, First") pair, so the user can map the visit onto any existing
                            // destination patient.
                            IEnumerable<clsPatientData> officePatients = patientAccess.GetPatients(receivingOfficeID);
                            List<Tuple<string, string>> choices = new List<Tuple<string, string>>();
                            var patientList = officePatients.Select(o => new { ID = o.PatientID, Display = o.LastName + ", " + o.FirstName }).ToList();
                            choices.AddRange(patientList.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                            string newID = "";
                            clsPatientData decision = null;

                            // Office, revision and revision date are cleared on clones before
                            // building compareKey. This way the same pair seen earlier with other
                            // values in those fields can still match a stored key, while the real
                            // objects keep their values.
                            clsPatientData sourceCompare = sourcePatient.Clone();
                            sourceCompare.OfficeID = null;
                            sourceCompare.Revision = 0;
                            sourceCompare.RevisionDate = DateTime.MinValue;
                            clsPatientData targetCompare = targetPatient.Clone();
                            targetCompare.OfficeID = null;
                            targetCompare.Revision = 0;
                            targetCompare.RevisionDate = DateTime.MinValue;
                            conflictCompareTuplePatient compareKey = new conflictCompareTuplePatient(sourceCompare, targetCompare);

                            bool alreadyDecided = false;
                            // Earlier decisions are found by scanning the keys with Equals. A
                            // stored null means the earlier prompt produced no patient, and it is
                            // honoured without saving. A stored patient is reused: its revision is
                            // reset to 1 with a fresh timestamp unless its ID equals matchingID,
                            // in which case it takes that patient's revision.
                            foreach (conflictCompareTuplePatient key in SentPatients.Keys)
                            {
                                if (compareKey.Equals(key))
                                {
                                    decision = SentPatients[key];
                                    if (decision == null) { alreadyDecided = true; break; }
                                    decision.OfficeID = receivingOfficeID;
                                    if (matchingID != decision.PatientID)
                                    {
                                        decision.Revision = 1;
                                        decision.RevisionDate = AuditTrail.GetTimeStamp(false);
                                    }
                                    else
                                    {
                                        decision.Revision = matchingPatient.Revision;
                                    }
                                    alreadyDecided = true;
                                    break;
                                }
                            }

                            if (!alreadyDecided)
                            {
                                // Only when no earlier decision matched is the user prompted. The
                                // chosen patient object, or null, is returned, and newID may carry
                                // an ID to assign.
                                decision = (clsPatientData)GetUserDecision(choices, conflict, out newID);
                            }

                            if (decision != null)
                            {
                                // A non-empty newID overrides the decision's PatientID. Mapping
                                // onto the matching destination patient keeps that patient's
                                // revision, while any other ID starts at revision 1 with a new
                                // timestamp.
                                if (!string.IsNullOrEmpty(newID))
                                {
                                    decision.PatientID = newID;
                                    if (matchingID != newID)
                                    {
                                        decision.Revision = 1;
                                        decision.RevisionDate = AuditTrail.GetTimeStamp(false);
                                    }
                                    else
                                    {
                                        decision.Revision = matchingPatient.Revision;
                                    }
                                }
                                // Choosing the destination copy itself needs no write. Any other
                                // decision is saved into the receiving office, and its PatientID
                                // becomes the visit's new patient ID.
                                if (decision != targetPatient)
                                {
                                    patientAccess.SavePatient(decision);
                                }
                                newPatientID = decision.PatientID;
                            }

                            // Only fresh decisions are stored, null included, so later visits with
                            // the same patient pair reuse the answer without prompting again.
                            if (!alreadyDecided)
                            {
                                SentPatients[compareKey] = decision;
                            }
                        }
                    }
                    else if (sourcePatient != null)
                    {
                        // With only a source copy, the patient is added to the destination under
                        // the same ID, so newPatientID stays unchanged. With neither copy nothing
                        // is written.
                        sourcePatient.isNewPatient = true;
                        sourcePatient.OfficeID = receivingOfficeID;
                        patientAccess.AddPatient(sourcePatient);
                    }

                    // A changed patient ID starts conflict rows for the visit and for its child,
                    // since both belong to the same patient.
                    if (newPatientID != patientID)
                    {
                        drConflict = dtConflicts.NewRow();
                        drConflict["newPatientID"] = newPatientID;
                        if (childVisit != "")
                        {
                            drConflict_s = dtConflicts.NewRow();
                            drConflict_s["newPatientID"] = newPatientID;
                        }
                    }
                    // The mapping is cached even when unchanged, so later visits of this patient
                    // take the cached path above and skip the lookup and comparison.
                    dictSentPatients[patientID + "+" + sourceOfficeID + "+" + receivingOfficeID] = newPatientID;
                }

                // Fee Schedule
                var fs = visit.VisitFinal?.FeeScheduleID;
                // Fee schedules are not cached here: HandleFeeScheduleID runs for every visit and
                // receives the schedule name along with both offices. A returned ID that differs
                // is recorded as newFeeScheduleID.
                if (fs != null && fs != "")
                {
                    string fsname = visit.FeeScheduleName;
                    string fs_new = HandleFeeScheduleID(fs, fsname, receivingOfficeID, old_officeid);
                    if (fs_new != fs)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newFeeScheduleID"] = fs_new;
                    }
                }
                // Each child block mirrors the visit block above it, but writes into drConflict_s
                // so the child's replacements land on its own conflict row.
                if (vs_s != null)
                {
                    fs = vs_s.VisitFinal?.FeeScheduleID;
                    if (fs != null && fs != "")
                    {
                        string fsname_s = vs_s.FeeScheduleName;
                        string fs_new = HandleFeeScheduleID(fs, fsname_s, receivingOfficeID, old_officeid);
                        if (fs_new != fs)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newFeeScheduleID"] = fs_new;
                        }
                    }
                }

                // Attending Provider
                var ap = visit.AttendingProvider?.ProviderID;
                // Provider IDs follow a cached pattern: the key is provider, old office and
                // destination joined by '+'. HandleAttendingProviderID runs once per key, its
                // result is cached even when unchanged, and only a changed ID is recorded.
                if (ap != null && ap != "")
                {
                    string ap_new;
                    if (!dictSentAPs.ContainsKey(ap + "+" + old_officeid + "+" + receivingOfficeID))
                    {
                        ap_new = HandleAttendingProviderID(ap, old_officeid, receivingOfficeID);
                        dictSentAPs[ap + "+" + old_officeid + "+" + receivingOfficeID] = ap_new;
                    }
                    else
                    {
                        ap_new = dictSentAPs[ap + "+" + old_officeid + "+" + receivingOfficeID];
                    }
                    if (ap_new != ap)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newProviderID"] = ap_new;
                    }
                }
                if (vs_s != null)
                {
                    ap = vs_s.AttendingProvider?.ProviderID;
                    if (ap != null && ap != "")
                    {
                        string ap_new;
                        if (!dictSentAPs.ContainsKey(ap + "+" + old_officeid + "+" + receivingOfficeID))
                        {
                            ap_new = HandleAttendingProviderID(ap, old_officeid, receivingOfficeID);
                            dictSentAPs[ap + "+" + old_officeid + "+" + receivingOfficeID] = ap_new;
                        }
                        else
                        {
                            ap_new = dictSentAPs[ap + "+" + old_officeid + "+" + receivingOfficeID];
                        }
                        if (ap_new != ap)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newProviderID"] = ap_new;
                        }
                    }
                }

                // Additional Provider
                var mp = visit.AdditionalProvider?.ProviderID;
                if (mp != null && mp != "")
                {
                    string mp_new;
                    // The additional provider goes through the same helper and the same
                    // dictSentAPs cache as the attending provider, so an ID appearing in both
                    // roles is resolved once. A change is recorded under newAdditionalProviderID.
                    if (!dictSentAPs.ContainsKey(mp + "+" + old_officeid + "+" + receivingOfficeID))
                    {
                        mp_new = HandleAttendingProviderID(mp, old_officeid, receivingOfficeID);
                        dictSentAPs[mp + "+" + old_officeid + "+" + receivingOfficeID] = mp_new;
                    }
                    else
                    {
                        mp_new = dictSentAPs[mp + "+" + old_officeid + "+" + receivingOfficeID];
                    }
                    if (mp_new != mp)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newAdditionalProviderID"] = mp_new;
                    }
                }
                if (vs_s != null)
                {
                    mp = vs_s.AdditionalProvider?.ProviderID;
                    if (mp != null && mp != "")
                    {
                        string mp_new;
                        if (!dictSentAPs.ContainsKey(mp + "+" + old_officeid + "+" + receivingOfficeID))
                        {
                            mp_new = HandleAttendingProviderID(mp, old_officeid, receivingOfficeID);
                            dictSentAPs[mp + "+" + old_officeid + "+" + receivingOfficeID] = mp_new;
                        }
                        else
                        {
                            mp_new = dictSentAPs[mp + "+" + old_officeid + "+" + receivingOfficeID];
                        }
                        if (mp_new != mp)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newAdditionalProviderID"] = mp_new;
                        }
                    }
                }

                // Requesting Provider
                var rp = visit.RequestingProvider?.ProviderID;
                if (rp != null && rp != "")
                {
                    string rp_new;
                    // Requesting providers use their own cache, dictSentRPs, and their own helper,
                    // so the same ID can map differently than in the attending role.
                    if (!dictSentRPs.ContainsKey(rp + "+" + old_officeid + "+" + receivingOfficeID))
                    {
                        rp_new = HandleRequestingProviderID(rp, old_officeid, receivingOfficeID);
                        dictSentRPs[rp + "+" + old_officeid + "+" + receivingOfficeID] = rp_new;
                    }
                    else
                    {
                        rp_new = dictSentRPs[rp + "+" + old_officeid + "+" + receivingOfficeID];
                    }
                    if (rp_new != rp)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newRequesterID"] = rp_new;
                    }
                }
                if (vs_s != null)
                {
                    rp = vs_s.RequestingProvider?.ProviderID;
                    if (rp != null && rp != "")
                    {
                        string rp_new;
                        if (!dictSentRPs.ContainsKey(rp + "+" + old_officeid + "+" + receivingOfficeID))
                        {
                            rp_new = HandleRequestingProviderID(rp, old_officeid, receivingOfficeID);
                            dictSentRPs[rp + "+" + old_officeid + "+" + receivingOfficeID] = rp_new;
                        }
                        else
                        {
                            rp_new = dictSentRPs[rp + "+" + old_officeid + "+" + receivingOfficeID];
                        }
                        if (rp_new != rp)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newRequesterID"] = rp_new;
                        }
                    }
                }

                // Residents
                var res = visit.Resident?.ResidentID;
                if (res != null && res != "")
                {
                    string res_new;
                    // Residents follow the same cache-then-helper pattern with dictSentResidents
                    // and HandleResidentID.
                    if (!dictSentResidents.ContainsKey(res + "+" + old_officeid + "+" + receivingOfficeID))
                    {
                        res_new = HandleResidentID(res, old_officeid, receivingOfficeID);
                        dictSentResidents[res + "+" + old_officeid + "+" + receivingOfficeID] = res_new;
                    }
                    else
                    {
                        res_new = dictSentResidents[res + "+" + old_officeid + "+" + receivingOfficeID];
                    }
                    if (res_new != res)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newResidentID"] = res_new;
                    }
                }
                if (vs_s != null)
                {
                    res = vs_s.Resident?.ResidentID;
                    if (res != null && res != "")
                    {
                        string res_new;
                        if (!dictSentResidents.ContainsKey(res + "+" + old_officeid + "+" + receivingOfficeID))
                        {
                            res_new = HandleResidentID(res, old_officeid, receivingOfficeID);
                            dictSentResidents[res + "+" + old_officeid + "+" + receivingOfficeID] = res_new;
                        }
                        else
                        {
                            res_new = dictSentResidents[res + "+" + old_officeid + "+" + receivingOfficeID];
                        }
                        if (res_new != res)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newResidentID"] = res_new;
                        }
                    }
                }

                // Note macros come from the row's issuesAndRecommendations column when a row
                // exists, and are otherwise built from the visit's MacroList by makeXML. An empty
                // string skips the step, and XDocument.Parse throws on text that is not
                // well-formed XML.
                string xml;
                if (dr_Visit != null)
                {
                    xml = dr_Visit["issuesAndRecommendations"].ToString();
                }
                else
                {
                    xml = Mibemex.DataAccess.Office.VisitSummaries.clsVisitSummaries.makeXML(visit.MacroList);
                }

                if (xml != "")
                {
                    XDocument xdoc = XDocument.Parse(xml);
                    HandleNoteMacroXML(xdoc, sourceOfficeID, receivingOfficeID, VisitID, dtVisitNoteMacros);
                }

                if (vs_s != null)
                {
                    if (sdr != null)
                    {
                        xml = sdr["issuesAndRecommendations"].ToString();
                    }
                    else
                    {
                        xml = Mibemex.DataAccess.Office.VisitSummaries.clsVisitSummaries.makeXML(vs_s.MacroList);
                    }

                    if (xml != "")
                    {
                        XDocument xdoc = XDocument.Parse(xml);
                        HandleNoteMacroXML(xdoc, sourceOfficeID, receivingOfficeID, childVisit, dtVisitNoteMacros);
                    }
                }

                // Procedures are passed to HandleProcedures for both offices. No conflict column
                // is written for them here.
                var procs = visit.Procedures.ToList();
                if (procs != null)
                {
                    HandleProcedures(procs, receivingOfficeID, old_officeid);
                }

                if (vs_s != null)
                {
                    procs = vs_s.Procedures.ToList();
                    if (procs != null)
                    {
                        HandleProcedures(procs, receivingOfficeID, old_officeid);
                    }
                }

                // Risk Element
                byte[] riskElement = null;
                // riskID is read from the row's DecisionTypeID column, or else from
                // VisitFinal.DecisionTypeID, falling back to 1. For example, a visit with no
                // VisitFinal gives a null ucsriskid and so riskID 1.
                int riskID = 0;
                int? ucsriskid;

                if (dr_Visit != null)
                {
                    riskID = (int)dr_Visit["DecisionTypeID"];
                    // Risk bytes already in the Risks column are reused. Otherwise GetRisk
                    // computes them and they are stored back into the row, so a later pass over
                    // this row skips the computation. Visits without a row are computed each time.
                    if (dr_Visit["Risks"] != null && !(dr_Visit["Risks"] is DBNull))
                    {
                        riskElement = (byte[])dr_Visit["Risks"];
                    }
                    else
                    {
                        riskElement = GetRisk(visit, riskID, VisitID);
                        dr_Visit["Risks"] = riskElement;
                    }
                }
                else
                {
                    ucsriskid = visit.VisitFinal?.DecisionTypeID;
                    riskID = ucsriskid.HasValue ? ucsriskid.GetValueOrDefault() : 1;
                    riskElement = GetRisk(visit, riskID, VisitID);
                }

                if (riskElement != null)
                {
                    // HandleRiskElementSend reports a replacement through sqlRisk, and only a
                    // non-null value is recorded as newRisk.
                    SqlBinary sqlRisk = null;
                    HandleRiskElementSend(riskElement, old_officeid, receivingOfficeID, out sqlRisk);
                    if (!sqlRisk.IsNull)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newRisk"] = sqlRisk;
                    }
                }

                if (vs_s != null)
                {
                    riskElement = null;
                    if (sdr != null)
                    {
                        riskID = (int)sdr["DecisionTypeID"];
                        if (sdr["Risks"] != null && !(sdr["Risks"] is DBNull))
                        {
                            riskElement = (byte[])sdr["Risks"];
                        }
                        else
                        {
                            riskElement = GetRisk(vs_s, riskID, childVisit);
                            sdr["Risks"] = riskElement;
                        }
                    }
                    else
                    {
                        ucsriskid = vs_s.VisitFinal?.DecisionTypeID;
                        riskID = ucsriskid.HasValue ? ucsriskid.GetValueOrDefault() : 1;
                        riskElement = GetRisk(vs_s, riskID, childVisit);
                    }

                    if (riskElement != null)
                    {
                        SqlBinary sqlRisk = null;
                        HandleRiskElementSend(riskElement, old_officeid, receivingOfficeID, out sqlRisk);
                        if (!sqlRisk.IsNull)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newRisk"] = sqlRisk;
                        }
                    }
                }

                // Payor ID
                var payorID = visit.Payor?.PayorID;
                // Payors follow the same cache-then-helper pattern with dictSentPayors and
                // HandlePayorID, recording a changed ID as newPayorID.
                if (payorID != null && payorID != "")
                {
                    string payorID_new;
                    if (!dictSentPayors.ContainsKey(payorID + "+" + old_officeid + "+" + receivingOfficeID))
                    {
                        payorID_new = HandlePayorID(payorID, old_officeid, receivingOfficeID);
                        dictSentPayors[payorID + "+" + old_officeid + "+" + receivingOfficeID] = payorID_new;
                    }
                    else
                    {
                        payorID_new = dictSentPayors[payorID + "+" + old_officeid + "+" + receivingOfficeID];
                    }

                    if (payorID_new != payorID)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newPayorID"] = payorID_new;
                    }
                }

                if (vs_s != null)
                {
                    payorID = vs_s.Payor?.PayorID;
                    if (payorID != null && payorID != "")
                    {
                        string payorID_new;
                        if (!dictSentPayors.ContainsKey(payorID + "+" + old_officeid + "+" + receivingOfficeID))
                        {
                            payorID_new = HandlePayorID(payorID, old_officeid, receivingOfficeID);
                            dictSentPayors[payorID + "+" + old_officeid + "+" + receivingOfficeID] = payorID_new;
                        }
                        else
                        {
                            payorID_new = dictSentPayors[payorID + "+" + old_officeid + "+" + receivingOfficeID];
                        }

                        if (payorID_new != payorID)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newPayorID"] = payorID_new;
                        }
                    }
                }

                // When the visit has an audited document ID but no loaded AuditedDocument, the
                // overload taking the visit object is used. The visit is then written back into
                // the row's VisitSummariesObject column so the row holds the object that was
                // passed on. A loaded document goes through the other overload, and a returned key
                // that differs becomes newDocumentID.
                var documentKey = visit.AuditedDocumentID;
                if (documentKey != null && documentKey != "")
                {
                    var originalDocumentKey = documentKey;
                    string documentNew;
                    if (visit.AuditedDocument == null)
                    {
                        documentNew = HandleDocumentSend(visit, visit.AuditedDocumentID, receivingOfficeID, old_officeid, visit.VisitSecondaryID.ToString());
                        if (dr_Visit != null)
                            dr_Visit["VisitSummariesObject"] = visit;
                    }
                    else
                    {
                        documentNew = HandleDocumentSend(visit.AuditedDocument, receivingOfficeID, old_officeid, visit.VisitSecondaryID.ToString());
                    }

                    if (documentNew != originalDocumentKey)
                    {
                        if (drConflict == null) { drConflict = dtConflicts.NewRow(); }
                        drConflict["newDocumentID"] = documentNew;
                    }
                }

                if (vs_s != null)
                {
                    documentKey = vs_s.AuditedDocumentID;
                    // The child's test with IsNullOrEmpty matches the null-or-empty check used for
                    // the visit above.
                    if (!string.IsNullOrEmpty(documentKey))
                    {
                        var originalDocumentKey_s = documentKey;
                        string documentNew_s;
                        if (vs_s.AuditedDocument == null)
                        {
                            documentNew_s = HandleDocumentSend(vs_s, vs_s.AuditedDocumentID, receivingOfficeID, old_officeid, vs_s.VisitSecondaryID.ToString());
                            if (sdr != null)
                                sdr["VisitSummariesObject"] = vs_s;
                        }
                        else
                        {
                            documentNew_s = HandleDocumentSend(vs_s.AuditedDocument, receivingOfficeID, old_officeid, vs_s.VisitSecondaryID.ToString());
                        }

                        if (documentNew_s != originalDocumentKey_s)
                        {
                            if (drConflict_s == null) { drConflict_s = dtConflicts.NewRow(); }
                            drConflict_s["newDocumentID"] = documentNew_s;
                        }
                    }
                }

                // put it all together
                if (drConflict != null)
                {
                    // Conflict rows exist only if some ID changed. Each is stamped with its own
                    // visit ID (the child row with childVisit), the old office and the target
                    // office, and only then added to dtConflicts.
                    drConflict["sourceVisitID"] = VisitID;
                    drConflict["oldItemOfficeID"] = old_officeid;
                    drConflict["targetOfficeID"] = receivingOfficeID;
                    dtConflicts.Rows.Add(drConflict);
                }
                if (drConflict_s != null)
                {
                    drConflict_s["sourceVisitID"] = childVisit;
                    drConflict_s["oldItemOfficeID"] = old_officeid;
                    drConflict_s["targetOfficeID"] = receivingOfficeID;
                    dtConflicts.Rows.Add(drConflict_s);
                }
            }
        }

        /// <summary>
        /// Returns the first patient in the given office whose first and last names equal the
        /// source's exactly, or null if none does. A source with an empty first or last name never
        /// matches. FirstOrDefault runs the query before the entity context is disposed at the end
        /// of the using block.
        /// </summary>
        private Patients GetMatchingPatient(clsPatientData sourcePatient, string officeID)
        {
            using (efOffice em = cls_Office.GetEntity(false))
            {
                return em.Patients.Where(o =>
                    o.FirstName == sourcePatient.FirstName && sourcePatient.FirstName != ""
                    && o.LastName == sourcePatient.LastName && sourcePatient.LastName != ""
                    && o.OfficeID == officeID
                    ).FirstOrDefault();
            }
        }
    }
}
