/*
 * Holds the end screen's designer fields, its shared state, and its loading, list, fee and
 * statistics logic. The constructor builds the provider and reviewer E&M entries and the root
 * procedure entries. It also routes their fee, agree and single-procedure events here and
 * subscribes to the main form's visit, save, property and data events. A fee change flows from an
 * entry into VisitCalculations, and ShowStatistics then copies the results into the fee, RVU and
 * accuracy boxes. The "Same" actions copy provider data into the reviewer entry with the same
 * procedure ordinal. Single-procedure state is kept per ordinal in a dictionary that both sides
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;

namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {
        #region Designer controls

        /// <summary>
        /// Owns the tooltips made in the constructor, so they are disposed with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtGender;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPatientName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPatientID;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RichTextBox txtServiceType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtAge;
        private System.Windows.Forms.TextBox txtVisitDate;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtPayorName;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TextBox txtResidentName;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtRequesterName;
        private System.Windows.Forms.TextBox txtProviderName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtDecisionLevel;
        private System.Windows.Forms.TextBox txtHistoryLevel;
        private System.Windows.Forms.TextBox txtExamLevel;
        private System.Windows.Forms.Label lblMDMRisk;
        private System.Windows.Forms.TextBox txtMDMSub1;
        private System.Windows.Forms.Label lblMDMSub1;
        private System.Windows.Forms.Label lblMDMSub2;
        private System.Windows.Forms.TextBox txtMDMSub2;
        private System.Windows.Forms.TextBox txtMDMRisk;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.TableLayoutPanel tlpComparison;
        private System.Windows.Forms.TableLayoutPanel tlpTime;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtClinicalStaff;
        private System.Windows.Forms.Label lblClinical;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbxUseTypicalTimeSpent;
        private System.Windows.Forms.Label lblFacetoFace;
        private System.Windows.Forms.Label lblCounseling;
        /// <summary>
        /// Internal, unlike the other boxes, so other classes in this assembly can reach it.
        /// </summary>
        internal System.Windows.Forms.TextBox txtFaceToFace;
        private System.Windows.Forms.TextBox txtCounseling;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.TableLayoutPanel tlpTimeRight;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lblProlonged;
        private System.Windows.Forms.TextBox txtProlongedClinicalStaff;
        private System.Windows.Forms.Label lblPsych;
        private System.Windows.Forms.Label lblProlongedClinical;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtProlonged;
        private System.Windows.Forms.TextBox txtPsychiatric;
        private System.Windows.Forms.ListBox lbxProviderEM;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lblVariance;
        private System.Windows.Forms.TextBox txtEMRVU;
        private System.Windows.Forms.TextBox txtProcedureRVU;
        private System.Windows.Forms.TextBox txtTotalRVU;
        private System.Windows.Forms.TextBox txtTotalFee;
        private System.Windows.Forms.TextBox txtProcedureFee;
        private System.Windows.Forms.TextBox txtEMFee;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ComboBox cboVariance;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label lblDiff;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel9;
        private System.Windows.Forms.Label lblFeeSchedule;
        private System.Windows.Forms.ComboBox cboFeeSchedule;
        private System.Windows.Forms.Panel pnlConversionNudMargin;
        private System.Windows.Forms.NumericUpDown nudConversionFactor;
        private System.Windows.Forms.TabControl tabcServices;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TableLayoutPanel panel6;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Panel pnlProviderEM;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel pnlReviewerEM;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TableLayoutPanel panel7;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Panel pnlReviewerProceduresContainer;
        private System.Windows.Forms.Panel pnlReviewerProcedures;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel pnlProviderProceduresContainer;
        private System.Windows.Forms.Panel pnlProviderProcedures;
        private System.Windows.Forms.TabPage tpStats;
        private System.Windows.Forms.Panel pnlStatistics;
        private System.Windows.Forms.TableLayoutPanel tlpStatsTab;
        private System.Windows.Forms.GroupBox gbxTabReviewerFees;
        private System.Windows.Forms.TableLayoutPanel tlpTabReviewerFees;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox txtUserOtherRVU;
        private System.Windows.Forms.TextBox txtUserOtherFee;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.TextBox txtUserEMRVU;
        private System.Windows.Forms.TextBox txtUserEMFee;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TextBox txtUserTotalFee;
        private System.Windows.Forms.TextBox txtUserTotalRVU;
        private System.Windows.Forms.GroupBox gbxModifierStats;
        private System.Windows.Forms.TableLayoutPanel tlpModifierStats;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox txtModPercent;
        private System.Windows.Forms.TextBox txtModTotal;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtModAccurate;
        private System.Windows.Forms.GroupBox gbxDiagnosisStats;
        private System.Windows.Forms.TableLayoutPanel tlpDiagnosisStats;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox txtDxPercent;
        private System.Windows.Forms.TextBox txtDxAccurate;
        private System.Windows.Forms.TextBox txtDxTotal;
        private System.Windows.Forms.GroupBox gbcProcedureStats;
        private System.Windows.Forms.TableLayoutPanel tlpProcedureStats;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtProcAccurate;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtProcTotal;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox txtProcPercent;
        private System.Windows.Forms.GroupBox gbxTabProviderFees;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel11;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox txtProviderOtherRVU;
        private System.Windows.Forms.TextBox txtProviderOtherFee;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox txtProviderEMRVU;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox txtProviderEMFee;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.TextBox txtProviderTotalFee;
        private System.Windows.Forms.TextBox txtProviderTotalRVU;
        private System.Windows.Forms.GroupBox gbxTabDiffs;
        private System.Windows.Forms.TableLayoutPanel tlpTabDiffs;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txtOtherRVUDiffTab;
        private System.Windows.Forms.TextBox txtOtherFeeDiffTab;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox txtEMRVUDiffTab;
        private System.Windows.Forms.TextBox txtEMFeeDiffTab;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtTotalFeeDiffTab;
        private System.Windows.Forms.TextBox txtTotalRVUDiffTab;
        private System.Windows.Forms.Button bttnMedicalNecessity;
        private System.Windows.Forms.Button bttnHelpEnd;
        private System.Windows.Forms.TableLayoutPanel tlpCtrlEnd;
        private System.Windows.Forms.Panel pnlTabControls;
        private System.Windows.Forms.TableLayoutPanel tlpLeftSide;
        private System.Windows.Forms.TableLayoutPanel tlpTopRight;
        private System.Windows.Forms.Button bttnCodeHelp;
        private System.Windows.Forms.Panel pnlMedicalNecessity;
        private System.Windows.Forms.Panel panel1;
        private Mibemex.Business.End.ctrlEndQuestion ctrlEndQuestion3;
        private Mibemex.Business.End.ctrlEndQuestion ctrlEndQuestion2;
        private Mibemex.Business.End.ctrlEndQuestion ctrlEndQuestion1;
        private System.Windows.Forms.ListBox lbxMNQCodes;
        private System.Windows.Forms.ErrorProvider epTimeNotice;
        private System.Windows.Forms.ToolTip toolTipEnd;
        private System.Windows.Forms.ToolTip ttFeeSchedules;
        /// <summary>
        /// Reads the modifier list off the UI thread and hands the result back through BeginInvoke.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwModifierReload;

        #endregion

        #region State

        /// <summary>
        /// Set in the constructor only after InitializeComponent has run.
        /// </summary>
        private frmMain frm_Main;

        /// <summary>
        /// The visit is owned by the main form.
        /// </summary>
        private clsVisitMasterData Visit
        {
            // Read through the main form on every access, so it always gives the visit currently
            // loaded there, or null while no main form is set.
            get { return frm_Main?.Visit; }
        }

        /// <summary>
        /// Dereferences frm_Main directly, so it can be used only once the constructor has assigned
        /// frm_Main.
        /// </summary>
        private clsCodeCalculator CodeCalculator { get { return frm_Main.CodeCalculator; } }

        private clsVarianceCalculator VarianceCalculator;
        /// <summary>
        /// Null until it is assigned. Entry_FeeChange and ShowStatistics both skip their work while
        /// it is null.
        /// </summary>
        private Mibemex.DataAccess.Office.Calculations.VisitCalculations VisitCalculations;

        /// <summary>
        /// Built in the constructor with true for the provider's entry and false for the
        /// reviewer's, and docked into the matching panel.
        /// </summary>
        private ctrlEndDxEM ProviderEM;
        private ctrlEndDxEM ReviewerEM;
        /// <summary>
        /// Docked at the top of each procedures panel. LoadModifiers and
        /// Entry_SingleProcedureChange scan every ctrlEndDxProc in both panels, so further entries
        /// placed there are covered too.
        /// </summary>
        private ctrlEndDxProc ProviderOtherProcRoot;
        private ctrlEndDxProc ReviewerOtherProcRoot;

        /// <summary>
        /// Single procedure state by procedure ordinal, shared by the provider and reviewer entries.
        /// </summary>
        private Dictionary<int, bool> dictSingleProcedures = new Dictionary<int, bool>();

        private IEnumerable<clsAddonData> addOns;
        /// <summary>
        /// Read from the shared variables on every access rather than cached here.
        /// </summary>
        private IEnumerable<clsCPTCodeData> CPTCodes => Mibemex.MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes");
        /// <summary>
        /// Bound as the data source of the medical-necessity code list in the constructor.
        /// </summary>
        private List<clsCPTCodeData> MedicalNecesityCPTCodes = new List<clsCPTCodeData>();

        // Texts of the decision sub-levels 0..4 shown beside the decision level.
        private string[] CMSOptionLookup = { "", "Minimal", "Limited", "Multiple", "Extensive" };
        /// <summary>
        /// Index 0 is empty, so a level of 0 shows as blank text, and levels 1 to 4 index the
        /// words.
        /// </summary>
        private string[] CMSDataLookup = { "", "Minimal or None", "Limited", "Moderate", "Extensive" };
        private string[] MDMRiskLookup = { "", "Minimal", "Low", "Moderate", "High" };
        private string[] AMAProblemLookup = { "", "Minimal", "Low", "Moderate", "High" };
        private string[] AMADataLookup = { "", "Minimal or None", "Limited", "Moderate", "Extensive" };

        private string CalculatedCPTCode = "";
        private bool ShowMedicalNecessityAfterLoad;
        private bool _isLoading;
        private bool interceptTabKey;
        private int PauseCount;
        private bool GC2022OfficeMet;
        private string GC2022Text = "The Primary Care Exception applies to this visit.";
        private string TimeErrorMessage = "Time can not be used to select a level of service under the Primary Care Exception.";
        private CodeErrorCause CodeIssueReason = CodeErrorCause.None;

        /// <summary>
        /// Diagnosis texts offered while typing a diagnosis.
        /// </summary>
        public AutoCompleteStringCollection Diagnoses { get; } = new AutoCompleteStringCollection();

        /// <summary>
        /// Whether procedures show the description before the code, as the main window built its
        /// procedure lookup.
        /// </summary>
        public bool IsProcDescription
        {
            get { return frm_Main._IsProcDescription; }
        }

        #endregion

        public ctrlEnd(frmMain MainForm)
        {
            // Handlers run in subscription order, so subscribing before InitializeComponent puts
            // LoadFirstVisit ahead of any VisibleChanged handler the designer code adds.
            VisibleChanged += LoadFirstVisit;
            InitializeComponent();
            frm_Main = MainForm;

            // Passing components adds each tooltip to that container.
            toolTipEnd = new ToolTip(components);
            ttFeeSchedules = new ToolTip(components);
            bwModifierReload = new BackgroundWorker();
            // DoWork runs on a thread-pool thread, which is why the handler posts its UI work back
            // with BeginInvoke.
            bwModifierReload.DoWork += bwModifierReload_DoWork;

            VarianceCalculator = new clsVarianceCalculator();
            VarianceCalculator.PropertyChanged += VarianceCalculator_PropertyChanged;

            // The E&M entries read the add-ons from the shared variables when they are made.
            GetAddons();
            // LoadProcedures and LoadDiagnoses read Visit.VisitDate, so the main form must already
            // hold a visit when this control is built.
            LoadProcedures();
            LoadDiagnoses();

            ProviderEM = new ctrlEndDxEM(frm_Main, this, true);
            ReviewerEM = new ctrlEndDxEM(frm_Main, this, false);
            ProviderEM.Dock = DockStyle.Fill;
            ReviewerEM.Dock = DockStyle.Fill;
            pnlProviderEM.Controls.Add(ProviderEM);
            pnlReviewerEM.Controls.Add(ReviewerEM);

            ProviderOtherProcRoot = new ctrlEndDxProc(frm_Main, this, true);
            ReviewerOtherProcRoot = new ctrlEndDxProc(frm_Main, this, false);
            ProviderOtherProcRoot.Dock = DockStyle.Top;
            ReviewerOtherProcRoot.Dock = DockStyle.Top;
            pnlProviderProcedures.Controls.Add(ProviderOtherProcRoot);
            pnlReviewerProcedures.Controls.Add(ReviewerOtherProcRoot);
            // Both sides share the same handlers; the handlers tell the entries apart by sender
            // type and by procedure ordinal.
            foreach (ctrlEndDxEM entry in new[] { ProviderEM, ReviewerEM })
            {
                entry.OnFeeChange += Entry_FeeChange;
                entry.ProcAgree_Click += Entry_ProcAgree;
                entry.DxAgree_Click += Entry_DxAgree;
            }
            foreach (ctrlEndDxProc entry in new[] { ProviderOtherProcRoot, ReviewerOtherProcRoot })
            {
                entry.OnFeeChange += Entry_FeeChange;
                entry.ProcAgree_Click += Entry_ProcAgree;
                entry.DxAgree_Click += Entry_DxAgree;
                // Only procedure entries raise the single-procedure event.
                entry.SingleProcedure_Change += Entry_SingleProcedureChange;
            }

            // Each question control gets an empty record tagged with its own question number.
            ctrlEndQuestion1.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion1.QuestionNumber };
            ctrlEndQuestion2.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion2.QuestionNumber };
            ctrlEndQuestion3.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion3.QuestionNumber };

            // The code list shows, and is keyed by, each record's Code property.
            lbxMNQCodes.DisplayMember = "Code";
            lbxMNQCodes.ValueMember = "Code";
            lbxMNQCodes.DataSource = MedicalNecesityCPTCodes;
            cboFeeSchedule.DisplayMember = "Name";
            // The fee-schedule list gets its data source later, in ShowFeeSchedule.
            cboFeeSchedule.ValueMember = "FeeScheduleID";

            frm_Main.OnVisitChange += HandleVisitChange;
            // Subscribed before Save, so on a save it runs first.
            frm_Main.OnSave += LoadFirstVisit;
            frm_Main.OnSave += Save;
            frm_Main.VisitPropertyChanged += Visit_PropertyChanged;
            frm_Main.OnDataChanged += frm_Main_OnDataChanged;
            // The Statistics tab recalculates accuracy before showing its values, each time it is
            // selected.
            tabcServices.SelectedIndexChanged += (o, e) => { if (tabcServices.SelectedTab == tpStats) { CalculateAccuracy(); ShowStatistics(); } };
            // Any calculator property change refreshes the code issue; the call that follows sets
            // the initial state.
            CodeCalculator.PropertyChanged += (o, e) => SetCodeIssue();
            SetCodeIssue();
        }

        /// <summary>
        /// Takes the reason no code was met from the code calculator; Code Help shows while there is one.
        /// </summary>
        private void SetCodeIssue()
        {
            CodeIssueReason = CodeCalculator.ErrorCause;
            // Code Help is visible exactly while the calculator reports a cause other than None.
            bttnCodeHelp.Visible = CodeIssueReason != CodeErrorCause.None;
        }

        private void ctrlEnd_Load(object sender, EventArgs e)
        {
            // Applies the medical-necessity panel's visibility handling once, when the control
            // first loads.
            pnlMedicalNecessity_VisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The first visit is made before this control listens for visit changes: it is loaded
        /// when the screen first shows (before the screen's own VisibleChanged work), or before
        /// it is saved when the screen never showed.
        /// </summary>
        private void LoadFirstVisit(object sender, EventArgs e)
        {
            // Checks Visible because this handler also runs on a save and when the control is
            // being hidden.
            if (Visible)
            {
                LoadFirstVisit(Visit);
            }
        }

        /// <summary>
        /// Loaded as the main form loads a visit into hidden screens: the medical-necessity panel
        /// is closed, so the code list's first selection sets no reviewer code, and the code is
        /// calculated again after the load, so the reviewer's entry takes it with its fee and RVU.
        /// </summary>
        private void LoadFirstVisit(clsVisitMasterData visit)
        {
            // A null provider E&M record means no visit has been loaded yet, so this load happens
            // only once; later visits arrive through HandleVisitChange.
            if (ProviderEM.Data == null)
            {
                pnlMedicalNecessity.Visible = false;
                // The calculator is paused before the load and its outputs are cleared before it
                // resumes, so the calculation after the load starts with no code.
                CodeCalculator.Pause();
                HandleVisitChange(Visit);
                CodeCalculator.ClearOutputs();
                CodeCalculator.Resume(false);
            }
        }

        /// <summary>
        /// Null when no state has been stored for the ordinal.
        /// </summary>
        public bool? GetSingleProcedureState(int ordinal)
        {
            bool isSingle;
            // Gives the stored state, or null when nothing is stored for the ordinal.
            if (dictSingleProcedures.TryGetValue(ordinal, out isSingle))
                return isSingle;
            return null;
        }

        public void SetSingleProcedureState(int ordinal, bool isSingle)
        {
            dictSingleProcedures[ordinal] = isSingle;
        }

        #region Read-only text boxes

        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        /// <summary>
        /// The sender must be a Control, or the cast throws; getting its Handle creates the window
        /// handle if it doesn't exist yet.
        /// </summary>
        private void HideTextboxCaret(object sender, EventArgs e)
        {
            HideCaret(((Control)sender).Handle);
        }

        /// <summary>
        /// Same work as HideTextboxCaret, with the signature that mouse-move handlers need.
        /// </summary>
        private void HideTextboxCaret_MouseMove(object sender, MouseEventArgs e)
        {
            HideCaret(((Control)sender).Handle);
        }

        #endregion

        #region Lists and codes

        /// <summary>
        /// Fills the provider's E/M list with the E/M codes in effect on the visit date (each code
        /// once, by code), after an empty entry that leaves the code blank.
        /// </summary>
        private void LoadProcedures()
        {
            // Keeps codes in effect on the visit date, with both bounds inclusive. GroupBy keeps
            // the first record of each code in source order, so a code with several records in
            // effect appears once.
            List<clsCPTCodeData> codes = CPTCodes.Where(o => o.BeginDate <= Visit.VisitDate && o.EndDate >= Visit.VisitDate)
                .GroupBy(o => o.Code).Select(o => o.First()).OrderBy(o => o.Code).ToList();
            // Inserted after sorting, so the blank entry is always first.
            codes.Insert(0, new clsCPTCodeData { Code = "", Description = "" });
            // Keys are unique because of the grouping, plus the blank entry's empty code. A source
            // record whose code is empty would collide with that key and make ToDictionary throw.
            lbxProviderEM.Tag = codes.ToDictionary(o => o.Code);
            lbxProviderEM.Items.Clear();
            lbxProviderEM.Items.AddRange(codes.ToArray());
        }

        /// <summary>
        /// The diagnoses offered while typing: those in effect on the visit date, code or
        /// description first as the main form shows them.
        /// </summary>
        private void LoadDiagnoses()
        {
            DiagnosisDateFilter filter = new DiagnosisDateFilter { Date = Visit.VisitDate };
            Diagnoses.Clear();
            // Each diagnosis offers one text, description-first or code-first as IsDxDescription
            // chooses.
            Diagnoses.AddRange(frm_Main.ProvidedDiagnoses.Where(filter.IsActiveOn)
                .Select(o => frm_Main.IsDxDescription ? o.DescriptionFirstDefault : o.CodeFirstDefault).ToArray());
        }

        /// <summary>
        /// Shows the visit's fee schedule in the list of the office's fee schedules that the
        /// Patient screen keeps.
        /// </summary>
        private void ShowFeeSchedule()
        {
            // The data source is set again each time, so changes to the main form's fee-schedule
            // table show up.
            cboFeeSchedule.DataSource = frm_Main.dt_FeeSchedules;
            // A visit without a fee schedule passes an empty value instead of null.
            cboFeeSchedule.SelectedValue = Visit.Final.FeeScheduleID ?? "";
        }

        /// <summary>
        /// Gives every E&amp;M and procedure entry the main form's modifier list again (with
        /// refresh, as after a change of visit date).
        /// </summary>
        private void LoadModifiers(bool refresh)
        {
            ProviderEM.refreshDataSources(refresh);
            ReviewerEM.refreshDataSources(refresh);
            // Covers every procedure entry on both sides, roots included.
            foreach (ctrlEndDxProc entry in pnlProviderProcedures.Controls.OfType<ctrlEndDxProc>().Concat(pnlReviewerProcedures.Controls.OfType<ctrlEndDxProc>()))
            {
                entry.refreshDataSources(refresh);
            }
        }

        /// <summary>
        /// The office's modifiers changed (here or on another computer): the modifier list is read
        /// again and the entries are given it.
        /// </summary>
        private void bwModifierReload_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the background thread; only the fetched list is passed to the UI thread.
            List<string> modifiers = frmMain.ModifierList(Visit.VisitDate, Visit.OfficeID);
            // Controls and the main form's list are touched only on the UI thread. BeginInvoke
            // needs this control's window handle to exist.
            BeginInvoke((Action)(() =>
            {
                frm_Main.Modifiers = modifiers;
                LoadModifiers(false);
            }));
        }

        #endregion

        #region Fees, statistics and "Same as Provider"

        /// <summary>
        /// An entry's fee or RVU was recalculated: its procedure goes into the visit's
        /// calculations and the differences and the Statistics tab are shown again.
        /// </summary>
        private void Entry_FeeChange(object sender, FeeChangeEventArgs e)
        {
            // Takes the record from either kind of entry; any other sender gives null.
            clsVisitProceduresData data = sender is ctrlEndDxEM em ? em.Data : (sender as ctrlEndDxProc)?.Data;
            if (data != null && VisitCalculations != null)
            {
                VisitCalculations.SetProcedure(data);
            }
            // Runs even when nothing was recorded, since ShowStatistics itself returns while there
            // are no calculations.
            ShowStatistics();
        }

        private void ShowStatistics()
        {
            if (VisitCalculations == null)
            {
                return;
            }
            var c = VisitCalculations;
            // N2 uses the current culture, with two decimals and group separators; for example,
            // 1234.5 shows as "1,234.50" in en-US.
            txtEMFee.Text = c.EMFeeDiff.ToString("N2");
            txtProcedureFee.Text = c.OtherFeeDiff.ToString("N2");
            txtTotalFee.Text = c.TotalFeeDiff.ToString("N2");
            txtEMRVU.Text = c.EMRVUDiff.ToString("N2");
            txtProcedureRVU.Text = c.OtherRVUDiff.ToString("N2");
            txtTotalRVU.Text = c.TotalRVUDiff.ToString("N2");
            txtProviderEMFee.Text = c.ProviderEMFee.ToString("N2");
            txtProviderOtherFee.Text = c.ProviderOtherFee.ToString("N2");
            txtProviderTotalFee.Text = c.ProviderTotalFee.ToString("N2");
            txtProviderEMRVU.Text = c.ProviderEMRVU.ToString("N2");
            txtProviderOtherRVU.Text = c.ProviderOtherRVU.ToString("N2");
            txtProviderTotalRVU.Text = c.ProviderTotalRVU.ToString("N2");
            txtUserEMFee.Text = c.UserEMFee.ToString("N2");
            txtUserOtherFee.Text = c.UserOtherFee.ToString("N2");
            txtUserTotalFee.Text = c.UserTotalFee.ToString("N2");
            txtUserEMRVU.Text = c.UserEMRVU.ToString("N2");
            txtUserOtherRVU.Text = c.UserOtherRVU.ToString("N2");
            txtUserTotalRVU.Text = c.UserTotalRVU.ToString("N2");
            // The difference tab reuses the texts already formatted above.
            txtEMFeeDiffTab.Text = txtEMFee.Text;
            txtOtherFeeDiffTab.Text = txtProcedureFee.Text;
            txtTotalFeeDiffTab.Text = txtTotalFee.Text;
            txtEMRVUDiffTab.Text = txtEMRVU.Text;
            txtOtherRVUDiffTab.Text = txtProcedureRVU.Text;
            txtTotalRVUDiffTab.Text = txtTotalRVU.Text;
            txtProcAccurate.Text = c.ProcedureAccurate.ToString();
            txtProcTotal.Text = c.ProcedureTotal.ToString();
            // Format "0" rounds to a whole number; for example, 66.67 shows as "67%".
            txtProcPercent.Text = c.ProcedureAccuratePercent.ToString("0") + "%";
            txtModAccurate.Text = c.ModAccurate.ToString();
            txtModTotal.Text = c.ModTotal.ToString();
            txtModPercent.Text = c.ModAccuratePercent.ToString("0") + "%";
            txtDxAccurate.Text = c.DxAccurate.ToString();
            txtDxTotal.Text = c.DxTotal.ToString();
            txtDxPercent.Text = c.DxAccuratePercent.ToString("0") + "%";
        }

        /// <summary>The provider's procedure entry with the reviewer entry's ordinal.</summary>
        private ctrlEndDxProc ProviderEntry(ctrlEndDxProc reviewer)
        {
            // Null when no provider entry has the ordinal; if several do, the first one wins.
            return pnlProviderProcedures.Controls.OfType<ctrlEndDxProc>().FirstOrDefault(o => o.ProcedureOrdinal == reviewer.ProcedureOrdinal);
        }

        private static List<clsVisitDiagnosisData> ReviewerCopy(clsVisitProceduresData provider)
        {
            // Each copy gets Provider set to false before the reviewer takes it.
            List<clsVisitDiagnosisData> copy = provider.CopyDiagnosisList(true);
            copy.ForEach(o => o.Provider = false);
            return copy;
        }

        /// <summary>
        /// "Same as Provider": the reviewer entry takes the provider's modifiers and diagnoses, and
        /// for other procedures the code and units too (the reviewer's E&amp;M code is the calculated one).
        /// </summary>
        private void Entry_ProcAgree(object sender, EventArgs e)
        {
            if (sender is ctrlEndDxProc reviewer)
            {
                ctrlEndDxProc provider = ProviderEntry(reviewer);
                // Nothing is copied when there is no matching provider entry or it has no record.
                if (provider?.Data == null)
                {
                    return;
                }
                // For other procedures the code and units are copied first, then the modifiers and
                // diagnoses.
                reviewer.Procedure = provider.Procedure;
                reviewer.Units = provider.Units;
                reviewer.LoadModifiers(provider.Data.CopyModifierList());
                reviewer.LoadDiagnoses(ReviewerCopy(provider.Data));
            }
            else
            {
                ReviewerEM.LoadModifiers(ProviderEM.Data.CopyModifierList());
                ReviewerEM.LoadDiagnoses(ReviewerCopy(ProviderEM.Data));
                // Fees and RVUs are set again here only for the E&M side, after both copies.
                ReviewerEM.SetFeesAndRVUs();
            }
        }

        /// <summary>"Same" beside the reviewer's diagnoses: they become the provider's.</summary>
        private void Entry_DxAgree(object sender, EventArgs e)
        {
            if (sender is ctrlEndDxProc reviewer)
            {
                ctrlEndDxProc provider = ProviderEntry(reviewer);
                if (provider?.Data != null)
                {
                    reviewer.LoadDiagnoses(ReviewerCopy(provider.Data));
                }
            }
            else
            {
                ReviewerEM.LoadDiagnoses(ReviewerCopy(ProviderEM.Data));
            }
            // Unlike Entry_ProcAgree, this recalculates accuracy and refreshes the statistics
            // itself.
            CalculateAccuracy();
            ShowStatistics();
        }

        /// <summary>
        /// An entry's single procedure box changed: the entry of the other side with that ordinal
        /// shows the shared state too.
        /// </summary>
        private void Entry_SingleProcedureChange(object sender, EventArgs e)
        {
            // Only procedure entries subscribe to this event, so the cast holds.
            var changed = (ctrlEndDxProc)sender;
            bool single = changed.SingleProcedure;
            // Stored first, so entries can read the state through GetSingleProcedureState.
            SetSingleProcedureState(changed.ProcedureOrdinal, single);
            // Every entry on either side with the same ordinal is updated, except the one that
            // raised the event.
            foreach (ctrlEndDxProc entry in pnlProviderProcedures.Controls.OfType<ctrlEndDxProc>().Concat(pnlReviewerProcedures.Controls.OfType<ctrlEndDxProc>())
                .Where(o => o != changed && o.ProcedureOrdinal == changed.ProcedureOrdinal))
            {
                entry.SingleProcedure = single;
            }
        }

        /// <summary>
        /// Sets or clears the DC flag of the visit and, with a code, the reviewer code it stands for.
        /// </summary>
        private void SetDC(bool dc, string code)
        {
            // The flag is always written, while UserCode changes only for a non-empty code, so
            // SetDC(false, null) leaves the reviewer code as it was.
            Visit.Final.DC = dc;
            if (!string.IsNullOrEmpty(code))
            {
                Visit.Final.UserCode = code;
            }
        }

        /// <summary>
        /// Names the time box after the service type's kind of time.
        /// </summary>
        private void SetTimeTypeText()
        {
            // The kinds of time are those of SetFaceToFaceHelpText.
            switch (frm_Main.Service?.TimeTypeID)
            {
                case 0: lblFacetoFace.Text = "Total Time"; break;
                case 2: lblFacetoFace.Text = "Unit/Floor"; break;
                default: lblFacetoFace.Text = "Face to Face"; break;
            }
        }

        #endregion
    }
}
