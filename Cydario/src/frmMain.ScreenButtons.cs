/*
 * Drives the main form's screen navigation buttons, the rich-text note formatting buttons, the
 * menu items that open modal dialogs, and the helpers that read question answer counts from the
 * code calculator. Screen buttons set the decision-type swap panel through
 * HandleDecisionSwapPanel, highlight the clicked button, and ask frm_Container to load the
 * matching control. Finish first runs the pre-save prompts, each guarded by its own Prompted flag.
 * Modal dialogs subscribe Unlock, and sometimes HandleDataChange, before ShowDialog and
 * unsubscribe afterwards. An Abort result sets aborting, which stops the poll and idle timers, and
 * then exits or closes. The aborting property combines a local flag with a shared "Aborting" value
 * kept in MibemexVariables.
 */
using System;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using System.ComponentModel;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Business.Calculator;
using System.Timers;
using Mibemex.DataAccess.Office;
using Mibemex.Business.Management;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Business.Questions;
using Cydario.Preferences;
using Cydario.Licensing;
using Mibemex.Security.Administration;
using static Mibemex.Business.ProviderSignature.frmProviderSignature;
using Cydario.Visit_Summaries;
using Mibemex.DataAccess.Provided;
using Cydario.Decision;
using System.IO.Compression;
using Cydario.Finish;
using System.Windows.Threading;

using Mibemex.DataAccess.Office.VisitHistory;
using Newtonsoft.Json.Linq;
using System.Windows.Forms.VisualStyles;

namespace Cydario
{
    public partial class frmMain : System.Windows.Forms.Form, Mibemex.UIControls.iLockable
    {
        #region Public Functions

        private void SetPasswordChangeVisible()
        {
            // The option appears only when the office preference "AllowPasswordChange" exists with
            // value "1" and the selected user is a Mibemex user; a missing preference or a null
            // user both hide it.
            tsmiChangePassword.Visible = (Preferences.OfficePreferenceLookup.ContainsKey("AllowPasswordChange") ? Preferences.OfficePreferenceLookup["AllowPasswordChange"].PreferenceValue == "1" : false) && SelectedUser?.IsMibemexUser == true;
        }

        #endregion

        /// <summary>
        /// Validation passers for the current visit context
        /// </summary>
        private clsQuestionData QuestionValidators
        {
            get
            {
                // Reads CodeCalculator.Questions on every access rather than caching it, so the
                // counts and validation checks below always reflect whatever question data the
                // calculator currently holds.
                return CodeCalculator.Questions;
            }
        }

        /// <summary>
        /// Retrieves the number of YES answers found for a give question type on the current visit
        /// </summary>
        /// <param name="QuestionTypeID">The question type to search for</param>
        /// <returns>The number of YES answers</returns>
        public int GetNumYes(int QuestionTypeID)
        {
            // Delegates straight to the calculator's question data; any handling of an unknown
            // question type is left to GetYesCount.
            return QuestionValidators.GetYesCount(QuestionTypeID);
        }

        /// <summary>
        /// Retrieves the number of NO answers found for a give question type on the current visit
        /// </summary>
        /// <param name="QuestionTypeID">The question type to search for</param>
        /// <returns>The number of NO answers</returns>
        public int GetNumNo(int QuestionTypeID)
        {
            // Same delegation as GetNumYes, for NO answers.
            return QuestionValidators.GetNoCount(QuestionTypeID);
        }

        /// <summary>
        /// Retrieves the number of YES and NO answers found for a give question type on the current visit
        /// </summary>
        /// <param name="QuestionTypeID">The question type to search for</param>
        /// <returns>the number of Yes and number of No answers</returns>
        public void GetAnswerCounts(int QuestionTypeID, out int Yes, out int No)
        {
            // Both counts come from one validator lookup, so Yes and No always describe the same
            // object. When the type has no validator, both are zero, which callers cannot tell
            // apart from a type with no answers.
            var validator = QuestionValidators.GetValidator(QuestionTypeID);
            if (validator is not null)
            {
                Yes = validator.YesCount;
                No = validator.NoCount;
            }
            else
            {
                Yes = 0;
                No = 0;
            }
        }

