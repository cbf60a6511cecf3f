/*
 * Holds the value of one history item for a visit. VisitID and HistoryItemID form the key, so
 * there is at most one value per item.
 */
namespace OfficeServer
{
    public class VisitHistory
    {
        public string VisitID { get; set; }
        public int HistoryItemID { get; set; }
        public string HistoryElementValue { get; set; }
    }
}
