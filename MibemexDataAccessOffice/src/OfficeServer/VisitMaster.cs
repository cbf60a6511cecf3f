/*
 * Holds the central visit record: scalar visit data plus the navigations that efOffice maps onto
 * it. These are the one-to-one outcome and decision rows, the office-scoped patient, payor,
 * provider and resident rows, a child/parent visit pairing and the per-visit detail collections.
 * The one-to-one rows and collections are linked by VisitID. Most lookups pair OfficeID with
 * another ID, so a visit can only reference records of its own office. Collections start as empty
 * sets, and NoteMacros is a computed view that the database model ignores.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OfficeServer
{
    public class VisitMaster
    {
        public string VisitID { get; set; }
        public int VisitSecondaryID { get; set; }
        public DateTime? VisitDate { get; set; }
        public DateTime? AuditDate { get; set; }
        public DateTime? RevisionDate { get; set; }
        public string Status { get; set; }
        public int? ServiceTypeID { get; set; }
        public decimal? FeeConversionFactor { get; set; }
        public string AuditedDocumentID { get; set; }
        public string ADUserSID { get; set; }
        public string ReviewerName { get; set; }
        public string TeachingCode { get; set; }
        public string SplitSharedCode { get; set; }
        public bool? MetIncidentToRequirements { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Foreign key of the one-to-one pairing between ChildVisit and ParentVisit.
        /// </summary>
        public string ChildVisitID { get; set; }
        public string RequestingProviderID { get; set; }
        /// <summary>
        /// Part of every composite foreign key to patients, payors, attending, additional and
        /// requesting providers and residents, and also the key into Offices. Changing it re-points
        /// all of those links at once.
        /// </summary>
        public string OfficeID { get; set; }
        /// <summary>Archived visits show only in Visit Summaries' archive view.</summary>
        public bool Archive { get; set; }
        /// <summary>Deleted visits show only in the Deleted Visits view until they are restored or removed.</summary>
        public bool Deleted { get; set; }
        public string PatientID { get; set; }
        public string PayorID { get; set; }
        public string AttendingProviderID { get; set; }
        /// <summary>
        /// Resolved against ProvidersAttending, like AttendingProviderID, so the additional
        /// provider must be an attending provider of the same office.
        /// </summary>
        public string AdditionalProviderID { get; set; }
        public string ResidentID { get; set; }
        /// <summary>
        /// Links to Users by UserID alone; unlike the other lookups, OfficeID is not part of this
        /// key.
        /// </summary>
        public string UserID { get; set; }
        public bool RVUFacility { get; set; }
        public bool HasPrimaryCareException { get; set; }
        public int Revision { get; set; }

        public virtual VisitFinal VisitFinal { get; set; }
        public virtual VisitCMSDecision VisitCMSDecision { get; set; }
        public virtual VisitAMADecision VisitAMADecision { get; set; }
        public virtual VisitTrailblazerDecision VisitTrailblazerDecision { get; set; }
        public virtual VisitHistoryLevels VisitHistoryLevels { get; set; }
        /// <summary>
        /// ChildVisit and ParentVisit are the two ends of one self-referencing relationship,
        /// configured in efOffice on ChildVisitID.
        /// </summary>
        public virtual VisitMaster ChildVisit { get; set; }
        public virtual VisitMaster ParentVisit { get; set; }
        public virtual Patients Patients { get; set; }
        public virtual Payors Payors { get; set; }
        public virtual Documents Documents { get; set; }
        public virtual ProvidersAttending ProvidersAttending { get; set; }
        public virtual ProvidersAttending AdditionalProvider { get; set; }
        public virtual ProvidersRequesting ProvidersRequesting { get; set; }
        public virtual Users Users { get; set; }
        public virtual Residents Residents { get; set; }
        public virtual Offices Offices { get; set; }
        /// <summary>
        /// Every collection starts as an empty HashSet, so a new visit never has a null collection.
        /// </summary>
        public virtual ICollection<VisitProcedures> VisitProcedures { get; set; } = new HashSet<VisitProcedures>();
        public virtual ICollection<VisitDiagnosis> VisitDiagnosis { get; set; } = new HashSet<VisitDiagnosis>();
        public virtual ICollection<VisitNoteMacros> VisitNoteMacros { get; set; } = new HashSet<VisitNoteMacros>();
        /// <summary>The note macros of VisitNoteMacros (loaded with their NoteMacro).</summary>
        public ICollection<NoteMacros> NoteMacros => VisitNoteMacros.Select(o => o.NoteMacro).ToList();
        public virtual ICollection<VisitMedicalNecessity> VisitMedicalNecessity { get; set; } = new HashSet<VisitMedicalNecessity>();
        public virtual ICollection<VisitOtherQuestions> VisitOtherQuestions { get; set; } = new HashSet<VisitOtherQuestions>();
        public virtual ICollection<VisitHistory> VisitHistory { get; set; } = new HashSet<VisitHistory>();
        public virtual ICollection<VisitHistoryUnobtainable> VisitHistoryUnobtainable { get; set; } = new HashSet<VisitHistoryUnobtainable>();
        public virtual ICollection<VisitExamElements> VisitExamElements { get; set; } = new HashSet<VisitExamElements>();
    }
}
