namespace Mibemex.DataAccess.Office.VisitMaster
{
    /// <summary>
    /// The Trailblazer (point-based) medical decision making of a visit: its risk table (gzipped XML).
    /// </summary>
    public class clsVisitTrailblazerDecisionData
    {
        public byte[] DecisionRisk { get; set; }
    }
}
