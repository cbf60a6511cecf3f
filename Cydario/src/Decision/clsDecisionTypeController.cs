using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using System;
using System.Linq;

namespace Cydario.Decision
{
    /// <summary>
    /// Controller that takes the information from a chart's visit, and chooses which decision type is recommended
    /// </summary>
    public class clsDecisionTypeController
    {
        /// <summary>
        /// Private class that holds the data we use to determine the decision type
        /// </summary>
        DecisionSwitchData ParentData;
        /// <summary>
        /// Parent and child visits each keep separate recommendation state, so switching between
        /// them does not lose overrides or prompt flags.
        /// </summary>
        DecisionSwitchData ChildData;
        frmMain MainForm;

        /// <summary>
        /// Forces the controller to stay suspended until resumed
        /// </summary>
        private bool ForceSuspend;
        /// <summary>
        /// Number of outstanding suspend requests
        /// </summary>
        private int SuspendCount;

        /// <summary>
        /// The year that AMA was due to go into effect
        /// </summary>
        public const int AMA_ONLY_YEAR = 2023;

        public clsDecisionTypeController(frmMain main)
        {
            MainForm = main;

            ParentData = new DecisionSwitchData();
            ChildData = new DecisionSwitchData();
        }
        /// <summary>
        /// Picks the parent or child state based on IsParent. Every state property below reads and
        /// writes through this.
        /// </summary>
        DecisionSwitchData Data
        {
            get
            {
                if (IsParent)
                    return ParentData;
                return ChildData;
            }
        }
        /// <summary>
        /// Event that tells the mainform to show a prompt
        /// </summary>
        public event DecisionTypeChangeEventHandler RecommendedDecisionChanged;
        /// <summary>
        /// The decision type that we've determined the chart should be
        /// </summary>
        DecisionType _RecommendedDecisionType;
        public DecisionType RecommendedDecisionType
        {
            get
            {
                return _RecommendedDecisionType;
            }
            set
            {
                _RecommendedDecisionType = value;
                // The prompt flag is recomputed before the event fires, so handlers always receive
                // the ShouldPrompt that matches the new value.
                ShouldPrompt = CheckPromptCondition();
                if (RecommendedDecisionChanged != null)
                    RecommendedDecisionChanged.Invoke(new DecisionTypeChangeEventArgs(value, this.ShouldPrompt));
            }
        }
        /// <summary>
        /// The chart's currently selected decision type
        /// </summary>
        public DecisionType CurrentDecisionType
        {
            get
            {
                // When there is no form, visit or final section, this yields -1 cast to
                // DecisionType, which may be an undefined enum value.
                return (DecisionType)(MainForm?.Visit?.Final?.DecisionTypeID ?? -1);
            }
        }
        /// <summary>
        /// The dailyapp service id of the visit
        /// </summary>
        private int CurrentDecisionID
        {
            get
            {
                return MainForm?.Visit?.Final?.DecisionTypeID ?? -1;
            }
        }
        /// <summary>
        /// User preference for AMA TCM inclusion
        /// </summary>
        DecisionPreferenceValue _DecisionPreferenceValue;
        public DecisionPreferenceValue DecisionPreferenceValue
        {
            get
            {
                return _DecisionPreferenceValue;
            }
            set
            {
                // Storing the value does not trigger a recalculation; SetPreference calls
                // FindDecisionRecommendation explicitly.
                if (_DecisionPreferenceValue != value)
                    _DecisionPreferenceValue = value;
            }
        }
        /// <summary>
        /// The chart's currently selected visit date
        /// </summary>
        DateTime? Date
        {
            get
            {
                return Data.Date;
            }
            set
            {
                // Only a real change triggers a recalculation, so setting the same date again does
                // not re-prompt.
                if (Data.Date != value)
                {
                    Data.Date = value;
                    FindDecisionRecommendation();
                }
            }
        }
        /// <summary>
        /// The dailyapp service id from the web service
        /// </summary>
        private int ServiceID
        {
            get
            {
                return Data.ServiceID;
            }
            set
            {
                if (Data.ServiceID != value)
                {
                    Data.ServiceID = value;
                    // Recalculates only on change, and while suspended FindDecisionRecommendation
                    // returns straight away.
                    FindDecisionRecommendation();    
                }
            }
        }
        /// <summary>
        /// Whether or not the doctor has overridden our decision
        /// </summary>
        private bool WasOverridden
        {
            get
            {
                return Data.WasOverridden;
            }
            set
            {
                Data.WasOverridden = value;
            }
        }
        /// <summary>
        /// The original decision type before this control decided on the RecommendedDecisionType. If this equals the recommendation,
        /// that means the decision type was reversed back to what we expected so no prompt is required.
        /// </summary>
        private DecisionType InitialType
        {
            get
            {
                return Data.InitialType;
            }
            set
            {
                Data.InitialType = value;
            }
        }
        /// <summary>
        /// Whether or not we've already prompted this visit for a decision change, so we don't do it again.
        /// </summary>
        public bool Prompted
        {
            get
            {
                return Data.Prompted;
            }
            set
            {
                Data.Prompted = value;
            }
        }
        public bool ShouldPrompt
        {
            get
            {
                return Data.ShouldPrompt;
            }
            set
            {
                Data.ShouldPrompt = value;
            }
        }
        bool? _isParent;
        private bool IsParent
        {
            get
            {
                // This is evaluated lazily and cached. A visit without a parent counts as the
                // parent. Reset clears the cache so the next visit is evaluated again.
                if (!_isParent.HasValue)
                    _isParent = (MainForm?.Visit?.ParentVisit == null) ? true : false; // Can't be a child if they don't exist, for example
                return _isParent ?? true;
            }
            set
            {
                _isParent = value;
            }
        }
        /// <summary>
        /// Called when the visit is loaded. Sets default values, initial decision types, and runs through decision prompt logic
        /// </summary>
        public void Reset()
        {
            // While split visits are being swapped, both states are kept so that SwitchVisits can
            // restore them.
            if (!MainForm.isSwappingSplitVisits)
            {
                // Suspending first stops the state resets below from triggering recommendations
                // against half-cleared data.
                isSuspended = true;
                _isParent = null;
                ParentData.Reset();
                ChildData.Reset();

                // Do extra stuff if this is an existing visit
                if (MainForm?.Visit?.isNewVisit == false)
                {
                    GetInitialDecisionTypes();
                    // And assume overridden
                    ParentData.WasOverridden = true;
                    ChildData.WasOverridden = true;
                }

                // If an outside Suspend is still pending, recalculation waits for Resume.
                if (!ForceSuspend)
                    isSuspended = false;
            }
        }
        /// <summary>
        /// Stop the decision manager from updating while it's being loaded/updated
        /// </summary>
        public void Suspend()
        {
            // ForceSuspend stops Reset from resuming while the caller still holds a suspension.
            ForceSuspend = true;
            isSuspended = true;
            SuspendCount++;
        }
        /// <summary>
        /// Begin looking for a decision recommendation again
        /// </summary>
        public void Resume(bool ForceResume = false)
        {
            // Each Suspend should be balanced by a Resume. Extra Resume calls reset the count to
            // 0, so it never stays negative.
            SuspendCount--;
            if (ForceResume || SuspendCount <= 0)
            {
                ForceSuspend = false;
                isSuspended = false;
                SuspendCount = 0;
            }
        }
        void GetInitialDecisionTypes()
        {
            if (IsParent)
            {
                if (MainForm?.Visit != null)
                {
                    ParentData.InitialType = (DecisionType)(MainForm.Visit.Final?.DecisionTypeID ?? -1);
                    ChildData.InitialType = (DecisionType)(MainForm.Visit.ChildVisit?.Final?.DecisionTypeID ?? -1);
                }
                else
                {
                    ParentData.InitialType = (DecisionType)(-1);
                    ChildData.InitialType = (DecisionType)(-1);
                }
            }
            else
            {
                // Child branch: the current visit is the child, so the parent's saved type is read
                // through ParentVisit.
                ParentData.InitialType = (DecisionType)(MainForm.Visit.ParentVisit.Final?.DecisionTypeID ?? -1);
                ChildData.InitialType = (DecisionType)(MainForm.Visit.Final?.DecisionTypeID ?? -1);
            }
        }
        bool _isSuspended;
        private bool isSuspended
        {
            get
            {
                return _isSuspended;
            }
            set
            {
                _isSuspended = value;
                // Clearing the flag always recalculates, even if it was already false.
                // SwitchVisits depends on this.
                if(!value)
                    FindDecisionRecommendation();
            }
        }
        public void SwitchVisits(DateTime newDate, int newServiceID, bool IsToParent)
        {
            // Suspending here lets IsParent, Date and ServiceID all change with one recalculation
            // at the end.
            isSuspended = true;

            IsParent = IsToParent;
            Date = newDate;
            ServiceID = newServiceID;

            isSuspended = false;
            // If this is a switch back from the parent or child, wasOverridden has to stay the same
            if (CurrentDecisionType == InitialType && InitialType != RecommendedDecisionType)
            {
                WasOverridden = true;
                ShouldPrompt = false;
            }
        }
        public void SetDate(DateTime newValue)
        {
            // Only the calendar day is stored, so a time-of-day change does not trigger a
            // recalculation.
            if (Date != newValue.Date)
            {
                this.Date = newValue.Date;
            }
        }
        public void SetService(int newValue)
        {
            if (ServiceID != newValue)
            {
                this.ServiceID = newValue;
            }
        }
        public void SetPreference(DecisionPreferenceValue value)
        {
            this.DecisionPreferenceValue = value;
            FindDecisionRecommendation();
        }
        /// <summary>
        /// Set whether or not the doctor has overridden the decision type. If a decision type is overridden, we
        /// don't want to clutter their workspace with unnecessary prompts.
        /// </summary>
        public void FlagOverride()
        {
            // Matching the recommendation clears the override. Picking any other type counts as an
            // override.
            WasOverridden = (RecommendedDecisionType != CurrentDecisionType);
        }

