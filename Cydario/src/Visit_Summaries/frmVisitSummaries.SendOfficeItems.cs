/*
 * Maps the records a visit summary refers to (residents, payors, fee schedules, specialties and
 * note macros) from a sending office into a receiving office, and returns the ID each record has
 * there. Each handler loads the record from both offices. A record missing in the receiving office
 * is copied over. A record present in both is kept, overwritten or passed to GetUserDecision,
 * depending on names and on UseSource's revision check. Results are cached in the Sent*
 * dictionaries so that a record or conflict seen again during the same send is not copied or
 * prompted twice. HandlePayorID calls HandleFeeScheduleID, and HandleSpecialtyID calls
 * ResolveSpecialtyConflict. The cache dictionaries are dereferenced without null checks, so they
 * must exist before any handler runs.
 */
namespace Cydario.Visit_Summaries {
    using Mibemex.DataAccess.Office.Audit_Trail;
    using Mibemex.DataAccess.Office.NoteMacros;
    using Mibemex.DataAccess.Office.Payors;
    using Mibemex.DataAccess.Office.Residents;
    using Mibemex.DataAccess.Office.Specialties;
    using Mibemex.UIControls;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml.Linq;
    using Mibemex.DataAccess.Office.FeeSchedules;

    public partial class frmVisitSummaries : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable {

        /// <summary>
        /// Holds the record chosen for each resident conflict. The key is the pair of compared
        /// records with office and revision fields cleared, so a later identical conflict reuses
        /// the earlier choice instead of prompting again.
        /// </summary>
        private Dictionary<conflictCompareTupleResidents, clsResidentsData> SentResidents;
        /// <summary>
        /// Holds the payor chosen for each payor conflict, keyed the same way as SentResidents.
        /// </summary>
        private Dictionary<conflictCompareTuplePayors, clsPayorsData> SentPayors;
        /// <summary>
        /// Holds the specialty chosen for each specialty conflict, keyed by the cleared pair of
        /// compared records.
        /// </summary>
        private Dictionary<conflictCompareTupleSpecialties, clsSpecialtiesData> SentSpecialties;

        /// <summary>
        /// Maps "feeScheduleID+sendingOffice+receivingOffice" to the fee schedule ID used in the
        /// receiving office.
        /// </summary>
        private Dictionary<string, string> dictSentFeeSchedules;
        /// <summary>
        /// Maps "specialtyID+receivingOffice" to the resolved receiving specialty ID. An empty
        /// value records that the comparison had no entry for that specialty.
        /// </summary>
        private Dictionary<string, string> dictSentSpecialties;
        /// <summary>
        /// Maps "sourceNoteMacroID+sourceOffice+receivingOffice" to the note macro ID used in the
        /// receiving office.
        /// </summary>
        private Dictionary<string, string> dictSentNoteMacros;

        //General
        private Dictionary<string, string> dictCompareOfficeSpecialties;
        /// <summary>
        /// Holds the "sendingOffice+receivingOffice" pair that dictCompareOfficeSpecialties was
        /// last loaded for, so the comparison is reloaded only when the office pair changes.
        /// </summary>
        private string ComparedOfficeSpecialties;

