namespace Mibemex.DataAccess.Office.VisitProcedures
{
    /// <summary>One procedure line of a visit, provider or reviewer side.</summary>
    public interface iBaseVisitProcedure
    {
        bool Provider { get; }
        int Ordinal { get; }
        string Code { get; }
        string Description { get; }
        string modifier { get; }
        decimal fee { get; }
        decimal RVU { get; }
        int Units { get; }
        bool SingleProcedure { get; }
    }
}
