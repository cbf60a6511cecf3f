using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mibemex.Business.Calculator;
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;

namespace Cydario.End
{
    public partial class ctrlEnd : UserControl
    {
        #region Designer controls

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
        private System.ComponentModel.BackgroundWorker bwModifierReload;

        #endregion

        #region State

        private frmMain frm_Main;

        /// <summary>
        /// The visit is owned by the main form.
        /// </summary>
        private clsVisitMasterData Visit
        {
            get { return frm_Main?.Visit; }
        }

        private clsCodeCalculator CodeCalculator { get { return frm_Main.CodeCalculator; } }

        private clsVarianceCalculator VarianceCalculator;
        private Mibemex.DataAccess.Office.Calculations.VisitCalculations VisitCalculations;

        private ctrlEndDxEM ProviderEM;
        private ctrlEndDxEM ReviewerEM;
        private ctrlEndDxProc ProviderOtherProcRoot;
        private ctrlEndDxProc ReviewerOtherProcRoot;

        /// <summary>
        /// Single procedure state by procedure ordinal, shared by the provider and reviewer entries.
        /// </summary>
        private Dictionary<int, bool> dictSingleProcedures = new Dictionary<int, bool>();

        private IEnumerable<clsAddonData> addOns;
        private IEnumerable<clsCPTCodeData> CPTCodes => Mibemex.MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes");
        private List<clsCPTCodeData> MedicalNecesityCPTCodes = new List<clsCPTCodeData>();

        // Texts of the decision sub-levels 0..4 shown beside the decision level.
        private string[] CMSOptionLookup = { "", "Minimal", "Limited", "Multiple", "Extensive" };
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
        /// Whether procedures show the code before the description.
        /// </summary>
        public bool IsProcDescription
        {
            get { return frm_Main.Preferences.CodeFirstProc; }
        }

        #endregion

        public ctrlEnd(frmMain MainForm)
        {
            VisibleChanged += LoadFirstVisit;
            InitializeComponent();
            frm_Main = MainForm;

            toolTipEnd = new ToolTip(components);
            ttFeeSchedules = new ToolTip(components);
            bwModifierReload = new BackgroundWorker();
            bwModifierReload.DoWork += bwModifierReload_DoWork;

            VarianceCalculator = new clsVarianceCalculator();
            VarianceCalculator.PropertyChanged += VarianceCalculator_PropertyChanged;

            // The E&M entries read the add-ons from the shared variables when they are made.
            GetAddons();
            LoadProcedures();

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

            ctrlEndQuestion1.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion1.QuestionNumber };
            ctrlEndQuestion2.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion2.QuestionNumber };
            ctrlEndQuestion3.Data = new clsVisitMedicalNecessityData { QuestionNumber = ctrlEndQuestion3.QuestionNumber };

            lbxMNQCodes.DisplayMember = "Code";
            lbxMNQCodes.ValueMember = "Code";
            lbxMNQCodes.DataSource = MedicalNecesityCPTCodes;

            frm_Main.OnVisitChange += HandleVisitChange;
            frm_Main.OnSave += Save;
            frm_Main.VisitPropertyChanged += Visit_PropertyChanged;
            frm_Main.OnDataChanged += frm_Main_OnDataChanged;
        }

        private void ctrlEnd_Load(object sender, EventArgs e)
        {
            pnlMedicalNecessity_VisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The first visit is made before this control listens for visit changes: it is loaded
        /// when the screen first shows (before the screen's own VisibleChanged work).
        /// </summary>
        private void LoadFirstVisit(object sender, EventArgs e)
        {
            if (Visible && ProviderEM.Data == null)
            {
                HandleVisitChange(Visit);
            }
        }

        /// <summary>
        /// Null when no state has been stored for the ordinal.
        /// </summary>
        public bool? GetSingleProcedureState(int ordinal)
        {
            bool isSingle;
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

        private void HideTextboxCaret(object sender, EventArgs e)
        {
            HideCaret(((Control)sender).Handle);
        }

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
            List<clsCPTCodeData> codes = CPTCodes.Where(o => o.BeginDate <= Visit.VisitDate && o.EndDate >= Visit.VisitDate)
                .GroupBy(o => o.Code).Select(o => o.First()).OrderBy(o => o.Code).ToList();
            codes.Insert(0, new clsCPTCodeData { Code = "", Description = "" });
            lbxProviderEM.Tag = codes.ToDictionary(o => o.Code);
            lbxProviderEM.Items.Clear();
            lbxProviderEM.Items.AddRange(codes.ToArray());
        }

        private void LoadDiagnoses()
        {
            throw new NotImplementedException("End screen");
        }

        private void LoadModifiers(bool refresh)
        {
            throw new NotImplementedException("End screen");
        }

        private void bwModifierReload_DoWork(object sender, DoWorkEventArgs e)
        {
            throw new NotImplementedException("End screen");
        }

        /// <summary>
        /// Sets or clears the DC flag of the visit and, with a code, the reviewer code it stands for.
        /// </summary>
        private void SetDC(bool dc, string code)
        {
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
