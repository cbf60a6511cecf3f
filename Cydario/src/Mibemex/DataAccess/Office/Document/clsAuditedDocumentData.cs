using System.Collections.Generic;
using Mibemex.DataAccess.Office.Pages;

namespace Mibemex.DataAccess.Office.Document
{
    /// <summary>
    /// An audited document as the editor shows it: the document, the page shown and the points marked on it.
    /// </summary>
    public class clsAuditedDocumentData
    {
        public clsAuditedDocumentData(clsDocumentsData document, clsPagesData page, List<clsPointsData> points)
        {
            doc = document;
            Page = page;
            Points = points;
        }

        public clsDocumentsData doc { get; set; }
        public clsPagesData Page { get; set; }
        public List<clsPointsData> Points { get; set; }
    }
}
