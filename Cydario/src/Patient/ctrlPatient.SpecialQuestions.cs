/*
 * Attaches special behavior to particular question tabs of the patient control, and handles
 * visit-date changes, service-type selection, patient tab setup and point application.
 * SetUpSpecialQuestions looks up each tab in OtherQuestionTabLookup by a numeric key. When the tab
 * is a QuestionTab, it attaches validation actions, yes/no responses, display criteria and heading
 * panels with extra provider combo boxes. Those callbacks later write into Visit and add, replace
 * or remove modifiers on frm_Main. HandleDateChange and lbxServiceType_SelectedIndexChanged both
 * rebuild state, then call SetPatientTabs, recompute Visit.HasPrimaryCareException and refresh
 * button enablement. RunApplyPointsAsync runs ApplyPoints inline or as a background task, sharing
 * PointsCancellationToken and ApplyPointsTask between calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.QuestionTypes;
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.Dialog;
using Mibemex.UIControls;
using static Mibemex.DataAccess.Provided.QuestionTypes.clsQuestionTypeData;
using System.Threading.Tasks;
using System.Threading;

namespace Cydario.Patient
{
    /// <summary>
    /// Controls all aspects of patient data
    /// </summary>
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {

        /// <summary>
        /// This function handles the setup of tasks that need to be specially done per question. This will likely remain unchanged
        /// as the questions would only change if there was a completely new design to the LCD.
        /// </summary>
        #region Take Care of Special Questions/Calculations

        private void SetUpSpecialQuestions()
        {
            // Each setup step does nothing when its key is missing from OtherQuestionTabLookup or
            // the page is not a QuestionTab, so these calls only take effect once that lookup has
            // been filled.
            SetUpSplitShared();
            SetUpTeachingPhysician();
            SetUpInitialAWV();
            SetUpIncidentTo();
            SetUpConsult();
            SetUpPreventiveSplit();
        }

        /// <summary>
        /// Hooks ConsultAction onto the validator of the tab stored under key 38.
        /// </summary>
        private void SetUpConsult()
        {
            if (OtherQuestionTabLookup.TryGetValue(38, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.Validator.SetValidationAction(ConsultAction);
                }
            }
        }

        private void ConsultAction(QuestionTypeValidator validator, clsQuestionValidationData sender)
        {
            // Result is a nullable bool, so a null sender or a null result both leave the consult
            // marked invalid. The button state is then recomputed from ValidateRequiredData, so
            // the consult answer can enable or disable the main form's buttons.
            bool_IsConsultValid = sender?.Result == true;
            this.frm_Main.SetButtonEnableState(ValidateRequiredData());
        }

        /// <summary>
        /// Hooks IncidentToAction onto the validator of the tab stored under key 39.
        /// </summary>
        private void SetUpIncidentTo()
        {
            if (OtherQuestionTabLookup.TryGetValue(39, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.Validator.SetValidationAction(IncidentToAction);
                }
            }
        }

        private void IncidentToAction(QuestionTypeValidator validator, clsQuestionValidationData sender)
        {
            // Only "Y", "N", empty and null are mapped, compared case-insensitively through
            // ToUpper. Any other validator string matches no case and leaves
            // MetIncidentToRequirements at its previous value. For example, "y" sets true and ""
            // sets null.
            switch (validator.ValidationString?.ToUpper())
            {
                case "Y":
                    Visit.MetIncidentToRequirements = true;
                    break;
                case "N":
                    Visit.MetIncidentToRequirements = false;
                    break;
                case "":
                case null:
                    Visit.MetIncidentToRequirements = null;
                    break;
            }

            // The modifier list follows the answer. When there is an answer and the sender
            // supplies a non-empty validation string, that string takes the place of the first "Y"
            // entry, or else the first "N" entry, or is appended. For example, with lstModifiers
            // ["25","Y"] and a sender string "XY", the list becomes ["25","XY"].
            if (Visit.MetIncidentToRequirements.HasValue)
            {
                string validationstring = sender?.ValidationString;

                if (!string.IsNullOrEmpty(validationstring))
                {
                    if (frm_Main.lstModifiers.Contains("Y"))
                        frm_Main.lstModifiers[frm_Main.lstModifiers.IndexOf("Y")] = validationstring;
                    else if (frm_Main.lstModifiers.Contains("N"))
                        frm_Main.lstModifiers[frm_Main.lstModifiers.IndexOf("N")] = validationstring;
                    else
                        frm_Main.lstModifiers.Add(validationstring);
                }
                else
                {
                    // An answer without a validation string drops any literal "Y" and "N" entries.
                    // List.Remove takes out only the first occurrence of each.
                    if (frm_Main.lstModifiers.Contains("Y"))
                        frm_Main.lstModifiers.Remove("Y");
                    if (frm_Main.lstModifiers.Contains("N"))
                        frm_Main.lstModifiers.Remove("N");
                }
            }
            else
            {
                // With no answer at all, the same "Y"/"N" cleanup runs, so the modifier list never
                // keeps a placeholder answer after the question has been cleared.
                if (frm_Main.lstModifiers.Contains("Y"))
                    frm_Main.lstModifiers.Remove("Y");
                if (frm_Main.lstModifiers.Contains("N"))
                    frm_Main.lstModifiers.Remove("N");
            }
        }

        /// <summary>
        /// The tab under key 40 is shown under its alternate display rule only while cbxSplitVisit
        /// is checked, and its validator triggers PreventiveSplitAction.
        /// </summary>
        private void SetUpPreventiveSplit()
        {
            if (OtherQuestionTabLookup.TryGetValue(40, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.SetAlternateDisplayCriteria(() =>
                    {
                        return cbxSplitVisit.Checked;
                    });

                    qt.Validator.SetValidationAction(PreventiveSplitAction);
                }
            }
        }

        private void PreventiveSplitAction(QuestionTypeValidator validator, clsQuestionValidationData sender)
        {
            // isChangingQuestions is raised by HandleDateChange while it rebuilds the tabs, so
            // validations fired by that rebuild do not press the End button.
            if (isChangingQuestions)
                return;

            // Acts only on a positive result while this control is visible. It then clicks
            // frm_Main.bttnEnd, but only if keyboard focus is inside the key-40 tab, so answers
            // that arrive while focus is elsewhere cause no click.
            if (sender != null && sender.Result == true && this.Visible)
            {
                if (OtherQuestionTabLookup.TryGetValue(40, out TabPage tab))
                {
                    if (tab.ContainsFocus)
                        ((Button)frm_Main.bttnEnd).PerformClick();
                }
            }
        }

        /// <summary>
        /// For the tab under key 36, a yes answer runs InitialAWVYesResponse instead of a
        /// validator.
        /// </summary>
        private void SetUpInitialAWV()
        {
            if (OtherQuestionTabLookup.TryGetValue(36, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.SetYesResponse(InitialAWVYesResponse);
                }
            }
        }

        /// <summary>
        /// A yes on one question clears every other question in the tab. The loop walks numbers
        /// from QuestionCount down to 1 and skips the answered one. For example, with QuestionCount
        /// 4 and question 2 answered yes, questions 4, 3 and 1 are set to false.
        /// </summary>
        private void InitialAWVYesResponse(QuestionTab tab, ctrlPatientQuestion question)
        {
            int thisQuestion = question.QuestionNumber;
            for (int i = tab.QuestionCount; i > 0; i--)
            {
                if (i != thisQuestion)
                {
                    tab.SetAnswer(i, false);
                }
            }
        }

        /// <summary>
        /// For the tab under key 23, the display rule follows cbxSharedVisit. Validation is
        /// registered through QuestionData rather than the tab's own Validator. The tab also gets a
        /// heading panel that holds a new cboAdditionalProvider combo box.
        /// </summary>
        public void SetUpSplitShared()
        {
            if (OtherQuestionTabLookup.TryGetValue(23, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.SetAlternateDisplayCriteria(() =>
                    {
                        return cbxSharedVisit.Checked;
                    });

                    QuestionData.SetValidationAction(23, SplitSharedValidationAction);

                    // Set up Additional Provider

                    Panel panHeading = new Panel();
                    panHeading.BackColor = Color.Gainsboro;

                    Label lbl_Heading = new Label();
                    panHeading.Controls.Add(lbl_Heading);

                    lbl_Heading.Text = "Additional Provider";
                    lbl_Heading.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    lbl_Heading.ForeColor = Color.Navy;
                    lbl_Heading.AutoSize = true;
                    // The label sits at x 182 and the combo box at x 304, so the label's text must
                    // fit in that gap to avoid overlapping the box.
                    lbl_Heading.Location = new Point(182, 7);

                    cboAdditionalProvider = new ComboBox();
                    cboAdditionalProvider.Name = "cboAdditionalProvider";

                    cboAdditionalProvider.BackColor = Color.White;
                    cboAdditionalProvider.TabIndex = 0;
                    cboAdditionalProvider.Location = new Point(304, 2);
                    cboAdditionalProvider.Size = new Size(234, 23);
                    cboAdditionalProvider.FormattingEnabled = true;
                    cboAdditionalProvider.DropDownStyle = ComboBoxStyle.DropDownList;
                    cboAdditionalProvider.AutoCompleteSource = AutoCompleteSource.ListItems;
                    cboAdditionalProvider.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    // OwnerDrawVariable means the combo box paints and measures nothing itself,
                    // which is why the DrawItem and MeasureItem handlers are attached right after.
                    cboAdditionalProvider.DrawMode = DrawMode.OwnerDrawVariable;
                    cboAdditionalProvider.DrawItem += allComboBoxes_DrawItem;
                    cboAdditionalProvider.MeasureItem += allComboBoxes_MeasureItem;
                    cboAdditionalProvider.SelectedIndexChanged += cboAdditionalProvider_SelectedIndexChanged;
                    cboAdditionalProvider.MouseEnter += cboAdditionalProvider_MouseEnter;
                    cboAdditionalProvider.MouseLeave += allObjects_MouseLeave;
                    // The font is copied from cboAttendingProvider so both provider lists render
                    // items alike under the shared draw handlers.
                    cboAdditionalProvider.Font = cboAttendingProvider.Font;

                    // Only the height is computed here, and the width is passed as 0. The height
                    // is the combo height plus its vertical margin and padding plus 3. For
                    // example, a height of 23 with margins of 3 above and below and no padding
                    // gives 32.
                    panHeading.Size = new Size(0, cboAdditionalProvider.Height + cboAdditionalProvider.Margin.Vertical + cboAdditionalProvider.Padding.Vertical + 3);
                    panHeading.Controls.Add(cboAdditionalProvider);

                    qt.SetHeadingPanel(panHeading);
                }
            }
        }

        /// <summary>
        /// Does nothing while IsLoading. Otherwise the previously added split/shared modifier is
        /// always removed first, so at most one such modifier stays on the bill as answers change.
        /// </summary>
        private void SplitSharedValidationAction(QuestionTypeValidator validator, clsQuestionValidationData Validation)
        {
            if (IsLoading)
                return;

            if (!string.IsNullOrEmpty(OldSplitSharedModifier))
            {
                frm_Main.RemoveModifier(OldSplitSharedModifier, true);
            }

            // Outcomes: with the box checked and a true result, SplitSharedCode becomes Success.
            // With a false result, it becomes Fail. With no result, or with the box unchecked, it
            // becomes null.
            if (cbxSharedVisit.Checked)
            {
                if (Validation != null && Validation.Result != null)
                {
                    if (Validation.Result == true)
                    {
                        Visit.SplitSharedCode = Validation.Success;
                        OldSplitSharedModifier = Validation.Success;

                        // Success is added as a modifier only when it is exactly two characters
                        // and already upper case. For example, "AB" is added, while "Ab" or "ABC"
                        // is stored as the code but not added. OldSplitSharedModifier is recorded
                        // either way, so the next call removes it.
                        if (Validation.Success?.Length == 2 
                            && Validation.Success == Validation.Success.ToUpper())
                        {
                            frm_Main.AddModifier(Validation.Success, !IsLoading);
                            return;
                        }
                    }
                    else
                    {
                        // On a failing answer, the Fail code is stored, any modifier equal to the
                        // Success code is removed, and the remembered modifier is cleared.
                        Visit.SplitSharedCode = Validation.Fail;
                        frm_Main.RemoveModifier(Validation.Success, true);
                        OldSplitSharedModifier = null;
                        return;
                    }
                }
                else
                {
                    Visit.SplitSharedCode = null;
                    return;
                }
            }
            else
            {
                Visit.SplitSharedCode = null;
            }
        }


        /// <summary>
        /// Ignored while Locked or IsLoading. There are three cases: no selection clears the
        /// additional provider, a DBNull value marks a placeholder row, and anything else is a real
        /// provider record.
        /// </summary>
        private void cboAdditionalProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked || IsLoading) { return; }
            if (cboAdditionalProvider.SelectedItem == null)
            {
                Visit.AdditionalProvider = null;
                Visit.AdditionalProviderID = "";
                frm_Main.handleElementChange(cboAttendingProvider, "ctrlPatient.AdditionalProvider", "Additional Provider", 10, "".GetHashCode());
            }
            else if (cboAdditionalProvider.SelectedValue is DBNull)		// Enter Manage Data mode to add a new AttendingProvider (this method probably can be used when adding new Resident codes, too)
            {
                Visit.AdditionalProvider = null;
                Visit.AdditionalProviderID = "";
                // The placeholder row whose ProviderID equals NEW_MANAGEMENT_ITEM_ID opens the
                // management screen for attending providers. Setting SelectedIndex back to 0
                // raises SelectedIndexChanged again, and this handler then deals with the first
                // row under whichever case it falls into.
                if ((string)((DataRowView)cboAdditionalProvider.SelectedItem)["ProviderID"] == NEW_MANAGEMENT_ITEM_ID)
                {
                    ShowManagement("Attending Provider", false);

                    // Select the first (i.e. empty) item; this gives the user a chance to leave this modification uncommitted
                    cboAdditionalProvider.SelectedIndex = 0;
                }
                else
                {
                    frm_Main.handleElementChange(cboAdditionalProvider, "ctrlPatient.AdditionalProvider", "Additional Provider", 10, "".GetHashCode());
                }
            }
            else
            {
                // SelectedValue is cast straight to clsAttendingProviderData. The ProviderID's
                // hash then serves as the value recorded by handleElementChange.
                Visit.AdditionalProvider = (Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData)cboAdditionalProvider.SelectedValue;
                Visit.AdditionalProviderID = Visit.AdditionalProvider.ProviderID;
                frm_Main.handleElementChange(cboAdditionalProvider, "ctrlPatient.AdditionalProvider", "Additional Provider", DataStorageItem.CHANGE_OTHER_SETTINGS, Visit.AdditionalProvider.ProviderID.GetHashCode());
            }
        }

        public void SetUpTeachingPhysician()
        {
            // The same yes/no handler serves both answers. The tab shows only while
            // cbxTeachingPhysician is checked. Any question whose text contains "(Answered
            // Automatically)" is disabled for direct input.
            if (OtherQuestionTabLookup.TryGetValue((int)enumOtherQuestions.TeachingPhysician, out TabPage tab))
            {
                if (tab is QuestionTab qt)
                {
                    qt.SetYesResponse(TeachingPhysicianResponse);
                    qt.SetNoResponse(TeachingPhysicianResponse);

                    qt.SetAlternateDisplayCriteria(() =>
                    {
                        return cbxTeachingPhysician.Checked;
                    });

                    qt.SetQuestionEnabledCriteria(question =>
                    {
                        return !question.Question.Contains("(Answered Automatically)");
                    });

                    QuestionData.SetValidationAction((int)enumOtherQuestions.TeachingPhysician, TeachingPhysicianValidationAction);

                    Panel panHeading = new Panel();
                    panHeading.BackColor = Color.Gainsboro;

                    Label lbl_Heading = new Label();
                    panHeading.Controls.Add(lbl_Heading);
                    lbl_Heading.Text = "Resident";
                    lbl_Heading.Font = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                    lbl_Heading.ForeColor = Color.Navy;
                    lbl_Heading.AutoSize = true;
                    // The Resident label starts at x 237, so it ends closer to the combo box at x
                    // 304 than the Additional Provider label does.
                    lbl_Heading.Location = new Point(237, 7);

                    cboResident = new ComboBox();
                    cboResident.Name = "cboResident";
                    cboResident.BackColor = Color.White;
                    cboResident.TabIndex = 0;
                    cboResident.Location = new Point(304, 2);
                    cboResident.Size = new Size(234, 23);
                    cboResident.FormattingEnabled = true;
                    cboResident.DropDownStyle = ComboBoxStyle.DropDownList;
                    cboResident.AutoCompleteSource = AutoCompleteSource.ListItems;
                    cboResident.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    cboResident.DrawMode = DrawMode.OwnerDrawVariable;
                    cboResident.DrawItem += allComboBoxes_DrawItem;
                    cboResident.MeasureItem += allComboBoxes_MeasureItem;
                    cboResident.SelectedIndexChanged += cboResident_SelectedIndexChanged;
                    cboResident.MouseEnter += cboResident_MouseEnter;
                    cboResident.MouseLeave += allObjects_MouseLeave;
                    // Unlike the additional provider box, cboResident also reacts to
                    // VisibleChanged through cboResident_VisibleChanged.
                    cboResident.VisibleChanged += cboResident_VisibleChanged;
                    cboResident.Font = cboAttendingProvider.Font;

                    panHeading.Size = new Size(0, cboResident.Height + cboResident.Margin.Vertical + cboResident.Padding.Vertical + 3);
                    panHeading.Controls.Add(cboResident);
                    qt.SetHeadingPanel(panHeading);
                }
            }
        }

        /// <summary>
        /// Derives Visit.TeachingCode from the checkbox and validation. Checked with a result gives
        /// Success or Fail. Checked without a result gives "*". Unchecked gives an empty string.
        /// The earlier code is kept so the matching modifier can be swapped.
        /// </summary>
        private void TeachingPhysicianValidationAction(QuestionTypeValidator validator, clsQuestionValidationData Validation)
        {
            string oldTeachCode = Visit.TeachingCode;

            if (cbxTeachingPhysician.Checked)
            {
                if (Validation != null && Validation.Result != null)
                {
                    if (Validation.Result == true)
                        Visit.TeachingCode = Validation.Success;
                    else
                        Visit.TeachingCode = Validation.Fail;
                }
                else
                {
                    Visit.TeachingCode = "*";
                }
            }
            else
            {
                Visit.TeachingCode = string.Empty;
            }

            // The primary care exception is recomputed after every teaching validation. Its
            // doubledTime output is not used here.
            Visit.HasPrimaryCareException = Check2022PrimaryCareExceptionConditionMet(out bool doubledTime);

            // A real code replaces the old teaching modifier. For example, old "GC" and new "GE"
            // calls ReplaceModifier("GC","GE"). An empty code or "*" removes both GE and GC
            // instead.
            if (!string.IsNullOrEmpty(Visit.TeachingCode) && Visit.TeachingCode != "*")
            {
                frm_Main.ReplaceModifier(oldTeachCode, Visit.TeachingCode, false);
            }
            else
            {
                frm_Main.RemoveModifier("GE", false);
                frm_Main.RemoveModifier("GC", false);
            }
        }

        private void TeachingPhysicianResponse(QuestionTab tab, ctrlPatientQuestion question)
        {
            // Only answers to questions numbered 3 or lower recompute the primary care exception.
            // Later questions in the tab leave it as it is.
            if (question.QuestionNumber <= 3)
            {
                Visit.HasPrimaryCareException = Check2022PrimaryCareExceptionConditionMet(out bool doubledTime);
            }
        }

        /// <summary>
        /// Two points match when their service types share a ServiceTypeID. Nothing else about the
        /// points is compared.
        /// </summary>
        private bool matchPoints(serviceSubservicePoint first, serviceSubservicePoint second)
        {
            if ((first.serviceType.ServiceTypeID == second.serviceType.ServiceTypeID))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A method to find a service type in a tree recursively.
        /// </summary>
        /// <param name="tree">The tree we are looking in.</param>
        /// <param name="service">The service type to match.</param>
        /// <param name="childLevel">The service level of the child we came from.</param>
        /// <returns></returns>
        private TreeNode findInTree(TreeView tree, Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData service, int childLevel = -1)
        {
            // Returns the node for the service from NodesDict or, failing that, for the nearest
            // ancestor found there. A null service yields null.
            if (service == null)
                return null;

            if (NodesDict.TryGetValue(service.ServiceTypeID, out TreeNode result))
            {
                return result;
            }
            else
            {
                // Climbs only from services above level 1 with a parent, and only while each step
                // goes to a strictly lower level than the child it came from. For example, level
                // 3, then level 2, then level 1: at level 1 only the dictionary is checked, and a
                // miss returns null.
                if (service.ServiceLevel > 1 && service.Parent != null)
                {
                    int thisServLevel = service.ServiceLevel;
                    if (childLevel == -1 || thisServLevel < childLevel)
                        return findInTree(tree, service.Parent, thisServLevel);
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Re-entry guard: while isDateChange is set, the request is only recorded in
        /// needsDateChange and no work is done.
        /// </summary>
        private void HandleDateChange()
        {
            if (isDateChange)
            {
                needsDateChange = true;
                return;
            }

            // The decision controller is suspended for the whole rebuild. The finally block
            // resumes it and restores the cursor even if a step throws.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                frm_Main.DecisionController.Suspend();

                needsDateChange = false;

                bool removeSubService = true;

                System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                watch.Start();

                var result = this.ActiveControl;

                // oldDate keeps the previous visit date unless this call follows a date reset. The
                // reset flag is consumed here so it affects only one change.
                if (!isDateReset)
                {
                    oldDate = Visit.VisitDate;
                }

                isDateReset = false;

                Visit.VisitDate = dtpVisitDate.Value;
                CodeCalculator.VisitDate = dtpVisitDate.Value;

                // the visit date may have changed the way the lists look. attempt to find the service type that had been selected in the tree
                Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData service = null;
                // The selected service is captured before LoadProvidedInfo rebuilds the lists,
                // because the old tree nodes may not survive the reload.
                if (lbxServiceType.SelectedNode != null)
                {
                    service = ((serviceSubservicePoint)lbxServiceType.SelectedNode.Tag).serviceType;
                }

                System.Diagnostics.Stopwatch load_Provided_Info_Time = new System.Diagnostics.Stopwatch();
                load_Provided_Info_Time.Start();
                // IsLoading is raised during the reload so change handlers fired by the rebuilt
                // lists skip their work.
                IsLoading = true;
                LoadProvidedInfo();
                load_Provided_Info_Time.Stop();
                long load_Provided_Info_Time_Elapsed = load_Provided_Info_Time.ElapsedMilliseconds;
                Console.WriteLine("setting Provided Info: {0}", load_Provided_Info_Time_Elapsed);

                IsLoading = false;
                lbxServiceType.SuspendLayout();

                if (service != null)
                {
                    // Reselects the same service, or its nearest surviving ancestor. IsLoading is
                    // set around the assignment so the selection handler does not rebuild tabs or
                    // show the reset message.
                    TreeNode node = findInTree(lbxServiceType, service);
                    if (node != null)
                    {
                        var wasLoading = IsLoading;
                        IsLoading = true; // don't want this selection to properly handle anything...
                        lbxServiceType.SelectedNode = node;
                        IsLoading = wasLoading;
                    }
                    else
                    {
                        // When nothing matches, the patient view is brought up through bttnPatient
                        // if this control is hidden. The first tree node is then selected, or the
                        // no-service message is shown when the tree is empty.
                        if (!Visible)
                        {
                            frm_Main.bttnPatient.PerformClick();
                        }

                        if (lbxServiceType.Nodes.Count > 0)
                        {
                            lbxServiceType.SelectedNode = lbxServiceType.Nodes[0];
                            SetNoServiceMessage(false);
                            removeSubService = true;
                        }
                        else
                        {
                            // if there is no service type, nothing can be done
                            SetNoServiceMessage(true);
                            removeSubService = false;
                        }
                    }

                    // Both change records use the previously selected service's ID, even when a
                    // fallback node was chosen. The date is hashed from its MM/dd/yyyy text. They
                    // are written only when a service was selected before the change.
                    frm_Main.handleElementChange(null, "ctrlPatient.ServiceType", "Patient - Service Type", DataStorageItem.CHANGE_OTHER_SETTINGS, (service.ServiceTypeID + "").GetHashCode());
                    frm_Main.handleElementChange(null, "ctrlPatient.VisitDate", "Patient - Visit Date", DataStorageItem.CHANGE_OTHER_SETTINGS, dtpVisitDate.Value.ToString("MM/dd/yyyy").GetHashCode());
                }

                // removeSubService is false only when the reloaded tree is empty, so the tree is
                // disabled then, and it is always disabled in report-viewer mode.
                lbxServiceType.Enabled = removeSubService && !isReportViewer;

                lbxServiceType.ResumeLayout();
                frm_Main.SetButtonEnableState(ValidateRequiredData());

                // isChangingQuestions stays raised through the tab rebuild and the exception
                // check, which keeps PreventiveSplitAction from acting on validations those steps
                // trigger.
                isChangingQuestions = true;

                // Visit years earlier than the threshold in the code both hide and uncheck the
                // shared visit box, so no split/shared answer carries over to such dates.
                if (Visit.VisitDate.Year < 2022)
                {
                    cbxSharedVisit.Checked = false;
                    cbxSharedVisit.Visible = false;
                }
                else
                {
                    cbxSharedVisit.Visible = true;
                }

                SetPatientTabs();
                SetTeachingPhysicianCodeQuestion();

                Visit.HasPrimaryCareException = Check2022PrimaryCareExceptionConditionMet(out bool b);
                isChangingQuestions = false;

                // Listeners receive the new date value as the sender and null event args.
                onVisitDateChange?.Invoke(dtpVisitDate.Value, null);

                // Focus goes back to the control that was active before the rebuild, unless
                // isSetElsewhere says focus is being placed by other code.
                if (result != null && !isSetElsewhere)
                {
                    result.Focus();
                }

                dtpVisitDate.Invalidate();

                watch.Stop();
                long elapsedTime = watch.ElapsedMilliseconds;
                Console.WriteLine("ctrlPatient VisitDate: {0}", elapsedTime);

                frm_Main.DecisionController.SetDate(Visit.VisitDate);
            }
            finally
            {
                // Decisions are resumed with a flag that is true only when the main form is not
                // loading.
                frm_Main.DecisionController.Resume(!frm_Main.isLoading);
                this.Cursor = Cursors.Default;
            }

            // Runs after the finally block, so the reset message appears only if nothing threw and
            // the control is not loading.
            if (IsLoading == false)
            {
                ShowQuestionResetMessage();
            }
        }

        /// <summary>
        /// Holds the current service selected
        /// </summary>
        /// 
        public Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData Service
        {
            get { return frm_Main.Service; }
            // The change is recorded only when the service actually differs, but
            // CodeCalculator.ServiceType is updated on every assignment, including repeats and
            // null.
            set
            {
                if (frm_Main.Service != value)
                {
                    frm_Main.Service = value;
                    // For a null service, the concatenation yields an empty string, so the
                    // recorded hash is that of "".
                    frm_Main.handleElementChange(lbxServiceType, "ctrlPatient.ServiceType", "Patient - Service Type", DataStorageItem.CHANGE_OTHER_SETTINGS, (Service?.ServiceTypeID + "").GetHashCode());
                }
                CodeCalculator.ServiceType = value;
            }
        }

        /// <summary>
        /// Holds the code calulator. 
        /// </summary>
        public Mibemex.Business.Calculator.clsCodeCalculator CodeCalculator { get { return frm_Main.CodeCalculator; } }

        public int HistoryScreenID { get { return frm_Main.HistoryScreenID; } }

        /// <summary>
        /// Function to handle highlighting an object
        /// </summary>
        /// <param name="_bttn"></param>
        private void HighlightButton(Button _bttn)
        {
            // Highlighting uses a maroon flat style with a two-pixel white border.
            // RemoveHighlightButton turns the flat style and the colors back.
            _bttn.ForeColor = Color.White;
            _bttn.BackColor = Color.Maroon;
            _bttn.FlatAppearance.BorderColor = Color.White;
            _bttn.FlatAppearance.BorderSize = 2;
            _bttn.FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Function to handle un-highlighting an object.
        /// </summary>
        /// <param name="_bttn"></param>
        private void RemoveHighlightButton(Button _bttn)
        {
            _bttn.FlatStyle = FlatStyle.Standard;
            _bttn.UseVisualStyleBackColor = true;
            _bttn.ForeColor = Color.Black;
        }
        
        /// <summary>
        /// Event that occurs when a new service category is selected. This one actually does some work.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxServiceType_SelectedIndexChanged(object sender, TreeViewEventArgs e)
        {
            // The active control is captured first so focus can be restored after the service
            // change rebuilds the tabs.
            Control ctrlResult = this.ActiveControl;

            if (lbxServiceType.SelectedNode != null)
            {
                lbxServiceType.SelectedNode.Expand();

                // A selected node with a null Tag clears Service just as no selection does.
                serviceSubservicePoint subService = (serviceSubservicePoint)lbxServiceType.SelectedNode.Tag;
                if (subService != null)
                {
                    Service = subService.serviceType;
                }
                else
                {
                    Service = null;
                }
            }
            else
            {
                Service = null;
            }

            // While loading, tab rebuilding and the exception check are skipped. The button state
            // is still refreshed below.
            if (!IsLoading)
            {
                SetPatientTabs();
                Visit.HasPrimaryCareException = Check2022PrimaryCareExceptionConditionMet(out bool b);
            }
            frm_Main.SetButtonEnableState(ValidateRequiredData());

            // Services under ID 1300 force the shared visit box off and disable it. Other
            // services, or no service, re-enable it without changing its check state.
            if (Service != null && Service.isChildOf(1300))
            {
                cbxSharedVisit.Enabled = false;
                cbxSharedVisit.Checked = false;
            }
            else
            {
                cbxSharedVisit.Enabled = true;
            }

            if (ctrlResult != null && !isSetElsewhere) { ctrlResult.Focus(); }

            if (IsLoading == false)
            {
                ShowQuestionResetMessage();
            }
        }




        /// <summary>
        /// Function to handle the setup for various Patient Tabs. 
        /// </summary>
        /// 
        public void SetPatientTabs()
        {
            // The tab control is frozen while pages are added or removed and is resumed at the
            // end.
            ControlFreezer.Suspend(tabcPatientTabs);

            // The page lookup is built once, keyed by each page's Tag text. Dictionary.Add throws
            // if two pages share a Tag or if a Tag is null.
            if (lstPatientTabs == null)
            {
                lstPatientTabs = new Dictionary<string, TabPage>();

                foreach (TabPage tP in tabcPatientTabs.TabPages)
                {
                    lstPatientTabs.Add(tP.Tag?.ToString(), tP);
                }
            }

            #region Other Questions
            if (Service != null)
            {
                // LoadOtherQuestions reports whether this is a new bill. For an existing bill, the
                // first tab is selected whenever any tabs exist.
                bool IsNewBill = LoadOtherQuestions();

                if (Service.isChildOf(2800))    // Subservice is "Child of" Preventive Care (because it's parent could be 2801 or 2804)
                {
                    cbxSplitVisit.Enabled = true;
                }
                else
                {
                    cbxSplitVisit.Enabled = false;
                    cbxSplitVisit.Checked = false;
                }

                if (!IsNewBill && tabcPatientTabs.TabCount > 0)
                    tabcPatientTabs.SelectedIndex = 0;

                // The first page's validation state is always reported to the main form under
                // "Other Question".
                if (tabcPatientTabs.TabCount > 0)
                    frm_Main.TabValidationChanged(tabcPatientTabs.TabPages[0], "Other Question");
                #endregion
            }
            else
            {
                // Without a service, every patient tab page is removed.
                tabcPatientTabs.TabPages.Clear();
            }

            ControlFreezer.Resume(tabcPatientTabs);
            // Mono leaves the new first page hidden when the selected page before it was removed.
            if (tabcPatientTabs.SelectedTab != null)
            {
                ((Control)tabcPatientTabs.SelectedTab).Visible = true;
            }
        }

        /// <summary>
        /// Function to return the help text of a given TreeNode
        /// </summary>
        /// <param name="_ServiceTypeListBox"></param>
        /// <returns></returns>
        public string GetServiceSubserviceTypeHelpText(TreeNode _ServiceTypeListBox)
        {
            // Returns an empty string for a missing node, a missing Tag or a point without a
            // service type. Otherwise it returns that service type's HelpText.
            if (_ServiceTypeListBox == null || _ServiceTypeListBox.Tag == null) { return ""; }
            if (((serviceSubservicePoint)_ServiceTypeListBox.Tag).serviceType != null) { return ((serviceSubservicePoint)_ServiceTypeListBox.Tag).serviceType.HelpText; }
            return "";
        }

        /// <summary>
        /// Event to handle setting help text when mouse moves over _ServiceTypeTreeView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxServiceType_MouseMove(object sender, MouseEventArgs e) { frm_Main.SetHelpText(GetServiceSubserviceTypeHelpText(lbxServiceType.GetNodeAt(e.X, e.Y)), false); }

        private void txtPatientID_MouseMove(object sender, MouseEventArgs e)
        {
        }
        #endregion

        private void bttnPreferences_Click(object sender, EventArgs e)
        {
            // Opens the point preferences dialog modally. An Abort result sets frm_Main.aborting
            // and exits the application.
            Cursor.Current = Cursors.WaitCursor;

            using (Cydario.Preferences.frmPointPreferences f = new Cydario.Preferences.frmPointPreferences(this.frm_Main))
            {
                f.onUnlock += Unlock;
                if (f.ShowDialog(this.frm_Main) == DialogResult.Abort)
                {
                    frm_Main.aborting = true;
                    Application.Exit();
                }
                // Updated points are applied synchronously with the working image shown. Otherwise
                // an asynchronous application is requested, which starts only if no earlier task
                // is still running.
                if (f.UpdatedPoints)
                {
                    cls_LoadingImage.ShowWorkingImage(false);
                    RunApplyPointsAsync(false);
                    cls_LoadingImage.CloseWorkingImage();
                }
                else
                {
                    RunApplyPointsAsync();
                }

                // The unlock handler is removed once the dialog closes, so the disposed form keeps
                // no reference to this control.
                f.onUnlock -= Unlock;
            }
            Cursor.Current = Cursors.Default;
        }

        #region Implement Points Data

        /// <summary>
        /// Synchronous mode clears the reaudit provider selection, cancels any unfinished
        /// background task and always runs ApplyPoints on the calling thread. Asynchronous mode
        /// starts a task only when none is running. For example, a second async call made during a
        /// run is dropped.
        /// </summary>
        public void RunApplyPointsAsync(bool RunAsync = true, bool ReloadPoints = false)
        {
            CancellationTokenSource CurrentCancellationTokenSource;

            bool newTaskNeeded = false;
            if (!RunAsync)
            {
                lbxReauditProviders.SelectedIndex = -1;     // If we are going to run points synchronously then cancel the previous asynchronous point application task.

                if (PointsCancellationToken != null && ApplyPointsTask != null && !ApplyPointsTask.IsCompleted)
                    PointsCancellationToken?.Cancel();

                newTaskNeeded = true;
            }
            else
            {
                if (ApplyPointsTask == null || ApplyPointsTask.IsCompleted)
                {
                    newTaskNeeded = true;
                }
            }

            if (newTaskNeeded)
            {
                CurrentCancellationTokenSource = new CancellationTokenSource();
                var myCancellationToken = CurrentCancellationTokenSource.Token;

                if (!RunAsync)      // Run synchronously
                {
                    // After a synchronous run, its token source is disposed and the shared
                    // PointsCancellationToken is cleared, so no later sync call cancels a finished
                    // run.
                    ApplyPoints(CurrentCancellationTokenSource, ReloadPoints);

                    CurrentCancellationTokenSource?.Dispose();
                    CurrentCancellationTokenSource = null;
                    PointsCancellationToken = null;
                }
                else                // Run asynchronously
                {
                    // The source is published before the task starts, so a later synchronous call
                    // can cancel this run through PointsCancellationToken.
                    PointsCancellationToken = CurrentCancellationTokenSource;
                    // The token is also passed to StartNew, so a cancel requested before the task
                    // starts prevents ApplyPoints from running at all. Exceptions inside the task
                    // are logged through frmError.logException rather than rethrown.
                    ApplyPointsTask = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            ApplyPoints(CurrentCancellationTokenSource, ReloadPoints);

                            CurrentCancellationTokenSource?.Dispose();
                            CurrentCancellationTokenSource = null;
                            PointsCancellationToken = null;
                        }
                        catch (Exception ex)
                        {
                            frmError.logException(ex);
                        }


                    }, myCancellationToken);
                }
            }
        }

        #endregion

    }
}
