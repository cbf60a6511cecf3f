/*
 * Reads and saves audit preps, keeping their note macros in the row as gzipped XML that lists
 * macro IDs. Reading turns each row into clsVisitAuditPrepData and, through ReadNoteMacros,
 * reloads the named macros from the NoteMacros table; saving serializes the current macro list the
 * other way. Procedures, Diagnosis and Modifiers pass through as stored bytes. Deleted preps are
 * found by comparing known IDs with the ones that still exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.VisitAuditPrep
{
    /// <summary>
    /// Reads and writes audit preps (visits set up in advance for review).
    /// </summary>
    public class VisitAuditPrep
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>The office's audit preps, or with revisedAfter only those revised since then.</summary>
        public IEnumerable<clsVisitAuditPrepData> GetVisitAuditPrep(string officeID, DateTime? revisedAfter = null)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                IQueryable<OfficeServer.VisitAuditPrep> rows = ef_Office.VisitAuditPrep.Where(o => o.OfficeID == officeID);
                if (revisedAfter.HasValue)
                {
                    rows = rows.Where(o => o.RevisionDate > revisedAfter.Value);
                }
                // ToList comes first because the mapping calls ReadNoteMacros, which runs its own
                // query in a new context for each row that has macros.
                return rows.ToList().Select(o => new clsVisitAuditPrepData
                {
                    VisitAuditPrepID = o.VisitAuditPrepID,
                    OfficeID = o.OfficeID,
                    PatientID = o.PatientID,
                    Status = o.PatientStatus,
                    VisitDate = o.VisitDate,
                    AttendingProviderID = o.AttendingProviderID,
                    RequestingProviderID = o.RequestingProviderID,
                    UserID = o.UserID,
                    PayorID = o.PayorID,
                    FeeScheduleID = o.FeeScheduleID,
                    RVUFacility = o.RVUFacility,
                    Notes = o.Notes,
                    Procedures = o.Procedures,
                    Diagnosis = o.Diagnosis,
                    Modifiers = o.Modifiers,
                    NoteMacros = ReadNoteMacros(o.NoteMacros),
                    AuditedDocumentID = o.AuditedDocumentID,
                    Revision = o.Revision,
                    RevisionDate = o.RevisionDate
                }).ToList();
            }
        }

        /// <summary>Adds the audit prep, or updates it when it exists already.</summary>
        public void SaveAuditPrep(clsVisitAuditPrepData auditPrep)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Matched by VisitAuditPrepID only. A new row takes the caller's ID, which the
                // data object's constructor fills with a new GUID.
                OfficeServer.VisitAuditPrep row = ef_Office.VisitAuditPrep.FirstOrDefault(o => o.VisitAuditPrepID == auditPrep.VisitAuditPrepID);
                if (row == null)
                {
                    row = new OfficeServer.VisitAuditPrep { VisitAuditPrepID = auditPrep.VisitAuditPrepID };
                    ef_Office.VisitAuditPrep.Add(row);
                }
                row.OfficeID = auditPrep.OfficeID;
                row.PatientID = auditPrep.PatientID;
                row.PatientStatus = auditPrep.Status;
                row.VisitDate = auditPrep.VisitDate;
                row.AttendingProviderID = auditPrep.AttendingProviderID;
                row.RequestingProviderID = auditPrep.RequestingProviderID;
                row.UserID = auditPrep.UserID;
                row.PayorID = auditPrep.PayorID;
                row.FeeScheduleID = auditPrep.FeeScheduleID;
                row.RVUFacility = auditPrep.RVUFacility;
                row.Notes = auditPrep.Notes;
                row.Procedures = auditPrep.Procedures;
                row.Diagnosis = auditPrep.Diagnosis;
                // A null Modifiers is stored as the gzip of an empty "<table />" rather than as
                // null.
                row.Modifiers = auditPrep.Modifiers ?? DataConversion.StringToGZip("<table />");
                // A null macro list is stored as an empty one. Only each macro's NoteMacroID is
                // read back later; the rest comes from the NoteMacros table at read time.
                row.NoteMacros = DataConversion.StringToGZip(VisitSummaries.clsVisitSummaries.makeXML(auditPrep.NoteMacros ?? new List<NoteMacros.clsNoteMacrosData>()));
                row.AuditedDocumentID = auditPrep.AuditedDocumentID;
                row.Revision = auditPrep.Revision;
                row.RevisionDate = auditPrep.RevisionDate;
                ef_Office.SaveChanges();
            }
        }

        /// <summary>The office's note macros named in the stored note-macro XML (&lt;table&gt;&lt;row&gt;&lt;NoteMacroID/&gt;...).</summary>
        private static List<NoteMacros.clsNoteMacrosData> ReadNoteMacros(byte[] noteMacros)
        {
            // No stored bytes means no macros and no query. Otherwise the bytes are unzipped to
            // XML text.
            string xml = noteMacros == null ? "" : DataConversion.GZipToString(noteMacros);
            // Each row's NoteMacroID child becomes an ID, so
            // <table><row><NoteMacroID>a</NoteMacroID></row></table> gives ["a"].
            List<string> ids = xml == "" ? new List<string>() : XDocument.Parse(xml).Root.Elements("row").Select(o => (string)o.Element("NoteMacroID")).ToList();
            // Macros deleted since the prep was saved are simply missing from the result, and an
            // empty ID list skips the query.
            return ids.Count == 0 ? new List<NoteMacros.clsNoteMacrosData>() : new NoteMacros.NoteMacros().GetNoteMacros(ids);
        }

        /// <summary>The IDs among the given ones that have no audit prep any more.</summary>
        public List<string> GetDeletedAuditPrepIDs(ICollection<string> visitAuditPrepIDs)
        {
            // The IDs are copied to a List so the database query can test membership against it.
            List<string> ids = visitAuditPrepIDs.ToList();
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                List<string> existing = ef_Office.VisitAuditPrep.Where(o => ids.Contains(o.VisitAuditPrepID)).Select(o => o.VisitAuditPrepID).ToList();
                // Except also drops duplicates: given [a, b, b, c] with only a still stored, the
                // result is [b, c].
                return ids.Except(existing).ToList();
            }
        }

        public void DeleteVisitAuditPrep(string visitAuditPrepID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitAuditPrep row = ef_Office.VisitAuditPrep.FirstOrDefault(o => o.VisitAuditPrepID == visitAuditPrepID);
                // An ID with no row is ignored, so deleting twice does nothing the second time.
                if (row != null)
                {
                    ef_Office.VisitAuditPrep.Remove(row);
                    ef_Office.SaveChanges();
                }
            }
        }
    }
}
