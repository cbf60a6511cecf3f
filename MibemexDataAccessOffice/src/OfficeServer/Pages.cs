/*
 * Server row placing one image in a document at a page number.
 */
namespace OfficeServer
{
    public class Pages
    {
        public string PageID { get; set; }
        public string DocumentID { get; set; }
        public string ImageID { get; set; }
        public int PageNumber { get; set; }
    }
}
