/*
 * Keeps the end-of-visit summary in ctrlEnd in step with the visit model and handles this panel's
 * own input. Visit_PropertyChanged receives dotted property paths from the visit, refreshes the
 * matching text boxes, and pushes the new values into CodeCalculator and VarianceCalculator so
 * their later results use them. Decision-making sub-levels are clamped to 0–4 and shown through
 * lookup tables for whichever decision type is active; SetDecisionHeaders and GetDecisionLevels
 * rebuild that display when the type changes. SetListCodes rebuilds the medical-necessity CPT list
 * from visit date, service type and new/established status. The remaining WinForms handlers cover
 * visibility, key filtering, time entry and owner-drawn combo boxes, several reporting changes
 * through frm_Main.handleElementChange.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mibemex.Business.Calculator;
using Mibemex.Business.Patient;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.UIControls;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Cydario.Decision;
namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {
        /// <summary>
        /// Central dispatcher for visit change notifications: the switch matches the full dotted
        /// path (for example "VisitMaster.VisitFinal.ExamLevel"), so a path not listed here is
        /// silently ignored. Most branches copy a display string into a text box and a raw value
        /// into a calculator.
        /// </summary>
        private void Visit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Timing is reported only in the VisitDate branch; every other branch leaves the
            // stopwatch running until it goes out of scope.
            Stopwatch s = new Stopwatch();
            long t;
            s.Start();
            switch (e.PropertyName)
            {
                case "VisitMaster.VisitDate":
                    {
                        // A new visit date re-drives nearly everything date-dependent: date of
                        // birth display, procedure, diagnosis and modifier lists, the
                        // medical-necessity code list and both calculators.
                        setPatientDoB();

                        //Diagnoses before modifiers because modifiers need to know whether the surgery flag is set.
                        LoadProcedures();
                        LoadDiagnoses();

                        // Runs after both loads so the modifier list sees the diagnoses and
                        // procedures that are valid for the new date.
                        LoadModifiers(false);
                        // Needed here because the medical-necessity query filters each CPT code by
                        // BeginDate/EndDate against Visit.VisitDate.
                        SetListCodes();
                        txtVisitDate.Text = Visit.VisitDate.ToShortDateString();
                        // Both calculators keep their own copy of the date, so each must be told
                        // separately or its results would still use the old date.
                        VarianceCalculator.VisitDate = Visit.VisitDate;
                        CodeCalculator.VisitDate = Visit.VisitDate;
                        SetCounselingCheckBoxVisibility();
                        s.Stop();
                        t = s.ElapsedMilliseconds;
                        Console.WriteLine("ctrlEnd VisitDate: {0}", t);

                        break;
                    }

                case "VisitMaster.Patient":
                    {
                        SetPatientInfo();
                        break;
                    }

                case "VisitMaster.PatientID":
                    {
                        txtPatientID.Text = Visit.PatientID;
                        break;
                    }

                case "VisitMaster.Patients.FirstName":
                    {
                        // Builds "Last, First" when a last name exists and just the first name
                        // otherwise; e.g. "Smith" and "Ann" give "Smith, Ann", while an empty last
                        // name gives "Ann". The LastName case below uses the same expression.
                        txtPatientName.Text = Visit.Patient != null && Visit.Patient.LastName != null && Visit.Patient.LastName.Length > 0 ? Visit.Patient.LastName + ", " + Visit.Patient.FirstName : Visit.Patient.FirstName;
                        break;
                    }

                case "VisitMaster.Patients.LastName":
                    {
                        txtPatientName.Text = Visit.Patient != null && Visit.Patient.LastName != null && Visit.Patient.LastName.Length > 0 ? Visit.Patient.LastName + ", " + Visit.Patient.FirstName : Visit.Patient.FirstName;
                        break;
                    }

                case "VisitMaster.Status":
                    {
                        txtStatus.Text = Visit.Status;
                        // While either the main form or this control is loading, the code list is
                        // not rebuilt on every status change; the calculator's new-patient flag is
                        // still updated unconditionally.
                        if (!frm_Main.isLoading && !isLoading)
                        {
                            SetListCodes();
                        }
                        CodeCalculator.StatusNew = Visit.IsNewPatient;
                        break;
                    }

                case "VisitMaster.Patients.DOB":
                    {
                        setPatientDoB();
                        break;
                    }

                case "VisitMaster.Patients.Gender":
                    {
                        txtGender.Text = Visit.Patient != null ? Visit.Patient.Gender[0].ToString() : "";
                        break;
                    }

                case "VisitMaster.AttendingProviderID":
                    {
                        txtProviderName.Text = Visit.AttendingProvider != null ? Visit.AttendingProvider.LastName + ", " + Visit.AttendingProvider.FirstName : "";
                        break;
                    }

                case "VisitMaster.RequestingProviderID":
                    {
                        txtRequesterName.Text = Visit.RequestingProvider != null ? Visit.RequestingProvider.LastName + ", " + Visit.RequestingProvider.FirstName : "";
                        break;
                    }

                case "VisitMaster.ServiceTypeID":
                    {
                        // Walks up the service-type parent chain, prefixing each ancestor, to show
                        // the full path: a service "C" whose parent is "B", whose parent is "A",
                        // gives "A - B - C".
                        if (frm_Main.Service != null)
                        {
                            clsServiceTypesData tempService = frm_Main.Service;
                            StringBuilder strBuilder = new StringBuilder();
                            strBuilder.Append(frm_Main.Service.ServiceType);
                            while (tempService.Parent != null)
                            {
                                tempService = tempService.Parent;
                                _ = strBuilder.Insert(0, tempService.ServiceType + " - ");
                            }

                            txtServiceType.Text = strBuilder.ToString();
                        }
                        else
                        {
                            txtServiceType.Text = "";
                            // Without a service the face-to-face label is reset to its plain
                            // caption.
                            lblFacetoFace.Text = "Face to Face";
                        }

                        // Answers are cleared only for changes made outside loading, so a visit
                        // opened from storage keeps its saved medical-necessity answers.
                        if (!frm_Main.isLoading && !isLoading)
                        {
                            ClearMedicalNecessityQuestions();
                        }

                        // Called even when no service is set; SetListCodes returns early in that
                        // case.
                        SetListCodes();
                        CodeCalculator.ServiceType = frm_Main.Service;

                        break;
                    }

                // All three user-related properties refresh the same field from the main form's
                // selected user, not from the visit.
                case "VisitMaster.ReviewerName":
                case "VisitMaster.UserID":
                case "VisitMaster.ADUserSID":
                    {
                        txtUserName.Text = frm_Main.SelectedUser.UserDisplay;
                        break;
                    }

                case "VisitMaster.ResidentID":
                    {
                        txtResidentName.Text = Visit.Resident != null ? Visit.Resident.LastName + ", " + Visit.Resident.FirstName : "";
                        break;
                    }

                case "VisitMaster.PayorID":
                    {
                        txtPayorName.Text = Visit.Payor != null ? Visit.Payor.PayorName : "";
                        break;
                    }

                // Either the schedule object or its ID changing re-renders the fee schedule
                // display.
                case "VisitMaster.VisitFinal.FeeSchedule":
                case "VisitMaster.VisitFinal.FeeScheduleID":
                    {
                        ShowFeeSchedule();
                        break;
                    }

                case "VisitMaster.VisitFinal.HistoryLevel":
                    {
                        // The text box takes the formatted value from frm_Main, while the
                        // calculator gets the numeric level from Visit.Final; the exam and
                        // decision branches follow the same split.
                        txtHistoryLevel.Text = frm_Main.HistoryValue;
                        CodeCalculator.HistoryLevel = Visit.Final.HistoryLevel;
                        break;
                    }

                case "VisitMaster.VisitFinal.ExamLevel":
                    {
                        txtExamLevel.Text = frm_Main.ExamValue;
                        CodeCalculator.ExamLevel = Visit.Final.ExamLevel;
                        break;
                    }

                case "VisitMaster.VisitFinal.DecisionLevel":
                    {
                        txtDecisionLevel.Text = frm_Main.DecisionValue;
                        CodeCalculator.DecisionLevel = Visit.Final.DecisionLevel;
                        break;
                    }

                case "VisitMaster.VisitFinal.DecisionTypeID":
                    {
                        // Headers are set before levels so the labels and the values shown beneath
                        // them belong to the same decision type.
                        SetDecisionHeaders();
                        GetDecisionLevels();
                        break;
                    }

                case "VisitMaster.VisitCMSDecision.OptionLevel":
                    {
                        // The three MDM text boxes are shared between the Marshfield and AMA
                        // types, so a change to the inactive type's levels is ignored rather than
                        // overwriting what is shown. The same guard repeats in the five cases
                        // below.
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.Marshfield)
                        {
                            // Clamps the level into 0–4 before indexing the lookup, like GetLevel:
                            // 7 becomes 4, -2 becomes 0, 3 stays 3; a missing CMSDecision makes
                            // each comparison false and the ?? yields 0.
                            int level = Visit.CMSDecision?.OptionLevel.GetValueOrDefault() > 4 ? 4 : Visit.CMSDecision?.OptionLevel.GetValueOrDefault() < 0 ? 0 : Visit.CMSDecision?.OptionLevel.GetValueOrDefault() ?? 0;
                            txtMDMSub1.Text = CMSOptionLookup[level];
                        }
                        break;
                    }

                case "VisitMaster.VisitCMSDecision.DataLevel":
                    {
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.Marshfield)
                        {
                            int level = Visit.CMSDecision?.DataLevel.GetValueOrDefault() > 4 ? 4 : Visit.CMSDecision?.DataLevel.GetValueOrDefault() < 0 ? 0 : Visit.CMSDecision?.DataLevel.GetValueOrDefault() ?? 0;
                            txtMDMSub2.Text = CMSDataLookup[level];
                        }
                        break;
                    }

                case "VisitMaster.VisitCMSDecision.RiskLevel":
                    {
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.Marshfield)
                        {
                            int level = Visit.CMSDecision?.RiskLevel.GetValueOrDefault() > 4 ? 4 : Visit.CMSDecision?.RiskLevel.GetValueOrDefault() < 0 ? 0 : Visit.CMSDecision?.RiskLevel.GetValueOrDefault() ?? 0;
                            txtMDMRisk.Text = MDMRiskLookup[level];

                        }
                        break;
                    }

                case "VisitMaster.VisitAMADecision.ProblemLevel":
                    {
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.AMA)
                        {
                            int level = Visit.AMADecision?.ProblemLevel.GetValueOrDefault() > 4 ? 4 : Visit.AMADecision?.ProblemLevel.GetValueOrDefault() < 0 ? 0 : Visit.AMADecision?.ProblemLevel.GetValueOrDefault() ?? 0;
                            txtMDMSub1.Text = AMAProblemLookup[level];
                        }
                        break;
                    }

                case "VisitMaster.VisitAMADecision.DataLevel":
                    {
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.AMA)
                        {
                            int level = Visit.AMADecision?.DataLevel.GetValueOrDefault() > 4 ? 4 : Visit.AMADecision?.DataLevel.GetValueOrDefault() < 0 ? 0 : Visit.AMADecision?.DataLevel.GetValueOrDefault() ?? 0;
                            txtMDMSub2.Text = AMADataLookup[level];

                        }
                        break;
                    }

                case "VisitMaster.VisitAMADecision.RiskLevel":
                    {
                        if (Visit.Final.DecisionTypeID == (int)DecisionType.AMA)
                        {
                            int level = Visit.AMADecision?.RiskLevel.GetValueOrDefault() > 4 ? 4 : Visit.AMADecision?.RiskLevel.GetValueOrDefault() < 0 ? 0 : Visit.AMADecision?.RiskLevel.GetValueOrDefault() ?? 0;
                            txtMDMRisk.Text = MDMRiskLookup[level];

                        }
                        break;
                    }

                // The reviewer code given to the variance calculator is read from
                // Visit.Final.UserCode.
                case "VisitMaster.VisitFinal.ReviewerCode":
                    {
                        VarianceCalculator.ReviewerCode = Visit.Final.UserCode;
                        break;
                    }

                case "VisitMaster.VisitFinal.ProviderCode":
                    {
                        VarianceCalculator.ProviderCode = Visit.Final.ProviderCode;
                        break;
                    }

                case "VisitMaster.RVUFacility":
                    {
                        CodeCalculator.IsFacility = Visit.RVUFacility;
                        break;
                    }

                case "VisitMaster.VisitFinal.MDMRequired":
                    {
                        // MDMRequired recolours the buttons with true and PreferTime below with
                        // false; each also passes its flag to the calculator.
                        ReviewerEM.ColorButtons(true);
                        CodeCalculator.RequireMDM = Visit.Final.MDMRequired;
                        break;
                    }

                case "VisitMaster.VisitFinal.PreferTime":
                    {
                        ReviewerEM.ColorButtons(false);
                        CodeCalculator.PreferTime = Visit.Final.PreferTime;
                        break;
                    }

                case "VisitMaster.TeachingPhysician.PrimaryCareException":
                    {
                        // The exception flag changes which teaching-time rules apply, so the
                        // teaching time error is recomputed straight away.
                        CodeCalculator.PrimaryCareException2022 = Visit.HasPrimaryCareException;
                        SetTeachingTimeError();
                        break;
                    }
            }
        }
        /// <summary>
        /// Sets the three MDM captions for the active decision type; TrailBlazer blanks them, and
        /// any type not listed leaves the current captions unchanged.
        /// </summary>
        private void SetDecisionHeaders()
        {
            switch ((DecisionType)Visit.Final.DecisionTypeID)
            {
                default:
                    break;
                case DecisionType.Marshfield:
                    lblMDMSub1.Text = "Diag./Mgmt. Options";
                    lblMDMSub2.Text = "Data";
                    lblMDMRisk.Text = "Risk";
                    break;
                case DecisionType.TrailBlazer:
                    lblMDMSub1.Text = "";
                    lblMDMSub2.Text = "";
                    lblMDMRisk.Text = "";
                    break;
                case DecisionType.AMA:
                    lblMDMSub1.Text = "Problems";
                    lblMDMSub2.Text = "Data";
                    lblMDMRisk.Text = "Risk";
                    break;
            }
        }
        /// <summary>
        /// Clamps a level into the 0–4 index range of the lookup tables: 5 gives 4, -1 gives 0, 2
        /// gives 2.
        /// </summary>
        private int GetLevel(int level)
        {
            if (level > 4)
                return 4;
            if (level < 0)
                return 0;
            return level;
        }
        /// <summary>
        /// Fills the three MDM text boxes for the active decision type; when frm_Main has no
        /// decision levels the boxes are emptied. A type other than Marshfield or AMA leaves the
        /// existing text in place.
        /// </summary>
        private void GetDecisionLevels()
        {
            if (frm_Main.GetDecisionLevels() != null)
            {
                switch ((DecisionType)Visit.Final.DecisionTypeID)
                {
                    case DecisionType.Marshfield:
                        // A missing CMSDecision or a null level falls back to 0, then GetLevel
                        // keeps the index in range.
                        txtMDMSub1.Text = CMSOptionLookup[GetLevel(Visit.CMSDecision?.OptionLevel.GetValueOrDefault() ?? 0)];
                        txtMDMSub2.Text = CMSDataLookup[GetLevel(Visit.CMSDecision?.DataLevel.GetValueOrDefault() ?? 0)];
                        txtMDMRisk.Text = MDMRiskLookup[GetLevel(Visit.CMSDecision?.RiskLevel.GetValueOrDefault() ?? 0)];
                        break;
                    case DecisionType.AMA:
                        txtMDMSub1.Text = AMAProblemLookup[GetLevel(Visit.AMADecision?.ProblemLevel.GetValueOrDefault() ?? 0)];
                        txtMDMSub2.Text = AMADataLookup[GetLevel(Visit.AMADecision?.DataLevel.GetValueOrDefault() ?? 0)];
                        txtMDMRisk.Text = MDMRiskLookup[GetLevel(Visit.AMADecision?.RiskLevel.GetValueOrDefault() ?? 0)];
                        break;
                }
            }
            else
            {
                txtMDMSub1.Text = string.Empty;
                txtMDMSub2.Text = string.Empty;
                txtMDMRisk.Text = string.Empty;
            }


        }
        /// <summary>
        /// The level events from the entry controls carry a ready-formatted string, which is copied
        /// directly into the matching text box.
        /// </summary>
        private void ctrlEnd_onDecisionLevelChange(DescisionEventArg e)
        {
            txtDecisionLevel.Text = e.strLevel;
        }

        private void ctrlEnd_onEmLevelChange(EMEventArg e)
        {

        }

        private void ctrlEnd_onExamLevelChange(ExamEventArg e)
        {
            txtExamLevel.Text = e.strLevel;
        }

        private void ctrlEnd_onHistoryLevelChange(Mibemex.UIControls.HistoryEventArg e)
        {
            txtHistoryLevel.Text = e.strLevel;
        }

        private void ctrlEnd_OnFieldChange(object sender, fieldType e)
        {
        }

        /// <summary>
        /// Runs only when the control becomes visible, refreshing checks and text that may be stale
        /// after edits made on other tabs.
        /// </summary>
        private void ctrlEnd_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // An exam type of -1 skips the prompt; otherwise the user is asked only when the
                // chosen exam differs from the highest coded one.
                if (Visit.Final.ExamTypeID != -1 && Visit.Final.ExamTypeID != frm_Main.HighestExamID)
                {
                    DialogInfo dialogInfo = new DialogInfo
                    {
                        DlgButtons = DialogButtons.YesNo,
                        DlgTitle = "Mibemex",
                        DlgReason = "The current Exam is not the highest coded Exam. Would you like to use the highest coded Exam?",
                        DlgType = DialogType.Question
                    };
                    // The dialog is disposed by the using block after its answer is read;
                    // answering No leaves the exam type unchanged.
                    using (frmError f = new frmError(dialogInfo))
                    {
                        if (f.ShowDialog(this) == DialogResult.Yes)
                            Visit.Final.ExamTypeID = frm_Main.HighestExamID;
                    }
                }
                // The service path is rebuilt with the same parent walk as the ServiceTypeID case,
                // but only when the box is still empty, so an existing value is not recomputed.
                if (txtServiceType.Text == "")
                {
                    if (frm_Main.Service != null)
                    {
                        clsServiceTypesData tempService = frm_Main.Service;
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.Append(frm_Main.Service.ServiceType);
                        while (tempService.Parent != null)
                        {
                            tempService = tempService.Parent;
                            _ = strBuilder.Insert(0, tempService.ServiceType + " - ");
                        }

                        txtServiceType.Text = strBuilder.ToString();
                    }
                    else
                    {
                        txtServiceType.Text = "";
                    }
                }

                SetTimeTypeText();
                SetTeachingTimeError();
            }
        }

        /// <summary>
        /// Pushes the CPT code picked in the provider E/M list into ProviderEM.Procedure.
        /// </summary>
        private void lbxProviderEM_UserChangedValue(object sender, EventArgs e)
        {
            clsCPTCodeData CPT = (clsCPTCodeData)((ListBox)sender).SelectedItem;
            // When the current procedure already starts with the picked code (procedure "99213"
            // and code "99213"), nothing is reassigned.
            if (ProviderEM?.Procedure?.StartsWith(CPT.Code) == true)
                return;

            // Tab, Shift and Ctrl keys reach this handler too; ignoring them stops focus moves and
            // modifier presses from reassigning the procedure.
            if (e is KeyEventArgs keyEvent && (keyEvent.KeyCode == Keys.Tab || keyEvent.KeyCode == Keys.ShiftKey || keyEvent.KeyCode == Keys.ControlKey))
                return;

            ProviderEM.Procedure = ((clsCPTCodeData)((ListBox)sender).SelectedItem).Code;
        }

        /// <summary>
        /// Digit-only filter for time boxes: digits and control characters such as Backspace pass
        /// through; any other character is suppressed by marking the event handled.
        /// </summary>
        private void txt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                return;
            }
            e.Handled = true;

        }

        private void lbxProviderEM_MouseMove(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns NoMatches when the pointer is not over an item, in which case
            // the help text is left as it is.
            int index = lbxProviderEM.IndexFromPoint(e.X, e.Y);
            if (index != System.Windows.Forms.ListBox.NoMatches && index < 65535)
            {
                clsCPTCodeData cpt = (clsCPTCodeData)lbxProviderEM.Items[index];
                frm_Main.SetHelpText(cpt.Description, false);
            }
        }
        /// <summary>
        /// Toggles the medical-necessity panel; on opening it is repositioned first, since the
        /// control's width may have changed since the panel was last shown.
        /// </summary>
        public void LoadMedicalNecessity()
        {
            if (pnlMedicalNecessity.Visible)
            {
                pnlMedicalNecessity.Visible = false;
            }
            else
            {
                // Places the panel so its right side stops short of the toggle button, allowing
                // for margins; e.g. width 800, margin 3, panel 300, panel margin 3, button 24,
                // button margin 3 gives 800 - 3 - 333 = 464.
                pnlMedicalNecessity.Left = (this.Width - 3) - (this.Margin.Right + pnlMedicalNecessity.Width + pnlMedicalNecessity.Margin.Right + bttnMedicalNecessity.Width + bttnMedicalNecessity.Margin.Left);
                pnlMedicalNecessity.Top = pnlTabControls.Top;
                pnlMedicalNecessity.Visible = true;
                // Brought to front so it overlays the tab controls it is aligned with.
                pnlMedicalNecessity.BringToFront();
            }
        }
        /// <summary>
        /// Rebuilds the medical-necessity CPT list for the current visit and keeps the user's
        /// selection where possible.
        /// </summary>
        public void SetListCodes()
        {
            // The selection is captured before the list is cleared, because clearing the bound
            // list would drop it.
            clsCPTCodeData selectedItem = null;
            if (lbxMNQCodes.SelectedItem != null)
                selectedItem = (clsCPTCodeData)lbxMNQCodes.SelectedItem;

            // Without a service type nothing can be filtered, so the existing list is left as it
            // is.
            if (Visit.ServiceTypeID == -1 || frm_Main.Service == null) { return; }
            // Keeps codes whose date range covers the visit date, whose service type is an
            // ancestor-or-self of the visit's service, and which fit the patient status (or are
            // flagged the same for new and established). Sorting then grouping by code keeps one
            // entry per code: the first that passed, since ordering is stable.
            var query = from CPTCode in CPTCodes
                        where CPTCode.BeginDate <= Visit.VisitDate && CPTCode.EndDate >= Visit.VisitDate && frm_Main.Service.isChildOf(CPTCode.ServiceTypeID) && (CPTCode.Established == !Visit.IsNewPatient || CPTCode.Established == CPTCode.New)
                        orderby CPTCode.Code
                        select CPTCode into o
                        group o by o.Code into codeGroup
                        select codeGroup.First();
            // The same list instance is cleared and refilled rather than replaced, because the
            // list box is bound to it; the CurrencyManager refresh makes the box show the new
            // contents.
            MedicalNecesityCPTCodes.Clear();

            MedicalNecesityCPTCodes.AddRange(query);

            ((CurrencyManager)lbxMNQCodes.BindingContext[MedicalNecesityCPTCodes]).Refresh();

            lbxMNQCodes.SelectedItem = selectedItem;

            // With no applicable codes, saved answers are cleared unless the visit is marked DC; a
            // DC visit is re-marked through SetDC only when the third question control is absent
            // or disabled.
            if (!MedicalNecesityCPTCodes.Any())
            {
                if (Visit.MedicalNecessity.Any() && !Visit.Final.DC)
                {
                    ClearMedicalNecessityQuestions();
                }
                else
                {
                    if (Visit.Final.DC)
                    {
                        if (ctrlEndQuestion3 == null || !ctrlEndQuestion3.QuestionEnabled)
                        {
                            SetDC(true, string.Empty);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restyles the toggle button to match the panel state: maroon fill with a right chevron
        /// while open, default look with a left chevron while closed. Tooltips are removed first so
        /// only one message is attached.
        /// </summary>
        private void pnlMedicalNecessity_VisibleChanged(object sender, EventArgs e)
        {
            toolTipEnd.RemoveAll();
            if (pnlMedicalNecessity.Visible)
            {
                bttnMedicalNecessity.BackColor = Color.Maroon;
                bttnMedicalNecessity.ForeColor = Color.White;
                toolTipEnd.SetToolTip(this.bttnMedicalNecessity, "Click to close Medical Necessity");
                bttnMedicalNecessity.Image = Properties.Resources.RightChevronWhite;
            }
            else
            {
                bttnMedicalNecessity.BackColor = Control.DefaultBackColor;
                // Restores the themed background after the explicit maroon fill used while the
                // panel was open.
                bttnMedicalNecessity.UseVisualStyleBackColor = true;
                bttnMedicalNecessity.ForeColor = Color.Maroon;
                toolTipEnd.SetToolTip(this.bttnMedicalNecessity, "Click to open Medical Necessity");
                bttnMedicalNecessity.Image = Properties.Resources.LeftChevron;
            }
        }
        private void cboVariance_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the chosen variance on the visit, then reports the change with the hash of
            // the combo's text as its value.
            Visit.Final.Variance = (string)((ComboBox)sender).SelectedItem;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((ComboBox)sender).Name, "End - Variance", 3, ((ComboBox)sender).Text.GetHashCode());
        }

        private void lbxProviderEM_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void txtFaceToFace_TextChanged(object sender, EventArgs e)
        {
            // int.TryParse sets its out value to 0 when parsing fails, so blank or non-numeric
            // text records 0, not -1; e.g. "15" gives 15 and "abc" gives 0.
            int time = -1;
            string strTime = ((Control)sender).Text;
            bool success = int.TryParse(strTime, out time);
            Visit.Final.FaceToFaceTime = time;
            CodeCalculator.FaceToFaceTime = time;
            // Service time feeds the teaching-physician time rule, so that error is re-evaluated
            // on every edit.
            SetTeachingTimeError();
            // Blank or whitespace text is reported with the same hash as "0", matching the 0
            // stored above.
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name, "End - Service Time", 3, (strTime.Trim() == "") ? "0".GetHashCode() : strTime.GetHashCode());
        }

        private void txtClinicalStaff_TextChanged(object sender, EventArgs e)
        {
            // Same parsing as face-to-face time: unparsable text stores 0. Unlike service time, no
            // teaching time check follows.
            int time = -1;
            string strTime = ((Control)sender).Text;
            bool success = int.TryParse(strTime, out time);
            Visit.Final.ClinicalStaffTime = time;
            CodeCalculator.ClinicalTime = time;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name, "End - Clinical Staff Time", 3, (strTime.Trim() == "") ? "0".GetHashCode() : strTime.GetHashCode());
        }

        private void cboFeeSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Owner-draws variance items: white text on the highlighted row, black otherwise. An index
        /// of -1 means there is no item, so only the background is painted.
        /// </summary>
        private void cboVariance_DrawItem(object sender, DrawItemEventArgs e)
        {
            var combo = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(combo.Items[e.Index].ToString(), combo.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(combo.Items[e.Index].ToString(), combo.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
        }
        /// <summary>
        /// Shared measuring for the owner-drawn combo boxes, delegated to a common helper.
        /// </summary>
        private void allComboBoxes_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }
        /// <summary>
        /// Owner-draws fee schedule rows, which are DataRowViews; the visible text is column 1 of
        /// the row, while the "Name" column becomes a tooltip for the highlighted row.
        /// </summary>
        private void cboFeeSchedule_DrawItem(object sender, DrawItemEventArgs e)
        {
            var combo = (ComboBox)sender;
            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            if (e.Index != -1)
            {
                var description = ((DataRowView)combo.Items[e.Index])["Name"].ToString();
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(((DataRowView)combo.Items[e.Index]).Row[1].ToString(), combo.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // The tooltip is shown only while the list is dropped down and the highlighted
                    // row lies within the drop-down's visible height (plus one item) and not above
                    // its top, so it is not placed beside a scrolled-off row.
                    if (combo.DroppedDown)
                    {
                        if (e.Bounds.Bottom <= combo.DropDownHeight + combo.ItemHeight)
                        {
                            if (e.Bounds.Top >= 0)
                            {
                                var valueType = ((DataRowView)combo.Items[e.Index])["Data"].GetType();
                                // Rows whose "Data" value is DBNull get no tooltip; returning
                                // early in either case skips the Hide call below.
                                if (valueType != null && valueType != DBNull.Value.GetType())
                                {
                                    ttFeeSchedules.Show(description, combo, e.Bounds.Right, e.Bounds.Bottom);
                                }
                                return;
                            }
                        }
                    }

                    // A highlighted row drawn while closed, or outside the visible area, hides any
                    // tooltip left over from earlier drawing.
                    ttFeeSchedules.Hide(combo);
                    return;
                }
                else
                {
                    e.Graphics.DrawString(((DataRowView)combo.Items[e.Index]).Row[1].ToString(), combo.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // Drawing a non-highlighted row also hides the tooltip, so it does not stay
                    // beside a row that has lost the highlight.
                    ttFeeSchedules.Hide(combo);
                }
            }

        }
    }
}
