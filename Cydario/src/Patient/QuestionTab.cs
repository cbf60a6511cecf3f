/*
 * Displays and records the yes/no "other questions" of one question type for the current visit as
 * a tab page, and writes the answers into the visit's OtherQuestion list. MakeQuestionTabs builds
 * one tab per distinct QuestionTypeID. ManageTabChanges is then called with a visit date and
 * service type: it decides whether the tab belongs in the shared TabControl, loads the matching
 * questions and rebuilds the reusable ctrlPatientQuestion controls through SetQuestionControls.
 * Button clicks on those controls go through OtherYesClick, OtherNoClick or
 * OtherQuestionDisabledChange into SetOtherQuestion, which updates the validator, the visit list
 * and the main form's change tracking. The QuestionTypeValidator keeps one answer per question
 * number, and its change event rewrites the tab header. Optional delegates can replace the default
 * visibility and enable rules and add reactions to yes and no clicks.
 */
using Mibemex.Business.Patient;
using ButtonState = Mibemex.Business.Patient.ButtonState;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Patient
{
    public class QuestionTab : TabPage
    {
        /// <summary>
        /// Hooks a caller can plug in: TabShownCriteria replaces the rule in QuestionTypeAvailable,
        /// QuestionEnabledCriteria replaces the default in HandleQuestionEnabled, and
        /// QuestionAnswerResponse runs after a yes or no click.
        /// </summary>
        public delegate bool TabShownCriteria();
        public delegate bool QuestionEnabledCriteria(ctrlPatientQuestion question);
        public delegate void QuestionAnswerResponse(QuestionTab tab, ctrlPatientQuestion question);
        public int QuestionTypeID;
        public QuestionTypeValidator Validator { get; private set; }
        private frmMain MainForm;
        private TabControl TabContainer;
        public int QuestionCount;
        private Panel QuestionPanel;
        /// <summary>
        /// Controls keyed by the position number given in SetQuestionControls; the same dictionary
        /// instance is handed to OtherQuestionTag.Controls, so changes here are seen through the
        /// tag.
        /// </summary>
        private Dictionary<int, ctrlPatientQuestion> QuestionControls = new Dictionary<int, ctrlPatientQuestion>();
        private static Font TabFont = new Font("Calibri", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        public string QuestionTypeText { get; private set; }
        /// <summary>
        /// Stored in the page's Tag; the getter yields null whenever Tag holds anything other than
        /// an OtherQuestionTag.
        /// </summary>
        public OtherQuestionTag QuestionTag {
            get
            {
                return this.Tag as OtherQuestionTag;
            }
            private set
            {
                this.Tag = value;
            }
        }
        private TabShownCriteria checkTabShown;
        private QuestionEnabledCriteria EnableCriteria;
        private QuestionAnswerResponse YesResponse;
        private QuestionAnswerResponse NoResponse;
        private bool ConnectQuestions;
        /// <summary>
        /// False when the validator has not passed, and also if no validator exists.
        /// </summary>
        public bool IsValidationSuccess => Validator?.ValidationPassed ?? false;
        /// <summary>
        /// Snapshot of the last loaded question set: the trimmed question texts joined in sorted
        /// order, plus the set of MasterIDs. A null ID set means nothing has been loaded yet;
        /// SetQuestionControls compares against both to decide whether answers must be reset.
        /// </summary>
        private string CurrentCombinedQuestionText = string.Empty;
        private HashSet<string> CurrentQuestionIDS;
        /// <summary>
        /// Order matters here: CreateTabContents creates QuestionPanel, which SetQuestionTag writes
        /// to, and SetHeaderText reads QuestionTag, so the tag must exist first. The validator
        /// event is wired last.
        /// </summary>
        public QuestionTab(frmMain main, TabControl control, clsQuestionTypesData questionTypeData, List<int> serviceList, bool UseConnectedQuestions = true)
        {
            MainForm = main;
            TabContainer = control;
            QuestionTypeID = questionTypeData.QuestionTypeID;
            QuestionTypeText = questionTypeData.QuestionType;
            Validator = new QuestionTypeValidator(questionTypeData.QuestionTypeID);
            ConnectQuestions = UseConnectedQuestions;
            CreateTabContents(questionTypeData.MasterID, QuestionTypeID);
            SetQuestionTag(questionTypeData, serviceList);
            SetHeaderText();
            Validator.onValidationChanged += Validator_onValidationChanged;
        }

        private void Validator_onValidationChanged(QuestionTypeValidator validator, clsQuestionValidationData sender)
        {
            // With a non-empty validation string "X", the header becomes "[X] " followed by the
            // type name; with null or empty it is only the type name.
            SetHeaderText(validator?.ValidationString);
            MainForm.TabValidationChanged(this, "Other Question");
        }

        private void SetHeaderText(string validation = null)
        {
            this.Text = string.IsNullOrEmpty(validation) ? QuestionTag.Question.QuestionType : $"[{validation}] {QuestionTag.Question.QuestionType}";
        }

        private clsVisitMasterData Visit => MainForm.Visit;

        public void SetHeadingPanel(Panel heading)
        {
            this.Controls.Add(heading);
            heading.Dock = DockStyle.Top;
        }

        public void SetAlternateDisplayCriteria(TabShownCriteria criteria)
        {
            checkTabShown = criteria;
        }

        public void SetQuestionEnabledCriteria(QuestionEnabledCriteria criteria)
        {
            EnableCriteria = criteria;
        }

        public void SetYesResponse(QuestionAnswerResponse response)
        {
            YesResponse = response;
        }

        public void SetNoResponse(QuestionAnswerResponse response)
        {
            NoResponse = response;
        }

        /// <summary>
        /// Does nothing if the tab is already in the container. Otherwise it inserts before the
        /// first QuestionTab whose QuestionTypeText sorts ordinally after this one, skips pages
        /// that are not QuestionTabs, and appends when none sorts later. Example: with "Alpha" and
        /// "Delta", "Bravo" compares greater than "Alpha" but less than "Delta", so it goes to
        /// index 1.
        /// </summary>
        private void InsertSortedTab(QuestionTab tab)
        {
            if (!TabContainer.TabPages.Contains(tab))
            {
                if (TabContainer.TabCount == 0)
                {
                    TabContainer.TabPages.Add(tab);
                    return;
                }
                bool inserted = false;
                for (int x = 0; x < TabContainer.TabCount; x++)
                {
                    var tabToCheck = TabContainer.TabPages[x] as QuestionTab;
                    if (tabToCheck != null)
                    {
                        int result = string.CompareOrdinal(tabToCheck.QuestionTypeText, tab.QuestionTypeText);
                        if (result > 0)
                        {
                            TabContainer.TabPages.Insert(x, tab);
                            inserted = true;
                            break;
                        }
                    }
                }
                if (!inserted)
                {
                    TabContainer.TabPages.Add(tab);
                }
            }
        }

        /// <summary>
        /// Returns true only when the type is available and marked Priority, in which case the tab
        /// is also selected. ResetAnswers comes from SetQuestionControls. Validator.Loading stays
        /// true while the tab is rebuilt.
        /// </summary>
        public bool ManageTabChanges(DateTime CurrentDate, clsServiceTypesData ServiceType, out bool ResetAnswers)
        {
            Validator.Loading = true;
            bool switchToNewTab = false;
            Validator.GetValidationList(CurrentDate, ServiceType, QuestionTypeID);
            bool typeOk = false;
            // Only without custom criteria, for a documentation-problem service, with stored
            // answers of this type. The tab is then shown without checking eligibility, and typeOk
            // stays false.
            bool HasAnswers = checkTabShown == null && ServiceType.IsProblemWithDocumentation && Visit.OtherQuestion.Where(q => q.QuestionTypeID == QuestionTypeID).Any();
            if (HasAnswers)
            {
                InsertSortedTab(this);
            }
            else
            {
                typeOk = QuestionTypeAvailable(ServiceType, CurrentDate);
                if (typeOk)
                {
                    InsertSortedTab(this);
                    if (QuestionTag.Question.Priority)
                    {
                        switchToNewTab = true;
                        TabContainer.SelectedTab = this;
                    }
                }
                else if (TabContainer.TabPages.Contains(this))
                {
                    TabContainer.TabPages.Remove(this);
                }
            }
            List<clsOtherQuestionsData> qList = clsOtherQuestions.GetOtherQuestionsByTypeDescending(QuestionTypeID, CurrentDate, ServiceType, typeOk, ServiceType.IsProblemWithDocumentation);
            // Removes the tab when it is neither available nor for a documentation-problem
            // service, or when no questions came back. This also undoes the insert made above for
            // HasAnswers if the list is empty.
            if ((!typeOk && !ServiceType.IsProblemWithDocumentation) || qList.Count == 0)
            {
                if (this.Parent is TabControl parentControl)
                {
                    parentControl.TabPages.Remove(this);
                }
            }
            SetQuestionControls(qList, HasAnswers, typeOk, out ResetAnswers);
            // The validator treats the type as allowed when it is eligible or already has stored
            // answers.
            Validator.TypeIsAllowed = typeOk || HasAnswers;
            Validator.Loading = false;
            return switchToNewTab;
        }

        /// <summary>
        /// Rebuilds the panel for QuestionSet. Existing controls are reused by number, visit
        /// answers are reset when the question wording changed, and controls no longer needed are
        /// detached and their visit records dropped. ForceShow or TypeAvailable must be true for
        /// anything to be shown.
        /// </summary>
        private void SetQuestionControls(List<clsOtherQuestionsData> QuestionSet, bool ForceShow, bool TypeAvailable, out bool ResetAnswers)
        {
            try
            {
                ResetAnswers = false;
                int numYes = 0, numNo = 0;
                QuestionPanel.SuspendLayout();
                // This is a copy, so it still holds the previous controls after
                // ClearQuestionControls or the loop below changes QuestionControls. It is used at
                // the end to find controls that were not rebuilt.
                var LeftOverControls = new Dictionary<int, ctrlPatientQuestion>(QuestionControls);
                SortedDictionary<int, ctrlPatientQuestion> QControls = new SortedDictionary<int, ctrlPatientQuestion>();
                // In this branch QControls stays empty, so the leftover loop below treats every
                // previous control as leftover. Visit records are removed only if the type was
                // still shown, that is when the list was just empty.
                if (QuestionSet.Count == 0 || !(ForceShow || TypeAvailable))
                {
                    QuestionCount = 0;
                    if (TabContainer.TabPages.Contains(this))
                    {
                        TabContainer.TabPages.Remove(this);
                    }
                    ClearQuestionControls();
                }
                else
                {
                    HashSet<string> qIDSet = new HashSet<string>(QuestionSet.Select(o => o.MasterID));
                    bool qTextChanged = false;
                    // The first load counts as changed and records the snapshot. Later, a
                    // different ID set counts as changed only if the count or the combined sorted
                    // text differs. Example: IDs {A,B} replaced by {A,C} carrying the same two
                    // texts is not a change.
                    if (CurrentQuestionIDS == null)
                    {
                        qTextChanged = true;
                        CurrentCombinedQuestionText = string.Join(string.Empty, QuestionSet.OrderBy(o => o.Question).Select(o => o.Question.Trim()));
                        CurrentQuestionIDS = qIDSet;
                    }
                    else if (!CurrentQuestionIDS.SetEquals(qIDSet))
                    {
                        var newQuestionText = string.Join(string.Empty, QuestionSet.OrderBy(o => o.Question).Select(o => o.Question.Trim()));

                        qTextChanged = (CurrentQuestionIDS.Count != qIDSet.Count) || string.CompareOrdinal(CurrentCombinedQuestionText, newQuestionText) != 0;
                        if (qTextChanged)
                        {
                            CurrentCombinedQuestionText = newQuestionText;
                        }
                        CurrentQuestionIDS = qIDSet;
                    }
                    // While the main form is loading, stored answers are never reset.
                    if (MainForm.isLoading)
                    {
                        qTextChanged = false;
                    }
                    // Questions are numbered by position, from Count down to 1 in list order. With
                    // three questions the first gets 3 and the last gets 1.
                    int QuestionNumber = QuestionSet.Count;
                    // The button mode comes from the last question in the list: YesPlusNo if its
                    // Continue is set, otherwise Yes.
                    ButtonState BStateForNo = QuestionSet.LastOrDefault()?.Continue != null ? ButtonState.YesPlusNo : ButtonState.Yes;
                    ctrlPatientQuestion lastQuestion = null;
                    foreach (clsOtherQuestionsData q in QuestionSet)
                    {
                        var quesCtrl = GetQuestionControl(q);
                        // The reused control is detached from its old data, link and handlers
                        // before being reconfigured. Handlers are attached again only after every
                        // control is set.
                        quesCtrl.NextQuestion = null;
                        quesCtrl.Data = null;
                        RemoveQuestionEvents(quesCtrl);
                        iPatientQuestionData visitData = GetVisitQuestionData(q, BStateForNo);
                        // When the wording changed, each answer goes back to its mode default:
                        // false in Yes mode, null in YesPlusNo mode. ResetAnswers becomes true if
                        // any stored value differed.
                        if (qTextChanged)
                        {
                            var orig = visitData.Continue;
                            bool? modContinue = BStateForNo == ButtonState.Yes ? (bool?)false : null;
                            if (orig != modContinue)
                            {
                                ResetAnswers = true;
                                visitData.Continue = modContinue;
                            }
                        }
                        SetQuestionControlProperties(quesCtrl, q, visitData.Continue, BStateForNo);
                        // Each control links to the one processed just before it, which is the
                        // question with the next higher number.
                        if (ConnectQuestions)
                        {
                            quesCtrl.NextQuestion = lastQuestion;
                        }
                        quesCtrl.Data = visitData;
                        lastQuestion = quesCtrl;
                        quesCtrl.Dock = DockStyle.Top;
                        QControls[QuestionNumber] = quesCtrl;
                        QuestionControls[QuestionNumber] = quesCtrl;

                        if (visitData.Continue == true)
                        {
                            numYes++;
                        }
                        else if (visitData.Continue == false)
                        {
                            numNo++;
                        }
                        Validator.SetAnswer(QuestionNumber, visitData.Continue);
                        QuestionNumber--;
                    }
                    this.QuestionCount = QControls.Count;
                    if (this.QuestionCount > 0)
                    {
                        // The SortedDictionary enumerates in ascending keys, so reversing gives
                        // descending order. With keys 1, 2, 3, handlers are attached and controls
                        // added as 3, 2, 1.
                        var ControlsToAdd = QControls.Values.Reverse();
                        foreach (var control in ControlsToAdd)
                        {
                            AddQuestionEvents(control);
                        }
                        QuestionPanel.Controls.AddRange(ControlsToAdd.ToArray());
                    }
                }

                // The yes and no counts come from the rebuilt answers. Each old control whose
                // number was not rebuilt has its validator answer cleared. If the type is still
                // shown, its visit record is removed and the change reported. Finally it is
                // unhooked and taken off the panel and dictionary.
                if (QuestionTag != null)
                {
                    QuestionTag.NumYes = numYes;
                    QuestionTag.NumNo = numNo;

                    foreach (var leftover in LeftOverControls)
                    {
                        if (!QControls.ContainsKey(leftover.Key))
                        {
                            Validator.SetAnswer(leftover.Key, null);
                            if (ForceShow || TypeAvailable)
                            {
                                clsVisitOtherQuestionsData orig = (clsVisitOtherQuestionsData)leftover.Value.Data;
                                Visit.OtherQuestion.Remove(orig);
                                MainForm.handleElementChange(this, $"ctrlPatient.{QuestionTag.Question.QuestionType}{orig.QuestionNumber}", $"Patient - {QuestionTag.Question.QuestionType} - Question {orig.QuestionNumber}", 10, "".GetHashCode());
                            }
                            RemoveQuestionEvents(leftover.Value);
                            QuestionPanel.Controls.Remove(leftover.Value);
                            QuestionControls.Remove(leftover.Key);
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally so layout resumes even if the rebuild throws.
                QuestionPanel.ResumeLayout();
            }
        }

        /// <summary>
        /// Also resets the validator, so every stored answer number is forgotten along with the
        /// controls.
        /// </summary>
        private void ClearQuestionControls()
        {
            QuestionPanel.Controls.Clear();
            QuestionControls.Clear();
            Validator.Reset();
        }

        /// <summary>
        /// Get Question Control based on question
        /// if control exist in QuestionControls list, return existing control
        /// if control does not exist in QuestionControls list, create a new control and return it
        /// </summary>
        /// <param name="question">clsOtherQuestionsData</param>
        /// <returns>ctrlPatientQuestion</returns>
        private ctrlPatientQuestion GetQuestionControl(clsOtherQuestionsData question)
        {
            // The lookup uses question.Number as key. A newly created control is not stored here;
            // SetQuestionControls stores it under its position number.
            var ControlExists = QuestionControls.TryGetValue(question.Number, out ctrlPatientQuestion existingControl);
            if (ControlExists)
            {
                return existingControl;
            }
            return new ctrlPatientQuestion();
        }

        /// <summary>
        /// Given a question, retrieve the iPatientQuestionData associated to this question in the Visit data
        /// </summary>
        /// <param name="question">clsOtherQuestionsData</param>
        /// <param name="TypeButtonState">ButtonState</param>
        /// <returns>iPatientQuestionData</returns>
        iPatientQuestionData GetVisitQuestionData(clsOtherQuestionsData question, ButtonState TypeButtonState)
        {
            // A question not yet in the visit's lookup gets a fresh record that is not added to
            // the visit. It joins Visit.OtherQuestion only once SetOtherQuestion sees a non-null
            // answer.
            if (Visit.OtherQuestionLookup.TryGetValue(question, out var OtherQuestion))
            {
                return OtherQuestion;
            }
            else
            {
                // The default answer matches the reset rule in SetQuestionControls: null in
                // YesPlusNo mode, false in Yes mode.
                return new clsVisitOtherQuestionsData()
                {
                    VisitID = null,
                    QuestionNumber = question.Number,
                    Continue = TypeButtonState == ButtonState.YesPlusNo ? (bool?)null : false,
                    QuestionTypeID = question.QuestionTypeId
                };
            }
        }

        private void SetQuestionControlProperties(ctrlPatientQuestion questionControl, clsOtherQuestionsData question, bool? Continue, ButtonState buttonState)
        {
            questionControl.Name = "ctrlPatientQuestion" + question.Number;
            // Question text is only reassigned when it actually differs.
            if (questionControl.Question != question.LabelText)
            {
                questionControl.Question = question.LabelText;
            }
            questionControl.QuestionNumber = question.Number;
            questionControl.TabIndex = question.Number;
            questionControl.QuestionEnabled = HandleQuestionEnabled(questionControl, question, Continue);
            questionControl.ContinueOnYes = question.Continue;
            // Yes mode puts the control into the No state. Any other mode leaves it unanswered
            // with YesPlusNo behaviour.
            if (buttonState == ButtonState.Yes)
            {
                questionControl.IsNo = true;
                questionControl.NoBehaviour = ButtonState.Yes;
            }
            else
            {
                questionControl.isNull = true;
                questionControl.NoBehaviour = ButtonState.YesPlusNo;
            }
        }

        /// <summary>
        /// Without custom criteria, question 1 is always enabled and any other question only once
        /// it has an answer. Example: question 2 with Continue null is disabled.
        /// </summary>
        private bool HandleQuestionEnabled(ctrlPatientQuestion questionControl, clsOtherQuestionsData question, bool? Continue)
        {
            if (EnableCriteria != null)
            {
                return EnableCriteria(questionControl);
            }
            return (question.Number == 1 || Continue != null);
        }

        /// <summary>
        /// Must be paired with RemoveQuestionEvents before re-adding, otherwise each rebuild would
        /// attach another handler to the same control.
        /// </summary>
        private void AddQuestionEvents(ctrlPatientQuestion question)
        {
            question.Yes_Click += new ButtonYesClick(OtherYesClick);
            question.No_Click += new ButtonNoClick(OtherNoClick);
            question.OnDisableChange += new Disabling(OtherQuestionDisabledChange);
            question.OnValidationChange += new Validating(OtherValidationChange);
        }

        private void RemoveQuestionEvents(ctrlPatientQuestion question)
        {
            // Removing with new delegate instances works because delegate equality compares target
            // and method.
            question.Yes_Click -= new ButtonYesClick(OtherYesClick);
            question.No_Click -= new ButtonNoClick(OtherNoClick);
            question.OnDisableChange -= new Disabling(OtherQuestionDisabledChange);
            question.OnValidationChange -= new Validating(OtherValidationChange);
        }

        /// <summary>
        /// Recounts from the current state of every control. A control showing yes is counted as
        /// yes even if it also reports no.
        /// </summary>
        private void OtherValidationChange(object sender, bool PreviousState)
        {
            int numYes = 0, numNo = 0;
            foreach (var Control in QuestionControls.Values)
            {
                if (Control.IsYes)
                {
                    numYes++;
                }
                else if (Control.IsNo)
                {
                    numNo++;
                }
            }
            QuestionTag.NumYes = numYes;
            QuestionTag.NumNo = numNo;
            MainForm.TabValidationChanged(this, "Other Question");
        }

        /// <summary>
        /// The membership check runs after SetOtherQuestion, which normally adds the record. NumYes
        /// is therefore incremented here only when the record is still absent, for example while
        /// the main form is loading.
        /// </summary>
        private void OtherYesClick(object sender, EventArgs eventargs)
        {
            ctrlPatientQuestion pq = GetButtonQuestion((Button)sender);
            clsVisitOtherQuestionsData thisQuestion = (clsVisitOtherQuestionsData)pq.Data;
            SetOtherQuestion(thisQuestion);
            if (!Visit.OtherQuestion.Contains(thisQuestion))
            {
                QuestionTag.NumYes++;
            }
            YesResponse?.Invoke(this, pq);
        }

        private void OtherNoClick(object sender, EventArgs eventargs)
        {
            ctrlPatientQuestion pq = GetButtonQuestion((Button)sender);
            clsVisitOtherQuestionsData thisQuestion = (clsVisitOtherQuestionsData)pq.Data;
            SetOtherQuestion(thisQuestion);
            NoResponse?.Invoke(this, pq);
        }

        private void OtherQuestionDisabledChange(object sender)
        {
            ctrlPatientQuestion question = (ctrlPatientQuestion)sender;
            SetOtherQuestion((clsVisitOtherQuestionsData)question.Data);
        }

        /// <summary>
        /// Walks up from the button's parent to the nearest enclosing ctrlPatientQuestion; returns
        /// null if there is none.
        /// </summary>
        private ctrlPatientQuestion GetButtonQuestion(Button sender)
        {
            var control = sender.Parent;
            ctrlPatientQuestion found = null;
            while (control != null)
            {
                if (control is ctrlPatientQuestion question)
                {
                    return question;
                }
                control = control.Parent;
            }
            return found;
        }

        /// <summary>
        /// Skipped for null records and during main form load. Adding and then removing on a null
        /// answer leaves the record in the visit exactly when its Continue is non-null. Each call
        /// reports the change with a key built from the type name and question number.
        /// </summary>
        private void SetOtherQuestion(clsVisitOtherQuestionsData Question)
        {
            if (Question == null || MainForm.isLoading)
            {
                return;
            }
            Validator.SetAnswer(Question.QuestionNumber, Question.Continue);
            if (Visit.OtherQuestion.IndexOf(Question) < 0)
            {
                Visit.OtherQuestion.Add(Question);
            }
            if (Question.Continue == null)
            {
                Visit.OtherQuestion.Remove(Question);
            }
            MainForm.handleElementChange(this,
                    $"ctrlPatient.{QuestionTag.Question.QuestionType}{Question.QuestionNumber}",
                    $"Patient - {QuestionTag.Question.QuestionType} - Question {Question.QuestionNumber}",
                    3,
                    $"{(Question.Continue == null ? "" : Question.Continue.ToString())}".GetHashCode());
        }

        /// <summary>
        /// Custom criteria take precedence. Otherwise a documentation-problem service qualifies
        /// only if the visit already holds answers of this type. Any other service needs an
        /// eligibility range whose begin and end both include the visit date, for the service
        /// itself or one of its parents. Example: a range for service 5 matches a service whose
        /// Parents contains key 5.
        /// </summary>
        public bool QuestionTypeAvailable(clsServiceTypesData Service, DateTime VisitDate)
        {
            if (checkTabShown == null)
            {
                if (Service.IsProblemWithDocumentation)
                {
                    return Visit.OtherQuestion.Where(q => q.QuestionTypeID == this.QuestionTypeID).FirstOrDefault() != null;
                }
                return QuestionTag.Eligibility.Exists(
                    o => o.BeginDate <= VisitDate
                    && o.EndDate >= VisitDate
                    && (o.ServiceTypeID == Service.ServiceTypeID || (Service.Parents?.Keys.Contains(o.ServiceTypeID) ?? false))
                    );
            }
            return checkTabShown();
        }

        /// <summary>
        /// The tag shares the QuestionControls dictionary and the caller's serviceList. Tag briefly
        /// holds the page name before the QuestionTag setter replaces it. The panel's Tag gets the
        /// same object, which MakeQuestionTabs reads as Controls[0] because the panel is the first
        /// control added to the page.
        /// </summary>
        private void SetQuestionTag(clsQuestionTypesData questionTypeData, List<int> serviceList)
        {
            OtherQuestionTag q = new OtherQuestionTag();
            q.Controls = QuestionControls;
            q.ServiceTypes = serviceList;
            q.TabControl = this;
            q.TabName = "questionTab" + questionTypeData.QuestionTypeID;
            q.QuestionTypeID = questionTypeData.QuestionTypeID;
            q.Question = questionTypeData;
            q.NumYes = 0;
            q.NumNo = 0;
            this.Tag = this.Name;
            QuestionPanel.Tag = q;
            this.QuestionTag = q;
            // Only the first data record's eligibility range is added here; MakeQuestionTabs adds
            // later records through AddTypeData.
            q.Eligibility.Add(new OtherQuestionTag.QuestionEligibilityRange(questionTypeData));
        }

        private void CreateTabContents(string MasterID, int QuestionTypeID)
        {
            // The field is typed Panel but holds an instance of the QuestionPanel class.
            this.QuestionPanel = new QuestionPanel();
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.QuestionPanel);
            this.Font = QuestionTab.TabFont;
            this.ForeColor = System.Drawing.Color.Black;
            this.Location = new System.Drawing.Point(4, 22);
            this.Name = "questionTab" + QuestionTypeID;
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(1024, 127);
            this.TabIndex = 1;
            this.QuestionPanel.AutoScroll = true;
            this.QuestionPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.QuestionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuestionPanel.ForeColor = System.Drawing.Color.Black;
            this.QuestionPanel.Location = new System.Drawing.Point(3, 3);
            this.QuestionPanel.Name = "questionPanel" + MasterID;
            this.QuestionPanel.Size = new System.Drawing.Size(1014, 117);
            this.QuestionPanel.TabIndex = 0;
        }

        /// <summary>
        /// Groups clsQuestionTypes.QuestionTypes by QuestionTypeID. The first record of a type
        /// creates its tab, later ones add their eligibility through AddTypeData, and every
        /// record's ServiceTypeID joins that type's shared service list. Example: (type 7, service
        /// 1), (type 7, service 2) and (type 9, service 1) give two tabs, with type 7 listing
        /// services 1 and 2.
        /// </summary>
        public static List<QuestionTab> MakeQuestionTabs(frmMain main, TabControl tabControl)
        {
            var TabList = new List<QuestionTab>();
            Dictionary<int, List<int>> ServiceMap = new Dictionary<int, List<int>>();
            Dictionary<int, QuestionTab> TabMap = new Dictionary<int, QuestionTab>();
            foreach (clsQuestionTypesData questionTypeData in clsQuestionTypes.QuestionTypes)
            {
                if (!ServiceMap.ContainsKey(questionTypeData.QuestionTypeID))
                {
                    List<int> serviceList = new List<int>();
                    ServiceMap.Add(questionTypeData.QuestionTypeID, serviceList);
                    QuestionTab questionTab = new QuestionTab(main, tabControl, questionTypeData, serviceList);
                    OtherQuestionTag q = (OtherQuestionTag)questionTab.Controls[0].Tag;
                    q.ServiceTypes = serviceList;
                    q.QuestionTypeID = questionTypeData.QuestionTypeID;
                    q.Question = questionTypeData;
                    q.NumYes = 0;
                    q.NumNo = 0;
                    TabList.Add(questionTab);
                    TabMap[questionTypeData.QuestionTypeID] = questionTab;
                }
                else
                {
                    if (TabMap.TryGetValue(questionTypeData.QuestionTypeID, out var tab))
                    {
                        tab.QuestionTag.AddTypeData(questionTypeData);
                    }
                }
                ServiceMap[questionTypeData.QuestionTypeID].Add(questionTypeData.ServiceTypeID);
            }
            return TabList;
        }

        public static Dictionary<int, QuestionTab> OtherQuestionTabs = new Dictionary<int, QuestionTab>();
        /// <summary>
        /// Sets an answer without a click: it updates the control's state and stores the answer
        /// through SetOtherQuestion. An unknown number is ignored. NumYes is incremented before
        /// SetOtherQuestion, so only a yes on a record not yet in the visit counts.
        /// </summary>
        public void SetAnswer(int QuestionNumber, bool? answer)
        {

            if (QuestionControls.TryGetValue(QuestionNumber, out var control))
            {
                clsVisitOtherQuestionsData data = (clsVisitOtherQuestionsData)control.Data;
                if (answer != null)
                {
                    if (answer == true)
                    {
                        control.IsYes = true;
                        if (!Visit.OtherQuestion.Contains(data))
                        {
                            QuestionTag.NumYes++;
                        }
                    }
                    else
                    {
                        control.IsNo = true;
                    }
                }
                else
                {
                    control.isNull = true;
                }
                SetOtherQuestion(data);
            }
        }

        /// <summary>
        /// Returns null when no control is stored under that position number.
        /// </summary>
        public ctrlPatientQuestion GetQuestionControl(int number)
        {
            if (QuestionControls.TryGetValue(number, out ctrlPatientQuestion question))
            {
                return question;
            }
            return null;
        }

        /// <summary>
        /// Reads from the validator, not from the controls, so it reflects the last answer the
        /// validator was given.
        /// </summary>
        public bool? GetAnswer(int number)
        {
            return Validator.GetAnswer(number);
        }
    }
}