        /// <summary>
        /// Determines wether the given question type is present within the visit
        /// </summary>
        /// <param name="QuestionTypeID">The question type</param>
        /// <returns>If the question is part of the Other tab group</returns>
        public bool VisitHasQuestionType(int QuestionTypeID)
        {
            // All three conditions must hold: a patient control exists, the type is mapped in
            // OtherQuestionTabLookup, and the patient control currently has that tab. A type
            // missing from the lookup returns false without consulting the patient control.
            return ctrl_Patient is not null &&
                OtherQuestionTabLookup.TryGetValue(QuestionTypeID, out TabPage tab) &&
                ctrl_Patient.HasQuestionTab(tab);
        }

        /// <summary>
        /// Deermines whether the given question type is passed
        /// within the context of the visit
        /// </summary>
        /// <param name="QuestionTypeID"></param>
        /// <returns></returns>
        public bool QuestionIsValidated(int QuestionTypeID)
        {
            // Delegates to the question data; the pass rules themselves live in the validators.
            return QuestionValidators.IsValidationPassed(QuestionTypeID);
        }


        #region Form Objects Related Functions
        /// <summary>
        /// When the patient name text is emptied, this starts a new patient by clicking the Patient
        /// button. The click is skipped when that button's back color is Maroon.
        /// </summary>
        private void frmMain_OnFieldChange(object sender, fieldType e)
        {
            //if patient name is deleted, click on 'New Patient' button
            if (e == fieldType.PatientName && ((TextBox)sender).Text == "" && bttnPatient.BackColor != System.Drawing.Color.Maroon)
            {
                bttnPatient.PerformClick();
            }
        }


        private void mnui_InteliNote_Click(object sender, EventArgs e)
        {
            // The menu item's Enabled state gates the action, so a click is ignored while it is
            // disabled. The patient control is passed as the host, together with its own document
            // editor interface.
            if (mnui_InteliNote.Enabled)
                ctrl_Patient.attachDocumentation(ctrl_Patient, null, ctrl_Patient.cls_DocumentEditorInterface);
        }

        #endregion

        #region Report viewer ToolStrip

