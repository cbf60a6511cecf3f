namespace OfficeServer
{
    /// <summary>What the History screen's level rests on besides the visit's history rows.</summary>
    public class VisitHistoryLevels
    {
        public string VisitID { get; set; }
        public bool ChiefComplaintDocumented { get; set; }
    }
}
