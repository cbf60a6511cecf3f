using Mibemex;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex_Document_Editor;
using System;
using System.Windows.Forms;

namespace Cydario.Patient
{
    public partial class ctrlPatient
    {
        /// <summary>
        /// Matches an audit-trail (ID, revision date) entry newer than an attending provider row.
        /// </summary>
        private class AttendingProviderRevisionCheck
        {
            public clsAttendingProviderData rowData;

            public bool IsNewerThanRow(Tuple<string, DateTime> rid)
            {
                return rid.Item1 == rowData.ProviderID && rid.Item2 > rowData.RevisionDate;
            }
        }

        /// <summary>
        /// Matches an audit-trail (ID, revision date) entry newer than a requesting provider row.
        /// </summary>
        private class RequestingProviderRevisionCheck
        {
            public clsProvidersRequestingData rowData;

            public bool IsNewerThanRow(Tuple<string, DateTime> rid)
            {
                return rid.Item1 == rowData.ProviderID && rid.Item2 > rowData.RevisionDate;
            }
        }

        /// <summary>
        /// Undoes the wiring attachDocumentation made, so a later attach opens a new editor.
        /// </summary>
        private void frm_Editor_FormClosed(object sender, FormClosedEventArgs e)
        {
            frmEditor editor = (frmEditor)sender;
            editor.FormClosed -= frm_Editor_FormClosed;
            editor.onPatientChange -= InteliNotePatientChange;
            editor.onProviderListUpdate -= InteliNoteProviderIndexChange;
            editor.onDataChange -= frm_Main_OnDataChanged;
            frm_Main.OnSave -= editor.HandleVisitSave;
            editor.onUnlock -= Unlock;
            this.onUnlock -= editor.Unlock;
            editor.onAbort -= AbortMibemex;
            MibemexVariables.RemoveData("Editor");
        }
    }
}
