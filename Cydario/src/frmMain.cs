/*
 * Main window state for one open visit. It holds the current visit, service type, office, user,
 * audit-trail change tracking, the code calculator, the decision-type controller and a short-lived
 * fee cache. Assigning Visit drives the load: it detaches the old visit, pauses the calculator,
 * decision controller and child containers, and caches fees. It then resets per-visit state in
 * handleVisitChange, reattaches the change handler, raises OnVisitChange and resumes everything in
 * a fixed order. The shared isLoading flag, set for most of that sequence, changes how the Service
 * setter picks a history screen. It also stops _Visit_PropertyChanged from re-caching fees or
 * reloading the decision screen for changes raised during the load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using NHunspellComponent.Spelling;

using Mibemex;

using Mibemex.Business;
using Mibemex.Business.Calculator;
using Mibemex.ClinicalDecisionSupport;
using Cydario.Decision;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitFinal;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.DataAccess.Provided.Procedures;
using Cydario.Patient;
using Cydario.Preferences;
using Mibemex.UIControls;
using Mibemex.UIControls.Resources;

using Newtonsoft.Json;

using static Cydario.Patient.ctrlPatient;
using static Mibemex.ClinicalDecisionSupport.clsClinicalDecisionSupportUtility;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Attending_Provider;

namespace Cydario
{
    public partial class frmMain : Form, iLockable
    {



        #region General Variables
        /// <summary>
        /// Static, so one thread reference is shared by every frmMain instance rather than held per
        /// form.
        /// </summary>
        public static Thread Working_Thread;
        public clsLoadingImage cls_LoadingImage;
        public ArrayList al_NavigationButtons = new ArrayList();
        private frmContainer frm_Container;
        private clsBusiness cls_Business;
        /// <summary>
        /// Several methods route audit calls (AddToChangedItems, handleElementChange,
        /// LogVisitClose), preferences and the split-visit swap flag through this reference rather
        /// than through this.
        /// </summary>
        private frmMain frm_Main;
        public clsPreference Preferences;
        #endregion



        #region Code UI
        public BindingList<string> lstModifiers = new BindingList<string>();
        private Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData _Service;
        public Dictionary<string, Mibemex.DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData> DiagnosisLookup = new Dictionary<string, clsDiagnosisCodesData>();
        public Dictionary<string, Mibemex.DataAccess.Provided.Procedures.clsProceduresData> ProcedureLookup = new Dictionary<string, Mibemex.DataAccess.Provided.Procedures.clsProceduresData>();
        public Dictionary<string, string> ProcedureDictionary = new Dictionary<string, string>();
        public System.Windows.Forms.AutoCompleteStringCollection _EMProviderSource = new System.Windows.Forms.AutoCompleteStringCollection();
        public System.Windows.Forms.AutoCompleteStringCollection _EMReviewerSource = new System.Windows.Forms.AutoCompleteStringCollection();
        public List<string> Modifiers;

        /// <summary>
        /// Chooses which autocomplete list Diagnoses returns: true gives the description-first
        /// list, false the code-first list.
        /// </summary>
        private bool _IsDxDescription = true;
        /// <summary>
        /// Same switch for procedures and other codes, read by OtherSource.
        /// </summary>
        public bool _IsProcDescription = true;

        /// <summary>
        /// Each autocomplete list exists in two orderings, code-first and description-first;
        /// Diagnoses and OtherSource hand out one of each pair according to the flags above.
        /// </summary>
        public AutoCompleteStringCollection CodeFirstDx = new AutoCompleteStringCollection();
        public AutoCompleteStringCollection DescriptionFirstDx = new AutoCompleteStringCollection();
        public AutoCompleteStringCollection CodeFirstOther = new AutoCompleteStringCollection();
        public AutoCompleteStringCollection DescriptionFirstOther = new AutoCompleteStringCollection();

        /// <summary>
        /// Returns the collection object itself, so a control given it earlier keeps that instance
        /// even after _IsProcDescription flips; it must read OtherSource again to switch lists.
        /// </summary>
        public AutoCompleteStringCollection OtherSource
        {
            get
            {
                if (_IsProcDescription)
                {
                    return DescriptionFirstOther;
                }
                else
                {
                    return CodeFirstOther;
                }
            }
        }

        #endregion


        #region Exception Handling
        public Exception SaveException = null;
        #endregion
        #region Patient UI
        public ctrlPatient ctrl_Patient;
        #endregion

        #region Visit Variables/Properties
        // UI Specific controls
        #region Service
        private Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData _Visit;

        //Most of the time we won't have to manually call this since the Office Controller should handle
        //opening the correct Visit.
        public Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData Service
        {

            get { return _Service; }
            set
            {
                _Service = value;
                // A service counts as telemedicine when its own ServiceTypeID or its ParentID is
                // 4100. For example, a child service whose ParentID is 4100 takes the telemedicine
                // branches below even though its own ID differs.
                var isTelemedicineEncounter = _Service != null && (_Service.ServiceTypeID == 4100 || _Service.ParentID == 4100);

                // Visit is dereferenced in both branches, and Visit.Final in most of them without
                // a null check. A visit with a Final must therefore be loaded before Service is
                // assigned.
                if (value != null)
                {
                    Visit.ServiceTypeID = value.ServiceTypeID;
                    // Non-telemedicine services always dictate the history screen, overwriting
                    // whatever the visit had stored.
                    if (isTelemedicineEncounter == false)
                    {
                        _HistoryScreenID = value.HistoryScreenID;
                        Visit.Final.HistoryTypeID = _HistoryScreenID;
                    }
                    else if (isLoading)
                    {
                        // this part is important only for Telemedicine visits
                        // if it is from sql, use that
                        if (Visit.Final != null && Visit.Final.HistoryTypeID != -1)
                        {
                            _HistoryScreenID = Visit.Final.HistoryTypeID;
                            // Writes the loaded screen back onto the service object, so anything
                            // reading Service.HistoryScreenID agrees with the visit.
                            _Service.HistoryScreenID = _HistoryScreenID;
                        }
                        else // else use default screen id
                        {
                            _HistoryScreenID = value.HistoryScreenID;
                            if (Visit.Final != null)
                            {
                                Visit.Final.HistoryTypeID = _HistoryScreenID;
                            }
                        }
                    }
                    else
                    {
                        // Switching to a telemedicine service after loading keeps the current
                        // history screen and pushes it into both the service and the visit,
                        // instead of taking the service default.
                        _Service.HistoryScreenID = _HistoryScreenID;
                        Visit.Final.HistoryTypeID = _HistoryScreenID;
                    }
                    // The decision controller is told about the service only after the history
                    // screen is settled.
                    DecisionController.SetService(newValue: value.ServiceTypeID);
                }
                else
                {
                    // Clearing the service stores -1 as the service type and falls back to history
                    // screen 1; Visit.Final must exist here too.
                    Visit.ServiceTypeID = -1;
                    _HistoryScreenID = 1;
                    Visit.Final.HistoryTypeID = _HistoryScreenID;
                    DecisionController.SetService(-1);
                }
                // Raised on every assignment, including null, and passes the visit rather than the
                // service.
                if (OnServiceTypeChange != null)
                {
                    OnServiceTypeChange(_Visit);
                }
            }
        }

        /// <summary>
        /// A plain flag; the choice only takes effect when Diagnoses is next read.
        /// </summary>
        public bool IsDxDescription
        {
            get
            {
                return _IsDxDescription;
            }
            set
            {
                _IsDxDescription = value;
            }
        }

        public AutoCompleteStringCollection Diagnoses
        {
            get
            {
                if (IsDxDescription)
                {
                    return DescriptionFirstDx;
                }
                else
                {
                    return CodeFirstDx;
                }
            }
        }

        public event VisitChange OnSave;
        #endregion

        #region Patient
        public System.Nullable<DateTime> MaxDiagnosisDate { get; set; }
        #endregion

        #region History



        /// <summary>
        /// Read-only here; in this class its value changes only through the Service setter.
        /// </summary>
        public int HistoryScreenID
        {
            get { return _HistoryScreenID; }
        }
        #endregion

        #region MAIN VISIT
        public clsVisitMasterData Visit
        {
            get { return _Visit; }
            set
            {
                // Stays true until the calculator outputs are cleared below. Property changes
                // raised while the new visit is wired up are therefore not treated as user edits.
                isLoading = true;

                // The handler is detached from the outgoing visit before the swap, so that visit
                // can no longer raise changes into this form. This line reads the old _Visit, and
                // is skipped when no visit has been loaded yet.
                if (_Visit != null)
                    _Visit.PropertyChanged -= _Visit_PropertyChanged;

                // The editor is notified before _Visit is replaced, so it still sees the outgoing
                // visit, and it is told whether this load is a split-visit swap.
                if (MibemexVariables.DataExists("Editor"))
                    MibemexVariables.GetData<Mibemex_Document_Editor.frmEditor>("Editor")?.HandleVisitChanged(frm_Main.isSwappingSplitVisits);

                // From here on, Visit and _Visit refer to the incoming visit.
                _Visit = value;

                // Suspend calculations until all values are loaded
                CodeCalculator.Pause();
                // Service still returns the previously assigned service at this point;
                // handleVisitChange sets the calculator's service type again before loading the
                // visit into it.
                CodeCalculator.ServiceType = Service;
                DecisionController.Suspend();
                //goal: containers should be populated, but not actually load, child controls
                frm_Container.PauseChildren();

                // Needs the new visit in place, because it reads that visit's fee schedule and
                // procedures; the cache then serves the calculator and child controls during the
                // load.
                CacheCurrentFees();

                // Runs before this setter attaches its PropertyChanged handler. The notes,
                // revision date, user and exception flag it sets on the visit are part of loading,
                // not edits.
                handleVisitChange();
                _Visit.PropertyChanged += _Visit_PropertyChanged;


                // Subscribers get the visit only after its handler is attached and
                // handleVisitChange has finished.
                if (OnVisitChange != null)
                {
                    OnVisitChange(_Visit);
                }

                // The decision controller resumes before the calculator, so the decision state is
                // in place when codes are recalculated.
                DecisionController.Resume(true);

                // Clear outputs.  Clinical Documentation triggered an update in Codes which triggered an update in ClinicalDocumentation which removed the values
                CodeCalculator.ClearOutputs();

                // Cleared before the calculator resumes. Changes raised by the recalculation are
                // then handled as normal edits, such as a fee schedule change re-caching fees.
                isLoading = false;

                CodeCalculator.Resume(true);

                // The fee cache only lives for the load; later fee lookups have to go back to the
                // fee schedule data.
                CachedFees = null;

                //goal: recalculate code and then recalculate decision
                frm_Container.ResumeChildren();

            }
        }

        /// <summary>
        /// Reads and writes through _Visit directly, so a visit must be loaded; every write raises
        /// OnOfficeIDChange after the value is stored.
        /// </summary>
        private string OfficeID
        {
            get { return _Visit.OfficeID; }
            set
            {
                _Visit.OfficeID = value;
                if (OnOfficeIDChange != null)
                {
                    OnOfficeIDChange();
                }
            }
        }



        public event VisitChange OnVisitChange;
        public event VisitChange OnServiceTypeChange;
        /// <summary>
        /// Raises ConnectionChange when it has subscribers; it takes no arguments.
        /// </summary>
        private void HandleConnectionChange()
        {
            if (ConnectionChange != null)
            {
                ConnectionChange();
            }
        }
        #endregion

        #region Notes
        /// <summary>
        /// Reads and writes the plain Text of rtxtNotes, so formatting does not pass through this
        /// property; handleVisitChange loads the formatted notes through Rtf.
        /// </summary>
        public string NotesRTF
        {
            get { return rtxtNotes.Text; }
            set
            {
                rtxtNotes.Text = value;
            }
        }
        public List<Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData> NoteMacros
        {
            get { return lstNoteMacros; }
            set { lstNoteMacros = value; }
        }
        #endregion

        #region Other variables/properties
        /// <summary>
        /// Returns 100 when no visit is loaded, and a set is silently dropped in that case.
        /// </summary>
        public float FeeConversionFactor
        {
            get { return _Visit != null ? Visit.FeeConversionFactor : 100f; }
            set
            {
                if (_Visit != null) { Visit.FeeConversionFactor = value; }
            }
        }
        #endregion

        #endregion

        #region Office Data
        private Mibemex.DataAccess.Office.Office.clsOfficesData _Office;
        public List<clsFeeSchedulesDataData> FeeSchedule;
        public DataTable dt_FeeSchedules;
        #endregion

        #region User Variables/Selected user
        private iLoginUser _SelectedUser;
        private Mibemex.DataAccess.Office.User.Users cls_Users;
        #endregion

        #region Help Text Area
        /// <summary>
        /// Empty or null text clears the box and still applies the colour chosen by
        /// AlternateAppearance. For example, SetHelpText(null, true) leaves an empty box in the
        /// alternate colour, and SetHelpText("x") restores the default colour only if it had
        /// changed.
        /// </summary>
        public void SetHelpText(string text, bool AlternateAppearance = false)
        {
            if (string.IsNullOrEmpty(text))
            {
                rtxtHelp.Text = string.Empty;
                rtxtHelp.BackColor = AlternateAppearance ? AlternateHelpColor : DefaultHelpColor;
            }
            else if (AlternateAppearance)
            {
                rtxtHelp.BackColor = AlternateHelpColor;
                rtxtHelp.Text = text;
            }
            else
            {
                if (rtxtHelp.BackColor != DefaultHelpColor)
                {
                    rtxtHelp.BackColor = DefaultHelpColor;
                }
                rtxtHelp.Text = text;
            }
        }
        #endregion

        #region Decision Panel
        private bool? _DecisionPanelShown;
        #endregion

        #region Intelerate
        private bool _aborting;
        #endregion

        #region Telemedicine/Split Checkin Properties

        /// <summary>
        /// Public flag; nothing in this class reads or writes it.
        /// </summary>
        public bool IsSplitVisit;

        #endregion

        #region Error/Alert Counters and their Eyes
        /// <summary>
        /// Both white chevrons are converted once when the form is constructed and reused
        /// afterwards.
        /// </summary>
        private Bitmap WhiteChevronDown = MibemexUtility.toWhite(Mibemex_Resource_Share.chevron5_down);
        private Bitmap WhiteChevronUp = MibemexUtility.toWhite(Mibemex_Resource_Share.chevron5_up);

        private Panel pnl_Modifiers;
        #endregion

        #region Events
        public event TabValidationChange onTabValidationChange;
        public event OfficeIDChange OnOfficeIDChange;
        public event OfficeChange OnOfficeChange;

        public event OfficeChange ConnectionChange;
        public event UserChange OnUserChange;
        public event UserDataChange OnUserDataChanged;

        public event Mibemex.DataAccess.Office.DataChangeEvent OnDataChanged;
        #endregion

        #region TestFields

        /// <summary>
        /// Null until something assigns a stack, so readers must check before pushing.
        /// </summary>
        public Stack<Exception> Exceptions = null;


        #endregion


        #region ChangeTracking - NEW

        public Mibemex.DataAccess.Office.Audit_Trail.AuditedXMLData Report = null;

        /// <summary>
        /// These three audit containers are rebuilt in handleVisitChange for each new visit, but
        /// kept when two split visits are being swapped. Changes recorded on one half of the pair
        /// then survive the swap.
        /// </summary>
        private List<Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData> lstAuditTrail;
        private Dictionary<string, Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData> AddedItems;
        private Dictionary<string, Mibemex.DataAccess.Office.Audit_Trail.clsChanges> ChangedItem;

        public void closeSplash()
        {
            // The splash is closed through Invoke because it runs on its own UI thread. It is only
            // closed while it is visible and has a handle, and not once closed already.
            if (Program.mysplash.Visible && Program.mysplash.IsHandleCreated && !Program.mysplash.IsDisposed)
                Program.mysplash.Invoke(new closeForm(() => Program.mysplash.closeForm()));
        }
        #endregion

        /// <summary>
        /// Unlike IsDecisionClean, this dereferences frm_Container directly, so the container must
        /// already exist.
        /// </summary>
        public ControlType ActiveControlType
        {
            get { return frm_Container.ActiveControlType; }
        }

        /// <summary>
        /// Reports false rather than failing when no container has been created yet.
        /// </summary>
        public bool IsDecisionClean()
        {
            return frm_Container?.IsDecisionClean() ?? false;
        }

        #region Locking Code
        #endregion

        /// <summary>
        /// Every data change is forwarded to OnDataChanged first; only office saves are then
        /// applied locally.
        /// </summary>
        public void HandleDataChange(object sender, Mibemex.DataAccess.Office.DataChangeEventArg e)
        {
            if (OnDataChanged != null)
            {
                OnDataChanged(sender, e);
            }

            // A sender that is not an office object becomes null in the cast below and is ignored.
            if (e.Area == "Office" && e.Action == "Save" && sender != null)
            {
                Mibemex.DataAccess.Office.Office.clsOfficesData office = sender as Mibemex.DataAccess.Office.Office.clsOfficesData;

                if (office != null && SelectedOffice != null)
                {
                    // Only the office currently selected has its fields refreshed in place, so
                    // existing references to SelectedOffice see the saved values.
                    if (office.OfficeID == SelectedOffice.OfficeID)
                    {
                        SelectedOffice.CopyFields(office);
                    }

                    if (SelectedUser.OfficeLookup.TryGetValue(SelectedOffice.OfficeID, out Mibemex.DataAccess.Office.Office.clsOfficesData referenceOffice))
                    {
                        referenceOffice.CopyFields(office);
                    }
                }
            }
        }

        private void HandleUserDataChange()
        {
            if (OnUserDataChanged != null)
            {
                OnUserDataChanged();
            }
        }

        /// <summary>
        /// These flags keep a prompt from repeating within one visit; resetting them lets each
        /// newly loaded visit prompt again.
        /// </summary>
        private void ResetPromptVariables()
        {
            PromptedProlonged = false;
            PromptedInvalidDecision = false;
            PromptedExtendedTelemedicineCheckIn = false;
        }

        #region [ OnVisitChange ]
        private void handleVisitChange()
        {
            ResetPromptVariables();
            // A split-visit swap keeps the audit containers, the swapped flag and the decision
            // state; any other load starts them fresh.
            if (!isSwappingSplitVisits)
            {
                ChangedItem = new Dictionary<string, Mibemex.DataAccess.Office.Audit_Trail.clsChanges>();
                AddedItems = new Dictionary<string, Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData>();
                lstAuditTrail = new List<Mibemex.DataAccess.Office.Audit_Trail.AuditTrailData>();
                hasSwappedSplitVisits = false;
                DecisionController.Reset();
            }

            // The assigned user's ID, or an empty string when the visit has none, becomes the
            // audit baseline for the patient screen's user field.
            string user = "";

            if (Visit.User != null)
                user = Visit.User.UserID;

            frm_Main.AddToChangedItems("ctrlPatient.User", user);

            // Opening a saved visit logs the open, reassigns the visit to the signed-in user, and
            // records a reviewer change when that user differs from the previous general user.
            if (!_Visit.isNewVisit)
            {
                // The audit trail object is created lazily, on the first visit load that needs it.
                if (at == null) { at = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail(); }

                string OldUser = Visit.GeneralUserID;

                _Visit.SetUser(SelectedUser);

                at.LogVisitOpen(Visit, SelectedUser);

                if (SelectedUser.UserID != OldUser)
                    frm_Main.handleElementChange(this, "ctrlPatient.User", "Reviewer", 3, SelectedUser.UserID.GetHashCode(), null, null, null, 1, null, true);
            }
            else
            {
                if (at == null) { at = new Mibemex.DataAccess.Office.Audit_Trail.AuditTrail(); }
                // A new visit has nothing to audit yet, so any report left from the previous visit
                // is dropped.
                at.Report = null;
            }

            // NoteMacros must not be null here; an empty list resets the macro box instead of
            // loading it.
            if (_Visit.NoteMacros.Any())
            {
                lstNoteMacros = _Visit.NoteMacros;
                SetNoteMacros(lstNoteMacros);
            }
            else
            {
                lstNoteMacros = null;
                ResetNoteMacros();
            }

            // The preferred font is applied only for new visits and before the notes are loaded,
            // so saved visits keep their own formatting.
            if (_Visit.isNewVisit)
            {
                rtxtNotes.SelectionLength = 0;
                Preferences.LoadFont(rtxtNotes);
            }

            rtxtNotes.Rtf = _Visit.Notes;

            SetFontText();

            // Baselines are taken after loading and trimmed, so later comparisons detect only real
            // edits to the macros and notes.
            frm_Main.AddToChangedItems("frmMain.NoteMacros", rtxNoteMacros.Text.Trim());
            frm_Main.AddToChangedItems("frmMain.Notes", rtxtNotes.Text.Trim());

            // DateTime.MinValue marks an unset revision date. A stored one is treated as UTC and
            // shown in local time, while an unset one is copied from the audit date and shown
            // unconverted.
            if (Visit.RevisionDate != DateTime.MinValue)
            {
                txtRevisedDate.Text = TimeZoneInfo.ConvertTimeFromUtc(Visit.RevisionDate, TimeZoneInfo.Local).ToShortDateString();
            }
            else
            {
                Visit.RevisionDate = Visit.AuditDate;
                txtRevisedDate.Text = Visit.AuditDate.ToShortDateString();
            }

            txtAuditDate.Text = Visit.AuditDate.ToShortDateString();

            CodeCalculator.VisitDate = Visit.VisitDate;
            CodeCalculator.ServiceType = Service;

            // Reaudit intervals start at zero for every loaded visit.
            ReauditMonths = 0;
            ReauditDays = 0;

            // Pending element resets left from the previous visit are discarded.
            MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");

            // Computed before LoadVisit below, so the calculator sees the flag; the out value is
            // not needed here.
            Visit.HasPrimaryCareException = ctrl_Patient.Check2022PrimaryCareExceptionConditionMet(out _);

            // Runs last, after the visit date and service type are set on the calculator.
            CodeCalculator.LoadVisit(Visit, Service);

        }
        #endregion

        /// <summary>
        /// Switching office returns to the patient screen, logs the close of the current visit and
        /// cleans it up. It then loads a fresh visit for the selected office through the Visit
        /// setter, and reloads codes and risk elements for that office.
        /// </summary>
        private void handleOfficeChanged()
        {
            if (!ctrl_Patient.Visible)
            {
                bttnPatient.PerformClick();
            }

            frm_Main.LogVisitClose();

            Visit?.RunCleanup();

            iLoginUser user = SelectedUser;
            Mibemex.DataAccess.Office.Office.clsOfficesData office = SelectedOffice;
            PropertyChangedEventHandler propertyChangedEventHandler = new PropertyChangedEventHandler(_Visit_PropertyChanged);
            float defaultConversionFactor = frm_Main.Preferences.DefaultConversionFactor;
            bool defaultProcedureExpand = Preferences.SingleProcedure;

            // Assigning through Visit runs the whole load sequence above for the new empty visit.
            Visit = new clsVisitMasterData(user, office, propertyChangedEventHandler, defaultConversionFactor, default, default, default, defaultProcedureExpand);
            LoadProvidedCodes();

            // Uses the new visit's office ID, so it must follow the assignment above.
            LoadOfficeRiskElements(Visit.OfficeID);
            SetMibemexTitle();
        }

        #region [ OnVisitPropertyChanged ]
        /// <summary>
        /// Forwards each visit change to VisitPropertyChanged subscribers, timing the call and
        /// writing the elapsed milliseconds to the console.
        /// </summary>
        private void _Visit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (VisitPropertyChanged != null)
            {
                // Fee schedule changes made by the user, not during a load, get a fee cache for
                // the time the subscribers handle the change.
                var feeScheduleChanged = (!isLoading) && e.PropertyName == "VisitMaster.VisitFinal.FeeSchedule";

                if (feeScheduleChanged)
                {
                    CacheCurrentFees();
                }

                var stopWatch = new Stopwatch();
                stopWatch.Start();

                VisitPropertyChanged(sender, e);
                stopWatch.Stop();
                var ts = stopWatch.ElapsedMilliseconds;
                Console.WriteLine("changing {0}:{1}", e.PropertyName, ts);

                if (feeScheduleChanged)
                {
                    // The cache is dropped again once subscribers have run, as in the Visit
                    // setter.
                    CachedFees = null;
                }
            }
            // Checked even when VisitPropertyChanged has no subscribers. A decision type change
            // reloads the decision screen only if it is showing, and always recalculates.
            if (!isLoading && e.PropertyName == "VisitMaster.VisitFinal.DecisionTypeID")
            {
                if (ActiveControlType == ControlType.Decision)
                {
                    frm_Container.LoadControl(ControlType.Decision);
                }
                frm_Container.RecalculateDecision();
            }
        }

        public event PropertyChangedEventHandler VisitPropertyChanged;
        public event PropertyChangedEventHandler OfficePropertyChanged;
        #endregion

        /// <summary>
        /// Non-null only while a visit loads or a fee schedule change is handled; null otherwise.
        /// </summary>
        public List<clsFeeSchedulesDataData> CachedFees { get; set; }

        /// <summary>
        /// Fetches fees and RVUs for every procedure code on the visit under its fee schedule. With
        /// no fee schedule, or an empty schedule ID, the cache is cleared instead.
        /// </summary>
        public void CacheCurrentFees()
        {
            string feeScheduleId = Visit?.Final?.FeeSchedule?.FeeScheduleID;
            if (string.IsNullOrEmpty(feeScheduleId))
            {
                CachedFees = null;
                return;
            }

            var codes = new List<string>();
            // Starts with an empty string, so the unmodified fee of each code is requested as
            // well.
            var modifiers = new List<string> { string.Empty };
            foreach (var proc in Visit.Procedures)
            {
                // Compound codes are split on 'x' and '/', keeping only five-character parts. For
                // example "99213x2" yields "99213", and "99213/99214" yields both codes.
                codes.AddRange(proc.Code.Split('x', '/').Where(o => o.Length == 5));
                // A modifier list such as "25,59" adds "25" and "59"; duplicates across procedures
                // are removed below.
                modifiers.AddRange(proc.modifier.Split(','));
            }
            codes = codes.Distinct().ToList();
            modifiers = modifiers.Distinct().ToList();
            var fees = new FeeSchedules();

            CachedFees = fees.getFeesAndRVUs(codes, modifiers, feeScheduleId);
        }
        #region [ Flow Field Declarations ]

        private List<Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData> lstNoteMacros;
        private Label label59;
        private Button bttnItalic;
        private Button bttnBold;
        private Button bttnUnderline;
        private Label label58;
        public TextBox txtAuditDate;
        private BackgroundWorker bwOfficePreferenceReload;
        public BackgroundWorker bwRiskElementReload;
        private Button bttnNoteMacros;
        private TextBox txtRevisedDate;
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem retrievedSavedReportsToolStripMenuItem;
        private ToolStripMenuItem printSetupToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem managementToolStripMenuItem;
        private ToolStripMenuItem patientMaintenanceToolStripMenuItem;
        private ToolStripMenuItem providerMaintenaceToolStripMenuItem;
        private ToolStripMenuItem residentMaintenanceToolStripMenuItem;
        private ToolStripMenuItem specialtySubSpecialtyMaintenanceToolStripMenuItem;
        private ToolStripMenuItem feeScheduleMaintenaceToolStripMenuItem;
        private ToolStripMenuItem modifierCodesMaintenanceToolStripMenuItem;
        private ToolStripMenuItem noteMacroMaintenanceToolStripMenuItem;
        private ToolStripMenuItem visitsToolStripMenuItem;
        private ToolStripMenuItem visitSummariesToolStripMenuItem;
        private ToolStripMenuItem visitSummariesArchiveToolStripMenuItem;
        private ToolStripMenuItem deletedVisitisToolStripMenuItem;
        private ToolStripMenuItem officeToolStripMenuItem;
        private ToolStripMenuItem chooseCreateChangeOfficesDepartmentsToolStripMenuItem;
        private ToolStripMenuItem cMSGuidelinesToolStripMenuItem;
        private ToolStripMenuItem tsmiResources;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem repairOfficeToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem mibemexHelpToolStripMenuItem;
        private ToolStripMenuItem mibemexUsersManualToolStripMenuItem;
        private ToolStripMenuItem licenseAgreementToolStripMenuItem;
        private ToolStripMenuItem disclaimerToolStripMenuItem;
        private ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private ToolStripMenuItem changeSerialNumberToolStripMenuItem;
        private ToolStripMenuItem dataVersionToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem2;
        private Panel panel1;
        private Button bttnFinish;
        private CustomDisabledButton bttnDecision;
        private CustomDisabledButton bttnExam;
        public CustomDisabledButton bttnPatient;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem requestingProviderToolStripMenuItem;
        private ToolStripMenuItem riskElementToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem exportOfficeToolStripMenuItem;
        private ToolStripMenuItem syncOfficeToolStripMenuItem;
        public Button bttnModifiers;
        private Button bttnStrikeout;
        private ToolTip toolTipMain;
        private ToolStripMenuItem payorToolStripMenuItem;
        private Button bttnFontColorMain;
        private ColorDialog clrMainDlg;
        private Button bttnRightJustify;
        private Button bttnCenterJustify;
        private Button bttnLeftJustify;
        private Button bttnFont;
        private FontDialog fntDialogMain;
        private Button bttnSpell;
        private NoImageRichTextBox rtxtNotes;
        private SpellingWorker spellchkMain;
        private PictureBox picFontColor;
        private Label lblFontColor;
        private Label lblShowFontSize;
        private Label lblFontName;
        private Label lblFontSize;
        private Label lblFont;
        private ToolStripMenuItem preferencesToolStripMenuItem1;
        private ToolStripMenuItem userConnectionToolStripMenuItem;
        private ToolStripMenuItem changeUserConnectionToolStripMenuItem;
        public CustomDisabledButton bttnEnd;
        private Mibemex.DataAccess.Provided.DataMenuItem helpButtonMenuItem;
        private ToolStripMenuItem administratorPanelToolStripMenuItem;
        private RichTextBox rtxNoteMacros;
        private TableLayoutPanel panel2;
        private SplitContainer splitContainer1;
        public Label lblComponentLabel;
        public RichTextBox rtxtHelp;
        public Label lblCPTCode;
        private Panel Redacted;
        private Label lblUnlock;
        private Panel clickBlocker;
        private ToolStripMenuItem connectionInformationToolStripMenuItem;
        private ToolStripMenuItem viewLogFileToolStripMenuItem;
        /// <summary>
        /// Set while a save is in progress.
        /// </summary>
        private bool isSaving = false;

        #endregion
        private ToolStripMenuItem tsmiChangePassword;
        /// <summary>
        /// Tracks whether the current document has been logged.
        /// </summary>
        private bool hasLoggedDocument = false;
        private ToolStripSeparator OfficeToolSeparator;
        private Panel pnlDecisionType;
        private GroupBox gbxDecisionType;
        private RadioButton rbtnAMA;
        private RadioButton rbtnMarshfield;
        public CustomDisabledButton bttnHistory;
        private ToolStripMenuItem tsmiChangelog;
        private Button bttnPasteText;
        private Button bttnPaste;
        private Button bttnCopy;
        private Button bttnCut;
        private Panel panel3;
        /// <summary>
        /// Public flag telling other screens the patient data needs reloading.
        /// </summary>
        public bool patientReloadNeeded = false;

        #region Code Calculator Properties

        public clsCodeCalculator CodeCalculator { get; set; }

        #region Providing Diagnoses
        public List<clsDiagnosisDisplay> ProvidedDiagnoses;
        /// <summary>
        /// Gates CheckProvidedUpdate: while false, a request through ShouldCheckProvided is only
        /// remembered.
        /// </summary>
        private bool CanCheckProvidedUpdate;
        private bool _ShouldCheckProvided = false;
        /// <summary>
        /// Setting true runs CheckProvidedUpdate at once when allowed and then clears the flag.
        /// Otherwise the request stays pending, and setting false drops it.
        /// </summary>
        private bool ShouldCheckProvided
        {
            get
            {
                return _ShouldCheckProvided;
            }
            set
            {
                if (value)
                {
                    _ShouldCheckProvided = value;
                    if (CanCheckProvidedUpdate)
                    {
                        CheckProvidedUpdate();
                        _ShouldCheckProvided = false;
                    }
                }
                else
                {
                    _ShouldCheckProvided = value;
                }
            }
        }
        #endregion
        #region Providing CPT Codes
        public IEnumerable<clsCPTCodeData> ProvidedCPT;
        #endregion
        #region Providing Procedures
        public List<clsProcedureDisplay> ProvidedProcedures;
        #endregion
        #region Providing Risk Elements
        public Dictionary<int, Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData> ProvidedRiskElements;
        #endregion
        #region Providing MDM Data
        private Mibemex.DataAccess.Office.RiskElements.RiskElements clsRiskElements = new Mibemex.DataAccess.Office.RiskElements.RiskElements();

        #endregion
        #region Checking for Invalid MDM

        /// <summary>
        /// False whenever the decision control is missing or is not the AMA decision control.
        /// </summary>
        public bool HasInvalidAMAMDM {
            get
            {
                ctrlAMADecision Decision = frm_Container.getDecisionControl() as ctrlAMADecision;
                return Decision != null && Decision.HasInvalidElement;
            }
        }

        #endregion
        #endregion


        #region Testing revision date
        private DateTime? RERevision = null;
        #endregion

        /// <summary>
        /// Read by handleVisitChange and passed to the editor, so a swap between split visits keeps
        /// change tracking and decision state.
        /// </summary>
        public bool isSwappingSplitVisits = false;
        public bool hasSwappedSplitVisits = false;
        public bool EditorEnabled = false;

        /// <summary>
        /// Used to document which menu items are allowed depending on the state.
        /// </summary>
        private bool canMerge = false, canExport = false;

        private bool isReportViewer = false;

        private ToolStripMenuItem mnui_InteliNote;

        #region For User Offices
        /// <summary>
        /// Created on the first visit load in handleVisitChange and reused for every visit after
        /// that.
        /// </summary>
        private Mibemex.DataAccess.Office.Audit_Trail.AuditTrail at = null;
        private ToolStripMenuItem tsmiManageUserOffices;
        private ToolStripMenuItem tsmiViewAuditLog;
        #endregion

        #region For Decision Type
        /// <summary>
        /// Constructed with null; the Service setter and Visit setter drive it through SetService,
        /// Suspend, Resume and Reset.
        /// </summary>
        public clsDecisionTypeController DecisionController = new clsDecisionTypeController(null);
        #endregion








        #region Changelog/Pulling From Server
        /// <summary>
        /// Reset for each loaded visit by ResetPromptVariables.
        /// </summary>
        private bool PromptedProlonged = false;
        private bool PromptedInvalidDecision = false;
        private bool PromptedExtendedTelemedicineCheckIn = false;
        private const int BRIEF_CHECKIN_MIN = 5;
        private const int BRIEF_CHECKIN_LIMIT = 10;


        /// <summary>
        /// System.Timers timers raise their events on thread-pool threads, so handlers that touch
        /// controls must marshal back to the UI thread.
        /// </summary>
        public System.Timers.Timer PollTimer;
        public System.Timers.Timer IdleTimer;
        public System.Timers.Timer ActiveTimer;
        #endregion
        #region Configuration
        public MibemexConfiguration conf;
        #endregion
        private OfficeDatabase cls_OfficeDatabase;

        /// <summary>
        /// Maps an integer key to its question tab page.
        /// </summary>
        public Dictionary<int, TabPage> OtherQuestionTabLookup = new Dictionary<int, TabPage>();

        private bool _isLoading;

        #region Supporting Files
        private XmlDocument xdocEZHelp = null;
        #endregion

        #region [ Screen Saver Essentials ]
        /// <summary>
        /// Win32 call that copies up to nMaxCount characters of a window's title into the supplied
        /// StringBuilder, which needs at least that capacity.
        /// </summary>
        [DllImport("User32.Dll")]
        private static extern void GetWindowText(int h, StringBuilder s, int nMaxCount);

        /// <summary>
        /// Win32 call that moves, resizes or reorders a window; wFlags selects which of position,
        /// size and z-order are applied.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);


        /// <summary>
        /// Win32 call that hides the text caret of the given window.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern long HideCaret(IntPtr hwnd);

        #endregion
    }
}
