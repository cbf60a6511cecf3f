namespace Mibemex.DataAccess.Office.VisitDiagnosis
{
    /// <summary>One diagnosis of a visit procedure, provider or reviewer side.</summary>
    public interface iBaseVisitDiagnosis
    {
        bool Provider { get; }
        int Ordinal { get; }
        string ProcedureCode { get; }
        string DiagnosisCode { get; }
        string DiagnosisDescription { get; }
        int Version { get; }
        int DiagnosisOrdinal { get; }
    }
}
