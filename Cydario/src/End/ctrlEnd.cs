/*
 * Loads a visit into the end screen's fields and procedure editors, and writes the editors' state
 * back to the visit on save. HandleVisitChange drives a reload. It logs editor changes when split
 * visits are being swapped, pauses loading, runs LoadVisitInfo, sets up the calculator and
 * variance, then resumes and restores the variance and the medical necessity panel. LoadVisitInfo
 * sorts procedure records into provider and reviewer E/M editors and into chains of
 * other-procedure editors. It also restores the medical necessity answers, the DC state and the
 * selected E/M code. Save rebuilds Visit.Procedures from those editors and passes audit changes to
 * the main form.
 */
using Mibemex;
using Mibemex.Business;
using Mibemex.Business.Calculator;
using Mibemex.Business.End;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {
        /// <summary>
        /// Rebuilds every field of the end screen from Visit, so Visit, its Final record and
        /// frm_Main must already hold the visit being shown.
        /// </summary>
        private void LoadVisitInfo()
        {
            // Read before any question or DC handling below runs, so the assignment to cboVariance
            // at the end restores the value as it was on entry.
            string originalVariance = Visit.Final.Variance ?? "";

            // When the visit date changed on load, the code lists and both E/M editors' data
            // sources are refreshed before any visit values are bound to them below.
            if (frm_Main.ctrl_Patient.VisitDateChangedOnLoad)
            {
                LoadProcedures();
                LoadDiagnoses();
                LoadModifiers(true);
                ProviderEM.refreshDataSources(true);
                ReviewerEM.refreshDataSources(true);
            }

            SetPatientInfo();
            SetListCodes();

            txtStatus.Text = Visit.Status;
            txtProviderName.Text = Visit.AttendingProvider != null ? Visit.AttendingProvider.LastName + ", " + Visit.AttendingProvider.FirstName : "";
            txtRequesterName.Text = Visit.RequestingProvider != null ? Visit.RequestingProvider.LastName + ", " + Visit.RequestingProvider.FirstName : "";

            txtFaceToFace.Text = Visit.Final != null && Visit.Final.FaceToFaceTime != null ? Visit.Final.FaceToFaceTime.ToString() : "";


            // A time of -1 means unset and is shown blank, so PsychTime -1 gives "" and 15 gives
            // "15"; face-to-face time uses a null check instead.
            txtPsychiatric.Text = Visit.Final != null && Visit.Final.PsychTime != -1 ? Visit.Final.PsychTime.ToString() : "";
            txtProlonged.Text = Visit.Final != null && Visit.Final.ProlongedTime != -1 ? Visit.Final.ProlongedTime.ToString() : "";
            txtCounseling.Text = Visit.Final != null && Visit.Final.CounselingTime != -1 ? Visit.Final.CounselingTime.ToString() : "";
            txtClinicalStaff.Text = Visit.Final != null && Visit.Final.ClinicalStaffTime != -1 ? Visit.Final.ClinicalStaffTime.ToString() : "";
            txtProlongedClinicalStaff.Text = Visit.Final != null && Visit.Final.ProlongedClinicalStaffTime != -1 ? Visit.Final.ProlongedClinicalStaffTime.ToString() : "";
            cbxUseTypicalTimeSpent.Checked = Visit.Final.TimeBased;

            // Per-ordinal single-procedure flags and both root editors are emptied so nothing from
            // the previous visit survives the rebuild.
            dictSingleProcedures.Clear();
            ProviderOtherProcRoot.Clear();
            ReviewerOtherProcRoot.Clear();

            List<clsVisitProceduresData> ProcedureData = new List<clsVisitProceduresData>();

            // Sorting by Ordinal puts the E/M records (-1) first and feeds later ordinals to the
            // editor chains in ascending order.
            ProcedureData = Visit.Procedures.OrderBy(o => o.Ordinal).ToList();

            // Each side needs one ordinal-1 record to fill its root editor; the query is counted
            // before any record is added.
            IEnumerable<clsVisitProceduresData> qry = from o in ProcedureData
                                                      where o.Ordinal == 1
                                                      select o;


            // With no ordinal-1 record both sides get a blank one; with one, only the other side
            // is added (the first constructor argument picks the side); with two or more nothing
            // is added.
            switch (qry.Count())
            {
                case 0:
                    // Missing initial Provider record and Reviewer record
                    ProcedureData.Add(new clsVisitProceduresData(true, 1, Visit.VisitID, false));
                    ProcedureData.Add(new clsVisitProceduresData(false, 1, Visit.VisitID, false));
                    break;
                case 1:
                    // Missing initial Provider record or Reviewer record
                    if (qry.First().Provider == true)
                        ProcedureData.Add(new clsVisitProceduresData(false, 1, Visit.VisitID, false));
                    else
                        ProcedureData.Add(new clsVisitProceduresData(true, 1, Visit.VisitID, false));
                    break;
            }

            // clear out visits' procedures, we'll be adding the ctrls back instead of DB in save procedure
            Visit.ClearProcedures();
            // Each processor starts at its root editor and moves to the editor returned by AddNew,
            // so after the loop it points to the last editor of its side's chain.
            ctrlEndDxProc ProviderProcessor = ProviderOtherProcRoot;
            ctrlEndDxProc ReviewerProcessor = ReviewerOtherProcRoot;
            // Layout stays suspended while editors are added to the panel and is resumed after the
            // reviewer buttons are colored.
            pnlProviderProcedures.SuspendLayout();

            // Initial modifier and diagnosis lists are cleared here and refilled below with copies
            // taken as each record is bound.
            ProviderEM.ClearInitialModifiersAndDiagnoses();
            ReviewerEM.ClearInitialModifiersAndDiagnoses();
            ReviewerOtherProcRoot.ClearInitialModifiersAndDiagnoses();
            ProviderOtherProcRoot.ClearInitialModifiersAndDiagnoses();

            foreach (clsVisitProceduresData ProcData in ProcedureData)
            {
                // Diagnoses are sorted first so the initial copies below hold them in the same
                // order as the bound data.
                ProcData.Diagnoses = ProcData.GetSortedDiagnoses();
                // Ordinal -1 marks the E/M record, which goes to ProviderEM or ReviewerEM instead
                // of a procedure chain.
                if (ProcData.Ordinal == -1)
                {
                    if (ProcData.Provider)
                    {
                        ProviderEM.Data = ProcData;
                        ProviderEM.lstInitialModifiers = ProcData.CopyModifierList();
                        ProviderEM.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                    }
                    else
                    {
                        // For a new visit that has a parent visit, modifier 25 is added to the
                        // reviewer E/M record before its initial copy is taken, so it is part of
                        // that baseline.
                        if (Visit.isNewVisit && Visit.ParentVisit != null)
                            ProcData.AddModifier("25", false);
                        ReviewerEM.Data = ProcData;
                        ReviewerEM.lstInitialModifiers = ProcData.CopyModifierList();
                        ReviewerEM.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                    }
                }
                else
                {
                    bool isSingle;
                    // Provider and reviewer flags for one ordinal are combined with OR, so
                    // provider false and reviewer true for ordinal 2 store true.
                    if (dictSingleProcedures.TryGetValue(ProcData.Ordinal, out isSingle))
                        dictSingleProcedures[ProcData.Ordinal] = isSingle || ProcData.SingleProcedure;
                    else
                        dictSingleProcedures[ProcData.Ordinal] = ProcData.SingleProcedure;

                    // Ordinal-1 records fill the root editors and are the only records put back
                    // into Visit here, after Visit.ClearProcedures emptied it.
                    if (ProcData.Ordinal == 1)
                    {
                        if (ProcData.Provider)
                        {
                            ProviderOtherProcRoot.Data = ProcData;
                            ProviderOtherProcRoot.lstInitialModifiers = ProcData.CopyModifierList();
                            ProviderOtherProcRoot.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                        }
                        else
                        {
                            ReviewerOtherProcRoot.Data = ProcData;
                            ReviewerOtherProcRoot.lstInitialModifiers = ProcData.CopyModifierList();
                            ReviewerOtherProcRoot.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                        }
                        Visit.AddReplaceProcedure(ProcData);
                    }
                    else if (ProcData.Provider)
                    {
                        // AddNew appends an editor for the record and returns it, so the chain
                        // grows at its tail.
                        ProviderProcessor = ProviderProcessor.AddNew(ProcData);
                        ProviderProcessor.lstInitialModifiers = ProcData.CopyModifierList();
                        ProviderProcessor.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                    }
                    else
                    {
                        ReviewerProcessor = ReviewerProcessor.AddNew(ProcData);
                        ReviewerProcessor.lstInitialModifiers = ProcData.CopyModifierList();
                        ReviewerProcessor.lstInitialDiagnoses = ProcData.CopyDiagnosisList(false);
                    }
                }
            }

            // If the last editor on a side holds a code or diagnoses, a blank editor is appended
            // so the chain ends with an empty entry for new input.
            if (ProviderProcessor.Procedure != "" || ProviderProcessor.DiagnosisCodes != null)
                ProviderProcessor = ProviderProcessor.AddNew(null);
            if (ReviewerProcessor.Procedure != "" || ReviewerProcessor.DiagnosisCodes != null)
                ReviewerProcessor = ReviewerProcessor.AddNew(null);
            // When the chains end at different ordinals, the side ending at the lower ordinal is
            // chosen. If its last editor is blank, it takes the single-procedure flag stored for
            // that ordinal, when one exists.
            if (ProviderProcessor.ProcedureOrdinal != ReviewerProcessor.ProcedureOrdinal)
            {
                ctrlEndDxProc excessProcessor = ProviderProcessor.ProcedureOrdinal < ReviewerProcessor.ProcedureOrdinal ? ProviderProcessor : ReviewerProcessor;
                if (excessProcessor.Procedure == "" && excessProcessor.DiagnosisCodes == null)
                {
                    bool? isSingle = GetSingleProcedureState(excessProcessor.ProcedureOrdinal);
                    if (isSingle != null)
                    {
                        excessProcessor.SingleProcedure = (bool)isSingle;
                    }
                }
            }

            // New visits take MDMRequired and PreferTime from stored session values, defaulting to
            // false when none is stored.
            if (Visit.isNewVisit)
            {
                bool loadValue = false;
                if (MibemexVariables.DataExists("RequireMDM"))
                    loadValue = MibemexVariables.GetData<bool>("RequireMDM");
                Visit.Final.MDMRequired = loadValue;

                loadValue = false;
                if (MibemexVariables.DataExists("PreferTime"))
                    loadValue = MibemexVariables.GetData<bool>("PreferTime");
                Visit.Final.PreferTime = loadValue;
            }

            ReviewerEM.ColorButtons(null);
            pnlProviderProcedures.ResumeLayout();

            // Fees and RVUs are loaded after both chains are fully built.
            ReviewerOtherProcRoot.LoadFeesAndRVUs();
            ProviderOtherProcRoot.LoadFeesAndRVUs();

            // get the service type from the main form

            if (frm_Main.Service != null)
            {

                // Walks up the parent chain, putting each ancestor in front, so a type B whose
                // parent is A shows "A - B".
                Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData stData = frm_Main.Service;
                StringBuilder stText = new StringBuilder();
                stText.Append(frm_Main.Service.ServiceType);

                while (stData.Parent != null)
                {
                    stData = stData.Parent;
                    stText.Insert(0, stData.ServiceType + " - ");
                }

                txtServiceType.Text = stText.ToString();
            }
            else
            {
                txtServiceType.Text = "";
            }

            // get the visit date from the data instead of main form
            VarianceCalculator.VisitDate = Visit.VisitDate;
            // The visit date comes from Visit, not from the main form.
            txtVisitDate.Text = Visit.VisitDate.ToShortDateString();
            txtUserName.Text = frm_Main.SelectedUser.UserDisplay;
            txtResidentName.Text = Visit.Resident != null ? Visit.Resident.LastName + ", " + Visit.Resident.FirstName : "";
            txtPayorName.Text = Visit.Payor != null ? Visit.Payor.PayorName : "";
            ShowFeeSchedule();

            txtHistoryLevel.Text = frm_Main.HistoryValue;
            txtExamLevel.Text = frm_Main.ExamValue;
            txtDecisionLevel.Text = frm_Main.DecisionValue;
            SetDecisionHeaders();
            GetDecisionLevels();
            // The conversion factor is cast to decimal because the numeric control holds decimals.
            nudConversionFactor.Value = (decimal)Visit.FeeConversionFactor;

            // Each question is reset to an unanswered record for this visit that keeps its
            // question number. Questions 2 and 3 start disabled until an earlier answer enables
            // them.
            ctrlEndQuestion3.Data = new clsVisitMedicalNecessityData
            {
                QuestionNumber = ctrlEndQuestion3.Data.QuestionNumber,
                Selection = false,
                VisitID = Visit.VisitID
            };
            ctrlEndQuestion2.Data = new clsVisitMedicalNecessityData
            {
                QuestionNumber = ctrlEndQuestion2.Data.QuestionNumber,
                Selection = false,
                VisitID = Visit.VisitID
            };
            ctrlEndQuestion1.Data = new clsVisitMedicalNecessityData
            {
                QuestionNumber = ctrlEndQuestion1.Data.QuestionNumber,
                Selection = false,
                VisitID = Visit.VisitID
            };
            ctrlEndQuestion1.isNull = true;
            ctrlEndQuestion2.QuestionEnabled = false;
            ctrlEndQuestion3.QuestionEnabled = false;

            bool dbComputed = false;

            string dbComputedCode = null;
            Dictionary<int, clsVisitMedicalNecessityData> dictQuestions = new Dictionary<int, clsVisitMedicalNecessityData>();


            // Dictionary.Add throws if two records share a question number.
            foreach (clsVisitMedicalNecessityData MNData in Visit.MedicalNecessity)
            {
                dictQuestions.Add(MNData.QuestionNumber, MNData);
            }


            // A yes on question 1 keeps questions 2 and 3 disabled; a no enables question 2.
            if (dictQuestions.ContainsKey(1))
            {
                ctrlEndQuestion1.Data = dictQuestions[1];
                if (dictQuestions[1].Selection)
                {
                    ctrlEndQuestion1.IsYes = true;
                    ctrlEndQuestion2.QuestionEnabled = false;
                    ctrlEndQuestion3.QuestionEnabled = false;
                }
                else
                {
                    ctrlEndQuestion1.IsNo = true;
                    ctrlEndQuestion2.QuestionEnabled = true;
                }
            }
            else
                ctrlEndQuestion1.isNull = true;

            // ManualList is true whenever a question 3 record exists, whatever its answer.
            bool ManualList = dictQuestions.TryGetValue(3, out clsVisitMedicalNecessityData MN3Data);

            if (dictQuestions.ContainsKey(2))
            {
                ctrlEndQuestion2.Data = dictQuestions[2];

                // On a yes for question 2, the code list selection uses the stored user code up to
                // the first '/' or 'x'. For example, 99213/25 selects 99213.
                if (dictQuestions[2].Selection)
                {
                    if (ctrlEndQuestion2.QuestionEnabled)
                    {
                        ctrlEndQuestion2.IsYes = true;
                        lbxMNQCodes.Visible = true;
                    }

                    lbxMNQCodes.SelectedValue = Visit.Final.UserCode?.Split(new Char[] { '/', 'x' }) [ 0 ];

                    // A stored user code marks the result as computed from that code. With an
                    // empty code and no question 3 record, it is marked computed and the panel is
                    // shown after load.
                    if (Visit.Final.UserCode != "")
                    {
                        dbComputed = true;
                        dbComputedCode = Visit.Final.UserCode;
                    }
                    else if (!ManualList)
                    {
                        dbComputed = true;
                        dbComputedCode = Visit.Final.UserCode;
                        ShowMedicalNecessityAfterLoad = true;
                    }

                    ctrlEndQuestion3.QuestionEnabled = false;
                }
                else
                {
                    if (ctrlEndQuestion2.QuestionEnabled)
                    {
                        ctrlEndQuestion2.IsNo = true;

                        ctrlEndQuestion3.QuestionEnabled = true;
                    }
                }
            }
            else
            {
                ctrlEndQuestion2.isNull = true;
            }

            // A yes on an enabled question 3 takes the stored user code as the calculated code and
            // marks the result computed with no code.
            if (ManualList)
            {
                ctrlEndQuestion3.Data = MN3Data;

                if (MN3Data.Selection)
                {
                    if (ctrlEndQuestion3.QuestionEnabled)
                    {
                        ctrlEndQuestion3.IsYes = true;

                        CalculatedCPTCode = Visit.Final.UserCode;

                        dbComputed = true;
                        dbComputedCode = null;
                    }
                }
                else
                {
                    if (ctrlEndQuestion3.QuestionEnabled)
                    {
                        ctrlEndQuestion3.IsNo = true;
                    }
                }
            }
            else
            {
                ctrlEndQuestion3.isNull = true;
            }

            // The code list is hidden and cleared unless DC is set and question 2 is yes. Under
            // DC, the computed state is dropped when neither question 2 nor question 3 is yes.
            if (Visit.Final.DC)
            {
                if (!ctrlEndQuestion2.IsYes)
                {
                    lbxMNQCodes.Visible = false;
                    lbxMNQCodes.SelectedItem = null;
                    if (!ctrlEndQuestion3.IsYes)
                    {
                        dbComputed = false;
                        dbComputedCode = null;
                    }
                }
            }
            else
            {
                lbxMNQCodes.Visible = false;
                lbxMNQCodes.SelectedItem = null;
            }

            // SetDC receives the decision reached by the question handling above.
            SetDC(dbComputed, dbComputedCode);

            // The main form's modifier list follows the DC flag, and the Contains check keeps DC
            // from being added twice.
            if (Visit.Final.DC)
            {
                if (!frm_Main.lstModifiers.Contains("DC"))
                    frm_Main.lstModifiers.Add("DC");
            }
            else
                frm_Main.lstModifiers.Remove("DC");


            // The base code is the text before '/' only when '/' sits at index 5 or later.
            // Otherwise the whole trimmed code is used: 99213/25 gives 99213, and a code without
            // '/' (index -1) is kept whole.
            string providerCode = null;
            if (!string.IsNullOrWhiteSpace(Visit.Final.ProviderCode))
            {
                int cut = Visit.Final.ProviderCode.IndexOf('/');

                if (cut < 5)
                    providerCode = Visit.Final.ProviderCode.Trim();
                else
                    providerCode = Visit.Final.ProviderCode.Substring(0, cut);
            }

            string reviewerCode = null;
            if (!string.IsNullOrWhiteSpace(Visit.Final.UserCode))
            {
                int cut = Visit.Final.UserCode.IndexOf('/');

                if (cut < 5)
                    reviewerCode = Visit.Final.UserCode.Trim();
                else
                    reviewerCode = Visit.Final.UserCode.Substring(0, cut);
            }

            // A provider code found in the list's code dictionary is selected. With no provider
            // code, a known reviewer code only scrolls the list to that item without selecting it.
            // Otherwise the first item is selected.
            Dictionary<string, clsCPTCodeData> dictProvCPTCodes = (Dictionary<string, clsCPTCodeData>)lbxProviderEM.Tag;
            if (!string.IsNullOrEmpty(providerCode) && dictProvCPTCodes.ContainsKey(providerCode))
            {
                lbxProviderEM.SelectedItem = dictProvCPTCodes[providerCode];
            }
            else if (string.IsNullOrEmpty(providerCode) && !string.IsNullOrEmpty(reviewerCode) && dictProvCPTCodes.ContainsKey(reviewerCode))
            {
                lbxProviderEM.TopIndex = lbxProviderEM.Items.IndexOf(dictProvCPTCodes[reviewerCode]);
            }
            else
                lbxProviderEM.SelectedIndex = 0;


            // carry over the variance from the original (the MNQ fixers will adjust it and that is not the root case)
            cboVariance.SelectedItem = originalVariance;
        }

        /// <summary>
        /// Loads add-ons once per control and caches them under "Addons", so later calls and other
        /// readers of that key reuse the same list.
        /// </summary>
        private void GetAddons()
        {

            if (addOns == null)
            {
                if (!MibemexVariables.DataExists("Addons"))
                {
                    Addons addons = new Addons();
                    addOns = addons.getAddons();
                    MibemexVariables.SetData("Addons", addOns);
                }
                else
                {

                    addOns = MibemexVariables.GetData<IEnumerable<clsAddonData>>("Addons");
                }
            }

        }

        /// <summary>
        /// Replaces the displayed visit. The order matters: LoadVisitInfo must finish before the
        /// calculator, variance and initial values are set, and these run between PauseLoad and
        /// ResumeLoad.
        /// </summary>
        private void HandleVisitChange(clsVisitMasterData Data)
        {
            // When split visits are swapped, the editors log their modifier and diagnosis changes
            // before the reload replaces their data.
            if (frm_Main.isSwappingSplitVisits)
            {
                ProviderEM.LogModifiersAndDiagnoses();
                ReviewerEM.LogModifiersAndDiagnoses();
                ProviderOtherProcRoot.LogModifiersAndDiagnoses();
                ReviewerOtherProcRoot.LogModifiersAndDiagnoses();
            }
            PauseLoad();

            // The calculated code is emptied before loading so question 3 handling can set it from
            // the new visit.
            CalculatedCPTCode = "";

            // Save Above Load Below

            ShowMedicalNecessityAfterLoad = false;

            // Save/copy any data this control needs from the old visit
            string oldVariance = Visit.Final.Variance ?? "";

            // Load the visit data into controls.
            LoadVisitInfo();

            // The calculator and variance are set up only after LoadVisitInfo, so they use the
            // reloaded procedures and codes.
            Visit.SetCalculator(frm_Main.Preferences.DxByVisit);
            VisitCalculations = Visit.Calculations;
            VarianceCalculator.CalculateVariance(Visit.Final.ProviderCode, Visit.Final.UserCode);

            SetCounselingCheckBoxVisibility();

            // Get data available only after the visit is loaded.
            SetInitialValues();

            ResumeLoad();

            // The variance read before the reload is put back after ResumeLoad, replacing whatever
            // the load and variance calculation selected.
            cboVariance.SelectedItem = oldVariance;

            tabcServices.SelectedIndex = 0;

            // The panel's visibility comes from the flag set during load, and the flag is then
            // reset. The handler is called directly so it runs even when Visible keeps its value
            // and raises no event.
            pnlMedicalNecessity.Visible = ShowMedicalNecessityAfterLoad;
            ShowMedicalNecessityAfterLoad = false;
            pnlMedicalNecessity_VisibleChanged(this, null);
        }

        /// <summary>
        /// Shows patient details, or blanks when the visit has no patient.
        /// </summary>
        private void SetPatientInfo()
        {
            if (Visit.Patient != null)
            {
                setPatientDoB();
                txtPatientID.Text = Visit.PatientID;
                // Shown as "Last, First" when a last name exists; otherwise only the first name.
                txtPatientName.Text = (Visit.Patient != null && Visit.Patient.LastName != null && Visit.Patient.LastName.Length > 0 ? Visit.Patient.LastName + ", " + Visit.Patient.FirstName : Visit.Patient.FirstName);
                // Only the first character of the gender is shown.
                txtGender.Text = !string.IsNullOrEmpty(Visit.Patient.Gender) ? Visit.Patient.Gender[0].ToString() : "";
            }
            else
            {
                txtAge.Text = "";
                txtPatientID.Text = "";
                txtPatientName.Text = "";
                txtGender.Text = "";
            }
            // The code calculator gets the patient even when it is null.
            CodeCalculator.SetPatient(Visit.Patient, Visit.IsNewPatient);
        }

        /// <summary>
        /// Rebuilds Visit.Procedures from the editors in this order: provider E/M, reviewer E/M,
        /// each root record that is in use, then the later provider records and the later reviewer
        /// records.
        /// </summary>
        public void Save(clsVisitMasterData data)
        {
            List<clsVisitProceduresData> procedures = new List<clsVisitProceduresData>();
            procedures.Add(ProviderEM.Data);
            procedures.Add(ReviewerEM.Data);
            List<clsVisitProceduresData> providerProceduresAfterThis = ProviderOtherProcRoot.GetProceduresAfterThis();
            List<clsVisitProceduresData> reviewerProceduresAfterThis = ReviewerOtherProcRoot.GetProceduresAfterThis();
            // A root record is saved, with its audit trail, only if its chain continues or it has
            // a code or a diagnosis. Changes from later editors are reported either way.
            if (providerProceduresAfterThis.Count > 0 || ProviderOtherProcRoot.Data.Code != "" || ProviderOtherProcRoot.Data.HasDiagnosis)
            {
                procedures.Add(ProviderOtherProcRoot.Data);
                frm_Main.AddChanges(ProviderOtherProcRoot.lstAuditTrailData);
            }
            if (reviewerProceduresAfterThis.Count > 0 || ReviewerOtherProcRoot.Data.Code != "" || ReviewerOtherProcRoot.Data.HasDiagnosis)
            {
                procedures.Add(ReviewerOtherProcRoot.Data);
                frm_Main.AddChanges(ReviewerOtherProcRoot.lstAuditTrailData);
            }

            frm_Main.AddChanges(ProviderOtherProcRoot.GetChangesAfterThis());
            frm_Main.AddChanges(ReviewerOtherProcRoot.GetChangesAfterThis());

            // Modifier and diagnosis changes are logged only for existing visits.
            if (!Visit.isNewVisit)
            {
                ProviderEM.LogModifiersAndDiagnoses();
                ReviewerEM.LogModifiersAndDiagnoses();
                ProviderOtherProcRoot.LogModifiersAndDiagnoses();
                ReviewerOtherProcRoot.LogModifiersAndDiagnoses();
            }

            procedures.AddRange(providerProceduresAfterThis);
            procedures.AddRange(reviewerProceduresAfterThis);
            Visit.Procedures = procedures;


            // Accuracy is recalculated after the procedure list is replaced, so it sees the saved
            // editors.
            CalculateAccuracy();
        }

        /// <summary>
        /// Shows the patient's age in whole years as of the visit date, or blank when the date of
        /// birth is missing or unusable.
        /// </summary>
        private void setPatientDoB()
        {
            string patientAge = "";

            if (Visit.Patient != null && Visit.Patient.DOB != null)
            {
                DateTime dtDOB = Visit.Patient.DOB.ToDateTime();
                if (dtDOB != DateTime.MinValue)
                {
                    DateTime dtBirthday = dtDOB;
                    DateTime AsOf = Visit.VisitDate;
                    // One year is taken off while the birthday is not yet reached that year. A
                    // 24-year difference with the same month and visit day 10 before birth day 15
                    // gives 23; a zero difference stays 0.
                    Int32 years = AsOf.Year - dtBirthday.Year;

                    if (AsOf.Month < dtBirthday.Month && years != 0)
                        --years;
                    else if (AsOf.Month == dtBirthday.Month && years != 0 && AsOf.Day < dtBirthday.Day)
                        --years;

                    // A birth date after the visit date gives a negative count and is shown blank.
                    if (years >= 0)
                        patientAge = years.ToString();
                    else
                        patientAge = "";
                }
            }
            txtAge.Text = patientAge;
            // The code calculator gets the patient again after the age is set.
            CodeCalculator.SetPatient(Visit.Patient, Visit.IsNewPatient);
        }

    }
}
