/*
 * Holds one visit's TrailblazerDecision row, keyed by VisitID and holding the DecisionRisk bytes.
 */
namespace OfficeServer
{
    public class VisitTrailblazerDecision
    {
        public string VisitID { get; set; }
        public byte[] DecisionRisk { get; set; }
    }
}
