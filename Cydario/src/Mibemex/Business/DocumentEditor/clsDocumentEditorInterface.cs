namespace Mibemex.Business.DocumentEditor
{
    /// <summary>
    /// What a screen hands the InteliNote editor when it attaches documentation.
    /// </summary>
    public class clsDocumentEditorInterface
    {
        private readonly bool isAuditPrep;

        public clsDocumentEditorInterface(bool isAuditPrep)
        {
            this.isAuditPrep = isAuditPrep;
        }
    }
}
