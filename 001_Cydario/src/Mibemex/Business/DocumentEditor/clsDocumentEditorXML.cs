using Mibemex.DataAccess.Office.Document;
using System;

namespace Mibemex.Business.DocumentEditor
{
    /// <summary>
    /// The InteliNote document attached to an audit prep, saved along with it.
    /// </summary>
    public class clsDocumentEditorXML
    {
        public clsAuditedDocumentData AuditedDocument { get; set; }

        /// <summary>
        /// Null when no document is attached.
        /// </summary>
        public clsAuditedDocumentData Save()
        {
            if (AuditedDocument == null)
                return null;
            throw new NotImplementedException("InteliNote editor (separately licensed)");
        }
    }
}
