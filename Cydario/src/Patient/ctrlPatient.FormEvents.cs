/*
 * Implements the event handlers of the patient panel and the loading of a saved audit-prep record
 * into the current visit. Most handlers copy an edited control value (name, DOB, gender, status,
 * providers) into the shared Visit object and then report it through frm_Main.handleElementChange
 * or the onPatientChange and onProviderListUpdate events. In split visits, patient edits are
 * copied to the parent and child visits too. LoadAuditPrep builds a new visit from the selected
 * grid row. It resolves IDs through the dictionaries held in the combo boxes' Tag properties,
 * expands the gzipped procedure and diagnosis XML, and then replays the stored document points
 * into the history, exam and decision controls. Many handlers check IsLoading, Locked or other
 * flags first, so changes the code makes itself are neither recorded nor passed on.
 */
using Mibemex;
using Mibemex.Business.Management;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.UIControls;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Media;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {

#region Managements
        /// <summary>
        /// Opens the management dialog on the named tab as a modal child of this control. It wires
        /// the dialog's data-change and unlock events to this control for the time the dialog is
        /// open. A result of Abort is treated as a request to shut down: the main form's aborting
        /// flag is set and Application.Exit is called.
        /// </summary>
        private void ShowManagement(string tabName, bool AssignResult = true)
        {
            using (frmManagement frm_Management = new frmManagement(tabName, Visit.Office, SelectedUser, this, null, null, this, frm_Main.PollTimer, frm_Main.IdleTimer, AssignResult))
            {
                frm_Management.onDataChange += frm_Main_OnDataChanged;
                frm_Management.onUnlock += Unlock;
                if (frm_Management.ShowDialog(this) == DialogResult.Abort)
                {
                    frm_Main.aborting = true;
                    Application.Exit();
                }
                // The handlers are detached again so the disposed dialog keeps no references to
                // the main form or this control.
                frm_Management.onDataChange -= frm_Main_OnDataChanged;
                frm_Management.onUnlock -= Unlock;
            }
        }
        /// <summary>
        /// A locked visit ignores the click. Otherwise the management dialog opens on its Patient
        /// tab with AssignResult true.
        /// </summary>
        private void bttnPatientID_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            ShowManagement("Patient", true);
        }
#endregion

