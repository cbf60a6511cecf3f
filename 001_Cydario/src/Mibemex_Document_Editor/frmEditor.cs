using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;
using System;
using System.Windows.Forms;

namespace Mibemex_Document_Editor
{
    /// <summary>
    /// The InteliNote document editor, a separately licensed program; only the members its
    /// callers use.
    /// </summary>
    public class frmEditor : Form
    {
        private const string NOT_LICENSED = "InteliNote editor (separately licensed)";

        public event EventHandler onPatientChange;
        public event EventHandler onProviderListUpdate;
        public event DataChangeEvent onDataChange;
        public event EventHandler onUnlock;
        public event EventHandler onAbort;

        public frmEditor(iPatient patient, clsDocumentEditorInterface documentEditorInterface = null, clsVisitAuditPrepData selectedItem = null,
            iLockable Locker = null, System.Timers.Timer psdPollTimer = null, System.Timers.Timer psdIdleTimer = null, bool showInteliNoteCursors = false)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void setDocument(clsAuditedDocumentData document, bool splitVisitMacros)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void HandleVisitSave(clsVisitMasterData visit)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void HandleAuditPrepChanged(object sender, EventArgs e)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void HandleVisitChanged(bool isSwappingSplitVisits)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void Unlock(object sender, EventArgs e)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }

        public void closeForm(bool force)
        {
            throw new NotImplementedException(NOT_LICENSED);
        }
    }
}
