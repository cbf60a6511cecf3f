/*
 * Supplies much of the patient screen's event wiring: hover handlers that show help text in the
 * main form, resident selection, switching between the two visits of a split visit, deleting
 * audit-prep rows, opening the document editor, and tab-key handoff to the main form. It also
 * writes patient insert and update events to the audit trail and checks a visit code string
 * against date-bounded code and add-on lists from the shared data store. Question tabs that reset
 * their answers after a date or service change are recorded in QuestionsReset, reported once by
 * ShowQuestionResetMessage, and dropped from that record as the user opens each tab. Lock state,
 * selected office and selected user are not kept here but read from and written to frm_Main.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mibemex;
using Mibemex.UIControls;
using Mibemex_Document_Editor;
using Mibemex.DataAccess.Office.Office;
using Mibemex.Dialog;
using System.Collections.Generic;
using System.Data;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Payors;
using Microsoft.VisualBasic;
using Mibemex.DataAccess.Office.Residents;
using System.Linq;
using Mibemex.DataAccess.Office.User;
using ITLUI = Mibemex.UIControls;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess;
using Cydario.Preferences;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using PresentationProvider = Mibemex.UIControls.ExpandedProvider;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Office.Patient;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Points;
using System.ComponentModel.Design;
using System.Transactions;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// Writes one audit trail entry for the patients in newItemsWithVal that are new and one
        /// for those listed in updatedPatients. Each tuple is (patient ID, displayed name). A list
        /// that ends up with no rows produces no entry, so an empty input saves an empty list.
        /// </summary>
        private void LogPatients(List<Tuple<string, string>> newItemsWithVal, string officeID, List<string> updatedPatients)
        {
            AuditTrail at = new AuditTrail();
            List<AuditTrailData> atdl = new List<AuditTrailData>();

            XDocument xdInsertIdLst = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XDocument xdUpdateIdLst = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XDocument xdAffectedIDLst = XDocument.Parse("<table />");
            int eventGroupID = 2;

            // Each patient becomes one row element, which goes into the update table if its ID is
            // in updatedPatients and into the insert table otherwise. The ID match is exact, so
            // case or whitespace differences make an update count as an insert.
            foreach (Tuple<string, string> item in newItemsWithVal)
            {
                var ptRow = new XElement("row");
                ptRow.Add(new XElement("UID", item.Item1));
                ptRow.Add(new XElement("OfficeID", officeID));
                ptRow.Add(new XElement("displayedName", item.Item2));
                ptRow.Add(new XElement("RevisionDate", "1"));
                if (updatedPatients.Contains(item.Item1))
                {
                    xdUpdateIdLst.Element("PrimaryIds").Element("table").Add(ptRow);
                    // Only updated patients have their affected IDs collected into
                    // xdAffectedIDLst, passed by ref so the audit trail can append to it.
                    at.getAffectedIDs(new clsPatientData { PatientID = item.Item1, OfficeID = officeID }, 2, ref xdAffectedIDLst);
                }
                else
                {
                    xdInsertIdLst.Element("PrimaryIds").Element("table").Add(ptRow);
                }
            }

            if (xdInsertIdLst != null && xdInsertIdLst.Element("PrimaryIds").Element("table").Elements("row").Any())
            {
                // 20 and 7 are the event codes this method passes for insert and update, as the
                // inline markers say.
                atdl.Add(AuditTrail.CreateAuditTrailRow("Patient", 20/*Insert*/, (int)AuditTrail.TableNameParameters.Patient, eventGroupID, xdInsertIdLst));
            }

            if (xdUpdateIdLst != null && xdUpdateIdLst.Element("PrimaryIds").Element("table").Elements("row").Any())
            {
                atdl.Add(AuditTrail.CreateAuditTrailRow("Patient", 7/*Update*/, (int)AuditTrail.TableNameParameters.Patient, eventGroupID, xdUpdateIdLst));
            }

            // The scope is completed only when the save succeeds. On failure it is disposed
            // without Complete, so the enclosing transaction is rolled back and every queued
            // exception is popped and logged.
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
            {
                if (!at.SaveManagementAuditTrail(atdl, SelectedUser))
                {
                    while (at.Exceptions.Count > 0)
                    {
                        frmError.logException(at.Exceptions.Pop());
                    }
                }
                else
                {
                    atdl.Clear();
                    ts.Complete();
                }
            }
        }

        /// <summary>
        /// Returns true when the first slash-separated part of ProviderEMCode is a code valid on
        /// the visit date, or on today if there is no visit date. It then builds in code a
        /// normalized string: the base code, followed by each add-on valid on that date written as
        /// "/addon" plus "x" and a unit count.
        /// </summary>
        private bool ValidateCode(object ProviderEMCode, DateTime? visitDate, out string code)
        {
            code = "";

            // A null or empty input returns false with code left as "". The code is trimmed only
            // as a whole, so spaces around a "/" stay part of the pieces.
            if (ProviderEMCode != null && ProviderEMCode.ToString() != "")
            {
                DateTime queryDate = DateTime.Now;
                if (visitDate.HasValue)
                {
                    queryDate = visitDate.Value;
                }

                // Example: "100/200x3/300" splits into ["100", "200x3", "300"]. "100" is the base
                // code and the other two are add-on candidates.
                List<string> lstFullCodes = ProviderEMCode.ToString().Trim().Split('/').ToList();

                var baseCode = lstFullCodes[0];
                // The base code must match exactly and have BeginDate <= date <= EndDate.
                // Otherwise the method returns false and code stays "".
                var Code = (from o in MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes")
                            where o.Code == baseCode && o.BeginDate <= queryDate && o.EndDate >= queryDate
                            select o.Code).FirstOrDefault();

                if (Code != null)
                {
                    code = Code;
                    IEnumerable<clsAddonData> Addons = MibemexVariables.GetData<IEnumerable<clsAddonData>>("Addons");
                    Addons = from o in Addons
                             where o.BeginDate <= queryDate && o.EndDate >= queryDate
                             select o;

                    // x is the index into lstFullCodes. Index 0 is the base code and is skipped
                    // here, because it was already checked above.
                    int x = 0;
                    foreach (string fullCode in lstFullCodes)
                    {
                        if (x == 0)
                        {
                            x++;
                            continue;
                        }

                        // "200x3" gives add-on "200" with 3 units. A piece with no "x" means 1
                        // unit. A unit count that won't parse leaves units at 0, and 0 is later
                        // written as x1.
                        string[] splitCode = fullCode.Split('x');

                        string baseAddon = splitCode[0];
                        int units = 0;
                        if(splitCode.Count() < 2)
                        {
                            units = 1;
                        }
                        else
                        {
                            int.TryParse(splitCode[1], out units);
                        }

                        // An add-on not in the date-filtered list is dropped silently, and the
                        // loop goes on to the next piece.
                        var addonCode = (from o in Addons
                                         where o.Code == baseAddon
                                         select o).FirstOrDefault();

                        if (addonCode != null)
                        {
                            // An add-on is kept only if its AddonFor contains the code of the
                            // piece just before it in the input, with any unit suffix removed. The
                            // first add-on must follow the base code, and each later one must
                            // follow the raw piece before it, even if that piece was dropped. The
                            // first mismatch stops the loop, but anything already appended stays
                            // in code and the result is still true.
                            if (!addonCode.AddonFor.Contains(lstFullCodes[x - 1].Split('x')[0]))
                            {
                                break;
                            }
                            code += "/" + addonCode.Code;
                            // Units below 1, including a failed parse, are written as x1. For
                            // example, "100/200xA" becomes "100/200x1" if add-on 200 is allowed
                            // after 100.
                            if(units >= 1)
                            {
                                code += "x" + units.ToString();
                            }
                            else
                            {
                                code += "x" + 1.ToString();
                            }
                        }
                        x++;
                    }

                    return true;

                }
                else
                {
                    return false;
                }
            }
            else
                return false;

        }

        private void dtpDOB_Enter(object sender, EventArgs e)
        {
        }
        private void dtpDOB_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void ctrlPatient_MouseHover(object sender, EventArgs e)
        {
            frm_Main.SetHelpText(null, false);
        }
        private void bttnPatientID_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("PatientIDButton");
        }
        /// <summary>
        /// Leaving any control clears the help text except for lbxServiceType, which keeps its text
        /// after the mouse leaves.
        /// </summary>
        private void allObjects_MouseLeave(object sender, EventArgs e)
        {
            if (sender != lbxServiceType)
            {
                frm_Main.SetHelpText(null, false);
            }
        }
        private void txtPatientID_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("PatientID");
        }
        private void txtFirstName_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("FirstName");
        }
        private void txtLastName_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("LastName");
        }
        private void dtpDOB_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("DOB");
        }

        private void rbtnNew_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("New");
        }
        private void rbtnEstablished_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Established");
        }
        private void rbtnMale_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Male");
        }
        private void rbtnFemale_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Female");
        }
        private void rbtnOther_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Other");
        }
        private void rbtnUnknown_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Unknown");
        }
        private void cboAttendingProvider_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AttendingProvider");
        }
        private void cboAdditionalProvider_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AdditionalProvider");
        }
        private void cboResident_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Resident");
        }
        private void cboRequestingProvider_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("RequestingProvider");
        }
        private void dtpVisitDate_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("VisitDate");
        }
        private void cboReviewer_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Reviewer");
        }
        private void cboPayor_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Payor");
        }
        private void cboFeeSchedule_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("FeeSchedule");
        }
        private void rbtnNonFacility_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("NonFacility");
        }
        private void rbtnFacility_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("Facility");
        }
        private void cbxSplitVisit_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("SplitVisit");
        }
        private void cbxTeachingPhysician_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("TeachingPhysician");
        }
        private void cbxSharedVisit_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("SharedVisit");
        }
        private void bttnAuditPrep_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AuditPrep");
        }
        private void bttnAuditPrepImport_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AuditPrepImport");
        }
        /// <summary>
        /// The preferences button shows the help entry keyed "AssignPoints".
        /// </summary>
        private void bttnPreferences_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AssignPoints");
        }

        /// <summary>
        /// Keeps Visit.Resident and Visit.ResidentID in step with the combo box and reports each
        /// change to the main form. Nothing happens while the screen is locked.
        /// </summary>
        private void cboResident_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
                return;
            clsResidentsData selectedResident;
            if (cboResident.SelectedItem == null || cboResident.SelectedValue == null)
            {
                Console.WriteLine("Null");
                Visit.Resident = null;
                Visit.ResidentID = "";
                // A cleared resident is reported as unchecked with the hash of an empty string. A
                // real selection uses 3 and the hash of its ID.
                frm_Main.handleElementChange(cboResident, "ctrlPatient.Resident", "Resident", Convert.ToInt32(clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
                return;
            }

            // A DBNull value marks a row without a resident object. That is either the entry for
            // adding a new resident, which opens the resident management screen and reports no
            // change, or a blank entry, which clears the resident.
            if (cboResident.SelectedValue is DBNull)
            {
                Console.WriteLine("DBNull");
                Visit.Resident = null;
                Visit.ResidentID = "";
                if ((string)((DataRowView)cboResident.SelectedItem)["ResidentID"] == NEW_MANAGEMENT_ITEM_ID)
                {
                    ShowManagement("Resident", true);
                    return;
                }
                frm_Main.handleElementChange(cboResident, "ctrlPatient.Resident", "Resident", Convert.ToInt32(clsEnumConstants.enumValueChangeType.Unchecked), "".GetHashCode());
                return;
            }

            Console.WriteLine("OldProviderID: {0}", Visit.ResidentID);
            // A real selection's value is a clsResidentsData. Its ID becomes the visit's
            // ResidentID and is reported with change type 3.
            selectedResident = (clsResidentsData)cboResident.SelectedValue;
            Visit.Resident = selectedResident;
            Visit.ResidentID = Visit.Resident.ResidentID;

            frm_Main.handleElementChange(cboResident, "ctrlPatient.Resident", "Resident", 3, Visit.ResidentID.GetHashCode());
            Console.WriteLine("ProviderID: {0}", Visit.ResidentID);
        }
        private void cboPayor_DropDown(object sender, EventArgs e)
        {
        }
        private void cboReviewer_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void allComboBoxes_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_DrawItem(sender, e);
        }
        private void allComboBoxes_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }

        /// <summary>
        /// Switches the screen between the two visits of a split visit. A visit with no parent is
        /// treated as the preventive visit, and its child as the sick one. If the decision-type
        /// prompt returns true, or the invalid-decision prompt returns true, the switch is
        /// cancelled and the current visit stays loaded.
        /// </summary>
        private void bttnLoadSickVisit_Click(object sender, EventArgs e)
        {
            if (frm_Main.DecisionController.ShouldPrompt)
            {
                string oldTypeName, newTypeName;
                if (Visit.ParentVisit == null)
                {
                    oldTypeName = "preventive";
                    newTypeName = "sick";
                }
                else
                {
                    oldTypeName = "sick";
                    newTypeName = "preventive";
                }

                if (frm_Main.HandleDecisionTypePrompt(false, oldTypeName))
                {
                    string reason = "The " + newTypeName + " visit was not loaded due to the decision type change.";
                    string message = "The " + oldTypeName + " visit's decision screen will be shown instead.";
                    frmError errorform = new frmError(new DialogInfo()
                    {
                        DlgType = DialogType.DLG_STOP,
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Decision Type Change",
                        DlgMessage = message,
                        DlgReason = reason,
                    });

                    errorform.ShowDialog(frm_Main);
                    return;
                }
            }

            if (frm_Main.HandleInvalidAMADecisionPrompt())
            {
                return;
            }

            // Points marked for removal are taken out of the current document before the switch.
            // If that fails, the document is marked dirty so the pending change isn't lost.
            List<InteliNoteUnsetEventArgs> changedElementsTag = MibemexVariables.GetData<List<InteliNoteUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");

            if (changedElementsTag != null)
            {
                if (!finishRemovePointsFromDoc(changedElementsTag))
                {
                    isDirtyDocument = true;
                }
            }

            // The two dirty flags are saved and then swapped after the switch. isDirtyDocument
            // always refers to the visit on screen, and isOtherVisitDocumentDirty to the visit in
            // the background.
            bool tempIsDirtyDocument = isDirtyDocument;
            bool tempIsOtherVisitDocumentDirty = isOtherVisitDocumentDirty;

            // isSwappingSplitVisits is true only while Visit is reassigned and CallCleanup runs.
            // It is set back to false before hasSwappedSplitVisits is set.
            frm_Main.isSwappingSplitVisits = true;
            cls_LoadingImage.ShowWorkingImage(false);
            frm_Main.CallCleanup();
            // A visit with a child moves to the child, and a visit with a parent moves to the
            // parent. A visit with neither stays as it is, but the cleanup and flag swap still
            // run.
            if (Visit.ChildVisit != null)
            {
                Visit = Visit.ChildVisit;
            }
            else if (Visit.ParentVisit != null)
            {
                Visit = Visit.ParentVisit;
            }
            frm_Main.isSwappingSplitVisits = false;
            frm_Main.hasSwappedSplitVisits = true;

            isDirtyDocument = tempIsOtherVisitDocumentDirty;
            isOtherVisitDocumentDirty = tempIsDirtyDocument;

            // The pending removal list belonged to the previous visit, so it is cleared before the
            // decision screen switches.
            MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");

            // The last argument tells the decision controller whether the newly shown visit is the
            // parent.
            frm_Main.DecisionController.SwitchVisits(Visit.VisitDate, Visit.ServiceTypeID, Visit.ParentVisit == null);

            cls_LoadingImage.CloseWorkingImage();
        }

        private void AuditPrepDelete_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteAuditPreps();
            }
        }
        /// <summary>
        /// Deletes each selected audit-prep row from storage, from the grid's Tag lookup and from
        /// dt_AuditPrep. It then logs all deletions together in one audit entry and starts a
        /// background reload. If the reload worker is already busy, no new reload is started.
        /// </summary>
        private void DeleteAuditPreps()
        {
            if (dgrAuditPrep.SelectedRows.Count > 0)
            {
                VisitAuditPrep vap = new VisitAuditPrep();
                // The selected rows are copied to an array first, because removing rows from the
                // grid changes SelectedRows during the loop.
                DataGridViewRow[] selcRows = new DataGridViewRow[dgrAuditPrep.SelectedRows.Count];
                Dictionary<string, DataRow> tagList = (Dictionary<string, DataRow>)dgrAuditPrep.Tag;

                dgrAuditPrep.SelectedRows.CopyTo(selcRows, 0);
                List<clsVisitAuditPrepData> deleted_data = new List<clsVisitAuditPrepData>();
                foreach (DataGridViewRow row in selcRows)
                {
                    clsVisitAuditPrepData vapData = (clsVisitAuditPrepData)row.Cells["Data"].Value;
                    deleted_data.Add(vapData);
                    vap.DeleteVisitAuditPrep(vapData.VisitAuditPrepID);
                    if (tagList != null && tagList.ContainsKey(vapData.VisitAuditPrepID))
                    {
                        tagList.Remove(vapData.VisitAuditPrepID);
                    }
                    // Removing the bound DataRow is what removes the row from the grid. This is
                    // why the selection was copied to an array before the loop.
                    dt_AuditPrep.Rows.Remove(((DataRowView)row.DataBoundItem).Row);
                }

                AuditTrail at = new AuditTrail();
                at.LogDeletedAuditPrep(deleted_data, SelectedUser);

                if (!bwAuditPrepReload.IsBusy)
                {
                    bwAuditPrepReload.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Tabbing forward off bttnPreferences, or backward off lbxServiceType, leaves the patient
        /// screen through the main form. Every other tab press moves focus inside this control as
        /// usual.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            bool focusIsOnSubButton;

            if (forward)
            {
                focusIsOnSubButton = bttnPreferences.Focused;
            }
            else
            {
                focusIsOnSubButton = lbxServiceType.Focused;
            }

            if (focusIsOnSubButton)
            {
                return frm_Main.SetFocusLeavingSubScreen(forward);
            }

            return base.ProcessTabKey(forward);
        }

        private void bttnHelpPatientScreen_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Patient_Screen.htm");
        }
        private void ctrlPatient_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                frmHelp.ShowHelp("Patient_Screen.htm");
            }
        }
        #region "Interface Connection Members: iPatient"
        public event EventHandler onPatientChange;
        public event EventHandler onProviderListUpdate;
        #endregion
        public event EventHandler onNoteMacroUpdate;

        /// <summary>
        /// Opens the document editor. Only one modeless editor is kept, in the shared store under
        /// "Editor". Calling again while it exists just brings it to the front, and the countdown
        /// is shown first either way. With a selectedItem the editor opens modally, is unhooked
        /// after it closes, and is disposed. It is never stored.
        /// </summary>
        public void attachDocumentation(iPatient parentForm, clsVisitAuditPrepData selectedItem = null, clsDocumentEditorInterface cls_DocumentEditorInterface = null)
        {
            frm_Main.ShowInteliNoteCountdown();
            if (MibemexVariables.DataExists("Editor"))
            {
                MibemexVariables.GetData<frmEditor>("Editor").BringToFront();
                return;
            }

            frmEditor editor = new frmEditor(parentForm, cls_DocumentEditorInterface, selectedItem, frm_Main, frm_Main.PollTimer, frm_Main.IdleTimer, frm_Main.Preferences.ShowInteliNoteCursors);
            // A saved document is loaded into a new editor only when no item was passed and the
            // visit's document is the one last saved. The points from every page are collected
            // into one list, and the first page is passed as the starting page.
            if (Visit.AuditedDocument != null && selectedItem == null)
            {
                List<clsPointsData> docPoints = new List<clsPointsData>();
                foreach (var page in Visit.AuditedDocument.Pages)
                {
                    if (page.Points != null)
                        docPoints.AddRange(page.Points);
                }

                clsAuditedDocumentData document = new clsAuditedDocumentData(Visit.AuditedDocument, Visit.AuditedDocument.Pages.FirstOrDefault(), docPoints);

                if (document != null && SavedVisitsAuditedDocumentID != "" && SavedVisitsAuditedDocumentID == Visit.AuditedDocumentID)
                {
                    editor.setDocument(document, false); //false b/c we don't want splitVisitmacros off as it will be recalculated.
                }
            }

            if (selectedItem == null)
            {
                // Patient, provider, data-change and save events are linked only for the modeless
                // editor, so it can push changes back to this screen and save with the visit.
                editor.onPatientChange += InteliNotePatientChange;
                editor.onProviderListUpdate += InteliNoteProviderIndexChange;
                editor.onDataChange += frm_Main_OnDataChanged;
                frm_Main.OnSave += editor.HandleVisitSave;
            }
            // Unlock is linked both ways: unlocking in the editor unlocks this screen, and raising
            // this screen's onUnlock unlocks the editor.
            editor.onUnlock += Unlock;
            this.onUnlock += editor.Unlock;
            editor.onAbort += AbortMibemex;

            if (onProviderListUpdate != null)
            {
                // Listeners get the attending provider table and the current provider text as a
                // tuple in the sender argument.
                Tuple<DataTable, string> sendData = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                onProviderListUpdate(sendData, new EventArgs());
            }

            editor.FormClosed += frm_Editor_FormClosed;

            if (selectedItem == null)
            {
                MibemexVariables.SetData<frmEditor>("Editor", editor);
                editor.Show();
            }
            else
            {
                editor.ShowDialog(this);
                editor.onPatientChange -= InteliNotePatientChange;
                editor.onProviderListUpdate -= InteliNoteProviderIndexChange;
                editor.onDataChange -= frm_Main_OnDataChanged;
                editor.onUnlock -= Unlock;
                this.onUnlock -= editor.Unlock;
                editor.onAbort -= AbortMibemex;
                editor.Dispose();
            }
        }

        private void bttnAttachDocumentation_Click(object sender, EventArgs e)
        {
            attachDocumentation(this, null, cls_DocumentEditorInterface);
        }

        #region Rich Text Box Locking

        private void txtDocument_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AttachedDocumentTextBox");
        }
        private void bttnAttachDocumentation_MouseEnter(object sender, EventArgs e)
        {
            frm_Main.getEZhelp("AttachDocumentation");
        }

        /// <summary>
        /// The document box only displays the attached document. These handlers clear any selection
        /// and hide the caret on mouse and focus events, so text cannot be selected or visibly
        /// edited.
        /// </summary>
        private void txtDocument_MouseDown(object sender, MouseEventArgs e)
        {
            HideCaret(txtDocument.Handle);
        }

        private void txtDocument_MouseUp(object sender, MouseEventArgs e)
        {
            txtDocument.SelectionLength = 0;
            HideCaret(txtDocument.Handle);
        }

        private void txtDocument_MouseMove(object sender, MouseEventArgs e)
        {
            txtDocument.SelectionLength = 0;
        }

        private void txtDocument_GotFocus(object sender, EventArgs e)
        {
            txtDocument.SelectionLength = 0;
            HideCaret(txtDocument.Handle);
        }
        #endregion

        private void dtpVisitDate_Leave(object sender, EventArgs e)
        {
            CheckIsFutureVisitDate();
        }

        /// <summary>
        /// Returns true when a future visit date was replaced. Only the date part is compared, so a
        /// later time today is accepted. Nothing is checked while loading, or when AllowFutureDates
        /// is set.
        /// </summary>
        private bool CheckIsFutureVisitDate()
        {
            if (!IsLoading && !AllowFutureDates)
            {
                if (dtpVisitDate.Value.Date > DateTime.Today)
                {
                    MessageBox.Show(this, "Note: The selected Visit Date is in the future.\nThe current date will be used.", "Mibemex", MessageBoxButtons.OK);
                    // isDateReset is set before Value changes. The new value is DateTime.Now,
                    // which includes the current time of day.
                    isDateReset = true;
                    dtpVisitDate.Value = DateTime.Now;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the visit's resident again when the combo box becomes visible, using the Tag
        /// dictionary keyed by resident ID. With no resident the key "" is looked up, and nothing
        /// changes if the key is missing.
        /// </summary>
        private void cboResident_VisibleChanged(object sender, EventArgs e)
        {
            string residentID = "";
            if (Visit?.ResidentID != null)
            {
                residentID = Visit.ResidentID;
            }
            if (cboResident.Tag != null)
            {
                var dir = (Dictionary<string, DataRowView>)cboResident.Tag;
                if (dir.ContainsKey(residentID))
                {
                    cboResident.SelectedItem = dir[residentID];
                }
            }
        }

        private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
        }

        private void tpgTeachingPhysician_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Opening a question tab removes it from QuestionsReset, so a later reset message lists
        /// only tabs the user has not yet seen.
        /// </summary>
        private void tabcPatientTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsLoading || tabcPatientTabs.SelectedTab == null)
            {
                return;
            }
            var tempTab = tabcPatientTabs.SelectedTab as QuestionTab;
            if (tempTab != null)
            {
                QuestionsReset.Remove(tempTab.QuestionTypeID);
            }
        }

        private void cboReviewer_DropDown(object sender, EventArgs e)
        {

        }

        private void cboResident_DropDown(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Adds a patient to the shared lookup under its trimmed ID. The lock guards against other
        /// threads adding at the same time. If the ID is already there, the first entry is kept and
        /// the new row is ignored.
        /// </summary>
        public void AddPatient(clsPatientData PatientRow)
        {
            lock (patientLookup)
            {
                var pID = PatientRow.PatientID.Trim();
                if (!patientLookup.ContainsKey(pID))
                {
                    patientLookup.Add(pID, PatientRow);
                }
            }
        }

        /// <summary>
        /// Updates each extra question tab for the current visit date and service. It returns true
        /// if any tab changed dependent answers, and false when there is no service. Layout and tab
        /// drawing are paused under TabDrawLock while the tabs change.
        /// </summary>
        private bool LoadOtherQuestions()
        {
            bool dependantAnswersUpdated = false;
            if (Service != null)
            {
                lock (TabDrawLock)
                {
                    tabcPatientTabs.SuspendLayout();
                    SuspendTabDraw = true;
                    foreach (QuestionTab tmpTab in OtherQuestionTabs)
                    {
                        // Tabs are recorded in lstPatientTabs by their Tag string, only the first
                        // time each tag is seen.
                        if (lstPatientTabs != null && lstPatientTabs.ContainsKey(tmpTab.Tag.ToString()) == false)
                        {
                            lstPatientTabs.Add(tmpTab.Tag.ToString(), tmpTab);
                        }
                        bool resetQuestions;
                        // |= makes sure ManageTabChanges runs for every tab even after one has
                        // returned true.
                        dependantAnswersUpdated |= tmpTab.ManageTabChanges(VisitDate, Service, out resetQuestions);
                        if (resetQuestions)
                        {
                            // A tab whose answers were reset is stored by question type ID with
                            // its display name. ShownQuestionReset is cleared so the next call to
                            // ShowQuestionResetMessage shows the dialog again.
                            QuestionsReset[tmpTab.QuestionTypeID] = tmpTab.QuestionTag.Question.QuestionType;
                            ShownQuestionReset = false;
                        }
                    }
                    tabcPatientTabs.ResumeLayout();
                    SuspendTabDraw = false;
                }
            }
            return dependantAnswersUpdated;
        }

        /// <summary>
        /// Shows one dialog for all tabs whose answers were cleared since the last time it was
        /// shown. One tab is named in the sentence, and several are listed alphabetically, one per
        /// line.
        /// </summary>
        private void ShowQuestionResetMessage()
        {
            if (QuestionsReset.Count > 0 && !ShownQuestionReset)
            {
                string errorReasonMessage;
                string errorMessage;
                if (QuestionsReset.Count == 1)
                {
                    string tabName = QuestionsReset.Values.First();
                    errorReasonMessage = "Criteria have changed due to a Visit Date or Service Type change.";
                    errorMessage = "Responses have been cleared from the " + tabName + " tab.";
                }
                else
                {
                    string tabNamesString = string.Join(Environment.NewLine, QuestionsReset.Values.OrderBy(o => o));
                    errorReasonMessage = "Criteria have changed due to a Visit Date or Service Type change.";
                    errorMessage = "Responses have been cleared from the following tabs:"
                        + Environment.NewLine + Environment.NewLine + tabNamesString;
                }

                frmError errorform = new frmError(new DialogInfo()
                {
                    DlgType = DialogType.DLG_STOP,
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Questions Changed",
                    DlgReason = errorReasonMessage,
                    DlgMessage = errorMessage,
                });
                errorform.ShowDialog(frm_Main);
                // After the dialog, the tab already on screen is removed from the list, because
                // the user is looking at it.
                ShownQuestionReset = true;
                if (tabcPatientTabs.SelectedTab != null)
                {
                    var tempTab = tabcPatientTabs.SelectedTab as QuestionTab;
                    if (tempTab != null)
                    {
                        QuestionsReset.Remove(tempTab.QuestionTypeID);
                    }
                }
            }
        }

        #region  Interface Members: iLockable 
        public clsOfficesData SelectedOffice
        {
            get
            {
                return frm_Main.SelectedOffice;
            }
            set
            {
                frm_Main.SelectedOffice = value;
            }
        }
        public iLoginUser SelectedUser
        {
            get
            {
                return frm_Main.SelectedUser;
            }
            set
            {
                frm_Main.SelectedUser = value;
            }
        }

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        public bool Locked
        {
            get
            {
                return frm_Main.Locked;
            }
            set
            {
                frm_Main.Locked = value;
            }
        }

        public void Lock(object sender, EventArgs e)
        {
            frm_Main.Lock(sender, e);
        }

        /// <summary>
        /// The main form is unlocked only if it is currently locked. onUnlock is raised in either
        /// case, so listeners such as the editor are told every time.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            if (Locked)
            {
                frm_Main.Unlock(sender, e);
            }
            if (onUnlock != null)
            {
                onUnlock(this, new EventArgs());
            }
        }
        #endregion

        #region  Interface Members: iReportViewer 

        /// <summary>
        /// The editor sends the new patient ID as the sender string. A sender that is not a string
        /// throws on the cast.
        /// </summary>
        public void InteliNotePatientChange(object sender, EventArgs e)
        {
            string tempSender = (string)sender;

            txtPatientID.Text = tempSender;
        }
        public void InteliNoteProviderIndexChange(object sender, EventArgs e)
        {
            // providerChangedByInteliNote is true only while the text is set here. Handlers that
            // run during that assignment can tell the change came from the editor and not from the
            // user.
            providerChangedByInteliNote = true;
            cboAttendingProvider.Text = (string)sender;
            providerChangedByInteliNote = false;
        }
        public void AbortMibemex(object sender, EventArgs e)
        {
            // aborting is set before Application.Exit, so closing handlers that run during the
            // exit can see that the program is aborting.
            frm_Main.aborting = true;
            Application.Exit();
        }
        #endregion
    }
}