#region Form Functions

        /// <summary>
        /// Hiding the control only clears bool_IsVisible, and only when it was set. Showing it
        /// re-checks the required data and enables or disables the main form's buttons to match.
        /// </summary>
        private void ctrlPatient_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible && bool_IsVisible)
            {
                bool_IsVisible = false;
                return;
            }
            else if (this.Visible)
            {
                frm_Main.SetButtonEnableState(ValidateRequiredData());
            }
        }

        private void dtpDOB_MouseUp(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// IndexFromPoint returns a negative value when the double-click lands on empty list space,
        /// so only a click on an actual row changes the attending provider.
        /// </summary>
        private void lbxReauditProviders_DoubleClick(object sender, EventArgs e)
        {
            if (lbxReauditProviders.IndexFromPoint(((MouseEventArgs)e).Location) >= 0)
            {
                // Each list row is a DataRowView whose Data column holds the provider object. Its
                // Months and Days columns give the reaudit period copied to the main form.
                clsAttendingProviderData tempVar = (clsAttendingProviderData)((DataRowView)lbxReauditProviders.SelectedItem)["Data"];
                SetAttendingProviderInformation(tempVar, 0);
                frm_Main.ReauditMonths = (int)((DataRowView)lbxReauditProviders.SelectedItem)["Months"];
                frm_Main.ReauditDays = (int)((DataRowView)lbxReauditProviders.SelectedItem)["Days"];
            }
        }
        /// <summary>
        /// HitTest reports RowIndex -1 for headers and blank grid area, so only a double-click on a
        /// data row loads the audit prep.
        /// </summary>
        private void dgrAuditPrep_DoubleClick(object sender, EventArgs e)
        {
            MouseEventArgs mouseArgs = e as MouseEventArgs;
            if (dgrAuditPrep.HitTest(mouseArgs.X, mouseArgs.Y).RowIndex >= 0)
            {
                LoadAuditPrep();
            }
        }

        /// <summary>
        /// Replaces the current visit with one rebuilt from the audit prep in the first selected
        /// grid row; with no selected row it does nothing. The working image is shown at the start
        /// and closed as the last step. Patient, providers, payor, fee schedule, status, notes,
        /// procedures and diagnoses are filled in first. Then the old visit is cleaned up and
        /// swapped out, and the stored document points are pushed into the screen controls.
        /// </summary>
        public void LoadAuditPrep()
        {
            if (dgrAuditPrep.SelectedRows.Count <= 0)
            {
                return;
            }
            cls_LoadingImage.ShowWorkingImage(false);

            clsVisitAuditPrepData visitAuditPrep = (clsVisitAuditPrepData)dgrAuditPrep.SelectedRows[0].Cells["Data"].Value;
            clsLoginUserData selectedUser = visitAuditPrep.User;

            // The visit starts from the main form's default conversion factor and single-procedure
            // preference, dated with the prep's visit date.
            clsVisitMasterData newVisit = new clsVisitMasterData(
                frm_Main.SelectedUser,
                SelectedOffice,
                null,
                frm_Main.Preferences.DefaultConversionFactor,
                visitAuditPrep.VisitDate,
                null,
                null,
                frm_Main.Preferences.SingleProcedure
            );
            clsPatientData patient = visitAuditPrep.Patient;
            string patientID = visitAuditPrep.PatientID;
            // patientLookup is keyed by the trimmed patient ID. The cached entry's Clone() is used
            // only when its PatientID equals the prep's untrimmed ID exactly. For example, a prep
            // ID of " 123" finds key "123", but if the cached ID is "123" the prep's own Patient
            // is kept. An ID not yet cached is added from the prep's patient. With a null ID, the
            // prep's Patient is used unchanged.
            if (patientID != null)
            {
                string trimmedPatientID = visitAuditPrep.PatientID.Trim();
                if (patientLookup.ContainsKey(trimmedPatientID))
                {
                    if (patientLookup[trimmedPatientID].PatientID == visitAuditPrep.PatientID)
                    {
                        patient = patientLookup[trimmedPatientID].Clone();
                    }
                    else
                    {
                        patient = visitAuditPrep.Patient;
                    }
                }
                else
                {
                    AddToPatientLookup(visitAuditPrep.Patient);
                    patient = visitAuditPrep.Patient;
                }
                if (patient != null)
                {
                    patient.isNewPatient = false;
                }
            }
            newVisit.Patient = patient;
            newVisit.PatientID = patientID;
            // Each Tag holds a dictionary from ID to the combo box's DataRowView. An ID that is
            // null or absent from it clears both the object and the ID on the new visit, so a
            // provider or payor no longer listed is dropped rather than loaded.
            var dtAttendingProviders = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
            var dtRequestingProviders = (Dictionary<string, DataRowView>)cboRequestingProvider.Tag;
            var dtPayors = (Dictionary<string, DataRowView>)cboPayor.Tag;
            var dtFeeSchedules = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;
            if (visitAuditPrep.AttendingProviderID != null && dtAttendingProviders.TryGetValue(visitAuditPrep.AttendingProviderID, out DataRowView dr))
            {
                newVisit.AttendingProvider = (clsAttendingProviderData)(dr["Data"]);
                newVisit.AttendingProviderID = visitAuditPrep.AttendingProviderID;
            }
            else
            {
                newVisit.AttendingProvider = null;
                newVisit.AttendingProviderID = null;
            }
            if (visitAuditPrep.RequestingProviderID != null && dtRequestingProviders.TryGetValue(visitAuditPrep.RequestingProviderID, out dr))
            {
                newVisit.RequestingProvider = (clsProvidersRequestingData)(dr["Data"]);
                newVisit.RequestingProviderID = visitAuditPrep.RequestingProviderID;
            }
            else
            {
                newVisit.RequestingProvider = null;
                newVisit.RequestingProviderID = null;
            }
            if (visitAuditPrep.PayorID != null && dtPayors.TryGetValue(visitAuditPrep.PayorID, out dr))
            {
                newVisit.Payor = (clsPayorsData)(dr["Data"]);
                newVisit.PayorID = visitAuditPrep.PayorID;
            }
            else
            {
                newVisit.Payor = null;
                newVisit.PayorID = null;
            }
            // When the fee schedule is not found, only the FeeSchedule object is cleared;
            // FeeScheduleID keeps whatever the constructor set.
            if (visitAuditPrep.FeeScheduleID != null && dtFeeSchedules.TryGetValue(visitAuditPrep.FeeScheduleID, out dr))
            {
                newVisit.Final.FeeScheduleID = visitAuditPrep.FeeScheduleID;
                newVisit.Final.FeeSchedule = (clsFeeScheduleWithoutXMLData)(dr["Data"]);
            }
            else
            {
                newVisit.Final.FeeSchedule = null;
            }
            newVisit.Status = visitAuditPrep.Status;
            newVisit.RVUFacility = visitAuditPrep.RVUFacility;
            newVisit.NoteMacros = visitAuditPrep.NoteMacros;
            newVisit.Notes = visitAuditPrep.Notes;
            // Procedures and diagnoses are stored as gzipped XML. An empty decompressed string
            // skips parsing and leaves an empty procedure dictionary, so the diagnosis rows below
            // attach to nothing.
            if (visitAuditPrep.Procedures != null)
            {
                string procedureXML = DataConversion.GZipToString(visitAuditPrep.Procedures);
                XDocument doc = null;
                Dictionary<int, clsVisitProceduresData> dicProcsFromXML = new Dictionary<int, clsVisitProceduresData>();
                if (procedureXML != "")
                {
                    doc = XDocument.Parse(procedureXML);
                    // FromXML returns procedures keyed by ordinal. Key -1 is read below as the
                    // provider-code entry.
                    dicProcsFromXML = clsVisitProceduresData.FromXML(frm_Main.ProcedureLookup, frm_Main.ProcedureDictionary, frm_Main.Preferences.SingleProcedure, doc, newVisit);
                }

                if (visitAuditPrep.Diagnosis != null)
                {
                    procedureXML = DataConversion.GZipToString(visitAuditPrep.Diagnosis);

                    if (procedureXML != "")
                    {
                        XDocument diagnosisDoc = XDocument.Parse(procedureXML);
                        // Diagnosis Ordinal values of 0 or more are shifted up by one to match the
                        // procedure keys, while negative values stay as they are. currentOrdinal
                        // starts at -2 so the first row always resets the per-procedure counter.
                        // Example: rows with Ordinal 0, 0, 1 map to keys 1, 1, 2 with diagnosis
                        // ordinals 1, 2, 1. The counter restarts on every change between
                        // consecutive rows, so Ordinal 0, 1, 0 gives the second key-1 row ordinal
                        // 1 again.
                        int currentOrdinal = -2;
                        int newDiagOrdinal = 1;
                        foreach (XElement element in diagnosisDoc.Element("table").Elements("row"))
                        {
                            clsVisitDiagnosisData newDiag = null;
                            int elementOrdinal = DataConversion.ToInteger(element.Attribute("Ordinal").Value);
                            if (elementOrdinal >= 0)
                            {
                                elementOrdinal += 1;
                            }
                            if (currentOrdinal != elementOrdinal)
                            {
                                newDiagOrdinal = 1;
                                currentOrdinal = elementOrdinal;
                            }
                            // Codes are matched upper-cased against DiagnosisLookup. Unknown codes
                            // create no diagnosis and do not advance newDiagOrdinal, so the
                            // numbering stays contiguous.
                            if (frm_Main.DiagnosisLookup.ContainsKey(element.Attribute("DiagnosisCode").Value.ToUpper()))
                            {
                                newDiag = new clsVisitDiagnosisData();
                                clsDiagnosisCodesData dbData = frm_Main.DiagnosisLookup[element.Attribute("DiagnosisCode").Value.ToUpper()];
                                newDiag.DiagnosisCode = dbData.Code;
                                newDiag.DiagnosisOrdinal = newDiagOrdinal;
                                newDiagOrdinal += 1;
                                newDiag.DiagnosisDescription = dbData.Description;
                                newDiag.VisitID = newVisit.VisitID;
                                newDiag.Version = dbData.Version;
                            }

                            // A diagnosis is attached only when its procedure key exists in the
                            // dictionary parsed above.
                            if (dicProcsFromXML.ContainsKey(elementOrdinal) && newDiag != null)
                            {
                                dicProcsFromXML[elementOrdinal].AddDiagnosis(newDiag);
                            }

                        }
                    }
                }

                // The procedure stored under key -1 supplies the final provider code rather than a
                // billed procedure.
                if (dicProcsFromXML.TryGetValue(-1, out clsVisitProceduresData provProc))
                {
                    newVisit.Final.ProviderCode = provProc.Code;
                }
            }

            // The outgoing visit is cleaned up before Visit is replaced.
            Visit?.RunCleanup();

            // Visit is set before the points are replayed, because the macro check in case 5 reads
            // Visit.NoteMacros and must see the new visit's macros.
            if (visitAuditPrep.AuditedDocument != null)
            {
                newVisit.AuditedDocument = visitAuditPrep.AuditedDocument;
                newVisit.AuditedDocumentID = visitAuditPrep.AuditedDocumentID;
                Visit = newVisit;

                List<string> missingMacroIDs = new List<string>();
                foreach (clsPagesData page in visitAuditPrep.AuditedDocument.Pages)
                {
                    foreach (clsPointsData point in page.Points)
                    {
                        // Points are routed by ElementTypeID: 1 to the active history control, 2
                        // to the exam control, 3 to the decision controls, and 5 to note macros.
                        // Any other type is ignored.
                        switch (point.ElementTypeID)
                        {
                            case 1:
                                // The history control is picked by HistoryScreenID. A screen ID
                                // matching none of the three layouts leaves it null, and the point
                                // is skipped.
                                iInteliNoteSettable currentControl = null;
                                if (HistoryScreenID == Convert.ToInt32(enumHistoryScreens.For1HistoryAnd3Exams))
                                {
                                    currentControl = MibemexVariables.GetData<iInteliNoteSettable>("HistoryControl");
                                }
                                else if (HistoryScreenID == Convert.ToInt32(enumHistoryScreens.For2HistoriesAnd1Exam))
                                {
                                    currentControl = MibemexVariables.GetData<iInteliNoteSettable>("IPPEHistoryControl");
                                }
                                else if (HistoryScreenID == Convert.ToInt32(enumHistoryScreens.For3HistoriesAnd1Exam))
                                {
                                    currentControl = MibemexVariables.GetData<iInteliNoteSettable>("AWVHistoryControl");
                                }
                                if (currentControl != null)
                                {
                                    currentControl.InteliNoteSetElement(point.ElementID.ToString(), true, point.ElementCategoryID, point.Ordinal);
                                }
                                break;
                            case 2:
                                MibemexVariables.GetData<iInteliNoteSettable>("ExamControl").InteliNoteSetElement(point.ElementID.ToString(), true, point.ElementCategoryID, point.Ordinal);
                                break;
                            case 3:
                                // AMA contributing-factor points go to both the standard and the
                                // AMA decision controls with ordinal -1. When ElementID is a real
                                // ID, OtherGUID holds the category as an integer. When ElementID
                                // is -1, OtherGUID has the form category+element and is split at
                                // the plus sign; any other number of parts sets nothing.
                                if (point.ElementCategoryID == Convert.ToInt32(enumDecisionMakingTypes.AMAContributingFactor))
                                {
                                    iInteliNoteSettable decisionControl = MibemexVariables.GetData<iInteliNoteSettable>("DecisionControl");
                                    iInteliNoteSettable currentControlAMA = MibemexVariables.GetData<iInteliNoteSettable>("AMADecisionControl");
                                    if (point.ElementID != -1)
                                    {
                                        decisionControl.InteliNoteSetElement(point.ElementID.ToString(), true, DataConversion.ToInteger(point.OtherGUID), -1);
                                        currentControlAMA.InteliNoteSetElement(point.ElementID.ToString(), true, DataConversion.ToInteger(point.OtherGUID), -1);
                                    }
                                    else
                                    {
                                        string[] splitGUID = point.OtherGUID.Split(new char[] { '+' });
                                        if (splitGUID.Count() == 2)
                                        {
                                            decisionControl.InteliNoteSetElement(splitGUID[1], true, DataConversion.ToInteger(splitGUID[0]), -1);
                                            currentControlAMA.InteliNoteSetElement(splitGUID[1], true, DataConversion.ToInteger(splitGUID[0]), -1);
                                        }
                                    }
                                }
                                else if (point.ElementCategoryID > Convert.ToInt32(enumDecisionMakingTypes.AMAMedicalDecisionMaking))
                                {
                                    MibemexVariables.GetData<iInteliNoteSettable>("AMADecisionControl").InteliNoteSetElement(point.ElementID.ToString(), true, -1, point.Ordinal);
                                }
                                else
                                {
                                    MibemexVariables.GetData<iInteliNoteSettable>("DecisionControl").InteliNoteSetElement(point.ElementID.ToString(), true, -1, point.Ordinal);
                                }

                                break;
                            case 5:
                                // Macro points whose ID is not already in the visit's macro list
                                // are gathered so they can be fetched together in one call.
                                if (!Visit.NoteMacros.Exists(n => n.NoteMacroID == point.OtherGUID))
                                {
                                    missingMacroIDs.Add(point.OtherGUID);
                                }
                                break;
                        }
                    }
                }
                if (missingMacroIDs.Any())
                {
                    NoteMacros macros = new NoteMacros();
                    List<clsNoteMacrosData> missingMacros = macros.GetNoteMacros(missingMacroIDs);
                    // Macros belonging to another office are discarded. The loop iterates the
                    // separate list returned by FindAll, so removing items from missingMacros does
                    // not disturb the enumeration.
                    foreach (clsNoteMacrosData missingMacro in missingMacros.FindAll(n => n.OfficeID != SelectedOffice.OfficeID))
                    {
                        missingMacros.Remove(missingMacro);
                    }
                    foreach (clsNoteMacrosData macro in missingMacros)
                    {
                        Visit.NoteMacros.Add(macro);
                        // Each recovered macro is appended to the visit text as "name - contents"
                        // followed by a line break. Afterwards the whole macro list is passed to
                        // AddMacrosToVisit.
                        AddMacroToVisit(macro.MacroName + " - " + macro.MacroContents + Environment.NewLine);
                    }
                    AddMacrosToVisit(Visit.NoteMacros);
                }
            }
            else
            {
                Visit = newVisit;
            }
            // The other-visit document ID is cleared, and the audited document ID is recorded
            // locally and under the CurrentVisitAuditedDocumentID key of the shared
            // MibemexVariables store. The loaded prep is remembered before the variance is
            // recalculated.
            otherVisitSavedDocumentID = "";
            SavedVisitsAuditedDocumentID = visitAuditPrep.AuditedDocumentID;
            MibemexVariables.SetData<string>("CurrentVisitAuditedDocumentID", visitAuditPrep.AuditedDocumentID);
            SelectedAuditPrep = visitAuditPrep;
            SetVariance();
            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// The variance is recalculated by the main form, not by this control.
        /// </summary>
        private void SetVariance()
        {
            frm_Main.SetVariance();
        }

        private void cboAttendingProvider_DropDown(object sender, EventArgs e)
        {
        }

        private void cboRequestingProvider_DropDown(object sender, EventArgs e)
        {
        }

        private void cboFeeSchedule_DropDown(object sender, EventArgs e)
        {
        }


        #region Teaching Physician

        /// <summary>
        /// Rebuilds the tab set so the Teaching Physician tab appears or disappears, and sets the
        /// teaching-physician code question when checked. Outside loading, the visit's
        /// primary-care-exception flag is recomputed, since that condition depends on this box.
        /// </summary>
        private void cbxTeachingPhysician_CheckedChanged(object sender, EventArgs e)
        {
            SetPatientTabs();
            if (cbxTeachingPhysician.Checked)
            {
                SetTeachingPhysicianCodeQuestion();
            }
            if (!IsLoading)
            {
                Visit.HasPrimaryCareException = Check2022PrimaryCareExceptionConditionMet(out _);
            }
        }

        /// <summary>
        /// Unchecking needs a Yes answer, which also clears every answer on the Teaching Physician
        /// question tab and resets the resident selection to the first item. Checking brings the
        /// Teaching Physician tab to the front if it is currently shown.
        /// </summary>
        private void cbxTeachingPhysician_Click(object sender, EventArgs e)
        {
            if (cbxTeachingPhysician.Checked)
            {
                if (MessageBox.Show(this, "Remove Teaching Physician?", "Teaching Physician", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    if (OtherQuestionTabLookup.TryGetValue(Convert.ToInt32(enumOtherQuestions.TeachingPhysician), out TabPage tpTP))
                    {
                        if (tpTP is QuestionTab tp)
                        {
                            // Questions are numbered 1..QuestionCount.
                            for (int i = 1; i <= tp.QuestionCount; i++)
                            {
                                // Clearing the answers keeps no stale teaching-physician responses
                                // on the visit once the option is removed.
                                tp.SetAnswer(i, false);
                            }
                        }
                    }
                    cboResident.SelectedIndex = 0;
                    cbxTeachingPhysician.Checked = false;
                }
            }
            else
            {
                cbxTeachingPhysician.Checked = true;

                if (lstPatientTabs.TryGetValue("Teaching Physician", out TabPage tpTP) && tabcPatientTabs.TabPages.Contains(tpTP))
                {
                    tabcPatientTabs.SelectedTab = tpTP;
                }
            }
        }
        #endregion

        /// <summary>
        /// The flags skip tab rebuilding and change logging when the box changes during a date
        /// change, a question update or a load. The logged value is the hash of the text True or
        /// False.
        /// </summary>
        private void cbxSharedVisit_CheckedChanged(object sender, EventArgs e)
        {
            if (!isDateChange && !isChangingQuestions && !IsLoading)
            {
                SetPatientTabs();
                frm_Main.handleElementChange(cbxSharedVisit,
                                "ctrlPatient.SplitShared",
                                "Split/Shared",
                                cbxSharedVisit.Checked ? Convert.ToInt32(clsEnumConstants.enumValueChangeType.Checked) : Convert.ToInt32(clsEnumConstants.enumValueChangeType.Unchecked),
                                cbxSharedVisit.Checked.ToString().GetHashCode(),
                                null, null, null, 1, null, false);
            }
        }

        /// <summary>
        /// Handles three cases. With no selection, the provider is cleared. A DBNull value marks a
        /// placeholder row: the new-item row opens the management dialog and any other placeholder
        /// clears the provider. A real provider object is stored and logged by its ProviderID hash.
        /// Each case then refreshes the reaudit period.
        /// </summary>
        private void cboAttendingProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked || IsLoading)
            {
                return;
            }

            if (cboAttendingProvider.SelectedItem == null)
            {
                Console.WriteLine("Null");
                Visit.AttendingProvider = null;
                Visit.AttendingProviderID = "";
                frm_Main.handleElementChange(cboAttendingProvider,
                                "ctrlPatient.AttendingProvider",
                                "Attending Provider",
                                Convert.ToInt32(clsEnumConstants.enumValueChangeType.StateChange),
                                "".GetHashCode(),
                                null, null, null, 1, null, false);
            }
            else if (cboAttendingProvider.SelectedValue is DBNull)
            {
                Console.WriteLine("DBNull");
                Visit.AttendingProvider = null;
                Visit.AttendingProviderID = "";
                // The placeholder row is recognised by its ProviderID column equalling
                // NEW_MANAGEMENT_ITEM_ID; choosing it opens management instead of logging a
                // change.
                if ((string)((DataRowView)cboAttendingProvider.SelectedItem)["ProviderID"] == NEW_MANAGEMENT_ITEM_ID)
                {
                    ShowManagement("Attending Provider", true);
                }
                else
                {
                    frm_Main.handleElementChange(cboAttendingProvider,
                                "ctrlPatient.AttendingProvider",
                                "Attending Provider",
                                Convert.ToInt32(clsEnumConstants.enumValueChangeType.StateChange),
                                "".GetHashCode(),
                                null, null, null, 1, null, false);
                }

            }
            else
            {
                Console.WriteLine("OldProviderID: {0}", Visit.AttendingProviderID);
                Visit.AttendingProvider = (clsAttendingProviderData)cboAttendingProvider.SelectedValue;
                Visit.AttendingProviderID = Visit.AttendingProvider.ProviderID;
                frm_Main.handleElementChange(cboAttendingProvider,
                                "ctrlPatient.AttendingProvider",
                                "Attending Provider",
                                Convert.ToInt32(clsEnumConstants.enumValueChangeType.TextChanged),
                                Visit.AttendingProvider.ProviderID.GetHashCode(),
                                null, null, null, 1, null, false);

                // A provider's fee schedule is applied only when the visit has none yet and the
                // provider is not being re-set, so a fee schedule already on the visit is kept.
                if (Visit.AttendingProvider.FeeScheduleID != null && Visit.Final.FeeSchedule == null && !IsLoading && !ReloadSettingAP)
                {
                    SetFeeScheduleInformation(Visit.AttendingProvider.FeeScheduleID, 0);
                }

                Console.WriteLine("ProviderID: {0}", Visit.AttendingProviderID);
            }
            GetProviderReauditPeriod();

            // Listeners receive the provider table and the combo text, except when InteliNote made
            // the change, so that change is not reported back to its source.
            if (onProviderListUpdate != null && !providerChangedByInteliNote)
            {
                Tuple<DataTable, string> transferInfo = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                onProviderListUpdate(transferInfo, new EventArgs());
            }
        }

        /// <summary>
        /// The main form's split flag is set before SetPatientTabs, since the tab layout reads it.
        /// </summary>
        private void cbxSplitVisit_CheckedChanged(object sender, EventArgs e)
        {
            frm_Main.IsSplitVisit = cbxSplitVisit.Checked;
            SetPatientTabs();
        }

        private void rbtnPrimaryProvider_CheckedChanged(object sender, EventArgs e)
        { }

        /// <summary>
        /// Without a patient the box is emptied so no name shows with no record behind it. In a
        /// split visit the name is copied to the parent and child visits.
        /// </summary>
        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
            if (Visit.Patient == null)
            {
                txtFirstName.Text = "";
                return;
            }

            Visit.Patient.FirstName = txtFirstName.Text;
            if (frm_Main.IsSplitVisit)
            {
                if (Visit.ParentVisit != null)
                {
                    Visit.ParentVisit.Patient.FirstName = Visit.Patient.FirstName;
                }
                if (Visit.ChildVisit != null)
                {
                    Visit.ChildVisit.Patient.FirstName = Visit.Patient.FirstName;
                }
            }

            // onPatientChange receives a new patient object built from the current form values. It
            // is not raised while patDataChangedFromID_TextChanged is set, so filling the fields
            // from a patient ID lookup is not reported as an edit.
            if (onPatientChange != null && !patDataChangedFromID_TextChanged)
            {
                var pat = new Mibemex.DataAccess.Office.Patient.clsPatientData();

                pat.PatientID = txtPatientID.Text.Trim();
                pat.OfficeID = Visit.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                onPatientChange(pat, e);
            }
        }

        /// <summary>
        /// Works like the first-name handler. The last name is stored, copied to linked split
        /// visits and reported unless the patient-ID lookup caused the change.
        /// </summary>
        private void txtLastName_TextChanged(object sender, EventArgs e)
        {
            if (Visit.Patient == null)
            {
                txtLastName.Text = "";
                return;
            }
            Visit.Patient.LastName = txtLastName.Text;
            if (frm_Main.IsSplitVisit)
            {
                if (Visit.ParentVisit != null)
                {
                    Visit.ParentVisit.Patient.LastName = Visit.Patient.LastName;
                }
                if (Visit.ChildVisit != null)
                {
                    Visit.ChildVisit.Patient.LastName = Visit.Patient.LastName;
                }
            }

            if (onPatientChange != null && !patDataChangedFromID_TextChanged)
            {
                var pat = new Mibemex.DataAccess.Office.Patient.clsPatientData();

                pat.PatientID = txtPatientID.Text.Trim();
                pat.OfficeID = Visit.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                onPatientChange(pat, e);
            }
        }

        /// <summary>
        /// The visit stores the DOB as a short date string, or as an empty string when the picker
        /// has no value or holds DateTime.MinValue. The event object instead formats the DOB
        /// property as yyyy-MM-dd.
        /// </summary>
        private void dtpDOB_ValueChanged(object sender, EventArgs e)
        {
            if (Visit.Patient == null)
            {
                return;
            }

            Visit.Patient.DOB = dtpDOB.Value != null && dtpDOB.Value.Value != DateTime.MinValue ? dtpDOB.Value.Value.ToShortDateString() : "";
            if (frm_Main.IsSplitVisit)
            {
                if (Visit.ParentVisit != null)
                {
                    Visit.ParentVisit.Patient.DOB = Visit.Patient.DOB;
                }
                if (Visit.ChildVisit != null)
                {
                    Visit.ChildVisit.Patient.DOB = Visit.Patient.DOB;
                }
            }

            if (onPatientChange != null && !patDataChangedFromID_TextChanged)
            {
                var pat = new Mibemex.DataAccess.Office.Patient.clsPatientData();

                pat.PatientID = txtPatientID.Text.Trim();
                pat.OfficeID = Visit.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                onPatientChange(pat, e);
            }
        }
        /// <summary>
        /// The status is written only when the main form is not loading, but the change is logged
        /// every time. The logged value is the hash of rbtnEstablished.Checked, which for a bool is
        /// 1 for true and 0 for false.
        /// </summary>
        private void rbtnNew_CheckedChanged(object sender, EventArgs e)
        {
            if (!frm_Main.isLoading)
            {
                Visit.Status = rbtnNew.Checked ? "New" : "Established";
            }
            frm_Main.handleElementChange(null, "ctrlPatient.Status",
                        "Patient - Status",
                        Convert.ToInt32(clsEnumConstants.enumValueChangeType.TextChanged),
                        rbtnEstablished.Checked.GetHashCode(),
                        null, null, null, 1, null, false);
        }

        /// <summary>
        /// Both the button being unchecked and the one being checked raise this event; only the
        /// newly checked one continues. Its text becomes the Gender value. Gender is updated even
        /// during loading, but the patient record and linked split visits are updated only outside
        /// loading.
        /// </summary>
        private void rbtnGender_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton selectedGender = (RadioButton)sender;
            if (!selectedGender.Checked)
            {
                return;
            }
            Gender = selectedGender.Text;
            if (Visit.Patient != null && !frm_Main.isLoading)
            {
                Visit.Patient.Gender = Gender;
                if (frm_Main.IsSplitVisit)
                {
                    if (Visit.ParentVisit != null)
                    {
                        Visit.ParentVisit.Patient.Gender = Visit.Patient.Gender;
                    }
                    if (Visit.ChildVisit != null)
                    {
                        Visit.ChildVisit.Patient.Gender = Visit.Patient.Gender;
                    }
                }
            }
            if (onPatientChange != null && !patDataChangedFromID_TextChanged)
            {
                var pat = new Mibemex.DataAccess.Office.Patient.clsPatientData();

                pat.PatientID = txtPatientID.Text.Trim();
                pat.OfficeID = Visit.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                onPatientChange(pat, e);
            }
        }

        /// <summary>
        /// Follows the attending-provider logic: clear on no selection, open management or clear on
        /// a placeholder row, otherwise store and log the provider. Only Locked guards this
        /// handler, so it also runs while loading, and it does not raise onProviderListUpdate.
        /// </summary>
        private void cboRequestingProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            if (cboRequestingProvider.SelectedItem == null)
            {
                Console.WriteLine("Null");
                Visit.RequestingProvider = null;
                Visit.RequestingProviderID = "";
                frm_Main.handleElementChange(cboRequestingProvider, "ctrlPatient.RequestingProvider",
                        "Requesting Provider",
                        Convert.ToInt32(clsEnumConstants.enumValueChangeType.StateChange),
                        "".GetHashCode(),
                        null, null, null, 1, null, false);
            }
            else if (cboRequestingProvider.SelectedValue is DBNull)
            {
                Console.WriteLine("DBNull");
                Visit.RequestingProvider = null;
                Visit.RequestingProviderID = "";
                if ((string)((DataRowView)cboRequestingProvider.SelectedItem)["ProviderID"] == NEW_MANAGEMENT_ITEM_ID)
                {
                    ShowManagement("Requesting Provider", true);
                }
                else
                {
                    frm_Main.handleElementChange(cboRequestingProvider, "ctrlPatient.RequestingProvider",
                        "Requesting Provider",
                        Convert.ToInt32(clsEnumConstants.enumValueChangeType.StateChange),
                        "".GetHashCode(),
                        null, null, null, 1, null, false);
                }
            }
            else
            {
                Console.WriteLine("OldProviderID: {0}", Visit.RequestingProviderID);
                Visit.RequestingProvider = (clsProvidersRequestingData)cboRequestingProvider.SelectedValue;
                Visit.RequestingProviderID = Visit.RequestingProvider.ProviderID;
                frm_Main.handleElementChange(cboRequestingProvider,
                                "ctrlPatient.RequestingProvider",
                                "Requesting Provider",
                                Convert.ToInt32(clsEnumConstants.enumValueChangeType.TextChanged),
                                Visit.RequestingProviderID.GetHashCode(),
                                null, null, null, 1, null, false);
                Console.WriteLine("ProviderID: {0}", Visit.RequestingProviderID);
            }
        }
#endregion
    }
}
