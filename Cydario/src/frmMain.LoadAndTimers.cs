/*
 * Runs the main form's startup and the timers that keep a session alive. Load stores shared
 * transaction settings and checks the license, showing an activation dialog when needed. It then
 * shows the login dialog and builds preferences, the current visit, risk elements, menus and the
 * embedded container page from the chosen user and office; cancelling either dialog exits the
 * application. Afterwards the idle timer locks the form after the office's client timeout, while
 * the poll and active timers (started only when the product ID is not "1") reload office
 * preferences on the UI thread and refresh the login record. Preference changes either retune
 * those timers or are written one key at a time to the configuration on a background thread,
 * sharing configLock with the connection save.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.VisualBasic;
using System.Xml.Linq;

using Mibemex;
using Mibemex.DataAccess;
using System.Data.Common;
using System.Linq;
using System.Data.Entity;
using System.Data.SqlClient;
using System.ComponentModel;

using Mibemex.DataAccess.Office;
using Mibemex.Dialog;
using Cydario.Licensing;
using Cydario.Preferences;
using Mibemex.DataAccess.Office.OfficePreferences;
using Mibemex.UIControls;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Security;
using Mibemex.Security.Administration;
using System.Runtime.InteropServices;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office.NoteMacros;


using System.Transactions;
using Mibemex.DataAccess.Provided.RiskElements;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.Business.Calculator;
using System.Data.SqlClient;

using Cydario.Patient;
using Cydario.Visit_Summaries;

using Cydario.Decision;
using Mibemex.DataAccess.Office.Office;
using Cydario.User_Login;

using NHunspellComponent.Spelling;
using Newtonsoft.Json;
using System.Data.OleDb;

namespace Cydario
{
    public partial class frmMain : Form, iLockable
    {
        /// <summary>
        /// Startup runs in a fixed order: license check, then login, then everything that needs the
        /// logged-in user and office. An early return after Application.Exit skips the rest,
        /// including the font and size setup at the end.
        /// </summary>
        private void frmMain_Load(System.Object sender, System.EventArgs e)
        {
            clsLoadingImage.MainForm = this;
            // TransactionOptions is a struct, so default gives an instance whose fields are set
            // here. The options are published globally, together with the five-minute timeout, for
            // other code to read back by the keys "TransactionOptions" and "CommonTimeout".
            TransactionOptions transactionOptions = default(TransactionOptions);
            transactionOptions.IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted;
            var commonTimeout = TimeSpan.FromMinutes(5);
            transactionOptions.Timeout = commonTimeout;
            MibemexVariables.SetData("CommonTimeout", commonTimeout);
            MibemexVariables.SetData("TransactionOptions", transactionOptions);
            CheckForIllegalCrossThreadCalls = false;
            conf = new MibemexConfiguration();
            this.cls_OfficeDatabase = new OfficeDatabase();
            this.OtherQuestionTabLookup = new Dictionary<int, TabPage>();
            HighestExamID = 1;

            lstNoteMacros = new List<clsNoteMacrosData>();

            // The list keeps the navigation buttons in page order, from patient through finish.
            al_NavigationButtons = new ArrayList();
            al_NavigationButtons.Add(bttnPatient);
            al_NavigationButtons.Add(bttnHistory);
            al_NavigationButtons.Add(bttnExam);
            al_NavigationButtons.Add(bttnDecision);
            al_NavigationButtons.Add(bttnEnd);
            al_NavigationButtons.Add(bttnFinish);
            lstModifiers = new System.ComponentModel.BindingList<string>();
            lstModifiers.ListChanged += new System.ComponentModel.ListChangedEventHandler(lstModifiers_ListChanged);

            // The form registers itself in the shared variable store under the key "frmMain", so
            // other code can reach it without a reference.
            MibemexVariables.SetData(nameof(frmMain), this);
            MibemexVariables.SetData("VisitDate", DateTime.Today);

            rtxtNotes.IsSpellingAutoEnabled = true;

            cls_Activation.VerifyLicenseInformation();

            // The splash-closing delegate is captured here so the login form can close the splash
            // itself.
            CloseSplash closeSplashD = this.closeSplash;
            // Ticks every second; each tick compares system-wide input idle time against the
            // client timeout.
            this.IdleTimer = new System.Timers.Timer();
            this.IdleTimer.Interval = 1000;
            this.IdleTimer.Elapsed += new System.Timers.ElapsedEventHandler(IdleTimer_Elapsed);

            // Records whether the first license check already ran, so the check after the
            // activation block is not started a second time.
            bool activation = false;

            // An inactive or expiring license starts a check with (false, true); the state is then
            // read again below.
            if (!cls_Activation.Active || cls_Activation.expiring)
            {
                cls_Activation.StartLicenseCheck(false, true);
                activation = true;
            }

            if (!cls_Activation.Active || cls_Activation.expiring)
            {
                // This block still runs when the license is inactive or expiring after the check
                // above. A cancelled activation dialog ends the application.
                DateTime ExpirationDate;

                // DateTime.MinValue marks an evaluation date that was never set, so evaluation is
                // counted from today.
                if (cls_Activation.EvaluationDate.Equals(DateTime.MinValue))
                {
                    cls_Activation.EvaluationDate = DateTime.Today;
                }


                // An expired license shows its real expiration date; otherwise the evaluation date
                // is passed as the expiration.
                ExpirationDate = cls_Activation.IsExpired
                    ? cls_Activation.MibemexExpiration
                    : DataConversion.ToDateTime(cls_Activation.EvaluationDate);

                // A MibemexExpiration of DateTime.MinValue is passed to the dialog as a perpetual
                // license.
                var Perpetual = cls_Activation.MibemexExpiration == DateTime.MinValue;

                using (var frmActivation = new frmActivation(cls_Activation.Evaluation, ExpirationDate, cls_Activation.ProductID, cls_Activation.expiring, Perpetual))
                {
                    // The splash is closed before the dialog is shown, so it cannot cover the
                    // activation form.
                    closeSplash();
                    frmActivation.TopMost = true;
                    if (frmActivation.ShowDialog(this) != DialogResult.OK)
                    {
                        Application.Exit();
                        return;
                    }
                }
            }
            else
            {
                // The product ID is published only when the license is active and not expiring.
                // The permission and timer checks further down read it back from the store.
                MibemexVariables.SetData("ProductID", cls_Activation.ProductID);
            }

            if (!activation)
            {
                // When the first block did not start a check, one is started here with the
                // opposite flags (true, false).
                cls_Activation.StartLicenseCheck(true, false);
            }

            this.DecisionController = new clsDecisionTypeController(this);

            // The login dialog gets this form as owner and lock target, the splash delegate and
            // both timers; its result decides whether the application goes on.
            using (var frmUserLogin = new frmUserLogin(this, closeSplashD, this, this.PollTimer, this.IdleTimer))
            {
                frmUserLogin.onUnlock += this.Unlock;

                if (frmUserLogin.ShowDialog(this) != DialogResult.OK)
                {
                    Application.Exit();
                    return;
                }

                this.CodeCalculator = new clsCodeCalculator();
                // The CPT code label follows CodeCalculator.Code as soon as the property changes,
                // without waiting for validation.
                this.lblCPTCode.DataBindings.Add("Text", this.CodeCalculator, "Code", false, DataSourceUpdateMode.OnPropertyChanged);

                frmUserLogin.onUnlock -= this.Unlock;

                // ShouldCheckProvided and CanCheckProvidedUpdate are read and set under
                // ProvidedCheckLock. A request flagged before now runs the provided update at once
                // and clears the flag. Otherwise CanCheckProvidedUpdate marks that a later request
                // may run right away.
                lock (this.ProvidedCheckLock)
                {
                    if (this.ShouldCheckProvided)
                    {
                        this.ShouldCheckProvided = false;
                        this.CheckProvidedUpdate();
                    }
                    else
                    {
                        this.CanCheckProvidedUpdate = true;
                    }
                }

                // When login happened on another monitor, the main form is centred in that
                // monitor's working area.
                if (frmUserLogin.CurrentScreen != null)
                {
                    var screen = Screen.FromPoint(this.Location);

                    if (screen.Bounds.Left != frmUserLogin.CurrentScreen.Bounds.Left
                        || screen.Bounds.Top != frmUserLogin.CurrentScreen.Bounds.Top)
                    {
                        var workingArea = frmUserLogin.CurrentScreen.WorkingArea;
                        // Example: a 1920×1040 working area at left 1920, top 0, and a 1200×800
                        // form give offsets 360 and 120, so the form moves to (2280, 120).
                        var leftLocation = (workingArea.Width - this.Width) / 2;
                        var topLocation = (workingArea.Height - this.Height) / 2;
                        var newPoint = new Point(workingArea.Left + leftLocation, workingArea.Top + topLocation);

                        // A form larger than the working area gets a negative offset; clamping
                        // keeps its top-left corner on that screen.
                        if (newPoint.X < workingArea.Left)
                        {
                            newPoint.X = workingArea.Left;
                        }

                        if (newPoint.Y < workingArea.Top)
                        {
                            newPoint.Y = workingArea.Top;
                        }

                        this.Location = newPoint;
                    }
                }

                //gets new connection data and saves it before the console is opened
                if (frmUserLogin.connectionChanged)
                {
                    UpdateConfigConnection();
                }

                // The office preferences are read for the office chosen at login.
                MibemexVariables.SetData("OfficeID", frmUserLogin.SelectedOffice.OfficeID);
                this.Preferences = frmPreferences.LoadSettings(this);

                // The decision controller starts from the office's AMA decision default; later
                // changes reach it through Preferences_PropertyChanged.
                this.DecisionController.SetPreference(this.Preferences.AMADecisionDefault);

                this.Preferences.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.Preferences_PropertyChanged);

                OnUserChange += HandleUserChange;
                // The worker reloads office preferences off the UI thread. PollTimer_Elapsed
                // starts it only when it is not already busy.
                bwOfficePreferenceReload = new BackgroundWorker();
                bwOfficePreferenceReload.DoWork += new DoWorkEventHandler(bwOfficePreferenceReload_DoWork);

                this.SelectedUser = frmUserLogin.LoggedInUser;
                this._Office = frmUserLogin.SelectedOffice;
                this._Office.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_Office_PropertyChanged);

                // The first visit is built from the logged-in user and chosen office, with the
                // preference conversion factor and single-procedure setting; its property changes
                // go to _Visit_PropertyChanged.
                this._Visit = new clsVisitMasterData(this.SelectedUser, this._Office, this._Visit_PropertyChanged, this.Preferences.DefaultConversionFactor, singleProcedure: this.Preferences.SingleProcedure);

                // Stored RequireMDM and PreferTime flags override the new visit's Final defaults
                // only when they are present in the shared store.
                if (MibemexVariables.DataExists("RequireMDM"))
                {
                    _Visit.Final.MDMRequired = MibemexVariables.GetData<bool>("RequireMDM");
                }

                if (MibemexVariables.DataExists("PreferTime"))
                {
                    _Visit.Final.PreferTime = MibemexVariables.GetData<bool>("PreferTime");
                }
                cls_LoadingImage.ShowWorkingImage(false);

                // The stopwatch covers editor licensing through the tools menu and only writes its
                // result to the console.
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                // The editor license result is kept on the form and also published as
                // "IsEditorEnabled" for other code.
                EditorEnabled = cls_Activation.VerifyEditorLicenseInformation(false, false, null);
                MibemexVariables.SetData("IsEditorEnabled", EditorEnabled);

                // The menu item starts disabled and, as is, is only shown through
                // ShowInteliNoteMenu when the editor license is valid.
                mnui_InteliNote = new System.Windows.Forms.ToolStripMenuItem("Inteli&Note");
                mnui_InteliNote.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Alt)));
                mnui_InteliNote.Enabled = false;
                mnui_InteliNote.Click += new System.EventHandler(this.mnui_InteliNote_Click);

                this.toolsToolStripMenuItem.DropDownItems.Insert(0, mnui_InteliNote);
                this.toolsToolStripMenuItem.DropDownItems.Insert(1, new System.Windows.Forms.ToolStripSeparator());

                if (EditorEnabled)
                {
                    this.ShowInteliNoteMenu();
                }

                this.clsRiskElements = new Mibemex.DataAccess.Office.RiskElements.RiskElements();

                Mibemex.DataAccess.Provided.RiskElements.RiskElements pRiskElements = new Mibemex.DataAccess.Provided.RiskElements.RiskElements();
                // Provided risk elements are keyed by ElementID; ToDictionary throws if two
                // elements share an ID.
                this.ProvidedRiskElements = pRiskElements.GetRiskElements().ToDictionary(r => r.ElementID);
                this.bwRiskElementReload = new BackgroundWorker();
                this.bwRiskElementReload.DoWork += bwRiskElementReload_DoWork;

                // Only the values are published, as an enumerable, for code that reads them
                // through the shared store.
                Mibemex.MibemexVariables.SetData("ProvidedRiskElements", this.ProvidedRiskElements.Values.AsEnumerable());
                this.LoadProvidedCodes();

                // The container is made a child form (not top level: Mono refuses to put an MDI
                // child in a panel) and shown before it is docked into the panel and loaded.
                this.frm_Container = new frmContainer(this);
                this.frm_Container.TopLevel = false;
                this.frm_Container.Show();
                splitContainer1.Panel1.Controls.Add(this.frm_Container);
                this.frm_Container.LoadFrmContainer();
                this.frm_Container.Dock = DockStyle.Fill;

                this.SetMibemexTitle();

                this.LoadOfficeRiskElements(this.Visit.OfficeID);
                this.txtAuditDate.Text = this._Visit.AuditDate.ToShortDateString();
                // RevisionDate is treated as UTC and shown in local time. DateTime.MinValue means
                // no revision yet, so today's date is shown instead.
                this.txtRevisedDate.Text = this._Visit.RevisionDate != DateTime.MinValue
                    ? TimeZoneInfo.ConvertTimeFromUtc(this._Visit.RevisionDate, TimeZoneInfo.Local).ToShortDateString()
                    : DateTime.Now.ToShortDateString();

                this.OfficeID = this._Office.OfficeID;





                // The patient page is the first page loaded. A change of its visit date refilters
                // the provided codes to that date.
                this.ctrl_Patient = (ctrlPatient)this.frm_Container.LoadControl(ControlType.Patient);
                this.ctrl_Patient.onVisitDateChange += (s, e) => this.FilterProvidedCodes();
                this.HighlightScreenButton(this.bttnPatient, true);

                this.ctrl_Patient.cls_DocumentEditorInterface = new clsDocumentEditorInterface(false);

                ToolStripMenuItem IntelicurveToolStripMenuItem = new ToolStripMenuItem("Inteli&Curve");
                IntelicurveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Alt)));

                IntelicurveToolStripMenuItem.Click += new System.EventHandler(this.mnui_Intelicurve_Click);

                this.toolsToolStripMenuItem.DropDownItems.Insert(0, IntelicurveToolStripMenuItem);
                this.toolsToolStripMenuItem.DropDownItems.Insert(1, new System.Windows.Forms.ToolStripSeparator());


                sw.Stop();
                var timer = sw.ElapsedMilliseconds;
                Console.WriteLine("adding whole shebang: {0}", timer);

                Console.WriteLine("timing everything: {0}", "priceless");

                // isReportViewer is true only when a product ID is stored and equals "0".
                this.isReportViewer = MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "0";

                if (this.isReportViewer)
                {
                    this.HandleReportViewer(true);
                }

                // Export needs a product ID other than "1" and the first permission. Sync also
                // needs the second permission and is never shown in report-viewer mode.
                if (Mibemex.MibemexVariables.GetData<string>("ProductID") != "1" && this.SelectedUser.HasPermission("ce895b4d19a24404a22fe4d62c25672c"))
                {
                    this.exportOfficeToolStripMenuItem.Visible = true;
                    this.canExport = true;
                }
                else
                {
                    this.exportOfficeToolStripMenuItem.Visible = false;
                    this.canExport = false;
                }

                if (!this.isReportViewer && Mibemex.MibemexVariables.GetData<string>("ProductID") != "1" && this.SelectedUser.HasPermission("bb3b3958328d4a90bf04aa9ac08c64d0"))
                {
                    this.syncOfficeToolStripMenuItem.Visible = true;
                    this.canMerge = true;

                }
                else
                {
                    this.syncOfficeToolStripMenuItem.Visible = false;
                    this.canMerge = false;
                }

                this.repairOfficeToolStripMenuItem.Visible = false;

                // The separator is shown only when at least one of the export or sync items is
                // visible.
                this.OfficeToolSeparator.Visible = this.canMerge || this.canExport;

                cls_LoadingImage.CloseWorkingImage();

                this.Activate();

                this.lblComponentLabel.Text = "";

                // An existing audit trail object is kept; a new one is made only when none exists.
                if (this.at == null)
                {
                    this.at = new AuditTrail();
                }

                this.PollTimer = new System.Timers.Timer();
                // Both preferences are stored in seconds; for example, a PollingInterval of 30
                // gives 30000 ms. A value of 0 would make the Interval setter throw.
                this.PollTimer.Interval = DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["PollingInterval"].PreferenceValue) * 1000;
                this.ActiveTimer = new System.Timers.Timer();
                this.ActiveTimer.Interval = DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["ServerTimeout"].PreferenceValue) * 1000;

                // With product ID "1" both timers are created and sized but never wired or
                // started.
                if (Mibemex.MibemexVariables.GetData<string>("ProductID") != "1")
                {
                    this.PollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.PollTimer_Elapsed);
                    this.PollTimer.Start();

                    this.ActiveTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.ActiveTimer_Elapsed);
                    this.ActiveTimer.Start();
                }

                this.SetPasswordChangeVisible();

                // The idle timer starts only after login and preferences are in place, so its
                // handler can read ClientTimeout from Preferences.
                IdleTimer.Start();

                cls_Users = new Mibemex.DataAccess.Office.User.Users();
                lstAuditTrail = new List<AuditTrailData>();
                // The first visit after login is set without handleVisitChange: its change lists start here.
                ChangedItem = new Dictionary<string, clsChanges>();
                AddedItems = new Dictionary<string, AuditTrailData>();

                // The message filter is added for the rest of the application's life; nothing in
                // this file removes it.
                Application.AddMessageFilter(new MyFilter());

                ResetNoteMacros();

                // The handler is attached last, so recommended-decision changes raised during load
                // do not prompt.
                this.DecisionController.RecommendedDecisionChanged += DecisionController_RecommendedDecisionChanged;
            }

            // Reached only after a successful login. The notes box takes the saved font, and the
            // colour swatch shows the current selection colour.
            this.rtxtNotes.SelectionLength = 0;
            this.Preferences.LoadFont(this.rtxtNotes);
            this.SetFontText();

            this.picFontColor.BackColor = this.rtxtNotes.SelectionColor;

            this.HandleWhatsNewVisibility();
            // The saved window size is applied last, after the possible move to the login screen.
            FormSizer.LoadSize(this);

        }

        /// <summary>
        /// Prompts only while the decision or end page is active. Any other page, or a missing
        /// container (ctl is null), leaves the change unprompted.
        /// </summary>
        private void DecisionController_RecommendedDecisionChanged(DecisionTypeChangeEventArgs e)
        {
            if (e.ShouldPrompt)
            {
                ControlType? ctl = frm_Container?.ActiveControlType;

                if (ctl == ControlType.Decision)
                {
                    // On the decision page the prompt is told not to navigate there again.
                    HandleDecisionTypePrompt(ShowingDecision: true);
                }
                else if (ctl == ControlType.End)
                {
                    HandleDecisionTypePrompt();
                }
            }
        }

        /// <summary>
        ///     Shows a prompt when the selected type of decision differs from the recommended one, once per prompt cycle.
        ///     Accepting the prompt applies the recommended type of decision and, unless the decision page is already
        ///     showing, navigates to it.
        /// </summary>
        /// <param name="ShowingDecision">Indicating if the current active page is ctrlDecision</param>
        /// <param name="CurrentVisitType">The Current Visit Type</param>
        /// <returns>True if the recommended type of decision was accepted</returns>
        public bool HandleDecisionTypePrompt(bool ShowingDecision = false, string CurrentVisitType = null)
        {

            // No prompt is shown while isLoading is set. The controller must want a prompt that
            // has not yet been answered.
            if (!isLoading)
            {
                if (DecisionController.ShouldPrompt && !DecisionController.Prompted)
                {
                    // A null DialogInfo from the controller means there is nothing to ask, and the
                    // method returns false.
                    DialogInfo newInfo = DecisionController.MakeDialogInfo(CurrentVisitType);

                    if (newInfo != null)
                    {
                        frmError messageBox = new frmError(newInfo);
                        messageBox.TopMost = true;

                        var result = messageBox.ShowDialog(this);

                        switch (result)
                        {
                            // Yes copies the recommended type into the visit's decision type ID
                            // and marks the prompt accepted. From the end page, it then clicks the
                            // decision button to open that page.
                            case System.Windows.Forms.DialogResult.Yes:
                                Visit.Final.DecisionTypeID = (int)DecisionController.RecommendedDecisionType;
                                DecisionController.AcceptPrompt();

                                if (!ShowingDecision)
                                {
                                    bttnDecision.PerformClick();
                                }

                                return true;
                            // No marks the prompt answered so it is not repeated. Any other
                            // result, such as closing the box, returns false and leaves Prompted
                            // unchanged, so the prompt can appear again.
                            case System.Windows.Forms.DialogResult.No:
                                DecisionController.Prompted = true;
                                return false;
                        }
                    }
                }

            }

            return false;
        }

        /// <summary>
        /// Runs on the worker thread started from PollTimer_Elapsed.
        /// </summary>
        private void bwOfficePreferenceReload_DoWork(object sender, DoWorkEventArgs e)
        {
            frmPreferences.ReloadOfficePreferences(this.Preferences);
        }

        private void UpdateConfigConnection() //saves new connection data after the console
        {
            // configLock keeps this save from running at the same time as the preference writes in
            // Preferences_PropertyChanged. Each save starts from a fresh configuration object.
            lock (configLock)
            {
                conf = new MibemexConfiguration();
                try
                {
                    string officeLocation = MibemexVariables.GetData<string>("OfficePath");
                    string officeName = MibemexVariables.GetData<string>("OfficeDatabase");
                    string providedLocation = MibemexVariables.GetData<string>("ProvidedPath");
                    string providedName = MibemexVariables.GetData<string>("ProvidedDatabase");


                    // Nothing is saved unless all four office and provided locations and names are
                    // non-empty. User names, passwords and the authentication flag are written
                    // only alongside them.
                    if (!string.IsNullOrEmpty(officeLocation) && !string.IsNullOrEmpty(officeName) && !string.IsNullOrEmpty(providedLocation) && !string.IsNullOrEmpty(providedName))
                    {

                        conf.SetValue("OfficePath", officeLocation, true);
                        conf.SetValue("OfficeDatabase", officeName, true);
                        conf.SetValue("OfficeUsername", MibemexVariables.GetData<string>("OfficeUsername"), true);
                        conf.SetValue("OfficePassword", MibemexVariables.GetData<string>("OfficePassword"), true);
                        conf.SetValue("ProvidedPath", providedLocation, true);
                        conf.SetValue("ProvidedDatabase", providedName, true);
                        conf.SetValue("ProvidedUsername", MibemexVariables.GetData<string>("ProvidedUsername"), true);
                        conf.SetValue("ProvidedPassword", MibemexVariables.GetData<string>("ProvidedPassword"), true);
                        // The bool is stored as lower-case text, "true" or "false".
                        conf.SetValue("IsWindowsAuthentication", MibemexVariables.GetData<bool>("IsWindowsAuthentication").ToString().ToLower(), true);
                        conf.SaveChanges();
                    }

                }
                catch (Exception exp)
                {
                    // A failed save is logged, not rethrown, so load continues with the connection
                    // already in use.
                    frmError.logException(exp);
                }
            }

        }

        public LoginManager loginManager = new LoginManager();
        /// <summary>
        /// Sequential layout keeps the field order the same as the native structure passed to
        /// GetLastInputInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct LASTINPUTINFO
        {
            /// <summary>
            /// The size of the structure, in bytes. This member must be set to sizeof(LASTINPUTINFO)
            /// </summary>
            public uint cbSize;

            /// <summary>
            /// The tick count when the last input event was received.
            /// </summary>
            public uint dwTime;
        }
        /// <summary>
        /// Called on a thread-pool thread every ServerTimeout seconds. It refreshes the login
        /// record for the current user and office unless the form is aborting.
        /// </summary>
        private void ActiveTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!aborting)
            {
                loginManager.SetLogin(this.SelectedUser, this.SelectedOffice.OfficeID);
            }
        }
        /// <summary>
        /// Returns milliseconds since the last keyboard or mouse input anywhere in the session.
        /// Example: TickCount 50000 and dwTime 47000 give 3000. The unsigned subtraction still
        /// gives the right gap when the tick count wraps.
        /// </summary>
        public static uint GetIdleTime()
        {
            LASTINPUTINFO lii = new LASTINPUTINFO();
            // cbSize must be set before the call, as the native function requires.
            lii.cbSize = (uint)Marshal.SizeOf(lii);
            GetLastInputInfo(ref lii);

            return ((uint)Environment.TickCount - lii.dwTime);
        }
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
        /// <summary>
        /// Skipped while saving or aborting; the timer keeps running and checks again on the next
        /// tick.
        /// </summary>
        private void IdleTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (isSaving || aborting)
            {
                return;

            }

            // The timer stops during the check so ticks cannot overlap. It is restarted only when
            // the user is not idle.
            IdleTimer.Stop();
            uint IdleTime = GetIdleTime();
            int idleLimit;

            // The limit comes from loaded preferences, then from the admin form's lookup, then
            // from a direct read. If the direct read fails, the limit is 600 seconds.
            if (this.Preferences != null)
            {
                idleLimit = Mibemex.DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["ClientTimeout"].PreferenceValue); //in seconds
            }
            else if (frmAdmin.PreferenceLookup != null && frmAdmin.PreferenceLookup.ContainsKey("ClientTimeout"))
            {
                idleLimit = Mibemex.DataConversion.ToInteger(frmAdmin.PreferenceLookup["ClientTimeout"].PreferenceValue); //in seconds
            }
            else
            {
                //Get client timeout preference manually since we don't have the preference manager loaded yet
                try
                {

                    idleLimit = Mibemex.DataConversion.ToInteger(new Mibemex.DataAccess.Office.OfficePreferences.OfficePreferences().GetOfficePreference("ClientTimeout").PreferenceValue);
                }
                catch { idleLimit = 600; } /*10 minute failsafe*/
            }
            // -1 disables locking. Any other value is converted from seconds to milliseconds; for
            // example, 600 becomes 600000, so 10 minutes of no input locks the form.
            if (idleLimit != -1)
            {
                idleLimit = idleLimit * 1000; //changing to milliseconds
            }

            if (idleLimit != -1 && (IdleTime > idleLimit))
            {
                //lock screen
                this.Locked = true;
            }
            else
            {
                //restart idle timer because they're not idle
                IdleTimer.Start();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Invoke marshals the work onto the UI thread and waits for
        /// it to finish before the timer restarts.
        /// </summary>
        private void PollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping first keeps a slow tick from overlapping the next one. The timer restarts
            // even when the tick was skipped for saving or aborting.
            this.PollTimer.Stop();

            if (isSaving == false && !aborting)
            {
                this.Invoke((MethodInvoker)(() =>
               {
                   if (this.bwOfficePreferenceReload != null && !bwOfficePreferenceReload.IsBusy)
                   {
                       bwOfficePreferenceReload.RunWorkerAsync();
                   }

                   // Subscribers get a synthetic change with Action "Tick" and Area "Timer" and a
                   // null sender, so they can refresh on each poll.
                   if (OnDataChanged != null)
                   {
                       OnDataChanged(null, new Mibemex.DataAccess.Office.DataChangeEventArg { Action = "Tick", Area = "Timer" });
                   }
               }));
            }

            this.PollTimer.Start();

        }

        public event System.ComponentModel.PropertyChangedEventHandler PreferencePropertyChanged;


        void _Office_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A rename of the office updates the stored office name and the window title before
            // the change is forwarded.
            if (e.PropertyName == "Offices.Name")
            {
                MibemexVariables.SetData("OfficeName", SelectedOffice.Name);
                SetMibemexTitle();
            }

            if (OfficePropertyChanged != null)
                OfficePropertyChanged.Invoke(sender, e);


        }
        /// <summary>
        /// Office preferences are applied on the calling thread. All other preferences are written
        /// to the local configuration on a new thread. Subscribers to PreferencePropertyChanged are
        /// notified in both cases, without waiting for that thread's save.
        /// </summary>
        private void Preferences_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //only changes the settings that were updated/changed
            if (e.PropertyName.StartsWith("Preferences.OfficePreferences"))
            {
                switch (e.PropertyName)
                {
                    case "Preferences.OfficePreferences.PollingInterval.PreferenceValue":
                        // Interval preferences are in seconds, so both timers are set in
                        // milliseconds.
                        this.PollTimer.Interval = DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["PollingInterval"].PreferenceValue) * 1000;
                        break;
                    case "Preferences.OfficePreferences.ServerTimeout.PreferenceValue":
                        this.ActiveTimer.Interval = DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["ServerTimeout"].PreferenceValue) * 1000;
                        // A new server timeout also refreshes the login record at once, rather
                        // than waiting for the next ActiveTimer tick.
                        loginManager.SetLogin(this.SelectedUser, this.SelectedOffice.OfficeID); //Extend the login
                        break;
                    case "Preferences.OfficePreferences.AllowPasswordChange.PreferenceValue":
                        this.SetPasswordChangeVisible();
                        break;
                    // A change to the whole office preference set reloads it, then reapplies the
                    // poll interval and password-change visibility. A ClientTimeout of -1 stops
                    // the idle timer; any other value restarts it.
                    case "Preferences.OfficePreferences":
                        frmPreferences.ReloadOfficePreferences(this.Preferences);
                        this.PollTimer.Interval = DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["PollingInterval"].PreferenceValue) * 1000;
                        if (DataConversion.ToInteger(this.Preferences.OfficePreferenceLookup["ClientTimeout"].PreferenceValue) == -1) { IdleTimer.Stop(); }
                        else
                        {
                            IdleTimer.Start();
                        }

                        this.SetPasswordChangeVisible();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Each change gets its own thread. configLock orders these writes against each
                // other and against UpdateConfigConnection.
                System.Threading.Thread prefThread = new System.Threading.Thread(() =>
                {
                    lock (configLock)
                    {
                        conf = new Mibemex.MibemexConfiguration();
                        try
                        {
                            // One configuration key is written per property. Some flags are stored
                            // as "Y"/"N", others as the property value. Names not listed write
                            // nothing, but SaveChanges still runs.
                            switch (e.PropertyName)
                            {
                                case "Preferences.RequireConsult":
                                    conf.SetValue("RequireConsultVerification", this.Preferences.RequireConsult);
                                    break;
                                case "Preferences.IncludeOtherServices":
                                    conf.SetValue("UseOtherService", this.Preferences.IncludeOtherServices);
                                    break;
                                case "Preferences.OrderServicesAlphabetically":
                                    conf.SetValue("OrderAlphabetically", this.Preferences.OrderServicesAlphabetically);
                                    break;
                                case "Preferences.NotifyUpdates":
                                    conf.SetValue("AutomaticUpdates", this.Preferences.NotifyUpdates ? "Y" : "N");
                                    break;
                                case "Preferences.WhatsNewNotify":
                                    conf.SetValue("WhatsNewNotify", this.Preferences.WhatsNewNotify);
                                    break;
                                case "Preferences.UseVisitSummariesFilterSavedReport":
                                    conf.SetValue("overRideFilter", this.Preferences.UseVisitSummariesFilterSavedReport ? "Y" : "N");
                                    break;
                                case "Preferences.UseVisitSummariesColumnSortSavedReport":
                                    conf.SetValue("OverrideSort", this.Preferences.UseVisitSummariesColumnSortSavedReport);
                                    break;
                                case "Preferences.UseFilteredProviders":
                                    conf.SetValue("UseFilteredProviders", this.Preferences.UseFilteredProviders);
                                    break;
                                case "Preferences.UseQuickPrint":
                                    conf.SetValue("quickPrint", this.Preferences.UseQuickPrint ? "Y" : "N");
                                    break;
                                case "Preferences.FinErrAbsolute":
                                    conf.SetValue("FinErrAbsolute", this.Preferences.FinErrAbsolute ? "Y" : "N");
                                    break;
                                case "Preferences.DefaultConversionFactor":
                                    conf.SetValue("conversionFactor", this.Preferences.DefaultConversionFactor.ToString());
                                    break;
                                case "Preferences.ShowInteliNoteCursors":
                                    conf.SetValue("ShowInteliNoteCursors", this.Preferences.ShowInteliNoteCursors);
                                    break;
                                case "Preferences.ExcludeProcedureOnly":
                                    conf.SetValue("ExcludeProcedureOnly", this.Preferences.ExcludeProcedureOnly);
                                    break;
                                case "Preferences.RequireMDM":
                                    conf.SetValue("RequireMDM", this.Preferences.RequireMDM);

                                    // Only a new visit picks up the changed default. The update is
                                    // posted to the UI thread with BeginInvoke, since the visit is
                                    // bound to controls.
                                    if (this.Visit != null && this.Visit.isNewVisit)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() => { this.Visit.Final.MDMRequired = this.Preferences.RequireMDM; }));
                                    }

                                    break;
                                case "Preferences.PreferTime":
                                    conf.SetValue("PreferTime", this.Preferences.PreferTime);

                                    if (this.Visit != null && this.Visit.isNewVisit)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() => { this.Visit.Final.PreferTime = this.Preferences.PreferTime; }));
                                    }

                                    break;
                                case "Preferences.MultipleHPI":
                                    conf.SetValue("MultipleHPI", this.Preferences.MultipleHPI);

                                    if (this.Visit != null && this.Visit.isNewVisit)
                                    {
                                        this.BeginInvoke((MethodInvoker)(() => { this.Visit.Final.MultipleHPI = this.Preferences.MultipleHPI; }));
                                    }

                                    break;
                                case "Preferences.AMADecisionDefault":
                                    // The decision default is stored as its integer value, and the
                                    // controller is updated on the UI thread.
                                    conf.SetValue("AMADecisionDefault", ((int)this.Preferences.AMADecisionDefault).ToString());
                                    this.BeginInvoke((MethodInvoker)(() => { DecisionController.SetPreference(this.Preferences.AMADecisionDefault); }));
                                    break;
                                case "Preferences.SingleProcedure":
                                    conf.SetValue("SingleProcedure", this.Preferences.SingleProcedure);
                                    break;
                                case "Preferences.DxByVisit":
                                    conf.SetValue("DxByVisit", this.Preferences.DxByVisit);
                                    break;
                                case "Preferences.SkipEmptyHistoryExam":
                                    conf.SetValue("SkipEmptyHistoryExam", this.Preferences.SkipEmptyHistoryExam);
                                    break;
                                case "Preferences.ShowServiceStatus":
                                    conf.SetValue("ShowServiceStatus", this.Preferences.ShowServiceStatus);
                                    break;
                                case "Preferences.IncludeArchivedReviewerFilter":
                                    conf.SetValue("IncludeArchivedReviewerFilter", this.Preferences.IncludeArchivedReviewerFilter);
                                    break;
                                case "Preferences.SplitEncounterDetailMDM":
                                    conf.SetValue("SplitEncounterDetailMDM", this.Preferences.SplitEncounterDetailMDM);
                                    break;
                            }

                            conf.SaveChanges();
                        }
                        catch (Exception ex)
                        {
                            // Example: a failed save of "Preferences.UseQuickPrint" reports "The
                            // Configuration setting UseQuickPrint did not save to Disk". Only the
                            // four listed names say "Registry".
                            DialogInfo info = new DialogInfo
                            {
                                DlgButtons = DialogButtons.OK,
                                DlgType = DialogType.Advise,
                                DlgTitle = "Error Saving Configuration",
                                DlgReason = @"The Configuration setting " + e.PropertyName.Replace("Preferences.", "") + @" did not save to "
                                    + (new List<string> { "Preferences.DefaultExamType", "Preferences.CodeFirstDX", "Preferences.CodeFirstProc", "Preferences.RVUType" }.Contains(e.PropertyName) ? "Registry" : "Disk"),
                                DlgMessage = "Please check with your Admin to make sure you have write permission"
                            };

                            using (frmError eb = new frmError(info))
                            {
                                // The exception is attached to the dialog so that the dialog can
                                // log it.
                                eb.e = ex;  /*Required to Log exception*/
                                eb.ShowDialog(this);
                            }
                        }

                    }

                });

                prefThread.Start();
            }


            if (PreferencePropertyChanged != null)
                PreferencePropertyChanged.Invoke(sender, e);
        }

    }
}
