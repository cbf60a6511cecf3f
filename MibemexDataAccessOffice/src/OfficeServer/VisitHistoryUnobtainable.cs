namespace OfficeServer
{
    /// <summary>A history element of the visit that could not be obtained.</summary>
    public class VisitHistoryUnobtainable
    {
        public string VisitID { get; set; }
        public int HistoryItemID { get; set; }
    }
}