        /// <summary>
        /// Whether or not AMA is available, regardless of what's preferrable
        /// </summary>
        bool AMAValidForDate
        {
            get
            {
                if (!Date.HasValue)
                    return false;
                // For example, a date in 2021 or 2022 allows either guideline; 2023 onward is
                // handled by AMAOnlyOnDate.
                return Date.Value.Year >= 2021;
            }
        }
        /// <summary>
        /// Whether or not the date will force the AMA decision type
        /// </summary>
        public bool AMAOnlyOnDate
        {
            get
            {
                if (!Date.HasValue)
                    return false;
                return Date.Value.Year >= AMA_ONLY_YEAR;
            }
        }
        /// <summary>
        /// Sets the recommendation based on date, service info, and preference
        /// </summary>
        private void FindDecisionRecommendation()
        {
            // A missing date or a ServiceID of -1 (the reset value) falls back to Marshfield
            // below.
            if (isSuspended) return; // Ignore changes being made while loading

            // The order of these checks matters. The year rule comes before the user preference,
            // so from AMA_ONLY_YEAR on, the Marshfield preference is ignored.
            if (Date != null && ServiceID != -1)
            {
                if (AMAOnlyOnDate)
                {
                    RecommendedDecisionType = DecisionType.AMA;
                }
                else if (AMAValidForDate)
                {
                    string stringServiceID = ServiceID.ToString();
                    switch (DecisionPreferenceValue)
                    {
                        case DecisionPreferenceValue.AMA:
                            RecommendedDecisionType = DecisionType.AMA;
                            break;
                        case DecisionPreferenceValue.Marshfield:
                            RecommendedDecisionType = DecisionType.Marshfield;
                            break;
                        default:
                        // Any preference value not listed here also lands on this service-ID-based
                        // choice.
                        case DecisionPreferenceValue.Choose:
                            // Older visit, optionally AMA
                            if (stringServiceID.StartsWith("1000"))
                            {
                                // AMA
                                RecommendedDecisionType = DecisionType.AMA;
                            }
                            else if (stringServiceID.StartsWith("4100"))
                            {
                                // Phone call, they're always ambiguous. Use whatever they last had.
                                ShouldPrompt = false;
                            }
                            else // Non AMA here
                            {
                                RecommendedDecisionType = DecisionType.Marshfield;
                            }
                            break;
                    }
                }
                else
                {
                    RecommendedDecisionType = DecisionType.Marshfield;
                }
            }
            else
            {
                RecommendedDecisionType = DecisionType.Marshfield;
            }
        }
        /// <summary>
        /// Figures out whether or not we should prompt the user after finding out which decision type is recommended
        /// </summary>
        /// <returns></returns>
        private bool CheckPromptCondition()
        {
            // This runs from the RecommendedDecisionType setter. SetDecisionType changes the
            // visit's final section directly and does not go back through the setter.
            if (RecommendedDecisionType != CurrentDecisionType)
            {
                // Decision Type isn't aligned with our expectations.
                // First, let's check to see if the chart is clean. We don't care to prompt if they can just change it anyway.
                if(MainForm.IsDecisionClean() )
                {
                    WasOverridden = false;
                    SetDecisionType(RecommendedDecisionType);
                    return false;
                }
                // If this year isn't available for AMA, and Marshfield fits, set the decision type, and don't prompt.
                if (!AMAValidForDate && RecommendedDecisionType == DecisionType.Marshfield)
                {
                    SetDecisionType(RecommendedDecisionType);
                    return false;
                }
                // If the doctor has manually overridden the decision type, don't prompt for this change. Same if we've already prompted.
                if (WasOverridden || Prompted)
                {
                    return false;
                }
                // The chart isn't clean and the doctor hasn't overridden it, let's prompt
                return true;
            }
            else
            {
                // Once the current and recommended types agree, the override and prompt flags are
                // cleared so a later mismatch can prompt again.
                WasOverridden = false;
                Prompted = false;
                return false;
            }
        }
        private void SetDecisionType(DecisionType type)
        {
            // Can only set the final decision type
            if (Enum.IsDefined(typeof(DecisionType), type))
            {
                if (MainForm?.Visit?.Final != null)
                {
                    MainForm.Visit.Final.DecisionTypeID = (int)type;
                }
            }
        }
        /// <summary>
        /// The chart accepted the prompt given by this controller. Change the CurrentDecisionType to be the RecommendedDecisionType
        /// </summary>
        public void AcceptPrompt()
        {
            // Prompted is cleared rather than set. The accepted type will match the
            // recommendation, so the next mismatch can prompt again.
            WasOverridden = false;
            Prompted = false;
            ShouldPrompt = false;
        }
        /// <summary>
        /// Create the prompt dialog given by this controller
        /// </summary>
        /// <returns></returns>
        public DialogInfo MakeDialogInfo(string PreventiveSick)
        {
            // An undefined ID such as -1 returns null. The message text below handles a null
            // current name.
            string CurrentDecisionString = Enum.GetName(typeof(DecisionType), (DecisionType)CurrentDecisionID);
            string RecommendedTypeString = Enum.GetName(typeof(DecisionType), RecommendedDecisionType);
            // A null dialog is returned when the recommendation is not a defined enum name.
            if (RecommendedTypeString != null)
            {
                DialogInfo dialog = new DialogInfo();
                dialog.DlgType = DialogType.Information;
                dialog.DlgButtons = DialogButtons.YesNo;


                if (AMAOnlyOnDate)
                {
                    dialog.DlgTitle = "Decision Change Recommended";
                    // PreventiveSick is inserted into the text to name which visit the prompt is
                    // about; null leaves it out.
                    if (PreventiveSick != null)
                        dialog.DlgReason = string.Format("The {0} visit is using {1} MDM, but this is not valid as of {2}",
                            PreventiveSick, CurrentDecisionString, AMA_ONLY_YEAR);
                    else
                        dialog.DlgReason = string.Format("The visit is using {0} MDM, but this is not valid as of {1}",
                            CurrentDecisionString, AMA_ONLY_YEAR);
                    dialog.DlgMessage = "Would you like to change the decision type to " + RecommendedTypeString + "?";
                }
                else
                {
                    dialog.DlgTitle = "Decision Change Recommended";

                    if (PreventiveSick != null)
                        dialog.DlgReason = "It is recommended to change the decision type for the " + PreventiveSick + " visit based on the selected visit date, service type, and decision preferences.";
                    else
                        dialog.DlgReason = "It is recommended to change the decision type for this visit based on the selected visit date, service type, and decision preferences.";

                    if (CurrentDecisionString == null)
                        dialog.DlgMessage = "Would you like to change the decision type to " + RecommendedTypeString + "?";
                    else
                        dialog.DlgMessage = "Would you like to change the decision type from " + CurrentDecisionString + " to " + RecommendedTypeString + "?";

                    // The hint about the Decision button is added only when that control is
                    // active.
                    if (MainForm.ActiveControlType == ControlType.Decision)
                        dialog.DlgMessage += "\nThis can also be changed manually using the Decision button.";
                }
                return dialog;
            }
            else
            {
                return null;
            }
        }
    }

