using System.Collections.Generic;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.VisitFinal;
using Mibemex.DataAccess.Office.VisitMaster;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    /// <summary>
    /// One visit of the Visit Summaries list with what sending it to another office needs: its IDs,
    /// linked visits, patient, providers, resident, payor, fee schedule, note macros, procedures and
    /// audited document. VisitMasterObject holds the whole visit once it has been loaded.
    /// </summary>
    public class VisitSummariesObjects
    {
        public string VisitID { get; set; }
        public int VisitSecondaryID { get; set; }
        public string OfficeID { get; set; }
        public string ParentVisitID { get; set; }
        public string ChildVisitID { get; set; }
        public clsPatientData Patient { get; set; }
        public clsVisitFinalData VisitFinal { get; set; }
        public string FeeScheduleName { get; set; }
        public clsAttendingProviderData AttendingProvider { get; set; }
        public clsAttendingProviderData AdditionalProvider { get; set; }
        public clsProvidersRequestingData RequestingProvider { get; set; }
        public clsResidentsData Resident { get; set; }
        public clsPayorsData Payor { get; set; }
        public List<clsNoteMacrosData> MacroList { get; set; } = new List<clsNoteMacrosData>();
        public IEnumerable<ReportProcedure> Procedures { get; set; } = new List<ReportProcedure>();
        public string AuditedDocumentID { get; set; }
        public clsDocumentsData AuditedDocument { get; set; }
        public clsVisitMasterData VisitMasterObject { get; set; }
    }
}
