/*
 * Server row for a visit being prepared for audit: the patient, provider, user, payor and fee
 * schedule IDs, the visit date, a facility flag and free notes, plus AuditedDocumentID naming the
 * audited document.
 */
using System;

namespace OfficeServer
{
    public class VisitAuditPrep
    {
        public string VisitAuditPrepID { get; set; }
        public string OfficeID { get; set; }
        public string PatientID { get; set; }
        public string PatientStatus { get; set; }
        public DateTime VisitDate { get; set; }
        public string AttendingProviderID { get; set; }
        public string RequestingProviderID { get; set; }
        public string UserID { get; set; }
        public string ADUserSID { get; set; }
        public string PayorID { get; set; }
        public string FeeScheduleID { get; set; }
        public bool RVUFacility { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Procedures, diagnoses, modifiers and note macros are stored as raw bytes; this class
        /// does not read or check them.
        /// </summary>
        public byte[] Procedures { get; set; }
        public byte[] Diagnosis { get; set; }
        public byte[] Modifiers { get; set; }
        public byte[] NoteMacros { get; set; }
        public string AuditedDocumentID { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
