/*
 * Holds one diagnosis of a visit. It hangs off a single procedure row through the shared VisitID,
 * Provider and Ordinal, and DiagnosisOrdinal tells it apart from the other diagnoses of that
 * procedure.
 */
using Mibemex.DataAccess.Office.VisitDiagnosis;

namespace OfficeServer
{
    public class VisitDiagnosis : iBaseVisitDiagnosis
    {
        public string VisitID { get; set; }
        public bool Provider { get; set; }
        public int Ordinal { get; set; }
        public string ProcedureCode { get; set; }
        public string DiagnosisCode { get; set; }
        public string DiagnosisDescription { get; set; }
        public int Version { get; set; }
        public int DiagnosisOrdinal { get; set; }
    }
}