        //General
        private string HandleResidentID(string ResidentID, string sourceOfficeID, string receivingOfficeID) {
            // Returns the resident ID to use in the receiving office. It returns an empty string
            // when no source record exists or when the user's decision yields no record.
            string ret = "";

            Residents residents = new Residents();
            // The returned records are told apart only by OfficeID. The first match for each
            // office is used.
            var comparableResidents = residents.GetComparableResidents(ResidentID, sourceOfficeID, receivingOfficeID);

            // A null result means there is nothing to map, so the caller gets an empty ID.
            if (comparableResidents == null) {
                return "";
            }

            // The match for ResidentID in the source office.
            var sourceRes = comparableResidents.Where(r => r.OfficeID == sourceOfficeID).FirstOrDefault();

            if (sourceRes == null) {
                return "";
            }

            // The match for ResidentID in the target office.
            var res = comparableResidents.Where(r => r.OfficeID == receivingOfficeID).FirstOrDefault();

            // The resident exists in both offices, so the code must choose between keeping the
            // receiving record, overwriting it with the source record, or asking the user.
            if (res != null) {

                bool? useSourceRules = null;

                // Set the proper Office id
                sourceRes.OfficeID = receivingOfficeID;

                // We auto resolve if they have the same first and last names, provided that the source one is newer.
                if (res.FirstName?.Trim() == sourceRes.FirstName?.Trim() && res.LastName?.Trim() == sourceRes.LastName?.Trim()) {
                    // When the two records differ, UseSource picks one from their revision numbers
                    // and dates. When they are equal, the receiving record is kept. A null outcome
                    // falls through to the prompt below.
                    if (sourceRes != res) {
                        useSourceRules = UseSource(sourceRes.Revision, sourceRes.RevisionDate, res.Revision, res.RevisionDate);
                    }
                    else {
                        useSourceRules = false;
                    }
                }
                else {
                    // Differing names are never auto-resolved; they always go to the user.
                    useSourceRules = null;
                }

                if ((useSourceRules == null) && sourceRes != null) // We need to prompt the user.
                {
                    // The receiving office's residents serve two purposes: the name match for a
                    // suggested ID, and the list of existing IDs the user can pick from.
                    var resd = residents.GetResidents(receivingOfficeID);

                    // The source copy takes the receiving revision, so a source record the user
                    // chooses is saved over the receiving one under its current revision.
                    sourceRes.Revision = res.Revision;

#pragma warning disable format // Disable auto formatting

                    res.OfficeID = receivingOfficeID;
                    sourceRes.OfficeID = receivingOfficeID;

                    Mibemex.Business.frmSyncConflictInterface.conflict con;
                    // Matches on exact, untrimmed first and last names, and only when both source
                    // names are non-empty. A match's ID is offered through the extra DefaultNewID
                    // column.
                    var receivingMatch = resd.Where(o => o.FirstName == sourceRes.FirstName && sourceRes.FirstName != "" && o.LastName == sourceRes.LastName && sourceRes.LastName != "").FirstOrDefault();

                    string aReceivingMatchID = null;
                    if (receivingMatch != null)
                        aReceivingMatchID = receivingMatch.ResidentID;

                    // The columns array lines up with the target and source arrays by position.
                    // "Data" carries the record object that can come back as the result; "Display"
                    // is the "Last, First" text.
                    if (aReceivingMatchID == null || aReceivingMatchID == "") {
                        con.target = new object[] { res.ResidentID, res.FirstName, res.LastName, res, res.LastName + ", " + res.FirstName };
                        con.source = new object[] { sourceRes.ResidentID, sourceRes.FirstName, sourceRes.LastName, sourceRes, sourceRes.LastName + ", " + sourceRes.FirstName };
                        con.columns = new string[] { "ResidentID", "FirstName", "LastName", "Data", "Display" };
                    }
                    else {
                        con.target = new object[] { res.ResidentID, res.FirstName, res.LastName, res, res.LastName + ", " + res.FirstName, aReceivingMatchID };
                        con.source = new object[] { sourceRes.ResidentID, sourceRes.FirstName, sourceRes.LastName, sourceRes, sourceRes.LastName + ", " + sourceRes.FirstName, aReceivingMatchID };
                        con.columns = new string[] { "ResidentID", "FirstName", "LastName", "Data", "Display", "DefaultNewID" };
                    }
                    // Lists every resident of the receiving office as an (ID, "Last, First") pair
                    // for the user to choose from.
                    List<Tuple<string, string>> destexisting = new List<Tuple<string, string>>();
                    var resdisplays = resd.Select(o => new { ID = o.ResidentID, Display = o.LastName + ", " + o.FirstName }).ToList();
                    destexisting.AddRange(resdisplays.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

#pragma warning restore format // Disable auto formatting

                    string NewInsertID = "";
                    clsResidentsData result = null;

                    // Check if the tuple class already exists

                    var firstTuple = sourceRes.Clone();
                    // Clones with office and revision fields cleared serve as the cache key, so
                    // two conflicts that differ only in those fields produce keys with equal
                    // contents.
                    firstTuple.OfficeID = null;
                    firstTuple.Revision = 0;
                    firstTuple.RevisionDate = DateTime.MinValue;

                    var secTuple = res.Clone();
                    secTuple.OfficeID = null;
                    secTuple.Revision = 0;
                    secTuple.RevisionDate = DateTime.MinValue;

                    var cTuple = new conflictCompareTupleResidents(firstTuple, secTuple);

                    bool alreadyExists = false;

                    // Keys are compared one by one with Equals. The first equal key supplies the
                    // earlier result, which is then moved to the receiving office.
                    foreach (conflictCompareTupleResidents aTuple in SentResidents.Keys) {
                        if (cTuple.Equals(aTuple)) {
                            result = SentResidents[aTuple];
                            result.OfficeID = receivingOfficeID;

                            // A reused record whose ID is not the name-matched receiving resident
                            // is treated as new and gets revision 1 with a fresh timestamp.
                            // Otherwise it takes the matched resident's revision.
                            if (aReceivingMatchID != result.ResidentID) {
                                result.Revision = 1; result.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else {
                                result.Revision = receivingMatch.Revision;
                            }

                            alreadyExists = true;
                            break;
                        }
                    }

                    // Only if conflict has not been prompted for
                    if (!alreadyExists) {
                        // Prompts only for a conflict not seen before. The returned object is cast
                        // to the resident type, and NewInsertID comes back through the out
                        // parameter.
                        result = (clsResidentsData)GetUserDecision(destexisting, con, out NewInsertID);
                    }

                    if (result != null) {
                        // A non-empty NewInsertID renames the chosen record. The same rule then
                        // applies: revision 1 for a new ID, or the name-matched resident's
                        // revision when the IDs agree.
                        if ((NewInsertID != null && NewInsertID != "")) {
                            result.ResidentID = NewInsertID;
                            if (aReceivingMatchID != NewInsertID) {
                                result.Revision = 1; result.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else {
                                result.Revision = receivingMatch.Revision;
                            }
                        }

                        // Nothing is saved when the chosen record is the receiving record itself.
                        if (result != res) {
                            residents.SaveResident(result);
                        }
                        ret = result.ResidentID;
                    }

                    // Only decisions made in this call are cached. A reused entry already sits
                    // under an equal key.
                    if (!alreadyExists && result != null) {
                        SentResidents[cTuple] = result;
                    }
                }
                else if (useSourceRules == true) // Use the values of the resident in the source office.
                {
                    // The source record wins, so it is saved into the receiving office under its
                    // own ID.
                    sourceRes.OfficeID = receivingOfficeID;
                    residents.SaveResident(sourceRes);

                    ret = sourceRes.ResidentID;
                }
                else // Use values in the receiving office.
                {
                    // The receiving record is kept unchanged, and its ID is returned.
                    ret = res.ResidentID;
                }
            }
            else {
                // No receiving record exists, so the source resident is copied into the receiving
                // office under the same ID.
                sourceRes.OfficeID = receivingOfficeID;
                residents.SaveResident(sourceRes);

                ret = sourceRes.ResidentID;
            }

            return ret;
        }

        //General
        private string HandlePayorID(string PayorID, string sourceOfficeID, string receivingOfficeID) {
            // Follows the same resolution as HandleResidentID, keyed on payor name. It also maps
            // each payor's default fee schedule into the receiving office before saving. It
            // returns an empty string when no source payor is found.
            string ret = "";

            Payors payors = new Payors();
            var comparablePayors = payors.GetComparablePayors(PayorID, sourceOfficeID, receivingOfficeID);

            if (comparablePayors == null) {
                return "";
            }

            // The match for PayorID in the source office.
            var sourcePayor = comparablePayors.Where(p => p.OfficeID == sourceOfficeID).FirstOrDefault();

            if (sourcePayor == null) {
                return "";
            }

            // The match for PayorID in the target office.
            var payor = comparablePayors.Where(p => p.OfficeID == receivingOfficeID).FirstOrDefault();

            if (payor != null) {

                // These clones keep the fee schedule fields that are cleared on the working copies
                // just below. The prompt display and the save paths read the original schedules
                // from them.
                clsPayorsData originalPayor = payor.Clone();
                clsPayorsData originalSourcePayor = sourcePayor.Clone();

                // Doing this, because we cannot have conflicting payors against each other.
                sourcePayor.DefaultFeeSchedule = null;
                // Clearing the fee schedule on both working copies keeps schedule differences out
                // of the name and revision decision.
                sourcePayor.DefaultFeeScheduleID = null;

                sourcePayor.OfficeID = receivingOfficeID;

                payor.DefaultFeeSchedule = null;
                payor.DefaultFeeScheduleID = null;

                bool? useSourceRules = null;

                // We auto resolve if they have the same name.
                if (payor.PayorName?.Trim() == sourcePayor.PayorName?.Trim()) {
                    //If the source one is newer, then use the source values
                    if (sourcePayor != payor) {
                        // UseSource picks between differing payors by revision number and date. A
                        // null outcome leads to the prompt.
                        useSourceRules = UseSource(sourcePayor.Revision, sourcePayor.RevisionDate, payor.Revision, payor.RevisionDate);
                    }
                    else {
                        // Use the values in the receiving office.
                        useSourceRules = false;
                    }
                }
                else {
                    useSourceRules = null;
                }

                if (useSourceRules == null && sourcePayor != null) // We need to prompt the user.
                {
                    var payr = payors.GetPayors(receivingOfficeID);
                    // The working source copy takes the receiving revision before it becomes part
                    // of the conflict key.
                    sourcePayor.Revision = originalPayor.Revision;

                    originalPayor.OfficeID = receivingOfficeID;

#pragma warning disable format // Disable auto formatting

                    Mibemex.Business.frmSyncConflictInterface.conflict con;

                    // Matches on exact payor name within the receiving office, and only when the
                    // source name is non-empty. The match's ID is offered as DefaultNewID.
                    var receivingMatch = payr.Where(o => o.PayorName == sourcePayor.PayorName && sourcePayor.PayorName != "" && o.OfficeID == receivingOfficeID ).FirstOrDefault();

                    string aReceivingMatchID = null;
                    if (receivingMatch != null) aReceivingMatchID = receivingMatch.PayorID;

                    FeeSchedules fs = new FeeSchedules();
                    // Fee schedule names are looked up from the unmodified clones for the
                    // DefaultFeeSchedule column. When a lookup returns null, the column shows an
                    // empty string.
                    var sourceFs = fs.GetFeeScheduleWithoutXML(originalSourcePayor.DefaultFeeScheduleID);
                    var destFs = fs.GetFeeScheduleWithoutXML(originalPayor.DefaultFeeScheduleID);
                    if (aReceivingMatchID == null || aReceivingMatchID == "") {
                        con.target = new object[] { originalPayor.PayorID, originalPayor.PayorName, destFs != null ? destFs.FeeScheduleName : "", originalPayor, originalPayor.PayorName };
                        con.source = new object[] { originalSourcePayor.PayorID, originalSourcePayor.PayorName, sourceFs != null ? sourceFs.FeeScheduleName : "", originalSourcePayor, originalSourcePayor.PayorName };
                        con.columns = new string[] { "PayorID", "PayorName", "DefaultFeeSchedule", "Data", "Display" };
                    }
                    else {
                        con.target = new object[] { originalPayor.PayorID, originalPayor.PayorName, destFs != null ? destFs.FeeScheduleName : "", originalPayor, originalPayor.PayorName, aReceivingMatchID };
                        con.source = new object[] { originalSourcePayor.PayorID, originalSourcePayor.PayorName, sourceFs != null ? sourceFs.FeeScheduleName : "", originalSourcePayor, originalSourcePayor.PayorName, aReceivingMatchID };
                        con.columns = new string[] { "PayorID", "PayorName", "DefaultFeeSchedule", "Data", "Display", "DefaultNewID" };
                    }

                    // Lists every receiving payor as an (ID, name) pair for the user to choose
                    // from.
                    List<Tuple<string, string>> destexisting = new List<Tuple<string, string>>();
                    var payordisplays = payr.Select(o => new { ID = o.PayorID, Display = o.PayorName }).ToList();
                    destexisting.AddRange(payordisplays.AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

#pragma warning restore format // Disable auto formatting

                    string NewInsertID = "";
                    clsPayorsData result = null;

                    // Check if the tuple class already exists

                    var firstTuple = sourcePayor.Clone();
                    // As with residents, the cache key uses clones with office and revision
                    // cleared. The source side comes from the working copy, whose fee schedule is
                    // already null.
                    firstTuple.OfficeID = null;
                    firstTuple.Revision = 0;
                    firstTuple.RevisionDate = DateTime.MinValue;

                    var secTuple = originalPayor.Clone();
                    secTuple.OfficeID = null;
                    secTuple.Revision = 0;
                    secTuple.RevisionDate = DateTime.MinValue;

                    var cTuple = new conflictCompareTuplePayors(firstTuple, secTuple);

                    bool alreadyExists = false;

                    foreach (conflictCompareTuplePayors aTuple in SentPayors.Keys) {
                        if (cTuple.Equals(aTuple)) {
                            result = SentPayors[aTuple];
                            result.OfficeID = receivingOfficeID;

                            // A reused payor that is not the name match is treated as new.
                            // Otherwise it takes the match's revision and its default fee
                            // schedule.
                            if (aReceivingMatchID != result.PayorID) {
                                result.Revision = 1; result.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else {
                                result.Revision = receivingMatch.Revision;
                                result.DefaultFeeScheduleID = receivingMatch.DefaultFeeScheduleID;
                            }

                            alreadyExists = true;
                            break;
                        }
                    }

                    // Only if conflict has not been prompted for
                    if (!alreadyExists) {
                        // Prompts only when this conflict has no cached decision.
                        result = (clsPayorsData)GetUserDecision(destexisting, con, out NewInsertID);
                    }

                    if (result != null) {
                        // A non-empty NewInsertID renames the payor. Revision and fee schedule
                        // then follow the same rule as the cached path above.
                        if ((NewInsertID != null && NewInsertID != "")) {
                            result.PayorID = NewInsertID;

                            if (aReceivingMatchID != NewInsertID) {
                                result.Revision = 1; result.RevisionDate = AuditTrail.GetTimeStamp(false);
                            }
                            else {
                                result.Revision = receivingMatch.Revision;
                                result.DefaultFeeScheduleID = receivingMatch.DefaultFeeScheduleID;
                            }
                        }

                        result.OfficeID = receivingOfficeID;
                        // Reassigning sourcePayor makes the return value below the chosen payor's
                        // ID. When result is null, the working source copy's ID is returned
                        // instead.
                        sourcePayor = result;

                        // The fee schedule is resolved only when the chosen payor is not the
                        // receiving record. A schedule that differs from the receiving payor's is
                        // copied or matched by HandleFeeScheduleID, with the source office as
                        // sender. The same schedule is kept, and a null stays null.
                        if (result != originalPayor) {
                            string newFeeScheduleID = null;
                            if (result.DefaultFeeScheduleID != null) {
                                if (result.DefaultFeeScheduleID != originalPayor.DefaultFeeScheduleID) {
                                    newFeeScheduleID = HandleFeeScheduleID(result.DefaultFeeScheduleID, null, receivingOfficeID, sourceOfficeID);
                                }
                                else {
                                    newFeeScheduleID = originalPayor.DefaultFeeScheduleID;
                                }
                            }

                            result.DefaultFeeScheduleID = newFeeScheduleID;

                            payors.SavePayor(result);
                        }
                    }

                    // Only decisions made in this call are added to the cache.
                    if (!alreadyExists && result != null) {
                        SentPayors[cTuple] = result;
                    }

                    ret = sourcePayor.PayorID;
                }
                else if (useSourceRules == true) // Use the values of the Payor in the source office.
                {
                    // The source payor wins. Its original fee schedule is mapped into the
                    // receiving office before the payor is saved there under its own ID.
                    string newFeeScheduleID = null;
                    if (originalSourcePayor.DefaultFeeScheduleID != null) {
                        newFeeScheduleID = HandleFeeScheduleID(originalSourcePayor.DefaultFeeScheduleID, null, receivingOfficeID, sourceOfficeID);
                    }

                    originalSourcePayor.DefaultFeeScheduleID = newFeeScheduleID;
                    originalSourcePayor.OfficeID = receivingOfficeID;
                    payors.SavePayor(originalSourcePayor);

                    ret = originalSourcePayor.PayorID;
                }
                else // Use values in the receiving office.
                {
                    // The receiving payor is kept as is.
                    ret = payor.PayorID;
                }
            }
            else {
                // No receiving payor exists. The source payor's fee schedule is mapped first, then
                // the payor is saved in the receiving office with the schedule object cleared.
                string newFeeScheduleID = null;
                if (sourcePayor.DefaultFeeScheduleID != null) {
                    newFeeScheduleID = HandleFeeScheduleID(sourcePayor.DefaultFeeScheduleID, null, receivingOfficeID, sourceOfficeID);
                }

                sourcePayor.DefaultFeeSchedule = null;
                sourcePayor.DefaultFeeScheduleID = newFeeScheduleID;
                sourcePayor.OfficeID = receivingOfficeID;
                payors.SavePayor(sourcePayor);

                ret = sourcePayor.PayorID;
            }

            return ret;
        }

        //General
        private string HandleFeeScheduleID(string FSID, string FSName, string receivingOfficeID, string sendingOfficeID) {
            // A null or empty ID has no schedule to map, so the method returns null rather than an
            // empty string.
            if (string.IsNullOrEmpty(FSID)) {
                return null;
            }

            string ret;
            // The key covers the schedule and both offices. For example, ID "f1" from office "A"
            // to office "B" gives "f1+A+B".
            var sentKey = FSID + "+" + sendingOfficeID + "+" + receivingOfficeID;

            if (!dictSentFeeSchedules.ContainsKey(sentKey)) {
                FeeSchedules fs = new FeeSchedules();

                // When no name is supplied, it is read from the sending schedule. Every caller in
                // this file passes null.
                if (FSName == null) {
                    FSName = fs.GetFeeScheduleWithoutXML(FSID).FeeScheduleName;
                }

                // Check if the fee schedule name already exists

                var sameName = fs.GetFeeScheduleID(receivingOfficeID, FSName);

                // A receiving schedule with the same name is reused and cached, and no copy is
                // made.
                if (!string.IsNullOrEmpty(sameName)) {
                    dictSentFeeSchedules[sentKey] = sameName;
                    return sameName;
                }

                // "N" formatting yields 32 hex digits with no hyphens.
                var newFSID = Guid.NewGuid().ToString("N");

                // Copies schedule FSID from the sending office into the receiving office under the
                // new ID.
                fs.CopyFeeSchedule(sendingOfficeID, receivingOfficeID, newFSID, FSID);

                dictSentFeeSchedules[sentKey] = newFSID;

                ret = newFSID;
            }
            else {
                // A schedule already handled for this office pair returns its cached receiving ID
                // without touching the database.
                ret = dictSentFeeSchedules[sentKey];
            }

            return ret;
        }

        //General
        private string HandleSpecialtyID(string specialtyID, string receivingOfficeID, string sendingOfficeID) {
            // Returns the receiving office's ID for a specialty, or an empty string when the
            // office comparison has no entry for it. The cache key holds only the specialty and
            // the receiving office, not the sender.
            if (!dictSentSpecialties.ContainsKey(specialtyID + "+" + receivingOfficeID)) {
                Specialties sp = new Specialties();

                string officesID = sendingOfficeID + "+" + receivingOfficeID;

                // The office comparison is loaded once per sending and receiving pair and reused
                // across calls.
                if (ComparedOfficeSpecialties != officesID) {
                    dictCompareOfficeSpecialties = sp.CompareOfficeSpecialties(sendingOfficeID, receivingOfficeID);
                    ComparedOfficeSpecialties = officesID;
                }

                if (dictCompareOfficeSpecialties != null && dictCompareOfficeSpecialties.ContainsKey(specialtyID)) {
                    // Each comparison value is "receivingID+code". For example, "s9+1" splits into
                    // ["s9", "1"]: code "1" returns "s9" unchanged, while an empty ID or code "3"
                    // adds or fetches the specialty through AddGetSpecialty.
                    string[] resultHolder = dictCompareOfficeSpecialties[specialtyID].Split('+');

                    string retID = "";

                    //Sources office does not have a specialty match
                    if (string.IsNullOrEmpty(resultHolder[0]) || resultHolder[1] == "3") {
                        retID = sp.AddGetSpecialty(receivingOfficeID, specialtyID);
                    }

                    //Specialties are the same
                    else if (resultHolder[1] == "1") {
                        retID = resultHolder[0];
                    }

                    //Specialties have the same ID, but have different info
                    else {
                        // Any other code goes to ResolveSpecialtyConflict, which may prompt the
                        // user.
                        retID = ResolveSpecialtyConflict(sp, specialtyID, resultHolder[0]);
                    }

                    // Caches the resolved ID, including an empty one, so later calls for this
                    // specialty return it directly.
                    dictSentSpecialties[specialtyID + "+" + receivingOfficeID] = retID;

                    return retID;
                }

                // Caching the empty result also stops later calls from repeating the lookup.
                dictSentSpecialties[specialtyID + "+" + receivingOfficeID] = "";
                return "";
            }

            return dictSentSpecialties[specialtyID + "+" + receivingOfficeID];
        }

        //General
        private string ResolveSpecialtyConflict(Specialties sp, string sourceSpecialtyID, string receivingOfficeSpecialtyID) {
            // Returns the receiving specialty ID chosen for a source and receiving specialty pair.
            // It returns an empty string when either record is missing or no result is chosen.
            var comparableSpecialties = sp.GetComparableSpecialties(sourceSpecialtyID, receivingOfficeSpecialtyID);

            if (comparableSpecialties == null) {
                return "";
            }

            // The match for SpecialtieID in the source office.
            var sourceSpecialty = comparableSpecialties.Where(s => s.SpecialtyID == sourceSpecialtyID).FirstOrDefault();

            if (sourceSpecialty == null) {
                return "";
            }

            // The match for SpecialtieID in the target office.
            var specialty = comparableSpecialties.Where(s => s.SpecialtyID == receivingOfficeSpecialtyID).FirstOrDefault();

            if (specialty != null) {
                string retID = "";
                string NewInsertID = "";

                // Check if the tuple class already exists

                var firstTuple = sourceSpecialty.Clone();
                var secTuple = specialty.Clone();

                // Office and revision fields are cleared on both clones, so the cache key compares
                // content only.
                firstTuple.OfficeID = null;
                firstTuple.Revision = 0;
                firstTuple.RevisionDate = DateTime.MinValue;

                secTuple.OfficeID = null;
                secTuple.Revision = 0;
                secTuple.RevisionDate = DateTime.MinValue;

                var cTuple = new conflictCompareTupleSpecialties(firstTuple, secTuple);

                clsSpecialtiesData result = null;
                bool alreadyExists = false;

                // Compares keys one by one with Equals. The first equal key supplies the earlier
                // chosen specialty.
                foreach (conflictCompareTupleSpecialties aTuple in SentSpecialties.Keys) {
                    if (cTuple.Equals(aTuple)) {
                        result = SentSpecialties[aTuple];

                        alreadyExists = true;
                        break;
                    }
                }

                // Prompts only when no cached decision matched.
                if (!alreadyExists) {

#pragma warning disable format // Disable auto formatting

                    Mibemex.Business.frmSyncConflictInterface.conflict con;
                    con.target = new object[] { specialty.SpecialtyNumber, specialty.Specialty, specialty, specialty.Specialty };
                    con.source = new object[] { sourceSpecialty.SpecialtyNumber, sourceSpecialty.Specialty, sourceSpecialty, sourceSpecialty.Specialty };
                    con.columns = new string[] { "Specialty Number", "Specialty", "Data", "Display" };

                    List<Tuple<string, string>> destexisting = new List<Tuple<string, string>>();
                    // Offers the receiving office's specialties as (number, name) pairs. The
                    // number, not the ID, serves as the selectable key.
                    var specialtydisplays = sp.GetSpecialties(specialty.OfficeID).Select(o => new { Num = o.SpecialtyNumber, Name = o.Specialty });
                    destexisting.AddRange(specialtydisplays.Select(o => Tuple.Create(o.Num.ToString(), o.Name)));

#pragma warning restore format // Disable auto formatting

                    result = (clsSpecialtiesData)GetUserDecision(destexisting, con, out NewInsertID);
                }

                if (result != null) {
                    // The chosen record takes the receiving specialty's office, revision and date,
                    // so a saved overwrite keeps the receiving revision.
                    result.OfficeID = specialty.OfficeID;
                    result.RevisionDate = specialty.RevisionDate;
                    result.Revision = specialty.Revision;

                    // A new number from the user creates a separate specialty with a fresh ID,
                    // revision 1 and a new timestamp.
                    if (!string.IsNullOrEmpty(NewInsertID)) {
                        result.SpecialtyID = Guid.NewGuid().ToString("N");
                        result.SpecialtyNumber = NewInsertID;
                        result.Revision = 1;
                        result.RevisionDate = AuditTrail.GetTimeStamp(false);

                        sp.SaveSpecialty(result);
                    }
                    else if (!ReferenceEquals(result, specialty)) {
                        // A chosen record other than the receiving object itself is saved over it.
                        sp.SaveSpecialty(result);
                    }

                    retID = result.SpecialtyID;
                }

                // Stays empty when no record was chosen.
                return retID;
            }

            return "";
        }

        //General
        private void HandleNoteMacroXML(XDocument noteMacros, string sourceOfficeID, string receivingOfficeID, string sourceVisitID, DataTable dtVisitNoteMacros) {
            // Reads each row of the XML's "table" element (NoteMacroID and macroName) and maps
            // each macro to the receiving office. For every mapped macro it adds a row linking the
            // visit, the source macro ID and the target macro ID to dtVisitNoteMacros. Rows with a
            // repeated NoteMacroID collapse to the last name read.
            NoteMacros noteMacro = new NoteMacros();

            Dictionary<string, string> noteMacroX = new Dictionary<string, string>();

            foreach (XElement row in noteMacros.Element("table").Elements()) {
                noteMacroX[row.Element("NoteMacroID").Value] = row.Element("macroName").Value;
            }

            foreach (string sourceNoteMacroID in noteMacroX.Keys) {
                string result = null;

                // Results are cached per source macro and office pair, so later visits that use
                // the same macro skip the lookup. Each visit still gets its own row below.
                string sentKey = sourceNoteMacroID + "+" + sourceOfficeID + "+" + receivingOfficeID;

                if (dictSentNoteMacros.ContainsKey(sentKey)) {
                    result = dictSentNoteMacros[sentKey];
                }
                else {
                    // Comparable macros are found by name, not by the source ID.
                    var comparableNoteMacros = noteMacro.GetComparableNoteMacros(noteMacroX[sourceNoteMacroID], sourceOfficeID, receivingOfficeID);
                    if (comparableNoteMacros == null) {
                        // A macro with no comparison result or no source record is skipped, and no
                        // row is added for it.
                        continue;
                    }
                    var sourceNoteMacro = comparableNoteMacros.Where(n => n.OfficeID == sourceOfficeID).FirstOrDefault();
                    if (sourceNoteMacro == null) {
                        continue;
                    }
                    var targetNoteMacro = comparableNoteMacros.Where(n => n.OfficeID == receivingOfficeID).FirstOrDefault();
                    // Note macros are never prompted. An undecided UseSource result keeps the
                    // receiving macro.
                    if (targetNoteMacro != null) {
                        sourceNoteMacro.OfficeID = receivingOfficeID;

                        bool? useSourceRules = null;

                        if (sourceNoteMacro != targetNoteMacro) {
                            useSourceRules = UseSource(sourceNoteMacro.Revision, sourceNoteMacro.RevisionDate, targetNoteMacro.Revision, targetNoteMacro.RevisionDate);
                        };

                        if (useSourceRules == null) {
                            useSourceRules = false;
                        }

                        // A newer source macro overwrites the receiving one and keeps the
                        // receiving ID.
                        if (useSourceRules == true) {
                            sourceNoteMacro.NoteMacroID = targetNoteMacro.NoteMacroID;
                            noteMacro.UpdateNoteMacro(sourceNoteMacro);
                        }

                        result = targetNoteMacro.NoteMacroID;
                    }
                    else {
                        // A macro missing from the receiving office is added there under a fresh
                        // 32-digit hex ID.
                        sourceNoteMacro.NoteMacroID = Guid.NewGuid().ToString("N");
                        sourceNoteMacro.OfficeID = receivingOfficeID;
                        noteMacro.AddNoteMacro(sourceNoteMacro);

                        result = sourceNoteMacro.NoteMacroID;
                    }
                }

                // Results are cached and recorded only when a target ID was found.
                if (result != null) {
                    dictSentNoteMacros[sentKey] = result;

                    DataRow newrow = dtVisitNoteMacros.NewRow();
                    newrow["sourceVisitID"] = sourceVisitID;
                    newrow["sourceNoteMacroID"] = sourceNoteMacroID;
                    newrow["targetNoteMacroID"] = result;
                    dtVisitNoteMacros.Rows.Add(newrow);
                }
            }
        }
    }
}
