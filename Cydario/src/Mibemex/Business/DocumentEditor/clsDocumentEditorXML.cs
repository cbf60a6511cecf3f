using Mibemex.DataAccess.Office.Document;

namespace Mibemex.Business.DocumentEditor
{
    /// <summary>
    /// The InteliNote document attached to an audit prep, saved along with it.
    /// </summary>
    public class clsDocumentEditorXML
    {
        public clsAuditedDocumentData AuditedDocument { get; set; }

        /// <summary>
        /// The attached document, to be saved with the audit prep; null when none is attached.
        /// </summary>
        public clsAuditedDocumentData Save()
        {
            return AuditedDocument;
        }
    }
}
