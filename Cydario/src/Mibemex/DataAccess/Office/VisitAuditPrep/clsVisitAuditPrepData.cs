/*
 * Holds one audit prep in two forms at once: the stored IDs and the loaded objects they refer to.
 * RunCleanup brings the ID fields in line with the objects, since SaveAuditPrep stores only the
 * IDs, the flags and the byte fields.
 */
using System;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.VisitAuditPrep
{
    /// <summary>
    /// An audit prep: a visit set up in advance (patient, providers, payor, fee schedule, procedures and diagnoses) for a reviewer to audit later.
    /// </summary>
    public class clsVisitAuditPrepData
    {
        public clsVisitAuditPrepData()
        {
            // Every new prep gets an ID at once; format "N" gives 32 hex digits with no hyphens.
            VisitAuditPrepID = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Chains to the parameterless constructor, so it also gets a new ID. A null office leaves
        /// OfficeID null and RVUFacility false.
        /// </summary>
        public clsVisitAuditPrepData(clsOfficesData office, iLoginUser user, DateTime visitDate) : this()
        {
            OfficeID = office?.OfficeID;
            RVUFacility = office?.RVUFacility ?? false;
            VisitDate = visitDate;
            SetUser(user);
        }

        public string VisitAuditPrepID { get; set; }
        public string OfficeID { get; set; }
        public DateTime VisitDate { get; set; }
        public string Status { get; set; }
        public bool RVUFacility { get; set; }
        public string PatientID { get; set; }
        public clsPatientData Patient { get; set; }
        public string AttendingProviderID { get; set; }
        public clsAttendingProviderData AttendingProvider { get; set; }
        public string RequestingProviderID { get; set; }
        public clsProvidersRequestingData RequestingProvider { get; set; }
        public string PayorID { get; set; }
        public clsPayorsData Payor { get; set; }
        public string FeeScheduleID { get; set; }
        public clsFeeScheduleWithoutXMLData Feeschedule { get; set; }
        public string UserID { get; set; }
        public clsLoginUserData User { get; set; }
        public string Notes { get; set; }
        public List<clsNoteMacrosData> NoteMacros { get; set; } = new List<clsNoteMacrosData>();
        public byte[] Procedures { get; set; }
        public byte[] Diagnosis { get; set; }
        public byte[] Modifiers { get; set; }
        public string AuditedDocumentID { get; set; }
        public clsDocumentsData AuditedDocument { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public void SetUser(iLoginUser user)
        {
            // Stores a new clsLoginUserData built from the user rather than the user itself. Null
            // clears both User and UserID.
            User = user == null ? null : new clsLoginUserData(user);
            UserID = user?.UserID;
        }

        /// <summary>Makes the ID fields agree with the objects set.</summary>
        public void RunCleanup()
        {
            // Patient, attending provider, fee schedule and audited document keep their current ID
            // when the object is null: PatientID "X" with no Patient stays "X".
            PatientID = Patient?.PatientID ?? PatientID;
            AttendingProviderID = AttendingProvider?.ProviderID ?? AttendingProviderID;
            // The requesting provider and payor follow the object even when it is null: PayorID
            // "P1" with Payor null becomes null.
            RequestingProviderID = RequestingProvider?.ProviderID;
            PayorID = Payor?.PayorID;
            FeeScheduleID = Feeschedule?.FeeScheduleID ?? FeeScheduleID;
            AuditedDocumentID = AuditedDocument?.DocumentID ?? AuditedDocumentID;
        }
    }
}