        private void mnui_Intelicurve_Click(object sender, EventArgs e)
        {
            // The product opens unless all three of valid, Evaluation and expiring are false. For
            // example, an evaluation license that is not otherwise valid still opens the form.
            clsActivation.LicenseStatus ls = cls_Activation.VerifyIntelicurveLicenseInformation(this);
            if (!ls.valid && !ls.Evaluation && !ls.expiring)
            {
                MessageBox.Show(this, "You do not have a valid license to use this product.", "Intelicurve License Invalid");
            }
            else
            {
                // The using block disposes the form after the modal dialog closes. Unlock is
                // attached only while the dialog is showing, so an unlock inside it clears the
                // main form's lock and restarts the idle timer.
                using (Intelicurve_11.frmIntelicurve frm_Intelicurve = new Intelicurve_11.frmIntelicurve(SelectedUser, this))
                {
                    frm_Intelicurve.onUnlock += Unlock;

                    // An Abort result from the dialog ends the whole application. aborting is set
                    // first so the timers stop before Application.Exit.
                    if (frm_Intelicurve.ShowDialog(this) == DialogResult.Abort)
                    {
                        aborting = true;
                        Application.Exit();
                    }

                    frm_Intelicurve.onUnlock -= Unlock;
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps the modifier button and the modifier panel in step with the list's contents on
        /// every list change.
        /// </summary>
        private void lstModifiers_ListChanged(object sender, ListChangedEventArgs e)
        {
            bttnModifiers.Visible = lstModifiers.Count > 0;
            if (pnl_Modifiers != null)
            {
                // Assumes the panel's first child control is the ListBox; the cast throws if it is
                // not.
                ListBox modifierList = (ListBox)pnl_Modifiers.Controls[0];
                pnl_Modifiers.Visible = lstModifiers.Count > 0;
                // The panel is sized to fit exactly the listed items plus 5 pixels. For example,
                // an ItemHeight of 16 with 3 modifiers gives 16*3+5 = 53.
                pnl_Modifiers.Height = modifierList.ItemHeight * lstModifiers.Count + 5;
            }
        }

        #region Button Clicks
        public bool RunPreSavePrompts()
        {
            // The prompts run in this order, and || stops at the first one that returns true, so
            // later prompts are not shown that time. A true result tells the caller to stop
            // navigation or saving, as bttnFinish_Click does.
            return HandleProlongedPrompt() ||
                HandleInvalidAMADecisionPrompt() ||
                HandleExtendedTelemedicineCheckIn();
        }

        private void bttnPatient_Click(object sender, EventArgs e)
        {
            // Passing true resets the decision swap panel to its null state, so the panel is
            // hidden and the Decision button loses its chevron before another screen loads.
            HandleDecisionSwapPanel(true);
            HighlightScreenButton((Button)sender, true);
            frm_Container.LoadControl(ControlType.Patient);
        }

        /// <summary>
        /// Handles prompting for invalid amas if it hasnt already been done
        /// </summary>
        /// <returns>If the user was prompted - if true panel navigation should be prevented</returns>
        public bool HandleInvalidAMADecisionPrompt()
        {
            // Prompts only when the Decision screen is reachable, this prompt has not been shown
            // yet, and the visit holds invalid AMA decision data.
            if (bttnDecision.Enabled
                    && !PromptedInvalidDecision
                    && HasInvalidAMAMDM)
            {
                DialogInfo dialogInfo = new()
                {
                    DlgButtons = DialogButtons.YesNo,
                    DlgType = DialogType.Warning,
                    DlgTitle = "Invalid Decision Data"
                };

                // The wording depends on which linked visit exists. ParentVisit is checked first,
                // so a visit with both links gets the Sick Visit message.
                if (Visit.ParentVisit is not null)
                    dialogInfo.DlgReason = "The Sick Visit has Decision elements selected that are not valid for the current date or service.";
                else if (Visit.ChildVisit is not null)
                    dialogInfo.DlgReason = "The Preventive Visit has Decision elements selected that are not valid for the current date or service.";
                else
                    dialogInfo.DlgReason = "Decision elements have been selected that are not valid for the current date or service.";
                
                dialogInfo.DlgMessage = "Do you want to correct this now?";

                frmError fr = new frmError(dialogInfo);

                // The flag is set before the dialog is shown, so the prompt appears at most once
                // whichever button the user picks.
                PromptedInvalidDecision = true;

                // On Yes, the first tab of the decision control is selected when that control is a
                // ctrlAMADecision, and the Decision screen is opened. Returning true then stops
                // the caller's own navigation. On No, the caller continues.
                if (fr.ShowDialog(this) == DialogResult.Yes)
                {
                    (frm_Container.getDecisionControl() as ctrlAMADecision)?.SelectTab(0);
                    bttnDecision.PerformClick();
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        public bool HandleProlongedPrompt()
        {
            // frm_Container decides whether a prolonged-service prompt is due. Its return value
            // means navigation should be blocked, and postPrompted reports that a prompt was shown
            // without blocking.
            if (!PromptedProlonged)
            {
                if (frm_Container.HandleProlongedQuestionPrompt(out var postPrompted))
                {
                    // In both prompted cases the flag is set, so the container is not asked again.
                    // Only the blocking case returns true.
                    PromptedProlonged = true;
                    return true;
                }
                else if (postPrompted)
                {
                    PromptedProlonged = true;
                }
            }
            return false;
        }

        public bool HandleExtendedTelemedicineCheckIn()
        {
            // Applies only to base code 98016, when the face-to-face time is strictly greater than
            // BRIEF_CHECKIN_LIMIT. A time equal to the limit does not prompt.
            if (!PromptedExtendedTelemedicineCheckIn
                && CodeCalculator.BaseCode == "98016"
                    && CodeCalculator.FaceToFaceTime > BRIEF_CHECKIN_LIMIT)
            {
                // The flag is set before the answer is known. A No therefore blocks this Finish
                // click only; the next click skips the prompt and proceeds.
                PromptedExtendedTelemedicineCheckIn = true;

                var result = new frmError(
                        new DialogInfo
                        {
                            DlgButtons = DialogButtons.YesNo,
                            DlgType = DialogType.Warning,
                            DlgTitle = "Brief Communication Technology-based Service Extended",
                            DlgReason = $"The 98016 Brief communication technology-based service code is meant for services between {BRIEF_CHECKIN_MIN} and {BRIEF_CHECKIN_LIMIT} minutes.\n\nA different code may be more appropriate for this longer service.",
                            DlgMessage = "Do you still want to proceed with 98016?"
                        }).ShowDialog(this);

                // Yes returns false so saving continues. No, Cancel and any other result return
                // true, which makes RunPreSavePrompts stop the caller.
                switch (result)
                {
                    case DialogResult.Yes:
                        // Continue
                        return false;
                    case DialogResult.No:
                        // Prompt Again/Stop
                        return true;

                    default:
                    case DialogResult.Cancel:
                        return true;
                }
            }
            return false;
        }

        private void bttnFinish_Click(object sender, EventArgs e)
        {
            // Any pre-save prompt that wants the user to act first cancels the Finish click before
            // the button is highlighted or the finish dialog opens.
            if (RunPreSavePrompts())
                return;

            HighlightScreenButton((Button)sender, true);

            using (frmFinish frm = new frmFinish(this))
            {
                frm.onUnlock += Unlock;
                // The finish dialog's result picks what happens next. OK and Retry both start a
                // fresh visit, Cancel goes back, Ignore only returns to the Patient screen, and
                // Abort ends the application.
                switch (frm.ShowDialog(this))
                {
                    case DialogResult.OK:
                        #region Finished
                        // The visit is reset only when the finish dialog has not started an abort.
                        // Otherwise this branch does nothing.
                        if (!aborting)
                        {
                            // Returns to the Patient screen, runs cleanup on the finished visit,
                            // then replaces it. The office, visit date and fee schedule are copied
                            // from the finished visit, and no patient is passed to the new one.
                            bttnPatient.PerformClick();
                            Visit.RunCleanup();
                            // The attending provider carries over only when it exists and is not
                            // archived. An archived provider leaves the new visit with no
                            // attending provider.
                            if (Visit.AttendingProvider is not null && !Visit.AttendingProvider.Archive)
                            {
                                Visit = new clsVisitMasterData(SelectedUser, Visit.Office, null, frm_Main.Preferences.DefaultConversionFactor, Visit.VisitDate, Visit.Final.FeeSchedule, Visit.AttendingProvider, Preferences.SingleProcedure);
                            }
                            else
                            {
                                Visit = new clsVisitMasterData(SelectedUser, Visit.Office, null, frm_Main.Preferences.DefaultConversionFactor, Visit.VisitDate, Visit.Final.FeeSchedule, null, Preferences.SingleProcedure);
                            }
                        }
                        break;
                    #endregion
                    case DialogResult.Cancel:
                        #region Go back to Main
                        // The Patient screen is used only when the parent visit belongs to a
                        // different patient. The parent's patient is copied onto this visit so the
                        // patient control loads that patient. In every other case the End screen
                        // is shown.
                        if (Visit.ParentVisit is not null && Visit.ParentVisit.PatientID != Visit.PatientID)
                        {
                            // Hack - need to tell the patient control to load using this different visit
                            Visit.Patient = Visit.ParentVisit.Patient;
                            bttnPatient.PerformClick();
                        }
                        else
                            bttnEnd.PerformClick();
                        break;
                    #endregion
                    case DialogResult.Ignore:
                        // Goes back to the Patient screen and keeps the current visit unchanged.
                        bttnPatient.PerformClick();
                        break;
                    case DialogResult.Retry:
                        #region Validation Success
                        // Performs the same visit reset as the OK branch, but without the aborting
                        // check.
                        bttnPatient.PerformClick();
                        Visit.RunCleanup();
                        if (Visit.AttendingProvider is not null && !Visit.AttendingProvider.Archive)
                        {
                            Visit = new clsVisitMasterData(SelectedUser, Visit.Office, null, frm_Main.Preferences.DefaultConversionFactor, Visit.VisitDate, Visit.Final.FeeSchedule, Visit.AttendingProvider, Preferences.SingleProcedure);
                        }
                        else
                        {
                            Visit = new clsVisitMasterData(SelectedUser, Visit.Office, null, frm_Main.Preferences.DefaultConversionFactor, Visit.VisitDate, Visit.Final.FeeSchedule, null, Preferences.SingleProcedure);
                        }
                        break;
                    #endregion
                    case DialogResult.Abort:

                        #region Abort
                        // Abort should close the application, this is all we need to do
                        aborting = true;
                        Application.Exit();
                        break;
                        #endregion
                }
                // Detached after every result so the disposed dialog no longer holds a reference
                // to Unlock.
                frm.onUnlock -= Unlock;
            }
        }

        public void SetMibemexTitle()
        {
            // Builds the window title from the product, the version, the process bitness and the
            // office name. For example, ProductID "2" in a 64-bit process with office "North"
            // gives "Mibemex Pro <mibemexVersion> - x64 - North".
            string title_string = "Mibemex ";

            // Unknown product IDs leave just "Mibemex " followed by the version.
            switch (Mibemex.MibemexVariables.GetData<string>("ProductID"))
            {
                case "0":
                    title_string = title_string + "Report Viewer";
                    break;
                case "1":
                    title_string = title_string + "Solo";
                    break;
                case "2":
                    title_string = title_string + "Pro";
                    break;
                case "3":
                    title_string = title_string + "P.A.T.H.";
                    break;
                case "4":
                    title_string = title_string + "Enterprise";
                    break;
            }

            title_string = title_string + " " + Mibemex.MibemexVariables.GetData<string>("mibemexVersion");

            // The bitness is pointer size times 8. A 4-byte IntPtr gives x86, an 8-byte one gives
            // x64, and any other size uses the same multiplication.
            if (IntPtr.Size == 4)
            {
                title_string = title_string + " - x86";
            }
            else if (IntPtr.Size == 8)
            {
                title_string = title_string + " - x" + (IntPtr.Size * 8).ToString();
            }
            else
            {
                title_string = title_string + " - x" + (IntPtr.Size * 8).ToString();
            }
                
            // SelectedOffice must be set before this runs, because its Name is read directly.
            title_string = title_string + " - " + SelectedOffice.Name;

            this.Text = title_string;
        }

        private void bttnExam_Click(object sender, EventArgs e)
        {
            // Resets the decision panel, then highlights the Exam button and loads the Exam
            // control.
            HandleDecisionSwapPanel(true);
            HighlightScreenButton((Button)sender, true);
            frm_Container.LoadControl(ControlType.Exam);
        }
        private void bttnDecision_Click(object sender, EventArgs e)
        {
            // A true return means the user is already on the Decision screen with an eligible
            // visit. The click then only toggles the decision-type panel and does not reload the
            // control.
            if (HandleDecisionSwapPanel())                                          
                return;

            ShowDecisionSwitchHelpText();
            HighlightScreenButton((Button)sender, true);
            frm_Container.LoadControl(ControlType.Decision);
            // After the Decision control loads, the decision-type prompt runs when
            // DecisionController asks for it. The value it returns is not used here.
            if (DecisionController.ShouldPrompt)
                HandleDecisionTypePrompt(true);

        }

        /// <summary>
        /// Backing field for the decision panel tracking
        /// </summary>
        public bool? DecisionPanelShown
        {
            // Three states. True shows the decision-type panel with an up chevron, false hides the
            // panel and shows a down chevron, and null hides the panel and removes the button
            // image.
            get => _DecisionPanelShown;
            set
            {
                if(value == true)
                {
                    // Showing the panel checks the radio button that matches the visit's decision
                    // type. Only Marshfield and AMA are supported.
                    switch ((DecisionType?)Visit?.Final?.DecisionTypeID)
                    {
                        case DecisionType.Marshfield:
                            rbtnMarshfield.Checked = true;
                            break;
                        case DecisionType.AMA:
                            rbtnAMA.Checked = true;
                            break;
                        default:
                            // Any other type, or a null visit or Final, turns a request for true
                            // into null. The recursive set takes the null branch and stores null,
                            // and the return stops the rest of this setter from running again with
                            // the original value.
                            value = null;
                            DecisionPanelShown = value;
                            return;
                    }

                    bttnDecision.Image = WhiteChevronUp;
                    pnlDecisionType.Visible = true;
                    pnlDecisionType.BringToFront();
                }
                else if (value == false)
                {
                    bttnDecision.Image = WhiteChevronDown;
                }
                else
                {
                    bttnDecision.Image = null;
                }

                // Both false and null hide the panel; only true leaves it visible.
                if (value != true)
                {
                    pnlDecisionType.Visible = false;
                }

                _DecisionPanelShown = value;
            }
        }

        /// <summary>
        /// Handles the swap panel display and button state
        /// </summary>
        private bool HandleDecisionSwapPanel(bool reset = false)
        {
            // With reset, the panel goes to null. Without it, the result depends on whether the
            // Decision screen is active and whether the visit qualifies: it must have a Final, be
            // dated 2021 or later, and not use the TrailBlazer decision type.
            if(reset)
                DecisionPanelShown = null;
            else if(ActiveControlType == ControlType.Decision)
            {
                // The panel is only used for visits dated 2021 or later and when the decision type
                // is not TrailBlazer.
                if (Visit?.Final is not null
                    && Visit.VisitDate.Year >= 2021
                    && Visit.Final.DecisionTypeID != (int)DecisionType.TrailBlazer)
                {
                    // 2021 or Later, not on the Bundled Telemedicine Control
                    DecisionPanelShown = DecisionPanelShown == null ? false : DecisionPanelShown != true;
                    // Returning true tells bttnDecision_Click the click was used up by the toggle.
                    return true;
                }
                else
                    DecisionPanelShown = null;
            }
            else
            {
                // Arriving at Decision from another screen, a qualifying visit gets the down
                // chevron with the panel hidden; any other visit gets no chevron.
                if (Visit?.Final is not null
                    && Visit.VisitDate.Year >= 2021
                    && Visit.Final.DecisionTypeID != (int)DecisionType.TrailBlazer)
                {
                    // 2021 or Later, not on the Bundled Telemedicine Control
                    DecisionPanelShown = false;
                }
                else
                    DecisionPanelShown = null;
            }

            return false;
        }

        public void bttnEnd_Click(object sender, EventArgs e)
        {
            // When DecisionController asks for a prompt, the decision-type prompt can stop the
            // move to the End screen. Navigation continues only when HandleDecisionTypePrompt
            // returns false.
            if(DecisionController.ShouldPrompt)
            {
                if(HandleDecisionTypePrompt(false))
                    return;
            }

            HandleDecisionSwapPanel(true);
            HighlightScreenButton((Button)sender, true);
            frm_Container.LoadControl(ControlType.End);
        }



        private void bttnHistory_Click(object sender, EventArgs e)
        {
            // Same navigation pattern as the other screen buttons, loading the History control.
            HandleDecisionSwapPanel(true);
            HighlightScreenButton((Button)sender, true);
            frm_Container.LoadControl(ControlType.History);
        }

        #region Notes Font Buttons Code
        private void bttnBold_Click(object sender, EventArgs e)
        {
            // Highlights the button without giving it the lasting highlight used by the screen
            // buttons; the second argument is false.
            HighlightScreenButton((Button)sender, false);
            try
            {
                // XOR with Bold turns only bold on or off and keeps the other style bits.
                // SelectionFont is null when the selection mixes fonts, and a font family may
                // reject the new style. In both cases an exception is caught and reported to the
                // user instead.
                FontStyle oldStyle = rtxtNotes.SelectionFont.Style;
                rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                     oldStyle ^ FontStyle.Bold);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.rtxtNotes.Focus();
            // The button colors show the bold state of the selection after the change. Navy with
            // white text means bold, and a null font counts as not bold.
            if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Bold)
            {
                bttnBold.BackColor = System.Drawing.Color.Navy;
                bttnBold.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                bttnBold.ForeColor = SystemColors.ControlText;
                bttnBold.BackColor = SystemColors.Control;
                bttnBold.UseVisualStyleBackColor = true;
            }
        }

        private void bttnItalic_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);
            try
            {
                // Same pattern as bold, toggling only the Italic bit.
                FontStyle oldStyle = rtxtNotes.SelectionFont.Style;
                rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                     oldStyle ^ FontStyle.Italic);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.rtxtNotes.Focus();
            // Navy with white text means the selection is italic; a null font counts as not
            // italic.
            if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Italic)
            {
                bttnItalic.BackColor = System.Drawing.Color.Navy;
                bttnItalic.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                bttnItalic.ForeColor = SystemColors.ControlText;
                bttnItalic.BackColor = SystemColors.Control;
                bttnItalic.UseVisualStyleBackColor = true;
            }
        }

        private void bttnUnderline_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);
            try
            {
                // Same pattern as bold, toggling only the Underline bit.
                FontStyle oldStyle = rtxtNotes.SelectionFont.Style;
                rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                     oldStyle ^ FontStyle.Underline);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.rtxtNotes.Focus();
            // Navy with white text means the selection is underlined; a null font counts as not
            // underlined.
            if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Underline)
            {
                bttnUnderline.BackColor = System.Drawing.Color.Navy;
                bttnUnderline.ForeColor = System.Drawing.Color.White;
            }
            else
            {
                bttnUnderline.ForeColor = SystemColors.ControlText;
                bttnUnderline.BackColor = SystemColors.Control;
                bttnUnderline.UseVisualStyleBackColor = true;
            }
        }

