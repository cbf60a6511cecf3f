/*
 * Holds a document's identity, revision and pages. Clone copies every field, then gives the copy
 * its own Pages list, so adding or removing pages on either object leaves the other alone.
 */
using System;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Pages;

namespace Mibemex.DataAccess.Office.Document
{
    /// <summary>
    /// An audited document (the note a visit was coded from) with its pages.
    /// </summary>
    public class clsDocumentsData
    {
        public string DocumentID { get; set; }
        public int DocumentSecondaryID { get; set; }
        public string DocumentParentID { get; set; }
        public string DocumentName { get; set; }
        public string OfficeID { get; set; }
        public string VisitID { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
        public List<clsPagesData> Pages { get; set; }

        public clsDocumentsData Clone()
        {
            clsDocumentsData copy = (clsDocumentsData)MemberwiseClone();
            // The page objects themselves stay shared, so editing a page through the copy edits
            // the original's page too.
            copy.Pages = Pages == null ? null : new List<clsPagesData>(Pages);
            return copy;
        }
    }
}
