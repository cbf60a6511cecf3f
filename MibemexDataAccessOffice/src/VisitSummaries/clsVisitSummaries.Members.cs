/*
 * Turns the offices' visits into the summary table. One EF Core query loads each visit with the
 * related entities the rows need. It narrows them either to one visit and its split-visit pair or
 * to an archive/deleted state and a date window, then orders them by VisitSecondaryID.
 * FillVisitSummariesDataTable makes the base rows, each carrying its visit entity in EntityObject.
 * The loop then reads that entity back to add the parent ID, revision, decision type and a
 * VisitSummariesObjects built from the same loaded entities.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.PointPreferences;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.VisitFinal;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Matches every ampersand in a string.
        /// </summary>
        static readonly Regex ampersReg = new Regex("&");

        /// <summary>"Last, First", or whichever part is present; "" when neither is.</summary>
        private static string GetNameText(string last, string first)
        {
            // With a blank last name the first name alone decides, so (null, null) and (" ", null)
            // both give ""; (" Smith ", " Ann ") reaches the last line and gives "Smith, Ann".
            if (string.IsNullOrWhiteSpace(last)) return (first ?? "").Trim();
            if (string.IsNullOrWhiteSpace(first)) return last.Trim();
            return last.Trim() + ", " + first.Trim();
        }

        /// <summary>The points the visit's variance is worth in its office.</summary>
        private int CalculatePoints(clsPointPreferencesData points, OfficeServer.VisitMaster visit, string variance)
        {
            // The result comes wholly from clsPointPreferencesData.PointsFor over the office's
            // preferences and the variance text.
            return clsPointPreferencesData.PointsFor(points, variance);
        }

        /// <summary>
        /// The summary table of the offices' visits (the archived ones, the deleted ones, or the others)
        /// whose audit date, or visit date with byVisitDate, falls between from and to (whole days; a null
        /// end is open), or of the one visit visitID with its split-visit pair. Besides the columns of
        /// FillVisitSummariesDataTable, each row holds ParentVisitID, its VisitSummariesObject and Revision.
        /// </summary>
        public DataTable GetVisitSummaries(IEnumerable<string> officeIDs, DateTime? from, DateTime? to, bool byVisitDate, bool archived, bool deleted, string visitID)
        {
            // Copied to a list once, so the enumerable is read a single time and EF Core can
            // translate Contains into an IN over the IDs.
            List<string> offices = officeIDs.ToList();
            // An exclusive end one day past to's date, so the whole last day counts: to = 5 March
            // 14:30 gives end = 6 March 00:00, and visits up to 23:59:59 on the 5th pass; a null
            // to leaves end null and that side open.
            DateTime? end = to?.Date.AddDays(1);
            // The includes load, together with the visits, every navigation property the row loop
            // reads, so the casts below work on loaded data.
            IQueryable<OfficeServer.VisitMaster> query = globef_Office.VisitMaster
                .Include(o => o.VisitFinal).ThenInclude(o => o.FeeSchedules)
                .Include(o => o.ChildVisit).Include(o => o.ParentVisit)
                .Include(o => o.Patients).Include(o => o.Payors).Include(o => o.Documents)
                .Include(o => o.ProvidersAttending).ThenInclude(o => o.Specialties)
                .Include(o => o.AdditionalProvider).Include(o => o.ProvidersRequesting)
                .Include(o => o.Users).Include(o => o.Residents)
                .Include(o => o.Offices).ThenInclude(o => o.PointPreferences)
                .Include(o => o.VisitProcedures).Include(o => o.VisitDiagnosis).Include(o => o.VisitNoteMacros).ThenInclude(o => o.NoteMacro)
                .Where(o => offices.Contains(o.OfficeID));
            // A given visitID overrides archived, deleted, byVisitDate and both dates.
            if (visitID != null)
            {
                // Keeps the visit itself, the visit whose ChildVisitID names it (its parent) and
                // the visit whose parent it is (its child).
                query = query.Where(o => o.VisitID == visitID || o.ChildVisitID == visitID || o.ParentVisit.VisitID == visitID);
            }
            else
            {
                // Both flags must match exactly: archived false and deleted false give only visits
                // that are neither.
                query = query.Where(o => o.Archive == archived && o.Deleted == deleted);
                // from is cut to its date and included, so from = 5 March 14:30 still keeps a
                // visit at 5 March 08:00.
                if (byVisitDate)
                    query = query.Where(o => (from == null || o.VisitDate >= from.Value.Date) && (end == null || o.VisitDate < end));
                else
                    query = query.Where(o => (from == null || o.AuditDate >= from.Value.Date) && (end == null || o.AuditDate < end));
            }
            // The secondary ID order is the row order of the returned table.
            List<OfficeServer.VisitMaster> visits = query.OrderBy(o => o.VisitSecondaryID).ToList();

            DataTable table = FillVisitSummariesDataTable(visits);
            // These columns are appended after the base ones, so every existing row starts with
            // them empty until the loop fills them.
            table.Columns.Add("ParentVisitID", typeof(string));
            table.Columns.Add("VisitSummariesObject", typeof(VisitSummariesObjects));
            table.Columns.Add("DecisionTypeID", typeof(int));
            table.Columns.Add("Risks", typeof(byte[]));
            table.Columns.Add("Revision", typeof(int));
            foreach (DataRow row in table.Rows)
            {
                // The entity FillVisitSummariesDataTable left in each row, with the includes above
                // already loaded.
                OfficeServer.VisitMaster visit = (OfficeServer.VisitMaster)row["EntityObject"];
                row["ParentVisitID"] = visit.ParentVisit?.VisitID;
                row["Revision"] = visit.Revision;
                // Built from casts on the loaded entities. VisitFinal copies only the visit ID,
                // fee schedule ID and decision type, and each procedure keeps only its modifier.
                var summary = new VisitSummariesObjects
                {
                    VisitID = visit.VisitID,
                    VisitSecondaryID = visit.VisitSecondaryID,
                    OfficeID = visit.OfficeID,
                    ParentVisitID = visit.ParentVisit?.VisitID,
                    ChildVisitID = visit.ChildVisitID,
                    FeeScheduleName = visit.VisitFinal?.FeeSchedules?.FeeScheduleName,
                    AuditedDocumentID = visit.AuditedDocumentID,
                    Patient = (clsPatientData)visit.Patients,
                    VisitFinal = visit.VisitFinal == null ? null : new clsVisitFinalData { VisitID = visit.VisitID, FeeScheduleID = visit.VisitFinal.FeeSchedules?.FeeScheduleID, DecisionTypeID = visit.VisitFinal.DecisionTypeID },
                    AttendingProvider = (clsAttendingProviderData)visit.ProvidersAttending,
                    AdditionalProvider = (clsAttendingProviderData)visit.AdditionalProvider,
                    RequestingProvider = (clsProvidersRequestingData)visit.ProvidersRequesting,
                    Resident = (clsResidentsData)visit.Residents,
                    Payor = (clsPayorsData)visit.Payors,
                    MacroList = visit.NoteMacros.Select(o => (clsNoteMacrosData)o).ToList(),
                    Procedures = visit.VisitProcedures.Select(o => new ReportProcedure { modifier = o.modifier }).ToList(),
                };
                row["VisitSummariesObject"] = summary;
                // Falls back to 1 whenever summary.VisitFinal?.DecisionTypeID is null, as for a
                // visit with no VisitFinal.
                row["DecisionTypeID"] = summary.VisitFinal?.DecisionTypeID ?? 1;
            }
            return table;
        }
    }
}