        private void bttnStrikeout_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);
            try
            {
                // Same pattern as bold, toggling only the Strikeout bit.
                FontStyle oldStyle = rtxtNotes.SelectionFont.Style;
                rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                     oldStyle ^ FontStyle.Strikeout);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.rtxtNotes.Focus();
            if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Strikeout)
            {
                bttnStrikeout.BackColor = System.Drawing.Color.Navy;
                bttnStrikeout.ForeColor = System.Drawing.Color.White;
                // The strikeout button also swaps between white and black images so its glyph
                // stays visible on the Navy or default background.
                bttnStrikeout.Image = Properties.Resources.StrikeWhite;
            }
            else
            {
                bttnStrikeout.ForeColor = SystemColors.ControlText;
                bttnStrikeout.BackColor = SystemColors.Control;
                bttnStrikeout.UseVisualStyleBackColor = true;
                bttnStrikeout.Image = Properties.Resources.StrikeBlack;
            }
        }

        private void bttnFont_Click(object sender, EventArgs e)
        {
            FontSelect();
        }

        private void bttnFontColorMain_Click(object sender, EventArgs e)
        {
            // The color dialog starts from the selection's current color, and the color is applied
            // only on OK. The note macro buttons are refreshed whatever the dialog result.
            clrMainDlg.Color = rtxtNotes.SelectionColor;
            if (clrMainDlg.ShowDialog(this) == DialogResult.OK)
            {
                rtxtNotes.SelectionColor = clrMainDlg.Color;
            }
            this.rtxtNotes.Focus();
            NoteMacroButtonFunctions();
        }

         #region Maintenance
        private void ShowManagement(string tabName, bool _isUpdatingVisit = false)
        {
            // Hands the poll and idle timers and the patient control to the management dialog.
            // _isUpdatingVisit is true only for the Note Macros button.
            using (frmManagement frm_Management = new frmManagement(tabName, SelectedOffice, SelectedUser, ctrl_Patient, null, null, this, this.PollTimer, this.IdleTimer, _isUpdatingVisit))
            {
                frm_Management.onDataChange += HandleDataChange;
                frm_Management.onUnlock += Unlock;

                // An Abort result closes this form rather than calling Application.Exit, after
                // aborting is set so the timers stop.
                if (frm_Management.ShowDialog(this) == DialogResult.Abort)
                {
                    this.aborting = true;
                    Close();
                }
                
                // Both handlers are removed once the dialog returns, whatever its result.
                frm_Management.onDataChange -= HandleDataChange;
                frm_Management.onUnlock -= Unlock;
            }
        }

        private void patientMaintenanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Maintenance menu items do nothing while the form is locked.
            if (!Locked)
            {
                ShowManagement("Patient");

            }
        }

        /// <summary>
        /// Attached as onUnlock to the dialogs opened here. It clears the lock and restarts the
        /// idle timer.
        /// </summary>
        public void Unlock(object sender, System.EventArgs e)
        {
            Locked = false;
            IdleTimer.Start();

        }

        private void providerMaintenaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Locked)
            {
                ShowManagement("Attending Provider");
            }
        }
        #endregion

        /// <summary>
        /// Shows office changes
        /// </summary>
        /// <returns>Dialog result OK if chosen</returns>
        private DialogResult ShowOfficeChange(bool CancelClose = false)
        {
            DialogResult result;
            using (Mibemex.Security.Office_Login.frmOffices frm_change = new Mibemex.Security.Office_Login.frmOffices(SelectedUser, this))
            {
                frm_change.onUnlock += Unlock;
                frm_change.onDataChange += HandleDataChange;

                // The dialog's result is stored and returned whichever branch runs, so the caller
                // sees OK, Abort or the cancelling result.
                switch (result = frm_change.ShowDialog(this))
                {
                    case DialogResult.OK:
                        {
                            // The working image covers the office switch and the login record
                            // update, which uses the new office's ID.
                            cls_LoadingImage.ShowWorkingImage(false);
                            SelectedOffice = frm_change.SelectedOffice;
                            loginManager.SetLogin(SelectedUser, SelectedOffice.OfficeID);
                            cls_LoadingImage.CloseWorkingImage();
                        }
                        break;
                    case DialogResult.Abort:
                        {
                            // Clear Login Manager
                            loginManager.LogOut();
                            // Kill Mibemex
                            aborting = true;
                            Application.Exit();
                        }
                        break;
                    default:
                        // A cancel logs out and exits only when the caller passed CancelClose.
                        // This branch does not set aborting.
                        if (CancelClose)
                        {
                            // Clear Login Manager
                            loginManager.LogOut();
                            // Kill Mibemex
                            Application.Exit();
                        }
                        break;
                }
                frm_change.onUnlock -= Unlock;
                frm_change.onDataChange -= HandleDataChange;
            }
            return result;
        }

        private void tsmiChooseCreateChangeOfficesDepartments_Click(object sender, EventArgs e)
        {
            if (!Locked)
            {
                // Passing false keeps the application open if the user cancels the office dialog.
                ShowOfficeChange(false);           
            }
        }
        #endregion

        private void visitSummariesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenVisitSummaries(frmVisitSummaries.SummaryType.VisitSummary);
        }

        private void OpenVisitSummaries(frmVisitSummaries.SummaryType type)
        {
            // The summaries dialog is not opened while locked. It borrows the shared loading image
            // only for as long as it is open.
            if (Locked)
                return;

            using (frmVisitSummaries frm_VisitReports = new frmVisitSummaries(type, this))
            {
                frm_VisitReports.onUnlock += Unlock;
                frm_VisitReports.cls_LoadingImage = cls_LoadingImage;

                switch (frm_VisitReports.ShowDialog(this))
                {
                    case DialogResult.OK:
                        // An OK from the summaries dialog returns the main form to the Patient
                        // screen.
                        bttnPatient.PerformClick();
                        break;
                    case DialogResult.Abort:
                        // Kill Application
                        aborting = true;
                        Application.Exit();
                        break;
                }

                frm_VisitReports.onUnlock -= Unlock;
                frm_VisitReports.cls_LoadingImage = null;
            }
            GC.Collect();
            // After the dialog closes, the poll timer is started again if it is not running,
            // whatever the result.
            if (!PollTimer.Enabled)
                PollTimer.Start();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }



        // Text changed event for the CPT code on the billing control
        // Refreshes the question validators
        private void lblCPTCode_TextChanged(object sender, EventArgs e)
        {
            // The patient control may not exist yet, so the teaching physician code question is
            // refreshed only when it does.
            ctrl_Patient?.SetTeachingPhysicianCodeQuestion();
        }


        #endregion

        private void requestingProviderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
                return;

            ShowManagement("Requesting Provider");
        }

        private void feeScheduleMaintenaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
                return;
           
            ShowManagement("Fee Schedule");
        }

        private void noteMacroMaintenanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
                return;
           
            ShowManagement("Note Macros");
        }

        private void bttnNoteMacros_Click(object sender, EventArgs e)
        {
            if (Locked)
                return;
           
            // Same dialog as the Note Macros menu item, but it passes true for _isUpdatingVisit.
            ShowManagement("Note Macros", true);
        }

        private void preferencesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // The working image covers construction of the preferences form and is closed before
            // the form is shown.
            cls_LoadingImage.ShowWorkingImage(false);
            using (frmPreferences frm_Preferences = new frmPreferences(this))
            {
                frm_Preferences.onUnlock += Unlock;
                cls_LoadingImage.CloseWorkingImage();
                if (frm_Preferences.ShowDialog(this) == DialogResult.Abort)
                {
                    aborting = true;
                    Application.Exit();
                }
                frm_Preferences.onUnlock -= Unlock;
            }
        }

        #region ABORT
        /// <summary>
        /// When the user aborts, the Application abort variable should be set to true
        /// </summary> 
        public bool AbortingApplication
        {
            get
            {
                // Returns false when no "Aborting" value has been stored yet, instead of reading a
                // missing entry.
                return Mibemex.MibemexVariables.DataExists("Aborting") && Mibemex.MibemexVariables.GetData<bool>("Aborting");
            }
            set
            {
                Mibemex.MibemexVariables.SetData<bool>("Aborting", value);
            }
        }

        /// <summary>
        /// Gets the aborting local flag, mixed with any past aborting flag
        /// </summary>
        public bool aborting
        {
            get
            {
                // True when either this form's own flag or the shared application flag is set.
                return _aborting || AbortingApplication;
            }
            set
            {
                // The setter changes only the local flag. Setting false therefore restarts both
                // timers but leaves the shared AbortingApplication value unchanged, so the getter
                // can still return true.
                _aborting = value;
                if (_aborting)
                {
                    PollTimer?.Stop();
                    IdleTimer?.Stop(); 
                }
                else
                {
                    PollTimer?.Start();
                    IdleTimer?.Start();
                }
            }
        }
        #endregion

        private void administratorPanelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Locked)
            {
                // Opens the admin panel with the shared timers and the license check not bypassed.
                // The using block disposes it after ShowAdminForm returns.
                using (frmAdmin adminPanel = new frmAdmin(0, false, SelectedOffice, this, PollTimer: PollTimer, IdleTimer: IdleTimer, isAdminProviderPanel: false, ignoreValidLicense: false))
                {
                    ShowAdminForm(adminPanel);
                }
            }
        }
    }
}
