/*
 * Holds one visit's CMSDecision row. Its VisitID is both the key and the link to VisitMaster, so a
 * visit has at most one such row.
 */
namespace OfficeServer
{
    public class VisitCMSDecision
    {
        public string VisitID { get; set; }
        public int? OptionLevel { get; set; }
        public int? DataLevel { get; set; }
        public int? RiskLevel { get; set; }
        public byte[] Risk { get; set; }
        public string Elements { get; set; }
    }
}
