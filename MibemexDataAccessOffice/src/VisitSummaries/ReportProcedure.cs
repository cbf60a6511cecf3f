namespace Mibemex.DataAccess.Office.VisitSummaries
{
    /// <summary>A procedure of a listed visit; modifier holds its modifiers joined by ";".</summary>
    public class ReportProcedure
    {
        public string modifier { get; set; }
    }
}
