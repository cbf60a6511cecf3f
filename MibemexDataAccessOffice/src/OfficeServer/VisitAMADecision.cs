/*
 * Server row of a visit's problem, data and risk levels, each nullable so that an unset level
 * differs from zero.
 */
namespace OfficeServer
{
    public class VisitAMADecision
    {
        public string VisitID { get; set; }
        public int? ProblemLevel { get; set; }
        public int? DataLevel { get; set; }
        public int? RiskLevel { get; set; }
        public byte[] Risk { get; set; }
        public string Elements { get; set; }
    }
}
