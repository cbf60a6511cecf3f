/*
 * Handles the Code Help button. It turns the control's current CodeIssueReason into a reason and
 * message and shows them in a modal frmError dialog, and hides the button when there is no issue.
 * The text depends on the Visit (patient status, visit date, history and exam types, date of
 * birth) and on the service selected in frm_Main. A hover handler sets a status-bar style help
 * line, and Dispose releases the designer components.
 */
using System;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Security;
using Mibemex.DataAccess.Office;
using Mibemex.Business.Calculator;
using Mibemex.Dialog.DialogInfo;

namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {
        #region Control Events

        private void bttnCodeHelp_Click(object sender, EventArgs e)
        {
            DialogInfo info = new DialogInfo();

            info.DlgTitle = "Code Help";
            info.DlgType = DialogType.Ok;
            info.DlgButtons = DialogButtons.Left;

            // With no issue to explain, the button hides itself and returns before any dialog is
            // built or shown, so the user never sees an empty explanation.
            if (CodeIssueReason == CodeErrorCause.None)
            {
                bttnCodeHelp.Visible = false;
                return;
            }

            // Only DlgReason and DlgMessage vary per cause. The title, Ok type and left-aligned
            // buttons set above are shared by every case.
            switch (CodeIssueReason)
            {
                #region Explicit Error Causes

                case CodeErrorCause.NoCodesForServiceType:
                    info.DlgReason = $"The selected Service Type does not have any codes.";
                    info.DlgMessage = $"Please select a more specific service type.";
                    break;

                case CodeErrorCause.NoPatient:
                    info.DlgReason = $"The Patient has not been entered.";
                    info.DlgMessage = $"Please enter a Patient.";
                    break;

                case CodeErrorCause.NotEligible:
                    // The article follows the patient status. A new patient gives "A New Patient
                    // is not eligible…" and an established patient gives "An Established Patient
                    // is not eligible…".
                    info.DlgReason = $"A" + (Visit.IsNewPatient ? " New" : "n Established") + " Patient is not eligible for this service.";
                    info.DlgMessage = $"Please ensure that the correct Patient Status and Service Type have been selected.";
                    break;

                case CodeErrorCause.AspectsOfWork:
                case CodeErrorCause.ClinicalFactors:
                    // For ClinicalFactors the phrase is spliced into the reason, giving "The
                    // current amount of time and/or level of …". For AspectsOfWork it is empty.
                    string extra = CodeIssueReason == CodeErrorCause.ClinicalFactors ? " amount of time and/or" : "";

                    // Visits dated 2023 or later are judged on Medical Decision Making alone
                    // unless the selected service is a child of 2800. Every other visit falls
                    // through to the history and exam checks below.
                    if (Visit.VisitDate.Year >= 2023 && !frm_Main.Service.isChildOf(2800))
                    {
                        info.DlgReason = $"The current" + extra + $" level of Medical Decision Making is insufficient to meet a code.";

                        info.DlgMessage = $"";
                    }
                    else
                    {
                        // HistoryTypeID 1 names IPPE and 2 names AWV in the message. Both point
                        // the user to the History Screen.
                        if (Visit.Final.HistoryTypeID == 1 || Visit.Final.HistoryTypeID == 2)
                        {
                            info.DlgReason = $"Additional History elements are required to meet a code.";
                            info.DlgMessage = (Visit.Final.HistoryTypeID == 1 ? "IPPE" : "AWV") + $" elements are located on the History Screen.";
                        }
                        else if (Visit.Final.ExamTypeID == 15)
                        {
                            info.DlgReason = $"Additional Exam elements are required to meet a code.";
                            info.DlgMessage = $"The Well Woman service requires Exam elements.";
                        }
                        else
                        {
                            info.DlgReason = $"The current" + extra + $" level(s) of History, Exam, and/or Medical Decision Making are insufficient to meet a code.";
                            info.DlgMessage = $"";
                        }

                    }
                    break;

                case CodeErrorCause.Time:
                    info.DlgReason = $"You do not have sufficient time to meet a code.";
                    info.DlgMessage = $"";
                    break;

                case CodeErrorCause.NoPatientAge:
                    bool dobMissing = false;
                    // The date of birth counts as missing when it is null or empty, or when it
                    // converts to DateTime.MinValue. Only a usable date leads to the "could not be
                    // met due to age" wording.
                    if (String.IsNullOrEmpty(Visit.Patient.DOB))
                    {
                        dobMissing = true;
                    }
                    else if (DataConversion.ToDateTime(Visit.Patient.DOB) == DateTime.MinValue)
                    {
                        dobMissing = true;
                    }
                    if (dobMissing)
                    {
                        info.DlgReason = $"The patient's age is required for this service.";
                        info.DlgMessage = $"Please enter the patient's Date of Birth.";
                    }
                    else
                    {
                        info.DlgReason = $"A code could not be met due to the patient's age.";
                        info.DlgMessage = $"A different service type may be more appropriate for this patient.";
                    }
                    break;

                case CodeErrorCause.InitialBypassAnswer:
                    info.DlgReason = $"The \"History and/or Exam\" question has not been answered.";
                    info.DlgMessage = $"Answering this question on the Patient Screen may change the code calculation.";
                    break;

                case CodeErrorCause.SpecialtyQuestions:
                    info.DlgReason = $"This service uses additional questions to track requirements.";
                    info.DlgMessage = $"Please check the question tabs on the Patient Screen for questions related to this service.";
                    break;

                case CodeErrorCause.PrimaryCareNoTime:
                    info.DlgReason = $"Time can not be used to select a level of service under the Primary Care Exception.";
                    info.DlgMessage = $"A higher level of Medical Decision Making may be required, or the Primary Care Exception may not be appropriate for this visit.";
                    break;

                    #endregion
            }

            // ShowDialog blocks with this control as owner. The using block disposes the form once
            // the user closes it.
            using (frmError frm = new frmError(info))
            {
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Repeats the preventive history and exam checks from the click handler but sets only
        /// DlgReason, leaving DlgMessage as it was. It returns true when HistoryTypeID is 1 or 2,
        /// or ExamTypeID is 15. Otherwise it returns false and info is left untouched.
        /// </summary>
        private bool MessagePreventiveHistoryExam(CodeErrorCause cause, DialogInfo info)
        {
            if (Visit.Final.HistoryTypeID == 1 || Visit.Final.HistoryTypeID == 2)
            {
                info.DlgReason = $"Additional History elements are required to meet a code.";
                return true;
            }
            else if (Visit.Final.ExamTypeID == 15)
            {
                info.DlgReason = $"Additional Exam elements are required to meet a code.";
                return true;
            }

            return false;
        }

        private void bttnCodeHelp_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every mouse move over the button and writes the same help text each time,
            // with false as the second argument.
            frm_Main.SetHelpText($"Click \"Code Help\" to view an explanation for why a code has not been met.", false);
        }

        #endregion

        /// <summary>
        /// Designer components are released only on an explicit dispose, not during finalization.
        /// The base class dispose still runs either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
