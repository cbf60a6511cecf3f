/*
 * Server row for one point on a document page, identified by element type, category and ID, with
 * an ordinal and an OtherGUID value.
 */
namespace OfficeServer
{
    public class Points
    {
        public string PointID { get; set; }
        public string DocumentID { get; set; }
        public string PageID { get; set; }
        public int ElementTypeID { get; set; }
        public int ElementCategoryID { get; set; }
        public int ElementID { get; set; }
        public int Ordinal { get; set; }
        public string OtherGUID { get; set; }
    }
}