    public class DecisionTypeChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The new decision type recommendation
        /// </summary>
        public DecisionType RecommendedType {get;set;}
        /// <summary>
        /// Whether or not the mainform should show the dialog prompt
        /// </summary>
        public bool ShouldPrompt;
        public DecisionTypeChangeEventArgs(DecisionType type, bool _ShouldPrompt)
        {
            RecommendedType = type;
            ShouldPrompt = _ShouldPrompt;
        }
    }
    /// <summary>
    /// Per-visit recommendation state. A new or reset instance has NotSet type, ServiceID -1, no
    /// date and all flags false.
    /// </summary>
    class DecisionSwitchData
    {
        /// <summary>
        /// The decision type that was in the DB before this control started interacting
        /// </summary>
        public DecisionType InitialType;
        /// <summary>
        /// The dailyapp service id being used
        /// </summary>
        public int ServiceID;
        /// <summary>
        /// The date being used
        /// </summary>
        public DateTime? Date;
        /// <summary>
        /// Whether or not the doctor has manually overridden the decision types themselves.
        /// </summary>
        public bool WasOverridden;
        /// <summary>
        /// Whether or not we've already prompted the doctor for a decision change, so we don't do it again
        /// </summary>
        public bool Prompted;
        /// <summary>
        /// Whether or not Decision Type should prompt, which is different because we ignore changes that needn't produce prompts,
        /// so we can still perform a prompt even if one was computed beforehand
        /// </summary>
        public bool ShouldPrompt;

        public DecisionSwitchData()
        {
            Initialize();
        }
        public void Reset()
        {
            Initialize();
        }
        void Initialize()
        {
            InitialType = DecisionType.NotSet;
            ServiceID = -1;
            Date = null;
            WasOverridden = false;
            Prompted = false;
            ShouldPrompt = false;
        }
    }
}
