namespace Mibemex.DataAccess.Office.Pages
{
    /// <summary>
    /// A point marked on a page: the element (history, exam, decision, note macro, comment) it stands for.
    /// </summary>
    public class clsPointsData
    {
        public string DocumentID { get; set; }
        public string PageID { get; set; }
        public string PointID { get; set; }
        public int ElementTypeID { get; set; }
        public int ElementCategoryID { get; set; }
        public int ElementID { get; set; }
        public int Ordinal { get; set; }
        public string OtherGUID { get; set; }
    }
}
