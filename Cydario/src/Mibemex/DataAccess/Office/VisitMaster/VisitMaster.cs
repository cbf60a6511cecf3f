/*
 * Loads a visit together with all its dependent rows and those of its paired visit, and saves a
 * visit back by rewriting its stored rows. GetVisitMaster builds its query through WithRows, which
 * eagerly loads the same related rows for the visit and for its ChildVisit. When the requested
 * visit is the child of another visit, GetVisitMaster reloads through the parent so that the pair
 * comes back together. SaveVisitMaster runs the object's own cleanup, then calls Write for the
 * child first and the parent second, so that the parent can record the child's ID. Write updates
 * the scalar and one-to-one rows in place and replaces every list row with fresh ones.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Mibemex.DataAccess.Office.Patient;
using OfficeServer;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// Reads and writes visits with everything recorded on them.
    /// </summary>
    public class VisitMaster
    {
        /// <summary>
        /// Supplies the database contexts. Each public method opens its own context through
        /// GetEntity and disposes it with a using block, so no tracked entity outlives a call.
        /// </summary>
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The visit rows with what a visit is read with (its own rows and those of its pair).</summary>
        private static IQueryable<OfficeServer.VisitMaster> WithRows(efOffice ef_Office)
        {
            // Starts from the whole table. The Include calls below filter nothing; they only add
            // the rows to load with each matched visit.
            IQueryable<OfficeServer.VisitMaster> query = ef_Office.VisitMaster;
            // The empty prefix loads the paths on the visit itself, and "ChildVisit." loads the
            // same paths one level down. For example, "VisitFinal.FeeSchedules" is also included
            // as "ChildVisit.VisitFinal.FeeSchedules", so both visits of a pair carry the same
            // data.
            foreach (string prefix in new[] { "", "ChildVisit." })
            {
                foreach (string name in new[] { "VisitFinal.FeeSchedules", "VisitCMSDecision", "VisitAMADecision", "VisitTrailblazerDecision", "Patients", "Payors", "ProvidersAttending",
                    "AdditionalProvider", "ProvidersRequesting", "Residents", "Offices", "VisitProcedures", "VisitDiagnosis", "VisitMedicalNecessity", "VisitOtherQuestions", "VisitNoteMacros.NoteMacro",
                    "VisitHistory", "VisitHistoryLevels", "VisitExamElements" })
                {
                    // String Include paths follow navigations by dotted name. A name that matches
                    // no navigation makes the query fail when it runs, so these names must match
                    // the model.
                    query = query.Include(prefix + name);
                }
            }
            // ParentVisit is loaded only one level deep, which is enough for GetVisitMaster to see
            // that a visit has a parent and to read the parent's VisitID.
            return query.Include("ParentVisit");
        }

        /// <summary>The visit of the office with that ID, with its split-visit pair.</summary>
        public clsVisitMasterData GetVisitMaster(string visitID, string officeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                // Matches on both VisitID and OfficeID, so a visit ID that belongs to another
                // office yields null rather than that office's visit.
                OfficeServer.VisitMaster visit = WithRows(ef_Office).FirstOrDefault(o => o.VisitID == visitID && o.OfficeID == officeID);
                // A null result skips this branch and is converted as it is. A visit that has no
                // parent is returned as it stands.
                if (visit?.ParentVisit != null)
                {
                    // A sick visit is read through its preventive visit, so that it keeps its pair.
                    string parentID = visit.ParentVisit.VisitID;
                    // The parent is looked up by VisitID alone, and First requires it to exist.
                    // The converted parent's ChildVisit is returned, which is the requested visit
                    // reached through its pair.
                    return ((clsVisitMasterData)WithRows(ef_Office).First(o => o.VisitID == parentID)).ChildVisit;
                }
                return (clsVisitMasterData)visit;
            }
        }

        /// <summary>Adds the visit, or replaces the stored one (with its split-visit pair).</summary>
        public void SaveVisitMaster(clsVisitMasterData visit)
        {
            // RunCleanup runs before any context is opened, so whatever it changes on the object
            // is what gets written.
            visit.RunCleanup();
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                if (visit.ChildVisit != null)
                {
                    // The child is written first, with no child of its own. Its ID is then set on
                    // the parent row, so the child row is stored before any row points at it.
                    Write(ef_Office, visit.ChildVisit, null);
                }
                // A visit without a pair passes null, which clears any ChildVisitID the stored row
                // had.
                Write(ef_Office, visit, visit.ChildVisit?.VisitID);
            }
        }

        /// <summary>Writes one visit over its stored rows (its patient too), as a new revision.</summary>
        private static void Write(efOffice ef_Office, clsVisitMasterData visit, string childVisitID)
        {
            // The patient is written in the same context, before the visit. When the returned
            // entity is not yet tracked, it is added as a new patient; otherwise its tracked
            // changes are saved along with the visit.
            if (visit.Patient != null)
            {
                Patients patient = (Patients)clsPatientData.CopyProperties(visit.Patient, null, ef_Office);
                if (ef_Office.Entry(patient).State == EntityState.Detached)
                {
                    ef_Office.Patients.Add(patient);
                }
            }

            // The one-to-one rows are loaded with the visit so that the ?? checks below update the
            // existing rows instead of creating a second row for the same VisitID.
            OfficeServer.VisitMaster row = ef_Office.VisitMaster.Include("VisitFinal").Include("VisitCMSDecision").Include("VisitAMADecision").Include("VisitTrailblazerDecision").Include("VisitHistoryLevels")
                .FirstOrDefault(o => o.VisitID == visit.VisitID);
            if (row == null)
            {
                row = new OfficeServer.VisitMaster { VisitID = visit.VisitID };
                if (visit.VisitSecondaryID == 0)
                {
                    // A new visit with no secondary ID gets one above the current highest. A
                    // stored maximum of 41 gives 42; an empty table gives null, then 0, then 1.
                    visit.VisitSecondaryID = (ef_Office.VisitMaster.Max(o => (int?)o.VisitSecondaryID) ?? 0) + 1;
                }
                ef_Office.VisitMaster.Add(row);
            }
            // The rows listed under the visit are written again in full.
            ef_Office.Set<OfficeServer.VisitProcedures>().RemoveRange(ef_Office.Set<OfficeServer.VisitProcedures>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitDiagnosis>().RemoveRange(ef_Office.Set<OfficeServer.VisitDiagnosis>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitMedicalNecessity>().RemoveRange(ef_Office.Set<OfficeServer.VisitMedicalNecessity>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitOtherQuestions>().RemoveRange(ef_Office.Set<OfficeServer.VisitOtherQuestions>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitHistory>().RemoveRange(ef_Office.Set<OfficeServer.VisitHistory>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitExamElements>().RemoveRange(ef_Office.Set<OfficeServer.VisitExamElements>().Where(o => o.VisitID == visit.VisitID));
            ef_Office.Set<OfficeServer.VisitNoteMacros>().RemoveRange(ef_Office.Set<OfficeServer.VisitNoteMacros>().Where(o => o.VisitID == visit.VisitID));
            // Saves the deletions, together with any new visit row and any new patient, before the
            // visit's values and fresh list rows are set. A new visit row is therefore first
            // stored with only its VisitID set.
            ef_Office.SaveChanges();

            // The revision is raised on the caller's object too, so after a save the object
            // matches the stored row: an object at revision 3 is stored as 4 and left at 4.
            visit.Revision++;
            row.VisitSecondaryID = visit.VisitSecondaryID;
            row.VisitDate = visit.VisitDate;
            row.AuditDate = visit.AuditDate;
            row.RevisionDate = visit.RevisionDate;
            row.Revision = visit.Revision;
            row.Status = visit.Status;
            row.ServiceTypeID = visit.ServiceTypeID;
            // The explicit cast converts the object's factor to the column's decimal type.
            row.FeeConversionFactor = (decimal)visit.FeeConversionFactor;
            row.RVUFacility = visit.RVUFacility;
            row.HasPrimaryCareException = visit.HasPrimaryCareException;
            row.AuditedDocumentID = string.IsNullOrEmpty(visit.AuditedDocumentID) ? null : visit.AuditedDocumentID;   // "" is no document
            row.ReviewerName = visit.OriginalReviewerName;
            row.TeachingCode = visit.TeachingCode;
            row.SplitSharedCode = visit.SplitSharedCode;
            row.MetIncidentToRequirements = visit.MetIncidentToRequirements;
            row.Notes = visit.Notes;
            // Null for the child itself and for an unpaired visit; only the parent's row carries
            // the pair's ID.
            row.ChildVisitID = childVisitID;
            row.OfficeID = visit.OfficeID;
            row.PatientID = visit.PatientID;
            row.PayorID = visit.PayorID;
            row.AttendingProviderID = visit.AttendingProviderID;
            row.AdditionalProviderID = visit.AdditionalProviderID;
            row.RequestingProviderID = visit.RequestingProviderID;
            row.ResidentID = visit.ResidentID;
            row.UserID = visit.GeneralUserID;

            // Creates the final row when the visit has none yet and assigns it to the navigation,
            // so it is saved together with the visit.
            OfficeServer.VisitFinal final = row.VisitFinal ?? (row.VisitFinal = new OfficeServer.VisitFinal { VisitID = visit.VisitID });
            final.FeeScheduleID = visit.Final.FeeScheduleID;
            final.DecisionTypeID = visit.Final.DecisionTypeID;
            final.HistoryTypeID = visit.Final.HistoryTypeID;
            final.HistoryLevel = visit.Final.HistoryLevel;
            final.ExamLevel = visit.Final.ExamLevel;
            final.DecisionLevel = visit.Final.DecisionLevel;
            final.ExamTypeID = visit.Final.ExamTypeID;
            final.ProviderCode = visit.Final.ProviderCode;
            final.UserCode = visit.Final.UserCode;
            final.Variance = visit.Final.Variance;
            final.PreferTime = visit.Final.PreferTime;
            final.MDMRequired = visit.Final.MDMRequired;
            final.MultipleHPI = visit.Final.MultipleHPI;
            final.DC = visit.Final.DC;
            final.TimeBased = visit.Final.TimeBased;
            final.FaceToFaceTime = visit.Final.FaceToFaceTime;
            final.PsychTime = visit.Final.PsychTime;
            final.ProlongedTime = visit.Final.ProlongedTime;
            final.CounselingTime = visit.Final.CounselingTime;
            final.ClinicalStaffTime = visit.Final.ClinicalStaffTime;
            final.ProlongedClinicalStaffTime = visit.Final.ProlongedClinicalStaffTime;
            final.ProcedureAccurate = visit.Final.ProcedureAccurate;
            final.ProcedureTotal = visit.Final.ProcedureTotal;
            final.DiagnosisAccurate = visit.Final.DiagnosisAccurate;
            final.DiagnosisTotal = visit.Final.DiagnosisTotal;
            // Final, CMSDecision and AMADecision on the object are read without null checks, so
            // each must be set before saving.
            row.VisitCMSDecision = row.VisitCMSDecision ?? new OfficeServer.VisitCMSDecision { VisitID = visit.VisitID };
            row.VisitCMSDecision.OptionLevel = visit.CMSDecision.OptionLevel;
            row.VisitCMSDecision.DataLevel = visit.CMSDecision.DataLevel;
            row.VisitCMSDecision.RiskLevel = visit.CMSDecision.RiskLevel;
            row.VisitCMSDecision.Risk = visit.CMSDecision.Risk;
            row.VisitCMSDecision.Elements = visit.CMSDecision.Elements;
            row.VisitAMADecision = row.VisitAMADecision ?? new OfficeServer.VisitAMADecision { VisitID = visit.VisitID };
            row.VisitAMADecision.ProblemLevel = visit.AMADecision.ProblemLevel;
            row.VisitAMADecision.DataLevel = visit.AMADecision.DataLevel;
            row.VisitAMADecision.RiskLevel = visit.AMADecision.RiskLevel;
            row.VisitAMADecision.Risk = visit.AMADecision.Risk;
            row.VisitAMADecision.Elements = visit.AMADecision.Elements;
            row.VisitTrailblazerDecision = row.VisitTrailblazerDecision ?? new OfficeServer.VisitTrailblazerDecision { VisitID = visit.VisitID };
            // TrailblazerDecision may be null, in which case DecisionRisk is stored as null.
            row.VisitTrailblazerDecision.DecisionRisk = visit.TrailblazerDecision?.DecisionRisk;
            row.VisitHistoryLevels = row.VisitHistoryLevels ?? new OfficeServer.VisitHistoryLevels { VisitID = visit.VisitID };
            // ChiefComplaintDocumented is the only value this method writes to the history-levels
            // row.
            row.VisitHistoryLevels.ChiefComplaintDocumented = visit.ChiefComplaintDocumented;

            // Every list is added from the object in full, because all stored rows were deleted
            // above. An empty list leaves the visit with no rows of that kind.
            foreach (var procedure in visit.Procedures)
            {
                ef_Office.Add(new OfficeServer.VisitProcedures
                {
                    VisitID = visit.VisitID, Provider = procedure.Provider, Ordinal = procedure.Ordinal, Code = procedure.Code, Description = procedure.Description,
                    modifier = procedure.modifier, fee = procedure.fee, RVU = procedure.RVU, Units = procedure.Units, SingleProcedure = procedure.SingleProcedure
                });
                // Diagnosis numbering starts at 1 and restarts for each procedure. A procedure
                // with three diagnoses stores DiagnosisOrdinal 1, 2 and 3, and the next procedure
                // starts again at 1.
                int ordinal = 0;
                foreach (var diagnosis in procedure.Diagnoses)
                {
                    // Each diagnosis row names its procedure by Provider, Ordinal and Code rather
                    // than by a generated key.
                    ef_Office.Add(new OfficeServer.VisitDiagnosis
                    {
                        VisitID = visit.VisitID, Provider = procedure.Provider, Ordinal = procedure.Ordinal, ProcedureCode = procedure.Code, DiagnosisCode = diagnosis.DiagnosisCode,
                        DiagnosisDescription = diagnosis.DiagnosisDescription, Version = diagnosis.Version, DiagnosisOrdinal = ++ordinal
                    });
                }
            }
            foreach (var answer in visit.MedicalNecessity)
            {
                ef_Office.Add(new OfficeServer.VisitMedicalNecessity { VisitID = visit.VisitID, QuestionNumber = answer.QuestionNumber, Selection = answer.Selection });
            }
            foreach (var answer in visit.OtherQuestion)
            {
                ef_Office.Add(new OfficeServer.VisitOtherQuestions { VisitID = visit.VisitID, QuestionTypeID = answer.QuestionTypeID, QuestionNumber = answer.QuestionNumber, Continue = answer.Continue });
            }
            // History items whose value is null are not stored, so an item that has been cleared
            // disappears from the stored visit.
            foreach (var history in visit.History.Where(o => o.HistoryElementValue != null))
            {
                ef_Office.Add(new OfficeServer.VisitHistory { VisitID = visit.VisitID, HistoryItemID = history.HistoryItemID, HistoryElementValue = history.HistoryElementValue });
            }
            foreach (var element in visit.ExamElements)
            {
                ef_Office.Add(new OfficeServer.VisitExamElements { VisitID = visit.VisitID, ExamElementID = element.ExamElementID, ExamTypeID = element.ExamTypeID });
            }
            // Duplicate note macro IDs collapse to one row, so a macro listed twice is stored
            // once.
            foreach (string noteMacroID in visit.NoteMacros.Select(o => o.NoteMacroID).Distinct())
            {
                ef_Office.Add(new OfficeServer.VisitNoteMacros { VisitID = visit.VisitID, NoteMacroID = noteMacroID });
            }
            // The second save writes the row's values, the one-to-one rows and all the new list
            // rows in one call.
            ef_Office.SaveChanges();
            // Set only after the final save succeeds. If either save throws, the object stays
            // marked as new.
            visit.isNewVisit = false;
        }
    }
}
