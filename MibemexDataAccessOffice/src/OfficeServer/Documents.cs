/*
 * Server row for one document, tied to an office, a visit and a parent document ID;
 * clsDocumentsData carries these fields plus pages.
 */
namespace OfficeServer
{
    public class Documents
    {
        public string DocumentID { get; set; }
        public string DocumentName { get; set; }
        public int DocumentSecondaryID { get; set; }
        public string DocumentParentID { get; set; }
        public string OfficeID { get; set; }
        public string VisitID { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
