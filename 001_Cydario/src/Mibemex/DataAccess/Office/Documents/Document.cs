using System;
using Mibemex.DataAccess.Office.Document;

namespace Mibemex.DataAccess.Office.Documents
{
    /// <summary>
    /// Reads and writes audited documents with their pages and points.
    /// </summary>
    public class Document
    {
        /// <summary>The document with its pages, or null; with an office, only that office's.</summary>
        public clsDocumentsData getDocument(string documentID, string officeID = null)
        {
            throw new NotImplementedException("InteliNote documents");
        }

        public void AddDocument(clsDocumentsData document)
        {
            throw new NotImplementedException("InteliNote documents");
        }

        public void UpdateDocument(clsDocumentsData document)
        {
            throw new NotImplementedException("InteliNote documents");
        }

        /// <summary>Deletes the audited document with its pages and points.</summary>
        public void DeleteAuditedDocument(string documentID)
        {
            throw new NotImplementedException("InteliNote documents");
        }
    }
}
