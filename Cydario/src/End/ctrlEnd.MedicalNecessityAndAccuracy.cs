/*
 * Runs the End screen's medical-necessity question chain, its time and conversion-factor inputs,
 * the variance display, the accuracy totals and the hover help. Most user edits are written into
 * Visit.Final and, where relevant, CodeCalculator, then reported to frm_Main.handleElementChange
 * under a key of "ctrlEnd." plus the control name, with a label, a numeric code and the hash of
 * the new value. The isLoading flag pauses VarianceCalculator and CodeCalculator, and several
 * handlers skip their work while it is set. It is driven by a counter in PauseLoad and ResumeLoad,
 * so those calls must be made in pairs. Yes and No answers on the three questions enable or
 * disable the questions below them and keep Visit.MedicalNecessity, the "DC" entry in
 * frm_Main.lstModifiers and SetDC in step with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Business.Calculator;
using Mibemex.Business.End;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.UIControls;

namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {

        /// <summary>
        /// Takes over Tab when the diagnosis agree button of the E/M or procedure diagnosis entry
        /// has focus. Forward Tab jumps to the note-macros button on the main form. Backward Tab is
        /// swallowed, so focus stays where it is. In every other case the default tab order
        /// applies.
        /// </summary>
        protected override bool ProcessTabKey(bool forward)
        {
            // Only the last match found is kept, so a match in the procedures panel replaces one
            // found in the E/M panel.
            Control focusedControl = null;

            foreach (Control item in pnlReviewerEM.Controls)
            {
                if (item.Name == "ctrlEndDxEM")
                {
                    focusedControl = item;
                }
            }
            foreach (ctrlEndDxProc item in pnlReviewerProcedures.Controls)
            {
                if (item.Name == "ctrlEndDxProc")
                {
                    focusedControl = item;
                }
            }
            if (focusedControl != null)
            {
                // Only direct children are searched, so the panel and button must sit at these
                // exact levels and keep these exact names for the interception to happen.
                var panelDiag = (Panel)focusedControl.Controls.Cast<Control>().Where(p =>
                    p.Name == "pnlDiagnosisSelection").FirstOrDefault();
                if (panelDiag != null)
                {
                    var checkBoxDiag =
                    (Button)panelDiag.Controls.Cast<Control>().Where(cb =>
                    cb.Name == "bttnDxAgree").FirstOrDefault();
                    if (checkBoxDiag != null)
                    {
                        // The field is recomputed on every Tab press, so it reflects only the
                        // focus state at the moment of this key press.
                        if (checkBoxDiag.Focused)
                        { interceptTabKey = true; }
                        else
                        { interceptTabKey = false; }

                        if (interceptTabKey)
                        {
                            if (forward)
                            {
                                // The return of true below marks the key as handled in both
                                // directions. Without it, base processing would move focus a
                                // second time after the jump to the macros button.
                                frm_Main.bttnNoteMacros_GetFocus();
                            }
                            return true;
                        }
                    }
                }
            }
            return base.ProcessTabKey(forward);
        }

        private void bttnHelpEnd_Click(object sender, EventArgs e)
        {
            Mibemex.frmHelp.ShowHelp("End_Screen.htm");
        }

        
        private void cboFeeSchedule_DropDown(object sender, EventArgs e)
        {

        }


        private void bttnMedicalNecessity_Click(object sender, EventArgs e)
        {
            LoadMedicalNecessity();
      
             
        }
        /// <summary>
        /// Commits the value when focus leaves the box. ValueChanged ignores changes while the box
        /// is focused, so typed or spun edits are recorded once here. The decimal value is narrowed
        /// to float, and the reported hash is taken from the displayed text.
        /// </summary>
        private void nudConversionFactor_Leave(object sender, EventArgs e)
        {
            Visit.FeeConversionFactor = (float)((NumericUpDown)sender).Value;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name, "End - Conversion Factor",
                      3, ((NumericUpDown)sender).Text.GetHashCode());

        }

        private void nudConversionFactor_ValueChanged(object sender, EventArgs e)
        {
            var nudValue = ((NumericUpDown)sender);
            // Changes made while loading are values being shown, not user edits, so nothing is
            // written or reported.
            if (isLoading)
                return;
            // Focused edits are left to the Leave handler. Only changes made while the box is not
            // focused, such as code setting Value, are recorded here.
            if (nudValue.Focused)
            {
                return;
            }
            Visit.FeeConversionFactor = (float)nudValue.Value;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name, "End - Conversion Factor",
                      3, nudValue.Text.GetHashCode());

        }

        /// <summary>
        /// Receives the result of VarianceCalculator.CalculateVariance and copies it into the visit
        /// and the combo box. Both SelectedItem and SelectedValue are set to the same value.
        /// </summary>
        private void VarianceCalculator_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (isLoading) { return; }
            Visit.Final.Variance = VarianceCalculator.Variance;
            cboVariance.SelectedItem = VarianceCalculator.Variance;
            cboVariance.SelectedValue = VarianceCalculator.Variance;
        }

        /// <summary>
        /// The result does not come back from this call. It arrives through
        /// VarianceCalculator_PropertyChanged.
        /// </summary>
        public void SetVariance()
        {
            VarianceCalculator.CalculateVariance();
        }
        /// <summary>
        /// The setter acts only when the value actually changes, so repeated sets cause no extra
        /// Pause or Resume calls. Pausing stops the variance calculator first. Resuming restarts
        /// the code calculator first and the variance calculator last, the reverse of the pause
        /// order.
        /// </summary>
        private bool isLoading{
            get { return _isLoading; }
            set { if (value==_isLoading)
                {
                    return;
                }
                _isLoading = value;
                if (value == true)
                {
                    VarianceCalculator.Pause();
                    CodeCalculator.Pause();
                }
                else
                {
                    CodeCalculator.Resume(false);
                    VarianceCalculator.Resume();
                }
            }
        }
        /// <summary>
        /// Loading can nest. Each PauseLoad raises the count, and loading ends only when the count
        /// falls back to zero.
        /// </summary>
        public void PauseLoad()
        {
            PauseCount = PauseCount + 1;
            isLoading = true;
        }
        public void ResumeLoad()
        {
            // For example, two PauseLoad calls give a count of 2. The first ResumeLoad leaves the
            // count at 1, still loading. The second brings it to 0 and clears isLoading.
            PauseCount = PauseCount - 1;
            // An unmatched ResumeLoad would push the count negative, so it is clamped back to 0.
            // Setting isLoading to false again does nothing because the setter ignores unchanged
            // values.
            if (PauseCount <= 0)
            {
                PauseCount = 0;
                isLoading = false;
            }
        }


        private void txtPsychiatric_TextChanged(object sender, EventArgs e)
        {
            var psychTimeInt = -1;
            var psychTimeString = ((Control)sender).Text;
            // TryParse writes 0 to the out value when it fails, so the -1 above never survives.
            // Empty or non-numeric text stores 0 minutes.
            int.TryParse(psychTimeString, out psychTimeInt);
            Visit.Final.PsychTime = psychTimeInt;
            CodeCalculator.PsychTime = psychTimeInt;
            // Blank text is hashed as "0", so clearing the box reports the same value as typing 0.
            // Non-numeric text such as "abc" stores 0 but is hashed as typed.
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name,
                "End - Psychiatric time",
                 3,
                 (psychTimeString.Trim() ==""? "0" : psychTimeString).GetHashCode());
        }

        private void lbxMNQCodes_Click(object sender, EventArgs e)
        {
            // The point under the mouse. Clicks on the empty area below the last item return -1
            // and are ignored.
            if (this.lbxMNQCodes.IndexFromPoint(this.lbxMNQCodes.PointToClient(Control.MousePosition)) > -1)
            {
                // The selection is recorded first, then bttnMedicalNecessity's click handler runs
                // LoadMedicalNecessity.
                CalculateMedicalNecessity(sender, e);
                bttnMedicalNecessity.PerformClick();
            }
        }
        
        private void lbxMNQCodes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the panel is hidden, selection changes are not reported here. Clicks on an
            // item still reach CalculateMedicalNecessity through the Click handler.
            if (pnlMedicalNecessity.Visible)
                CalculateMedicalNecessity(sender, e);
        }

        /// <summary>
        /// Takes the selected list entry as a clsCPTCodeData and passes its Code to SetDC with
        /// true. The reported hash comes from the sender's Text. Nothing happens when no item is
        /// selected.
        /// </summary>
        private void CalculateMedicalNecessity(object sender, EventArgs e)
        {
            if (lbxMNQCodes.SelectedItem == null)
                return;
            clsCPTCodeData newSelection = (clsCPTCodeData)lbxMNQCodes.SelectedItem;
            SetDC(true, newSelection.Code);
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name, "End - Medical Necessity - Reviewer Code",
              3, ((Control)sender).Text.GetHashCode());

        }

        /// <summary>
        /// The sender is a Yes button nested two levels inside a ctrlEndQuestion, so Parent.Parent
        /// must be that question control or the cast fails. The chosen question number decides
        /// which questions below it are disabled and how the DC modifier and the code list are set.
        /// The shared tail then marks the question as Yes and records it in the visit.
        /// </summary>
        private void bttnYes_Click(object sender, EventArgs eventargs)
        {
            
            var ctrl = (ctrlEndQuestion)((Control)sender).Parent.Parent;
            var questionNumber = ctrl.QuestionNumber;
           
            switch (questionNumber)
            {
                case 1:
                    //If you select Main1 Yes then       
                    //Gray-out--> Main2,  Main3
                    //Then hide ---->>MNQ Codes <<------

                    ctrlEndQuestion2.QuestionEnabled = false;
                    ctrlEndQuestion3.QuestionEnabled = false;
                    // Disabled questions must not keep earlier answers. Each stale entry is
                    // removed from the visit and reported with code 10 and the hash of an empty
                    // string.
                    if (Visit.MedicalNecessity.Contains(ctrlEndQuestion2.Data))
                    {
                        Visit.MedicalNecessity.Remove(ctrlEndQuestion2.Data);
                        frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion2",
                            "End - Medical Necessity - Question 2", 10, ("").GetHashCode());

                    }
                    if (Visit.MedicalNecessity.Contains(ctrlEndQuestion3.Data))
                    {
                        Visit.MedicalNecessity.Remove(ctrlEndQuestion3.Data);
                        frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                            "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                    }
                    frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                        "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber,
                        9, true.GetHashCode());
                    lbxMNQCodes.Visible = false;

                    // A Yes on question 1 needs no reviewer code, so DC is removed from the main
                    // form's modifier list and SetDC is turned off.
                    if (frm_Main.lstModifiers.Contains("DC"))
                    {
                        frm_Main.lstModifiers.Remove("DC");
                    }
                    SetDC(false, null);
                    break;
                case 2:
                    //If you select Main2 Yes then       
                    //Gray-out --> Main3
                    //Then show---->>MNQ Codes <<------
                    ctrlEndQuestion3.QuestionEnabled = false;
                    if (Visit.MedicalNecessity.Contains(ctrlEndQuestion3.Data))
                    {
                        Visit.MedicalNecessity.Remove(ctrlEndQuestion3.Data);
                        frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                            "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                    }
                    
                    frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                        "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                        9, true.GetHashCode());
                    
                    // The code list is shown so the reviewer can pick a code. The Contains check
                    // keeps DC from being added twice.
                    lbxMNQCodes.Visible = true;
                    if (!frm_Main.lstModifiers.Contains("DC"))
                    {
                        frm_Main.lstModifiers.Add("DC");
                    }
                    // SetDC is turned on here with an empty code. The chosen code arrives later
                    // through CalculateMedicalNecessity when a list item is selected.
                    SetDC(true, string.Empty);
                    break;
                case 3:
                    //If you select "Yes" on the lowest level question then      
                    //open the medical necessity panel so the user can choose a code
                    if (!frm_Main.lstModifiers.Contains("DC"))
                    {
                        frm_Main.lstModifiers.Add("DC");
                    }
                    frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                       "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                       9, true.GetHashCode());
                    SetDC(true, null);
                    // PerformClick raises the button's Click handler, which runs
                    // LoadMedicalNecessity.
                    bttnMedicalNecessity.PerformClick();
                    break;

            }
            // Runs for every question number, so the answered question is always marked Yes and
            // its Data.Selection set to true. A question not yet in the visit list is added and
            // reported with code 9. One already there is reported with code 3.
            ctrl.IsYes = true;
            ctrl.Data.Selection = true;
            
            if (!Visit.MedicalNecessity.Contains(ctrl.Data))
            {
                Visit.MedicalNecessity.Add(ctrl.Data);
                var item = ctrl.Data;
                frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + item.QuestionNumber.ToString(),
                    "End - Medical Necessity - Question " + item.QuestionNumber.ToString(),
                    9, item.Selection.ToString().GetHashCode());

            }
            else
            {
                var item = ctrl.Data;
                frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + item.QuestionNumber.ToString(),
                    "End - Medical Necessity - Question " + item.QuestionNumber.ToString(),
                    3, item.Selection.ToString().GetHashCode());

            }
            
        }
        /// <summary>
        /// Resets the whole question chain. The visit list is emptied, each question gets a fresh
        /// data object that keeps only its question number and VisitID with Selection false,
        /// question 1 becomes unanswered and questions 2 and 3 are disabled. The code list is
        /// hidden and deselected, DC is removed, SetDC is turned off and all three questions are
        /// reported as cleared. Each control's Data must be non-null, because its question number
        /// is read from the old object.
        /// </summary>
        private void ClearMedicalNecessityQuestions()
        {
            Visit.MedicalNecessity.Clear();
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
            lbxMNQCodes.Visible = false;
            lbxMNQCodes.SelectedItem = null;
            if (frm_Main.lstModifiers.Contains("DC"))
            {
                frm_Main.lstModifiers.Remove("DC");
            }
            SetDC(false, null);
            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion1",
                "End - Medical Necessity - Question 1", 10, ("").GetHashCode());
            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion2",
                "End - Medical Necessity - Question 2", 10, ("").GetHashCode());
            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                "End - Medical Necessity - Question 3", 10, ("").GetHashCode());

        }
        /// <summary>
        /// Pressing No toggles the answer. If the question is already No, it becomes unanswered and
        /// its entry is removed. Otherwise it becomes No with Selection false and is added, or
        /// reported again if already present. Whatever the branch, DC is removed and SetDC is
        /// turned off at the end.
        /// </summary>
        private void bttnNo_Click(object sender, EventArgs eventargs)
        {
          
            var ctrl = (ctrlEndQuestion)((Control)sender).Parent.Parent;
           
            switch (ctrl.QuestionNumber)
            {
                case 1:
                    // Clearing question 1 also disables questions 2 and 3, drops their answers and
                    // hides the code list.
                    if (ctrl.IsNo)
                    {
                        ctrl.isNull = true;
                        if (Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrl.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question 1", 10, ("").GetHashCode());
                        }
                        ctrlEndQuestion2.QuestionEnabled = false;
                        if (Visit.MedicalNecessity.Contains(ctrlEndQuestion2.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrlEndQuestion2.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion2",
                                "End - Medical Necessity - Question 2", 10, ("").GetHashCode());

                        }
                        ctrlEndQuestion3.QuestionEnabled = false;
                        if (Visit.MedicalNecessity.Contains(ctrlEndQuestion3.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrlEndQuestion3.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                                "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                        }
                        lbxMNQCodes.Visible = false;
                    }
                    else
                    {
                        ctrl.IsNo = true;
                        ctrl.Data.Selection = false;
                        if (!Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Add(ctrl.Data);
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                9, ctrl.Data.Selection.ToString().GetHashCode());
                        }
                        else
                        {
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                3, ctrl.Data.Selection.ToString().GetHashCode());
                        }
                        // A No on question 1 is what enables question 2. Question 3 is left as it
                        // was.
                        ctrlEndQuestion2.QuestionEnabled = true;
                    }
                    break;
                case 2:
                    if (ctrl.IsNo)
                    {
                        // Clearing question 2 disables question 3 and drops its answer. The code
                        // list's visibility is not changed here.
                        ctrl.isNull = true;
                        if (Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrl.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question 2", 10, ("").GetHashCode());
                        }
                        ctrlEndQuestion3.QuestionEnabled = false;
                        if (Visit.MedicalNecessity.Contains(ctrlEndQuestion3.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrlEndQuestion3.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                                "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                        }


                    }
                    else
                    {
                        ctrl.IsNo = true;
                        ctrl.Data.Selection = false;
                        if (!Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Add(ctrl.Data);
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                9, ctrl.Data.Selection.ToString().GetHashCode());
                        }
                        else
                        {
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                3, ctrl.Data.Selection.ToString().GetHashCode());
                        }
                        // A No on question 2 opens question 3 but discards any earlier answer to
                        // it. It also hides and deselects the code list and reports the reviewer
                        // code as cleared.
                        ctrlEndQuestion3.QuestionEnabled = true;
                        if (Visit.MedicalNecessity.Contains(ctrlEndQuestion3.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrlEndQuestion3.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion3",
                                "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                        }
                        lbxMNQCodes.Visible = false;
                        lbxMNQCodes.SelectedItem = null;
                        frm_Main.handleElementChange(null, "ctrlEnd." + "lbxMNQCodes",
                            "End - Medical Necessity - Reviewer Code", 10, ("").GetHashCode());
                    }
                    break;
                case 3:
                    if (ctrl.IsNo)
                    {
                        ctrl.isNull = true;
                        if (Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Remove(ctrl.Data);
                            frm_Main.handleElementChange(null, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question 3", 10, ("").GetHashCode());
                        }

                    }
                    else
                    {
                        ctrl.IsNo = true;
                        ctrl.Data.Selection = false;
                        if (!Visit.MedicalNecessity.Contains(ctrl.Data))
                        {
                            Visit.MedicalNecessity.Add(ctrl.Data);
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                9, ctrl.Data.Selection.ToString().GetHashCode());
                        }
                        else
                        {
                            frm_Main.handleElementChange(ctrl, "ctrlEnd." + "ctrlEndQuestion" + ctrl.Data.QuestionNumber.ToString(),
                                "End - Medical Necessity - Question " + ctrl.Data.QuestionNumber.ToString(),
                                3, ctrl.Data.Selection.ToString().GetHashCode());
                        }

                        // A No on question 3 opens the medical-necessity panel through the
                        // button's click handler.
                        bttnMedicalNecessity.PerformClick();
                    }
                    break;
            }
            // Runs after every branch, so any No click leaves the visit without the DC modifier.
            if (frm_Main.lstModifiers.Contains("DC"))
            {
                frm_Main.lstModifiers.Remove("DC");
            }
            SetDC(false, null);
        }

        private void txtCounseling_TextChanged(object sender, EventArgs e)
        {
           
            // Same handling as the psychiatric time box. Non-numeric or empty text stores 0, and
            // blank text is hashed as "0".
            var cunselingTime = -1;
            var timeString = ((Control)sender).Text;
            int.TryParse(timeString, out cunselingTime);
            Visit.Final.CounselingTime = cunselingTime;
            CodeCalculator.CounselingTime = cunselingTime;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name,
                "End - Counseling",
                3,
                (timeString.Trim() == "" ? "0" : timeString).GetHashCode());
        }

        /// <summary>
        /// Modifier, Sync and Timer changes start a background modifier reload. If the worker is
        /// still running, this event is dropped rather than queued.
        /// </summary>
        private void frm_Main_OnDataChanged(object sender, DataChangeEventArg e)
        {
            if (e.Area == "Modifier" ||
                e.Area == "Sync" ||
                e.Area == "Timer")
            {
                if (!bwModifierReload.IsBusy)
                {
                    bwModifierReload.RunWorkerAsync();
                }
            }

        }
        /// <summary>
        /// The calculations object is built once, from the current Visit and the DxByVisit
        /// preference, and reused on later calls. The procedures are fed in, then the procedure and
        /// diagnosis accurate and total counts are copied into Visit.Final.
        /// </summary>
        private void CalculateAccuracy()
        {
            if (VisitCalculations == null)
                VisitCalculations = new Mibemex.DataAccess.Office.Calculations.VisitCalculations(Visit, frm_Main.Preferences.DxByVisit);
            // The entries' procedures go in first, with the codes and diagnoses entered since the load.
            foreach (var data in new[] { ProviderEM.Data, ReviewerEM.Data, ProviderOtherProcRoot.Data, ReviewerOtherProcRoot.Data }
                .Concat(ProviderOtherProcRoot.GetProceduresAfterThis()).Concat(ReviewerOtherProcRoot.GetProceduresAfterThis()))
                VisitCalculations.SetProcedure(data);
            Visit.Final.ProcedureAccurate = VisitCalculations.ProcedureAccurate;
            Visit.Final.ProcedureTotal = VisitCalculations.ProcedureTotal;
            
            Visit.Final.DiagnosisAccurate= VisitCalculations.DxAccurate;
            Visit.Final.DiagnosisTotal = VisitCalculations.DxTotal;
        }

        /// <summary>
        /// The stored values come from cbxUseTypicalTimeSpent, while the reported key comes from
        /// the sender's name. Checking reports code 9 and unchecking reports code 10.
        /// </summary>
        private void cbxTime_CheckedChanged(object sender, EventArgs e)
        {
            if (isLoading)
            {
                return;
            }
            Visit.Final.TimeBased = cbxUseTypicalTimeSpent.Checked;
            CodeCalculator.UseTypicalTimeSpent = cbxUseTypicalTimeSpent.Checked;
            frm_Main.handleElementChange(null, "ctrlEnd." + ((Control)sender).Name,
                "End - Counseling Time Based on E&M Time Only",
                 ((CheckBox)sender).Checked ? 9 : 10,
                 ((CheckBox)sender).Checked.GetHashCode());

        }

        /// <summary>
        /// Records the screen's current values under the same "ctrlEnd." keys the handlers report
        /// under. Question baselines are an empty string when unanswered, otherwise the string form
        /// of IsYes. The code list's baseline is the visit's user code only when question 2 is Yes.
        /// </summary>
        private void SetInitialValues()
        {
            frm_Main.AddToChangedItems("ctrlEnd.cboVariance", cboVariance.Text);
            frm_Main.AddToChangedItems("ctrlEnd.txtFaceToFace", txtFaceToFace.Text);
            frm_Main.AddToChangedItems("ctrlEnd.txtCounseling", txtCounseling.Text);
            frm_Main.AddToChangedItems("ctrlEnd.txtPsychiatric", txtPsychiatric.Text);
            frm_Main.AddToChangedItems("ctrlEnd.txtClinicalStaff", txtClinicalStaff.Text);
            frm_Main.AddToChangedItems("ctrlEnd.cbxTime", Visit.Final.TimeBased);
            frm_Main.AddToChangedItems("ctrlEnd.nudConversionFactor", nudConversionFactor.Text);
            frm_Main.AddToChangedItems("ctrlEnd.lbxMNQCodes", ctrlEndQuestion2.IsYes? Visit.Final.UserCode: "");
            frm_Main.AddToChangedItems("ctrlEnd.ctrlEndQuestion1", ctrlEndQuestion1.isNull? "":ctrlEndQuestion1.IsYes.ToString());
            frm_Main.AddToChangedItems("ctrlEnd.ctrlEndQuestion2", ctrlEndQuestion2.isNull ? "" : ctrlEndQuestion2.IsYes.ToString());
            frm_Main.AddToChangedItems("ctrlEnd.ctrlEndQuestion3", ctrlEndQuestion3.isNull ? "" : ctrlEndQuestion3.IsYes.ToString());
            frm_Main.AddToChangedItems("ctrlEnd.RequireMDM", Visit.Final.MDMRequired.ToString());
            frm_Main.AddToChangedItems("ctrlEnd.PreferTime", Visit.Final.PreferTime.ToString());
        }

        /// <summary>
        /// Runs on every mouse move over the control, so the same help text is set again and again
        /// while the pointer hovers.
        /// </summary>
        private void cbxUseTypicalTimeSpent_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("Counseling Time for Time-Based codes must be more than 50% of the total time of the visit." +
                " Total time of the visit excludes prolonged services and uses the E&M time for the base code when this is checked.");
        }

        private void Psychiatric_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("Psychotherapy Face-to-Face time in addition to a non-psychotherapy service.");
        }

        private void Counseling_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("Time Spent in Counseling and Coordination of Care.");
        }

        private void ClinicalStaff_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("Clinical Staff Time in addition to the selected service." +
                " For example, Clinical Staff Time for an Office or Other Outpatient visit would be entered here.");
        }
        private void FaceToFace_MouseMove(object sender, MouseEventArgs e)
        {
            SetFaceToFaceHelpText();
        }
        /// <summary>
        /// Picks the help text from the service's TimeTypeID. Types 0, 1 and 2 have fixed texts.
        /// Any other value, including a null Service through the ?. operator, falls to the default
        /// built from the label, for example "&lt;label text&gt; time for the selected service
        /// type.". When GC2022OfficeMet is set, GC2022Text is placed on its own line first and the
        /// flag is passed to SetHelpText.
        /// </summary>
        private void SetFaceToFaceHelpText()
        {
            string Modtext;
            switch (frm_Main.Service?.TimeTypeID)
            {
                case 0:
                    Modtext = "Total time on the date of the encounter. " +
                        "This includes both the face-to-face and non-face-to-face time personally spent by the physician and/or other qualified health care professional(s) " +
                        "on the day of the encounter " +
                        "(includes time in activities " +
                        "that require the physician or other qualified health care professional " +
                        "and does not include time in activities normally performed by clinical staff).\n" +
                        "Do not count time spent on performing other separately reported services, trave, or teaching that is general and not limited to discussion that " +
                        "is required for the management of a specific patient.";
                    break;
                case 1:
                    Modtext = "Face-to-face time is defined as only that time spent face-to-face with the patient and/or family." +
                        " This includes the time spent performing such tasks as obtaining a history, examination, and counseling the patient.";
                    break;
                case 2:
                    Modtext = "Unit/floor time includes the time present on the patient’s hospital unit and at the bedside rendering services for that patient." +
                        " This includes the time to establish and/or review the patient's chart, examine the patient, write notes, and communicate with other professionals and the patient's family";
                    break;
                default:
                    Modtext = lblFacetoFace.Text + " time for the selected service type.";
                    break;
            }
            if(GC2022OfficeMet)
                Modtext = GC2022Text + Environment.NewLine + Modtext;
            frm_Main.SetHelpText(Modtext, GC2022OfficeMet);
        }

        /// <summary>
        /// Typed text is kept only if it exactly matches a list entry. For example, text not in the
        /// list reverts to Visit.Final.Variance.
        /// </summary>
        private void cboVariance_Leave(object sender, EventArgs e)
        {
            if (cboVariance.Items.Contains(cboVariance.Text))
            {
                cboVariance.SelectedItem = cboVariance.Text;
            }
            else
            {
                cboVariance.Text = Visit.Final.Variance;
            }
        }

        /// <summary>
        /// The box stays visible whenever it is checked. Otherwise it shows only for a non-null
        /// visit dated in 2020 or earlier. For example, an unchecked box on a 2021 visit is hidden,
        /// while on a 2019 visit it is shown.
        /// </summary>
        private void SetCounselingCheckBoxVisibility()
        {
            if (cbxUseTypicalTimeSpent.Checked || (Visit != null && Visit.VisitDate.Year <= 2020))
            {
                cbxUseTypicalTimeSpent.Visible = true;
            }
            else
            {
                cbxUseTypicalTimeSpent.Visible = false;
            }
        }

        private void cboVariance_Resize(object sender, EventArgs e)
        {
            clsComboBoxDrawing.ComboBoxResizeRemoveHighlight(sender, e);
        }

        /// <summary>
        /// Clears the text selection in cboVariance after the layout resizes, unless the user is
        /// working in it.
        /// </summary>
        private void tlpComparison_Resize(object sender, EventArgs e)
        {
            if (!cboVariance.Focused)
            {
                cboVariance.SelectionLength = 0;
            }
        }

        private void tabcServices_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsTabControlDrawing.DrawTabControl(sender, e);
        }

        /// <summary>
        /// Runs the prolonged-service prompt when focus leaves the time panel. It is skipped while
        /// this control or the main form is loading, or when the End screen is not the active
        /// control type.
        /// </summary>
        private void tlpTime_Leave(object sender, EventArgs e)
        {
            if (!isLoading && !frm_Main.isLoading && frm_Main.ActiveControlType == ControlType.End)
            {
                frm_Main.HandleProlongedPrompt();

            }
        }

        /// <summary>
        /// The patient control reports two things: its return value decides whether the icon is
        /// shown, and its out value is stored in GC2022OfficeMet regardless of the return. The
        /// notice appears beside txtFaceToFace only when the call returns true and face-to-face
        /// time is above 0. Otherwise it is cleared with an empty string.
        /// </summary>
        private void SetTeachingTimeError()
        {
            bool ConditionMet = false;
            
            if (frm_Main.ctrl_Patient.Check2022PrimaryCareExceptionConditionMet(out ConditionMet))
            {
                if (Visit.Final.FaceToFaceTime > 0)
                {
                    epTimeNotice.SetIconAlignment(txtFaceToFace, ErrorIconAlignment.MiddleLeft);
                    // The message is set only when it differs from the current one, so an error
                    // already showing is not set again.
                    if (epTimeNotice.GetError(txtFaceToFace) != TimeErrorMessage)
                    {
                        epTimeNotice.SetError(txtFaceToFace, TimeErrorMessage);
                    }
                }
                else
                {
                    epTimeNotice.SetError(txtFaceToFace, "");
                }
            }
            else
            {
                epTimeNotice.SetError(txtFaceToFace, "");
            }
            GC2022OfficeMet = ConditionMet;

        }
        /// <summary>
        /// Same display rule as the overload without a parameter, but it uses the caller's flag and
        /// leaves GC2022OfficeMet unchanged.
        /// </summary>
        private void SetTeachingTimeError(bool ConditionMet)
        {
            if (ConditionMet)
            {
                if (Visit.Final.FaceToFaceTime > 0)
                {
                    epTimeNotice.SetIconAlignment(txtFaceToFace, ErrorIconAlignment.MiddleLeft);
                    if (epTimeNotice.GetError(txtFaceToFace) != TimeErrorMessage)
                    {
                        epTimeNotice.SetError(txtFaceToFace, TimeErrorMessage);
                    }
                    return;
                }
            }
            epTimeNotice.SetError(txtFaceToFace, "");

        }

        /// <summary>
        /// Adds or removes a modifier on the reviewer E/M entry. A modifier already present is not
        /// added again, and a null Modifiers list counts as not containing it. When ReviewerEM is
        /// null, both adding and removing do nothing.
        /// </summary>
        public void SetReviewerEMModifier(string modifier, bool add)
        {
            // Before the End screen first shows, its E/M entries have no data: the visit is loaded first.
            LoadFirstVisit(Visit);
            if (add)
            {
                if (ReviewerEM != null)
                    if (ReviewerEM.Modifiers == null||
                        !ReviewerEM.Modifiers.Contains(modifier))
                         ReviewerEM.AddModifier(modifier);
            }
            else
            {
                ReviewerEM?.RemoveModifier(modifier);
            }
        }
    }
}
