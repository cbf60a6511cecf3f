using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Pages
{
    /// <summary>
    /// One page of an audited document with the points marked on it.
    /// </summary>
    public class clsPagesData
    {
        public string DocumentID { get; set; }
        public string PageID { get; set; }
        public string ImageID { get; set; }
        public clsImagesData Image { get; set; }
        public int PageNumber { get; set; }
        public List<clsPointsData> Points { get; set; }
    }
}
