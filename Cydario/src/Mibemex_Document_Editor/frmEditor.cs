// Stand-in for the InteliNote document editor, a separately licensed program that is not part of
// Mibemex: a plain window that shows the patient and document it was handed and closes. It has
// only the members Mibemex calls; it edits nothing and raises none of its events.
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex_Document_Editor
{
    /// <summary>
    /// Fixed-size window whose only changing state is the document label. Every public handler
    /// except setDocument and closeForm returns at once.
    /// </summary>
    public class frmEditor : Form
    {
        public event EventHandler onPatientChange;
        public event EventHandler onProviderListUpdate;
        public event DataChangeEvent onDataChange;
        public event EventHandler onUnlock;
        public event EventHandler onAbort;

        /// <summary>
        /// Kept as a field because setDocument rewrites its text after construction.
        /// </summary>
        private readonly Label lblDocument = new Label();

        /// <summary>
        /// Only patient is read; the other parameters are neither used nor stored.
        /// </summary>
        public frmEditor(iPatient patient, clsDocumentEditorInterface documentEditorInterface = null, clsVisitAuditPrepData selectedItem = null,
            iLockable Locker = null, System.Timers.Timer psdPollTimer = null, System.Timers.Timer psdIdleTimer = null, bool showInteliNoteCursors = false)
        {
            Text = "InteliNote";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 150);

            // The bold font is derived from the form's own font.
            var lblStandIn = new Label
            {
                Text = "Stand-in for InteliNote, the separately licensed document editor (not part of Mibemex).",
                Location = new Point(12, 12),
                Size = new Size(396, 34),
                Font = new Font(Font, FontStyle.Bold)
            };
            // The null-conditional chain makes a null patient, Visit or Patient show "none" rather
            // than throw.
            var patientData = patient?.Visit?.Patient;
            var lblPatient = new Label
            {
                Text = "Patient: " + (patientData == null ? "none" : patientData.LastName + ", " + patientData.FirstName),
                Location = new Point(12, 54),
                Size = new Size(396, 20)
            };
            lblDocument.Text = "Document: none";
            lblDocument.Location = new Point(12, 78);
            lblDocument.Size = new Size(396, 20);
            var bttnClose = new Button { Text = "Close", Location = new Point(333, 113), Size = new Size(75, 26) };
            // The Close button closes the window, and so does Escape through CancelButton.
            bttnClose.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { lblStandIn, lblPatient, lblDocument, bttnClose });
            CancelButton = bttnClose;
        }

        public void setDocument(clsAuditedDocumentData document, bool splitVisitMacros)
        {
            // A null document, doc or DocumentName shows "none"; splitVisitMacros is not read.
            lblDocument.Text = "Document: " + (document?.doc?.DocumentName ?? "none");
        }

        public void HandleVisitSave(clsVisitMasterData visit)
        {
        }

        public void HandleAuditPrepChanged(object sender, EventArgs e)
        {
        }

        public void HandleVisitChanged(bool isSwappingSplitVisits)
        {
        }

        public void Unlock(object sender, EventArgs e)
        {
        }

        public void closeForm(bool force)
        {
            // Closes the same way whether force is true or false.
            Close();
        }
    }
}
