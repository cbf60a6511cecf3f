/*
 * Resolves visit-linked data when a visit summary is sent from one office to another. GetRisk
 * returns the risk bytes for a chosen decision type, first from the loaded visit and then from the
 * database. HandleAttendingProviderID and HandleRequestingProviderID turn a provider ID from the
 * source office into one valid in the receiving office. Each one either keeps the destination's
 * matching record, copies the source record over, or asks the user through GetUserDecision when
 * first or last names differ. Those answers are cached in SentAttProvs and SentReqProvs, fields
 * that persist between calls, so a pairing already settled is reused. Specialty and fee schedule
 * IDs are translated through HandleSpecialtyID and HandleFeeScheduleID before anything is saved.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.Business;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.VisitSummaries;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Transactions;


namespace Cydario.Visit_Summaries
{
    public partial class frmVisitSummaries : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Returns the risk bytes of the decision selected by decisionType, or null when neither
        /// the in-memory visit nor the database has one. The null-conditional reads mean a missing
        /// decision object yields null rather than throwing, which then triggers the database
        /// lookup.
        /// </summary>
        byte[] GetRisk(VisitSummariesObjects visit, int decisionType, string visitID)
        {
            byte[] risk = null;

            if (visit.VisitMasterObject != null)
            {
                // Any other value falls back to CMS, matching the database switch below.
                switch ((Decision.DecisionType)decisionType)
                {
                    case Decision.DecisionType.Marshfield:
                        risk = visit.VisitMasterObject.CMSDecision?.Risk;
                        break;
                    case Decision.DecisionType.TrailBlazer:
                        risk = visit.VisitMasterObject.TrailblazerDecision?.DecisionRisk;
                        break;
                    case Decision.DecisionType.AMA:
                        risk = visit.VisitMasterObject.AMADecision?.Risk;
                        break;
                    default:
                        risk = visit.VisitMasterObject.CMSDecision?.Risk;
                        break;
                }
            }

            // A risk already held on the loaded visit wins, so the database is only queried when
            // the in-memory decision is absent or has no risk.
            if (risk != null) return risk;

            // Suppress keeps this read outside any ambient transaction the caller has open, so the
            // lookup neither enlists in it nor is rolled back with it.
            using (new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice entities = cls_Office.GetEntity(false))
                {
                    switch ((Decision.DecisionType)decisionType)
                    {
                        case Decision.DecisionType.Marshfield:
                            // Take(1).FirstOrDefault yields null when the visit has no row in this
                            // decision table, so the method returns null in that case.
                            risk = entities.VisitCMSDecision.Where(o => o.VisitID == visitID).Select(o => o.Risk).Take(1).FirstOrDefault();
                            break;
                        case Decision.DecisionType.TrailBlazer:
                            risk = entities.VisitTrailblazerDecision.Where(o => o.VisitID == visitID).Select(o => o.DecisionRisk).Take(1).FirstOrDefault();
                            break;
                        case Decision.DecisionType.AMA:
                            risk = entities.VisitAMADecision.Where(o => o.VisitID == visitID).Select(o => o.Risk).Take(1).FirstOrDefault();
                            break;
                        default:
                            risk = entities.VisitCMSDecision.Where(o => o.VisitID == visitID).Select(o => o.Risk).Take(1).FirstOrDefault();
                            break;
                    }
                    return risk;
                }
            }
        }

        /// <summary>
        /// Returns the receiving office's ProviderID for the attending provider APID, or "" when no
        /// source record exists or the user's decision yields nothing. The result comes from one of
        /// four paths: keep the destination's record, save the source over it, resolve a name
        /// conflict through the user, or copy the source when the receiving office has no
        /// comparable record.
        /// </summary>
        string HandleAttendingProviderID(string APID, string sourceOfficeID, string receivingOfficeID)
        {

            string retval = "";
            Mibemex.DataAccess.Office.Attending_Provider.AttendingProvider providerTable = new Mibemex.DataAccess.Office.Attending_Provider.AttendingProvider();
            var comparables = providerTable.GetComparableAttendingProviders(APID, sourceOfficeID, receivingOfficeID);
            if (comparables == null) return "";
            // The comparable set can hold one record per office; the source office's copy is
            // required, and without it nothing can be sent.
            var sourceAttProv = comparables.Where(p => p.OfficeID == sourceOfficeID).FirstOrDefault();
            if (sourceAttProv == null) return "";
            var destAttProv = comparables.Where(p => p.OfficeID == receivingOfficeID).FirstOrDefault();
            if (destAttProv != null)   // If they match 
            {
                //Keep version of Prov to save 
                var tmpAttProv = destAttProv.Clone();
                var tmpSourAttProv = sourceAttProv.Clone();
                // Specialty and fee schedule IDs are cleared on both sides and the source gets the
                // receiving OfficeID, so these office-specific fields do not by themselves make
                // the two records compare as different.
                destAttProv.SpecialtyID = null;
                destAttProv.FeeScheduleID = null;
                sourceAttProv.SpecialtyID = null;
                sourceAttProv.FeeScheduleID = null;
                sourceAttProv.OfficeID = receivingOfficeID;
                // useSource stays null when the names differ (conflict path), becomes true to copy
                // the source over, or false to keep the destination.
                bool? useSource = null;
                // Names are compared after trimming, so "Ann " and "Ann" count as the same; a null
                // name only matches another null.
                if (destAttProv.FirstName?.Trim() == sourceAttProv.FirstName?.Trim() && destAttProv.LastName?.Trim() == sourceAttProv.LastName?.Trim())
                {
                    //Handle cross-comparison
                    if(sourceAttProv != (OfficeServer.ProvidersAttending)destAttProv)
                    {
                        // The records differ beyond the cleared fields, so UseSource settles the
                        // winner from the revision numbers and dates of both sides.
                        useSource = UseSource(sourceAttProv.Revision, sourceAttProv.RevisionDate, destAttProv.Revision, destAttProv.RevisionDate);
                    }
                    else
                    {
                        // The records compare equal, so the destination record is kept as is and
                        // its ID is returned.
                        useSource = false;
                    }
                }
                if (!useSource.HasValue && sourceAttProv != null)
                {//They do not match or neither
                    // Name mismatch: the user must choose how this provider maps into the
                    // receiving office, from that office's full provider list.
                    var recProviders = providerTable.GetAttendingProviders(receivingOfficeID);
                    sourceAttProv.Revision = tmpAttProv.Revision; 
                    tmpAttProv.OfficeID = receivingOfficeID;
                    sourceAttProv.OfficeID = receivingOfficeID;
                    frmSyncConflictInterface.conflict conflict;
                    // A receiving-office provider with the same non-empty first and last name is
                    // offered as the default choice; empty names never produce a default.
                    var existing = recProviders.Where(o => o.FirstName == sourceAttProv.FirstName && sourceAttProv.FirstName != "" 
                    && o.LastName == sourceAttProv.LastName && sourceAttProv.LastName != "" && o.OfficeID == receivingOfficeID).FirstOrDefault();
                    String existingID = null;
                    if (existing != null) existingID = existing.ProviderID;
                    // The two column layouts differ only by the trailing DefaultNewID column,
                    // which carries the same-named provider's ID when there is one.
                    if (existingID == null || existingID == "")
                    {
                        conflict.target = new Object[] { tmpAttProv.ProviderID, tmpAttProv.FirstName, tmpAttProv.LastName, tmpAttProv.Specialty != null ? tmpAttProv.Specialty.Specialty : "", tmpAttProv.FeeSchedule != null ? tmpAttProv.FeeSchedule.FeeScheduleName : "", tmpAttProv, tmpAttProv.LastName + ", " + tmpAttProv.FirstName };
                        conflict.source = new Object[] { tmpSourAttProv.ProviderID, tmpSourAttProv.FirstName, tmpSourAttProv.LastName, tmpSourAttProv.Specialty != null ? tmpSourAttProv.Specialty.Specialty : "", tmpSourAttProv.FeeSchedule != null ? tmpSourAttProv.FeeSchedule.FeeScheduleName : "", tmpSourAttProv, tmpSourAttProv.LastName + ", " + tmpSourAttProv.FirstName };
                        conflict.columns = new String[] { "ProviderID", "FirstName", "LastName", "Specialty", "FeeSchedule", "Data", "Display" };
                    }
                    else
                    {
                        conflict.target = new Object[] { tmpAttProv.ProviderID, tmpAttProv.FirstName, tmpAttProv.LastName, tmpAttProv.Specialty != null ? tmpAttProv.Specialty.Specialty : "", tmpAttProv.FeeSchedule != null ? tmpAttProv.FeeSchedule.FeeScheduleName : "", tmpAttProv, tmpAttProv.LastName + ", " + tmpAttProv.FirstName, existingID };
                        conflict.source = new Object[] { tmpSourAttProv.ProviderID, tmpSourAttProv.FirstName, tmpSourAttProv.LastName, tmpSourAttProv.Specialty != null ? tmpSourAttProv.Specialty.Specialty : "", tmpSourAttProv.FeeSchedule != null ? tmpSourAttProv.FeeSchedule.FeeScheduleName : "", tmpSourAttProv, tmpSourAttProv.LastName + ", " + tmpSourAttProv.FirstName, existingID };
                        conflict.columns = new String[] { "ProviderID", "FirstName", "LastName", "Specialty", "FeeSchedule", "Data", "Display", "DefaultNewID" };
                    }
                    List<Tuple<String, String>> providersList = new List<Tuple<string, string>>();
                    // Each receiving-office provider becomes a (ProviderID, "Last, First") pair,
                    // for example ("P12", "Lee, Ann"), for the user to pick from.
                    var tmp = recProviders.Select(o => new { ID = o.ProviderID, Display = o.LastName + ", " + o.FirstName }).ToList();
                    providersList.AddRange(tmp.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));
                    string sendProvID = "";
                    clsAttendingProviderData tmpAttProv1 = null;
                    // The cache key is built from copies with OfficeID, Revision and RevisionDate
                    // reset, so the same source and destination pairing matches on later calls
                    // even after revisions change.
                    var tmpCleanSource = sourceAttProv.Clone();
                    tmpCleanSource.OfficeID = null;
                    tmpCleanSource.Revision = 0;
                    tmpCleanSource.RevisionDate = DateTime.MinValue;
                    var tmpCleanDest = tmpAttProv.Clone();
                    tmpCleanDest.OfficeID = null;
                    tmpCleanDest.Revision = 0;
                    tmpCleanDest.RevisionDate = DateTime.MinValue;
                    var tuple = new conflictCompareTupleAttProv(tmpCleanSource, tmpCleanDest);
                    bool sentbefore = false;
                    // Keys are compared with Equals one by one, so a matching pair reuses the
                    // stored decision, including a stored null, without asking the user again.
                    foreach (var sentcomp in SentAttProvs.Keys)
                    {
                        if (tuple.Equals(sentcomp)) 
                        {
                            tmpAttProv1 = SentAttProvs[sentcomp];
                            sentbefore = true;
                            break;
                        }
                    }
                    if(!sentbefore)
                    {
                        // GetUserDecision returns the chosen record, or null, and reports through
                        // sendProvID the ID the user picked; a cached decision leaves sendProvID
                        // as "".
                        tmpAttProv1 = (clsAttendingProviderData)GetUserDecision(providersList, conflict, out sendProvID);
                    }
                    if (tmpAttProv1 != null)
                    {
                        // When the picked ID is not the same-named provider's, the record is saved
                        // as new with revision 1 and a fresh timestamp; when it is, that
                        // provider's revision, fee schedule and specialty are carried over so the
                        // save updates it in place.
                        if (sendProvID != null && sendProvID != "")
                        {
                            tmpAttProv1.ProviderID = sendProvID;
                            if(existingID != sendProvID)
                            {
                                tmpAttProv1.Revision = 1;
                                tmpAttProv1.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else
                            {
                                tmpAttProv1.Revision = existing.Revision;
                                tmpAttProv1.FeeScheduleID = existing.FeeScheduleID;
                                tmpAttProv1.SpecialtyID = existing.SpecialtyID;
                            }
                        }
                        tmpAttProv1.OfficeID = receivingOfficeID;
                        // A save happens only when the decided record differs from the destination
                        // copy; otherwise the destination already holds the right data and only
                        // its ID is returned.
                        if (tmpAttProv1 != (OfficeServer.ProvidersAttending)tmpAttProv)
                        {
                            //Adjust foreign table values...specialtyid and feescheduleid
                            string AttFeeScheduleID = null;
                            if (tmpAttProv1.FeeScheduleID != null)
                            {
                                // A fee schedule ID that differs from the destination's is passed
                                // through HandleFeeScheduleID to get the receiving office's ID;
                                // one equal to the destination's is already valid there.
                                if (tmpAttProv1.FeeScheduleID != tmpAttProv.FeeScheduleID)
                                {
                                    AttFeeScheduleID = HandleFeeScheduleID(tmpAttProv1.FeeScheduleID, null, receivingOfficeID, sourceOfficeID);
                                }
                                else
                                {
                                    AttFeeScheduleID = tmpAttProv.FeeScheduleID;
                                }
                            }
                            string AttSpecialtyID = null;
                            if (tmpAttProv1.SpecialtyID != null)
                            {
                                // Same rule as the fee schedule: only a specialty ID that differs
                                // from the destination's is mapped through HandleSpecialtyID.
                                if (tmpAttProv1.SpecialtyID != tmpAttProv.SpecialtyID)
                                {
                                    AttSpecialtyID = HandleSpecialtyID(tmpAttProv1.SpecialtyID, receivingOfficeID, sourceOfficeID);
                                }
                                else
                                {
                                    AttSpecialtyID = tmpAttProv.SpecialtyID;
                                }
                            }
                            tmpAttProv1.SpecialtyID = AttSpecialtyID;
                            tmpAttProv1.FeeScheduleID = AttFeeScheduleID;
                            providerTable.SaveAttendingProvider(tmpAttProv1);
                        }
                    
                        retval = tmpAttProv1.ProviderID;

                    }
                    // Only a freshly asked decision is stored, so a later call with the same
                    // pairing takes the cached branch above.
                    if (!sentbefore)
                    {
                            SentAttProvs[tuple] = tmpAttProv1;
                    }
                }
                else if (useSource == true)
                {
                    //Source new or Source Revision is higher
                    string sourceFeeScheduleID = null;
                    // The source wins: its fee schedule and specialty are mapped into the
                    // receiving office, and it is saved there with the receiving OfficeID.
                    if (tmpSourAttProv.FeeScheduleID != null)
                    {
                        sourceFeeScheduleID = HandleFeeScheduleID(tmpSourAttProv.FeeScheduleID, tmpSourAttProv.FeeSchedule.FeeScheduleName, receivingOfficeID, sourceOfficeID);
                    }
                    string sourceSpecialtyID = null;
                    if (tmpSourAttProv.SpecialtyID != null)
                    {
                        sourceSpecialtyID = HandleSpecialtyID(tmpSourAttProv.SpecialtyID, receivingOfficeID, sourceOfficeID);
                    }
                    tmpSourAttProv.SpecialtyID = sourceSpecialtyID;
                    // The navigation object is cleared so only the mapped FeeScheduleID is kept on
                    // the record passed to SaveAttendingProvider.
                    tmpSourAttProv.FeeSchedule = null;
                    tmpSourAttProv.FeeScheduleID = sourceFeeScheduleID;
                    tmpSourAttProv.OfficeID = receivingOfficeID;
                    providerTable.SaveAttendingProvider(tmpSourAttProv);
                    retval = sourceAttProv.ProviderID;
                }
                else if (useSource == false)
                {
                    //Destination New or Longer revision or tie, replace source
                    retval = tmpAttProv.ProviderID;
                }
            }
            else if (sourceAttProv != null) //If destAttProv == null
            {
                string sourceFeeScheduleID = null;
                if (sourceAttProv.FeeScheduleID != null)
                {
                    sourceFeeScheduleID = HandleFeeScheduleID(sourceAttProv.FeeScheduleID, sourceAttProv.FeeSchedule.FeeScheduleName, receivingOfficeID, sourceOfficeID);
                }
                string sourceSpecialtyID = null;
                if (sourceAttProv.SpecialtyID != null)
                {
                    sourceSpecialtyID = HandleSpecialtyID(sourceAttProv.SpecialtyID, receivingOfficeID, sourceOfficeID);
                }
                sourceAttProv.SpecialtyID = sourceSpecialtyID;
                sourceAttProv.FeeSchedule = null;
                sourceAttProv.FeeScheduleID = sourceFeeScheduleID;
                sourceAttProv.OfficeID = receivingOfficeID;

                providerTable.SaveAttendingProvider(sourceAttProv);
                retval = sourceAttProv.ProviderID;
            }
            return retval;
        }

        /// <summary>
        /// Same flow as HandleAttendingProviderID for a requesting provider, with specialty as the
        /// only foreign key to map; returns the receiving office's ProviderID or "".
        /// </summary>
        string HandleRequestingProviderID(string RPID, string sourceOfficeID, string receivingOfficeID)
        {

            string retval = "";
            Mibemex.DataAccess.Office.ProvidersRequesting.ProvidersRequesting providerTable = new Mibemex.DataAccess.Office.ProvidersRequesting.ProvidersRequesting();
            var comparables = providerTable.GetComparableRequestingProviders(RPID, sourceOfficeID, receivingOfficeID);
            if (comparables == null) return "";
            var sourceReqProv = comparables.Where(p => p.OfficeID == sourceOfficeID).FirstOrDefault();
            if (sourceReqProv == null) return "";
            var destReqProv = comparables.Where(p => p.OfficeID == receivingOfficeID).FirstOrDefault();
            if (destReqProv != null)   // If they match 
            {
                //Keep version of Prov to save 
                var tmpReqProv = destReqProv.Clone();
                var tmpSourReqProv = sourceReqProv.Clone();
                // Only the specialty is cleared before comparing, since requesting providers carry
                // no fee schedule here.
                sourceReqProv.SpecialtyID = null;
                destReqProv.SpecialtyID = null;
                sourceReqProv.OfficeID = receivingOfficeID;
                bool? useSource = null;
                if (destReqProv.FirstName?.Trim() == sourceReqProv.FirstName?.Trim() && destReqProv.LastName?.Trim() == sourceReqProv.LastName?.Trim())
                {
                    //Handle cross-comparison
                    if (sourceReqProv != (OfficeServer.ProvidersRequesting)destReqProv)
                    {
                        useSource = UseSource(sourceReqProv.Revision, sourceReqProv.RevisionDate, destReqProv.Revision, destReqProv.RevisionDate);
                    }
                    else
                    {
                        useSource = false;
                    }
                }
                if (!useSource.HasValue && sourceReqProv != null)
                {//Doesnt exist in destination, can find as matching previously converted provider
                    // Name mismatch: the user is asked how this requesting provider maps into the
                    // receiving office.
                    var recProviders = providerTable.GetProvidersRequesting(receivingOfficeID);
                    sourceReqProv.Revision = tmpReqProv.Revision; //THIS SAVES IT FROM CREATING NEW REVISION TO CHANGE REVISION WITHOUT LOST
                    tmpReqProv.OfficeID = receivingOfficeID;
                    frmSyncConflictInterface.conflict conflict;
                    var existing = recProviders.Where(o => o.FirstName == sourceReqProv.FirstName && sourceReqProv.FirstName != ""
                    && o.LastName == sourceReqProv.LastName && sourceReqProv.LastName != "" && o.OfficeID == receivingOfficeID).FirstOrDefault();
                    String existingID = null;
                    if (existing != null) existingID = existing.ProviderID;
                    // Specialty names are looked up for both sides only for display in the
                    // conflict dialog; a missing or empty ID shows as "".
                    Specialties specialties = new Specialties();
                    clsSpecialtiesData destResult = null;
                    if (tmpReqProv.SpecialtyID != null && tmpReqProv.SpecialtyID != "")
                    {
                        destResult = specialties.GetSpecialty(tmpReqProv.SpecialtyID);
                    }
                    clsSpecialtiesData sourceResult = null;
                    if (tmpSourReqProv.SpecialtyID != null && tmpSourReqProv.SpecialtyID != "")
                    {
                        sourceResult = specialties.GetSpecialty(tmpSourReqProv.SpecialtyID);
                    }

                    if (existingID == null || existingID == "")
                    {
                        conflict.target = new Object[] { tmpReqProv.ProviderID, tmpReqProv.FirstName, tmpReqProv.LastName, tmpReqProv.SpecialtyID == null || tmpReqProv.SpecialtyID == "" || destResult == null ? "" : destResult.Specialty, tmpReqProv, tmpReqProv.LastName + ", " + tmpReqProv.FirstName };
                        conflict.source = new Object[] { tmpSourReqProv.ProviderID, tmpSourReqProv.FirstName, tmpSourReqProv.LastName, tmpSourReqProv.SpecialtyID == null || tmpSourReqProv.SpecialtyID == "" || sourceResult == null ? "" : sourceResult.Specialty, tmpSourReqProv, tmpSourReqProv.LastName + ", " + tmpSourReqProv.FirstName };
                        conflict.columns = new String[] { "ProviderID", "FirstName", "LastName", "Specialty", "Data", "Display" };
                    }
                    else
                    {
                        conflict.target = new Object[] { tmpReqProv.ProviderID, tmpReqProv.FirstName, tmpReqProv.LastName, tmpReqProv.SpecialtyID == null || destResult == null ? "" : destResult.Specialty, tmpReqProv, tmpReqProv.LastName + ", " + tmpReqProv.FirstName, existingID };
                        conflict.source = new Object[] { tmpSourReqProv.ProviderID, tmpSourReqProv.FirstName, tmpSourReqProv.LastName, tmpSourReqProv.SpecialtyID == null || tmpSourReqProv.SpecialtyID == "" || sourceResult == null ? "" : sourceResult.Specialty, tmpSourReqProv, tmpSourReqProv.LastName + ", " + tmpSourReqProv.FirstName, existingID };
                        conflict.columns = new String[] { "ProviderID", "FirstName", "LastName", "Specialty", "Data", "Display", "DefaultNewID" };
                    }
                    List<Tuple<String, String>> providersList = new List<Tuple<string, string>>();
                    var tmp = recProviders.Select(o => new { ID = o.ProviderID, Display = o.LastName + ", " + o.FirstName }).ToList();
                    providersList.AddRange(tmp.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));
                    string sendProvID = "";
                    clsProvidersRequestingData tmpReqProv1 = null;
                    var tmpCleanSource = sourceReqProv.Clone();
                    tmpCleanSource.OfficeID = null;
                    tmpCleanSource.Revision = 0;
                    tmpCleanSource.RevisionDate = DateTime.MinValue;
                    var tmpCleanDest = tmpReqProv.Clone();
                    tmpCleanDest.OfficeID = null;
                    tmpCleanDest.Revision = 0;
                    tmpCleanDest.RevisionDate = DateTime.MinValue;
                    var tuple = new conflictCompareTupleReqProv(tmpCleanSource, tmpCleanDest);
                    bool sentbefore = false;
                    // Unlike the attending path, a cached decision is adjusted right here:
                    // receiving OfficeID, then revision 1 with a fresh timestamp for a new ID, or
                    // the same-named provider's revision and specialty for a matching ID. A cached
                    // null ends the search with no record.
                    foreach (var sentcomp in SentReqProvs.Keys)
                    {
                        if (tuple.Equals(sentcomp))
                        {
                            tmpReqProv1 = SentReqProvs[sentcomp];
                            if (tmpReqProv1 == null) { sentbefore = true; break; }
                            tmpReqProv1.OfficeID = receivingOfficeID;
                            if (existingID != tmpReqProv1.ProviderID)
                            {
                                tmpReqProv1.Revision = 1;
                                tmpReqProv1.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else
                            {
                                tmpReqProv1.Revision = existing.Revision;
                                tmpReqProv1.SpecialtyID = existing.SpecialtyID;
                            }
                            sentbefore = true;
                            break;
                        }
                    }
                    if (!sentbefore)
                    {
                        tmpReqProv1 = (clsProvidersRequestingData)GetUserDecision(providersList, conflict, out sendProvID);
                    }
                    if (tmpReqProv1 != null)
                    {
                        // The picked ID follows the same rule as the attending path: a new ID
                        // starts at revision 1, a match with the same-named provider keeps its
                        // revision and specialty.
                        if (sendProvID != null && sendProvID != "")
                        {
                            tmpReqProv1.ProviderID = sendProvID;
                            if (existingID != sendProvID)
                            {
                                tmpReqProv1.Revision = 1;
                                tmpReqProv1.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else
                            {
                                tmpReqProv1.Revision = existing.Revision;
                                tmpReqProv1.SpecialtyID = existing.SpecialtyID;
                            }
                        }
                        tmpReqProv1.OfficeID = receivingOfficeID;
                        // Saved only when the decided record differs from the destination copy,
                        // after a differing specialty ID is mapped into the receiving office.
                        if (tmpReqProv1 != (OfficeServer.ProvidersRequesting)tmpReqProv)
                        {
                            //Adjust foreign table values...specialtyid and feescheduleid
                            string ReqSpecialtyID = null;
                            if (tmpReqProv1.SpecialtyID != null)
                            {
                                if (tmpReqProv1.SpecialtyID != tmpReqProv.SpecialtyID)
                                {
                                    ReqSpecialtyID = HandleSpecialtyID(tmpReqProv1.SpecialtyID, receivingOfficeID, sourceOfficeID);
                                }
                                else
                                {
                                    ReqSpecialtyID = tmpReqProv.SpecialtyID;
                                }
                            }

                            tmpReqProv1.SpecialtyID = ReqSpecialtyID;
                            providerTable.SaveProvider(tmpReqProv1);
                        }
                        retval = tmpReqProv1.ProviderID;

                    }
                    // Caches the fresh decision, null included, under the cleaned pairing key.
                    if (!sentbefore)
                    {
                        SentReqProvs[tuple] = tmpReqProv1;
                    }
                }
                else if (useSource == true)
                {
                    //Source new or Source Revision is higher
                    string sourceSpecialtyID = null;
                    // The source wins: its specialty is mapped, and the source copy is saved under
                    // the receiving office and its ID returned.
                    if (tmpSourReqProv.SpecialtyID != null)
                    {
                        sourceSpecialtyID = HandleSpecialtyID(tmpSourReqProv.SpecialtyID, receivingOfficeID, sourceOfficeID);
                    }
                    tmpSourReqProv.SpecialtyID = sourceSpecialtyID;
                    tmpSourReqProv.OfficeID = receivingOfficeID;
                    providerTable.SaveProvider(tmpSourReqProv);
                    retval = tmpSourReqProv.ProviderID;
                }
                else if (useSource == false)
                {
                    //Destination New or Longer revision or tie, replace source
                    retval = tmpReqProv.ProviderID;
                }
            }
            else if (sourceReqProv != null) //If destReqProv == null
            {
                string sourceSpecialtyID = null;
                if (sourceReqProv.SpecialtyID != null)
                {
                    sourceSpecialtyID = HandleSpecialtyID(sourceReqProv.SpecialtyID, receivingOfficeID, sourceOfficeID);
                }
                sourceReqProv.SpecialtyID = sourceSpecialtyID;
                sourceReqProv.OfficeID = receivingOfficeID;

                providerTable.SaveProvider(sourceReqProv);
                retval = sourceReqProv.ProviderID;
            }
            return retval;
        }
    }
}
