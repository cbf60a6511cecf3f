using System;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Mibemex.UIControls;
using System.Linq;


namespace Cydario.Patient
{
    /// <summary>
    /// The purpose of this class is to provide all the information necessary from
    /// the physician to assign points to an Audit.
    /// </summary>
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        /// <summary>
        /// Builds the screen's layout. Every container is suspended before children are added and
        /// resumed only at the end, so layout runs once. Non Facility, New and Unknown start
        /// checked, so each radio group begins with a selection.
        /// </summary>
        private void InitializeComponent()
        {
            label6 = new System.Windows.Forms.Label();
            tabcPatientTabs = new System.Windows.Forms.TabControl();
            panel6 = new System.Windows.Forms.Panel();
            tlpPanel6 = new System.Windows.Forms.TableLayoutPanel();
            txtDocument = new System.Windows.Forms.TextBox();
            lblPayor = new System.Windows.Forms.Label();
            cboPayor = new System.Windows.Forms.ComboBox();
            gboxRVU = new System.Windows.Forms.GroupBox();
            rbtnNonFacility = new System.Windows.Forms.RadioButton();
            rbtnFacility = new System.Windows.Forms.RadioButton();
            lblFeeSchedule = new System.Windows.Forms.Label();
            cboFeeSchedule = new System.Windows.Forms.ComboBox();
            bttnAttachDocumentation = new System.Windows.Forms.Button();
            lblRequired = new System.Windows.Forms.Label();
            panel4 = new System.Windows.Forms.Panel();
            tlpPanel4 = new System.Windows.Forms.TableLayoutPanel();
            lbxReauditProviders = new System.Windows.Forms.ListBox();
            bttnPreferences = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            tlpPanel3 = new System.Windows.Forms.TableLayoutPanel();
            bttnAuditPrep = new System.Windows.Forms.Button();
            bttnAuditPrepImport = new System.Windows.Forms.Button();
            dgrAuditPrep = new System.Windows.Forms.DataGridView();
            panel2 = new System.Windows.Forms.Panel();
            tlpPanel2 = new System.Windows.Forms.TableLayoutPanel();
            lblAttendingProvider = new System.Windows.Forms.Label();
            cboAttendingProvider = new System.Windows.Forms.ComboBox();
            cboRequestingProvider = new System.Windows.Forms.ComboBox();
            lblRequestingProvider = new System.Windows.Forms.Label();
            cboReviewer = new System.Windows.Forms.ComboBox();
            dtpVisitDate = new System.Windows.Forms.DateTimePicker();
            lblReviewer = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            lblFutureDateAllowed = new System.Windows.Forms.Label();
            lblVisitDate = new System.Windows.Forms.Label();
            lblVisitInformation = new System.Windows.Forms.Label();
            lblServiceType = new System.Windows.Forms.Label();
            panel8 = new System.Windows.Forms.Panel();
            lblSelectPastDate = new System.Windows.Forms.Label();
            lnkUpdate = new System.Windows.Forms.LinkLabel();
            tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            cbxSharedVisit = new System.Windows.Forms.CheckBox();
            cbxTeachingPhysician = new System.Windows.Forms.CheckBox();
            bttnLoadSickVisit = new System.Windows.Forms.Button();
            cbxSplitVisit = new System.Windows.Forms.CheckBox();
            lbxServiceType = new System.Windows.Forms.TreeView();
            panel5 = new System.Windows.Forms.Panel();
            tlpPanel5 = new System.Windows.Forms.TableLayoutPanel();
            txtLastName = new System.Windows.Forms.TextBox();
            bttnPatientID = new System.Windows.Forms.Button();
            gboxPatientStatus = new System.Windows.Forms.GroupBox();
            rbtnEstablished = new System.Windows.Forms.RadioButton();
            rbtnNew = new System.Windows.Forms.RadioButton();
            gboxPatientGender = new System.Windows.Forms.GroupBox();
            tlpGender = new System.Windows.Forms.TableLayoutPanel();
            rbtnUnknown = new System.Windows.Forms.RadioButton();
            rbtnFemale = new System.Windows.Forms.RadioButton();
            rbtnOther = new System.Windows.Forms.RadioButton();
            rbtnMale = new System.Windows.Forms.RadioButton();
            lblLastName = new System.Windows.Forms.Label();
            txtPatientID = new System.Windows.Forms.TextBox();
            lblFirstName = new System.Windows.Forms.Label();
            txtFirstName = new System.Windows.Forms.TextBox();
            lblDOB = new System.Windows.Forms.Label();
            dtpDOB = new Mibemex.UIControls.NullableDateTimePicker();
            bttnHelpPatientScreen = new System.Windows.Forms.Button();
            tlpVisitInformation = new System.Windows.Forms.TableLayoutPanel();
            tplCtrlPatient = new System.Windows.Forms.TableLayoutPanel();
            tlpTopLabel = new System.Windows.Forms.TableLayoutPanel();
            tlpLeftSide = new System.Windows.Forms.TableLayoutPanel();
            panel6.SuspendLayout();
            tlpPanel6.SuspendLayout();
            gboxRVU.SuspendLayout();
            panel4.SuspendLayout();
            tlpPanel4.SuspendLayout();
            panel3.SuspendLayout();
            tlpPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgrAuditPrep).BeginInit();
            panel2.SuspendLayout();
            tlpPanel2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel8.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            panel5.SuspendLayout();
            tlpPanel5.SuspendLayout();
            gboxPatientStatus.SuspendLayout();
            gboxPatientGender.SuspendLayout();
            tlpGender.SuspendLayout();
            tlpVisitInformation.SuspendLayout();
            tplCtrlPatient.SuspendLayout();
            tlpTopLabel.SuspendLayout();
            tlpLeftSide.SuspendLayout();
            SuspendLayout();
            // 
            // label6
            // 
            label6.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label6.AutoSize = true;
            label6.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label6.ForeColor = Color.Maroon;
            label6.Location = new Point(6, 4);
            label6.Margin = new Padding(6, 3, 3, 3);
            label6.Name = "label6";
            label6.Size = new Size(103, 15);
            label6.TabIndex = 1;
            label6.Text = "Pending Audits";
            label6.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tabcPatientTabs
            // 
            tabcPatientTabs.AllowDrop = true;
            tplCtrlPatient.SetColumnSpan(tabcPatientTabs, 3);
            tabcPatientTabs.Dock = DockStyle.Fill;
            tabcPatientTabs.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabcPatientTabs.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tabcPatientTabs.HotTrack = true;
            tabcPatientTabs.ItemSize = new Size(130, 20);
            tabcPatientTabs.Location = new Point(168, 377);
            tabcPatientTabs.Margin = new Padding(0);
            tabcPatientTabs.Name = "tabcPatientTabs";
            tabcPatientTabs.Padding = new Point(9, 6);
            tabcPatientTabs.RightToLeft = RightToLeft.No;
            tabcPatientTabs.SelectedIndex = 0;
            tabcPatientTabs.Size = new Size(1090, 153);
            tabcPatientTabs.TabIndex = 1;
            tabcPatientTabs.DrawItem += tabcPatientTabs_DrawItem;
            tabcPatientTabs.SelectedIndexChanged += tabcPatientTabs_SelectedIndexChanged;
            tabcPatientTabs.MouseDown += tpgTeachingPhysician_MouseDown;
            //
            // panel6
            // 
            panel6.BackColor = Color.Silver;
            panel6.BorderStyle = BorderStyle.Fixed3D;
            panel6.Controls.Add(tlpPanel6);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(3, 240);
            panel6.Name = "panel6";
            panel6.Size = new Size(690, 112);
            panel6.TabIndex = 2;
            // 
            // tlpPanel6
            // 
            tlpPanel6.ColumnCount = 3;
            tlpPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.9f));
            tlpPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40.1f));
            tlpPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26f));
            tlpPanel6.Controls.Add(txtDocument, 1, 3);
            tlpPanel6.Controls.Add(lblPayor, 0, 0);
            tlpPanel6.Controls.Add(cboPayor, 0, 1);
            tlpPanel6.Controls.Add(gboxRVU, 1, 0);
            tlpPanel6.Controls.Add(lblFeeSchedule, 0, 2);
            tlpPanel6.Controls.Add(cboFeeSchedule, 0, 3);
            tlpPanel6.Controls.Add(bttnAttachDocumentation, 2, 3);
            tlpPanel6.Dock = DockStyle.Fill;
            tlpPanel6.Location = new Point(0, 0);
            tlpPanel6.Name = "tlpPanel6";
            tlpPanel6.Padding = new Padding(5, 0, 3, 5);
            tlpPanel6.RowCount = 4;
            tlpPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 22f));
            tlpPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 28f));
            tlpPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 22f));
            tlpPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 28f));
            tlpPanel6.Size = new Size(686, 108);
            tlpPanel6.TabIndex = 0;
            tlpPanel6.MouseMove += tlpPanel6_MouseMove;
            // 
            // txtDocument
            // 
            txtDocument.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDocument.BackColor = Color.White;
            txtDocument.Location = new Point(239, 75);
            txtDocument.Margin = new Padding(5, 3, 3, 3);
            txtDocument.Name = "txtDocument";
            txtDocument.ReadOnly = true;
            txtDocument.Size = new Size(263, 20);
            txtDocument.TabIndex = 102;
            txtDocument.TabStop = false;
            txtDocument.GotFocus += txtDocument_GotFocus;
            txtDocument.MouseDown += txtDocument_MouseDown;
            txtDocument.MouseEnter += txtDocument_MouseEnter;
            txtDocument.MouseLeave += allObjects_MouseLeave;
            txtDocument.MouseMove += txtDocument_MouseMove;
            txtDocument.MouseUp += txtDocument_MouseUp;
            // 
            // lblPayor
            // 
            lblPayor.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblPayor.AutoSize = true;
            lblPayor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblPayor.ForeColor = Color.Navy;
            lblPayor.Location = new Point(8, 6);
            lblPayor.Margin = new Padding(3);
            lblPayor.Name = "lblPayor";
            lblPayor.Size = new Size(39, 13);
            lblPayor.TabIndex = 0;
            lblPayor.Text = "Payor";
            // 
            // cboPayor
            // 
            cboPayor.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboPayor.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboPayor.Dock = DockStyle.Fill;
            cboPayor.DrawMode = DrawMode.OwnerDrawVariable;
            cboPayor.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPayor.FormattingEnabled = true;
            cboPayor.Location = new Point(8, 25);
            cboPayor.Name = "cboPayor";
            cboPayor.Size = new Size(223, 21);
            cboPayor.TabIndex = 0;
            cboPayor.DrawItem += allComboBoxes_DrawItem;
            cboPayor.DropDown += cboPayor_DropDown;
            cboPayor.MeasureItem += allComboBoxes_MeasureItem;
            cboPayor.SelectedIndexChanged += cboPayor_SelectedIndexChanged;
            cboPayor.MouseEnter += cboPayor_MouseEnter;
            cboPayor.MouseLeave += allObjects_MouseLeave; ;
            // 
            // gboxRVU
            // 
            tlpPanel6.SetColumnSpan(gboxRVU, 2);
            gboxRVU.Controls.Add(rbtnNonFacility);
            gboxRVU.Controls.Add(rbtnFacility);
            gboxRVU.Dock = DockStyle.Fill;
            gboxRVU.FlatStyle = FlatStyle.Popup;
            gboxRVU.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            gboxRVU.ForeColor = Color.Navy;
            gboxRVU.Location = new Point(239, 5);
            gboxRVU.Margin = new Padding(5, 5, 3, 10);
            gboxRVU.Name = "gboxRVU";
            gboxRVU.Padding = new Padding(25, 5, 25, 10);
            tlpPanel6.SetRowSpan(gboxRVU, 3);
            gboxRVU.Size = new Size(441, 57);
            gboxRVU.TabIndex = 1;
            gboxRVU.TabStop = false;
            gboxRVU.Text = "RVU - Place of Service";
            // 
            // rbtnNonFacility
            // 
            rbtnNonFacility.AutoSize = true;
            rbtnNonFacility.Checked = true;
            rbtnNonFacility.Dock = DockStyle.Left;
            rbtnNonFacility.Location = new Point(25, 19);
            rbtnNonFacility.Name = "rbtnNonFacility";
            rbtnNonFacility.Size = new Size(100, 28);
            rbtnNonFacility.TabIndex = 0;
            rbtnNonFacility.TabStop = true;
            rbtnNonFacility.Text = "Non Facility";
            rbtnNonFacility.UseVisualStyleBackColor = true;
            rbtnNonFacility.CheckedChanged += rbtnNonFacility_CheckedChanged;
            rbtnNonFacility.MouseEnter += rbtnNonFacility_MouseEnter;
            rbtnNonFacility.MouseLeave += allObjects_MouseLeave;
            // 
            // rbtnFacility
            // 
            rbtnFacility.AutoSize = true;
            rbtnFacility.Dock = DockStyle.Right;
            rbtnFacility.Location = new Point(346, 19);
            rbtnFacility.Name = "rbtnFacility";
            rbtnFacility.Size = new Size(70, 28);
            rbtnFacility.TabIndex = 1;
            rbtnFacility.Text = "Facility";
            rbtnFacility.UseVisualStyleBackColor = true;
            rbtnFacility.MouseEnter += rbtnFacility_MouseEnter;
            rbtnFacility.MouseLeave += allObjects_MouseLeave;
            // 
            // lblFeeSchedule
            // 
            lblFeeSchedule.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblFeeSchedule.AutoSize = true;
            lblFeeSchedule.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblFeeSchedule.ForeColor = Color.Navy;
            lblFeeSchedule.Location = new Point(8, 56);
            lblFeeSchedule.Margin = new Padding(3);
            lblFeeSchedule.Name = "lblFeeSchedule";
            lblFeeSchedule.Size = new Size(85, 13);
            lblFeeSchedule.TabIndex = 0;
            lblFeeSchedule.Text = "Fee Schedule";
            // 
            // cboFeeSchedule
            // 
            cboFeeSchedule.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboFeeSchedule.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboFeeSchedule.Dock = DockStyle.Fill;
            cboFeeSchedule.DrawMode = DrawMode.OwnerDrawVariable;
            cboFeeSchedule.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFeeSchedule.FormattingEnabled = true;
            cboFeeSchedule.Location = new Point(8, 75);
            cboFeeSchedule.Name = "cboFeeSchedule";
            cboFeeSchedule.Size = new Size(223, 21);
            cboFeeSchedule.TabIndex = 3;
            cboFeeSchedule.DrawItem += cboFeeSchedule_DrawItem;
            cboFeeSchedule.DropDown += cboFeeSchedule_DropDown;
            cboFeeSchedule.MeasureItem += allComboBoxes_MeasureItem;
            cboFeeSchedule.SelectedIndexChanged += cboFeeSchedule_SelectedIndexChanged;
            cboFeeSchedule.MouseEnter += cboFeeSchedule_MouseEnter;
            cboFeeSchedule.MouseLeave += allObjects_MouseLeave;
            // 
            // bttnAttachDocumentation
            // 
            bttnAttachDocumentation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            bttnAttachDocumentation.FlatAppearance.BorderColor = Color.Navy;
            bttnAttachDocumentation.FlatAppearance.BorderSize = 2;
            bttnAttachDocumentation.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnAttachDocumentation.ForeColor = Color.Maroon;
            bttnAttachDocumentation.Location = new Point(508, 73);
            bttnAttachDocumentation.Margin = new Padding(3, 1, 2, 3);
            bttnAttachDocumentation.Name = "bttnAttachDocumentation";
            bttnAttachDocumentation.Size = new Size(173, 23);
            bttnAttachDocumentation.TabIndex = 99;
            bttnAttachDocumentation.Text = "Documentation";
            bttnAttachDocumentation.UseCompatibleTextRendering = true;
            bttnAttachDocumentation.UseVisualStyleBackColor = true;
            bttnAttachDocumentation.Click += bttnAttachDocumentation_Click;
            bttnAttachDocumentation.MouseEnter += bttnAttachDocumentation_MouseEnter;
            bttnAttachDocumentation.MouseLeave += allObjects_MouseLeave;
            // 
            // lblRequired
            // 
            lblRequired.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRequired.AutoSize = true;
            lblRequired.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblRequired.ForeColor = Color.Black;
            lblRequired.Location = new Point(351, 6);
            lblRequired.Margin = new Padding(3);
            lblRequired.Name = "lblRequired";
            lblRequired.Size = new Size(104, 13);
            lblRequired.TabIndex = 0;
            lblRequired.Text = "* Required Fields";
            lblRequired.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            panel4.BackColor = Color.Silver;
            panel4.BorderStyle = BorderStyle.Fixed3D;
            panel4.Controls.Add(tlpPanel4);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(3, 267);
            panel4.Name = "panel4";
            panel4.Size = new Size(162, 238);
            panel4.TabIndex = 2;
            // 
            // tlpPanel4
            // 
            tlpPanel4.ColumnCount = 1;
            tlpPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpPanel4.Controls.Add(lbxReauditProviders, 0, 1);
            tlpPanel4.Controls.Add(bttnPreferences, 0, 0);
            tlpPanel4.Dock = DockStyle.Fill;
            tlpPanel4.Location = new Point(0, 0);
            tlpPanel4.Margin = new Padding(0);
            tlpPanel4.Name = "tlpPanel4";
            tlpPanel4.RowCount = 2;
            tlpPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            tlpPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpPanel4.Size = new Size(158, 234);
            tlpPanel4.TabIndex = 0;
            // 
            // lbxReauditProviders
            // 
            lbxReauditProviders.Dock = DockStyle.Fill;
            lbxReauditProviders.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            lbxReauditProviders.ForeColor = Color.MidnightBlue;
            lbxReauditProviders.FormattingEnabled = true;
            lbxReauditProviders.IntegralHeight = false;
            lbxReauditProviders.ItemHeight = 15;
            lbxReauditProviders.Location = new Point(3, 33);
            lbxReauditProviders.Name = "lbxReauditProviders";
            lbxReauditProviders.Size = new Size(152, 198);
            lbxReauditProviders.TabIndex = 0;
            lbxReauditProviders.DoubleClick += lbxReauditProviders_DoubleClick;
            // 
            // bttnPreferences
            // 
            bttnPreferences.Dock = DockStyle.Fill;
            bttnPreferences.FlatAppearance.BorderColor = Color.Navy;
            bttnPreferences.FlatAppearance.BorderSize = 2;
            bttnPreferences.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnPreferences.ForeColor = Color.Maroon;
            bttnPreferences.Location = new Point(3, 3);
            bttnPreferences.Name = "bttnPreferences";
            bttnPreferences.Size = new Size(152, 24);
            bttnPreferences.TabIndex = 0;
            bttnPreferences.Text = "Assign Points";
            bttnPreferences.UseCompatibleTextRendering = true;
            bttnPreferences.UseVisualStyleBackColor = true;
            bttnPreferences.Click += bttnPreferences_Click;
            bttnPreferences.MouseEnter += bttnPreferences_MouseEnter;
            bttnPreferences.MouseLeave += allObjects_MouseLeave;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = Color.Maroon;
            label1.Location = new Point(6, 249);
            label1.Margin = new Padding(6, 0, 3, 0);
            label1.Name = "label1";
            label1.Size = new Size(69, 15);
            label1.TabIndex = 0;
            label1.Text = "Re-Audits";
            // 
            // panel3
            // 
            panel3.BackColor = Color.Silver;
            panel3.BorderStyle = BorderStyle.Fixed3D;
            panel3.Controls.Add(tlpPanel3);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(3, 3);
            panel3.Name = "panel3";
            panel3.Size = new Size(162, 238);
            panel3.TabIndex = 1;
            // 
            // tlpPanel3
            // 
            tlpPanel3.ColumnCount = 1;
            tlpPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpPanel3.Controls.Add(bttnAuditPrep, 0, 0);
            tlpPanel3.Controls.Add(bttnAuditPrepImport, 0, 1);
            tlpPanel3.Controls.Add(dgrAuditPrep, 0, 2);
            tlpPanel3.Dock = DockStyle.Fill;
            tlpPanel3.Location = new Point(0, 0);
            tlpPanel3.Margin = new Padding(0);
            tlpPanel3.Name = "tlpPanel3";
            tlpPanel3.RowCount = 3;
            tlpPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            tlpPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 25f));
            tlpPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tlpPanel3.Size = new Size(158, 234);
            tlpPanel3.TabIndex = 4;
            // 
            // bttnAuditPrep
            // 
            bttnAuditPrep.Dock = DockStyle.Fill;
            bttnAuditPrep.FlatAppearance.BorderColor = Color.Navy;
            bttnAuditPrep.FlatAppearance.BorderSize = 2;
            bttnAuditPrep.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnAuditPrep.ForeColor = Color.Maroon;
            bttnAuditPrep.Location = new Point(3, 3);
            bttnAuditPrep.Margin = new Padding(3, 3, 3, 0);
            bttnAuditPrep.Name = "bttnAuditPrep";
            bttnAuditPrep.Size = new Size(152, 22);
            bttnAuditPrep.TabIndex = 2;
            bttnAuditPrep.Text = "Audit Prep";
            bttnAuditPrep.UseCompatibleTextRendering = true;
            bttnAuditPrep.UseVisualStyleBackColor = true;
            bttnAuditPrep.Click += bttnAuditPrep_Click;
            bttnAuditPrep.MouseEnter += bttnAuditPrep_MouseEnter;
            bttnAuditPrep.MouseLeave += allObjects_MouseLeave;
            // 
            // bttnAuditPrepImport
            // 
            bttnAuditPrepImport.Dock = DockStyle.Fill;
            bttnAuditPrepImport.FlatAppearance.BorderColor = Color.Navy;
            bttnAuditPrepImport.FlatAppearance.BorderSize = 2;
            bttnAuditPrepImport.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnAuditPrepImport.ForeColor = Color.Maroon;
            bttnAuditPrepImport.Location = new Point(3, 27);
            bttnAuditPrepImport.Margin = new Padding(3, 2, 3, 1);
            bttnAuditPrepImport.Name = "bttnAuditPrepImport";
            bttnAuditPrepImport.Size = new Size(152, 22);
            bttnAuditPrepImport.TabIndex = 1;
            bttnAuditPrepImport.Text = "Import…";
            bttnAuditPrepImport.UseCompatibleTextRendering = true;
            bttnAuditPrepImport.UseVisualStyleBackColor = true;
            bttnAuditPrepImport.Click += bttnAuditPrepImport_Click;
            bttnAuditPrepImport.MouseEnter += bttnAuditPrepImport_MouseEnter;
            bttnAuditPrepImport.MouseLeave += allObjects_MouseLeave;
            // 
            // dgrAuditPrep
            // 
            dgrAuditPrep.AllowUserToAddRows = false;
            dgrAuditPrep.AllowUserToDeleteRows = false;
            dgrAuditPrep.AllowUserToOrderColumns = true;
            dgrAuditPrep.BackgroundColor = SystemColors.Window;
            dgrAuditPrep.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgrAuditPrep.Dock = DockStyle.Fill;
            dgrAuditPrep.Location = new Point(3, 53);
            dgrAuditPrep.Name = "dgrAuditPrep";
            dgrAuditPrep.Size = new Size(152, 178);
            dgrAuditPrep.StandardTab = true;
            dgrAuditPrep.TabIndex = 3;
            dgrAuditPrep.CellMouseDown += dgrAuditPrep_MouseDown;
            dgrAuditPrep.CellMouseUp += dgrAuditPrep_CellMouseUp;
            dgrAuditPrep.DoubleClick += dgrAuditPrep_DoubleClick;
            dgrAuditPrep.KeyDown += AuditPrepDelete_KeyDown;
            // 
            // panel2
            // 
            panel2.BackColor = Color.Silver;
            panel2.BorderStyle = BorderStyle.Fixed3D;
            panel2.Controls.Add(tlpPanel2);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(3, 123);
            panel2.Name = "panel2";
            panel2.Size = new Size(690, 111);
            panel2.TabIndex = 1;
            panel2.TabStop = true;
            // 
            // tlpPanel2
            // 
            tlpPanel2.ColumnCount = 2;
            tlpPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20f));
            tlpPanel2.Controls.Add(lblAttendingProvider, 0, 0);
            tlpPanel2.Controls.Add(cboAttendingProvider, 0, 1);
            tlpPanel2.Controls.Add(cboRequestingProvider, 0, 3);
            tlpPanel2.Controls.Add(lblRequestingProvider, 0, 2);
            tlpPanel2.Controls.Add(cboReviewer, 1, 3);
            tlpPanel2.Controls.Add(dtpVisitDate, 1, 1);
            tlpPanel2.Controls.Add(lblReviewer, 1, 2);
            tlpPanel2.Controls.Add(tableLayoutPanel1, 1, 0);
            tlpPanel2.Dock = DockStyle.Fill;
            tlpPanel2.Location = new Point(0, 0);
            tlpPanel2.Margin = new Padding(0);
            tlpPanel2.Name = "tlpPanel2";
            tlpPanel2.Padding = new Padding(5, 5, 3, 5);
            tlpPanel2.RowCount = 4;
            tlpPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 22f));
            tlpPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 28f));
            tlpPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 22f));
            tlpPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 28f));
            tlpPanel2.Size = new Size(686, 107);
            tlpPanel2.TabIndex = 0;
            // 
            // lblAttendingProvider
            // 
            lblAttendingProvider.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblAttendingProvider.AutoSize = true;
            lblAttendingProvider.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblAttendingProvider.ForeColor = Color.Navy;
            lblAttendingProvider.Location = new Point(11, 9);
            lblAttendingProvider.Margin = new Padding(6, 3, 3, 4);
            lblAttendingProvider.Name = "lblAttendingProvider";
            lblAttendingProvider.Size = new Size(112, 13);
            lblAttendingProvider.TabIndex = 0;
            lblAttendingProvider.Text = "Attending Provider";
            // 
            // cboAttendingProvider
            // 
            cboAttendingProvider.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboAttendingProvider.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboAttendingProvider.BackColor = Color.White;
            cboAttendingProvider.Dock = DockStyle.Fill;
            cboAttendingProvider.DrawMode = DrawMode.OwnerDrawVariable;
            cboAttendingProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAttendingProvider.FormattingEnabled = true;
            cboAttendingProvider.Location = new Point(8, 29);
            cboAttendingProvider.Margin = new Padding(3, 3, 6, 3);
            cboAttendingProvider.Name = "cboAttendingProvider";
            cboAttendingProvider.Size = new Size(330, 21);
            cboAttendingProvider.TabIndex = 0;
            cboAttendingProvider.DrawItem += allComboBoxes_DrawItem;
            cboAttendingProvider.DropDown += cboAttendingProvider_DropDown;
            cboAttendingProvider.MeasureItem += allComboBoxes_MeasureItem;
            cboAttendingProvider.SelectedIndexChanged += cboAttendingProvider_SelectedIndexChanged;
            cboAttendingProvider.MouseEnter += cboAttendingProvider_MouseEnter;
            cboAttendingProvider.MouseLeave += allObjects_MouseLeave; ;
            // 
            // cboRequestingProvider
            // 
            cboRequestingProvider.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboRequestingProvider.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboRequestingProvider.Dock = DockStyle.Fill;
            cboRequestingProvider.DrawMode = DrawMode.OwnerDrawVariable;
            cboRequestingProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRequestingProvider.FormattingEnabled = true;
            cboRequestingProvider.Location = new Point(8, 77);
            cboRequestingProvider.Margin = new Padding(3, 3, 6, 3);
            cboRequestingProvider.Name = "cboRequestingProvider";
            cboRequestingProvider.Size = new Size(330, 21);
            cboRequestingProvider.TabIndex = 2;
            cboRequestingProvider.DrawItem += allComboBoxes_DrawItem;
            cboRequestingProvider.DropDown += cboRequestingProvider_DropDown;
            cboRequestingProvider.MeasureItem += allComboBoxes_MeasureItem;
            cboRequestingProvider.SelectedIndexChanged += cboRequestingProvider_SelectedIndexChanged;
            cboRequestingProvider.MouseEnter += cboRequestingProvider_MouseEnter;
            cboRequestingProvider.MouseLeave += allObjects_MouseLeave;
            // 
            // lblRequestingProvider
            // 
            lblRequestingProvider.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRequestingProvider.AutoSize = true;
            lblRequestingProvider.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblRequestingProvider.ForeColor = Color.Navy;
            lblRequestingProvider.Location = new Point(11, 57);
            lblRequestingProvider.Margin = new Padding(6, 3, 3, 4);
            lblRequestingProvider.Name = "lblRequestingProvider";
            lblRequestingProvider.Size = new Size(122, 13);
            lblRequestingProvider.TabIndex = 0;
            lblRequestingProvider.Text = "Requesting Provider";
            // 
            // cboReviewer
            // 
            cboReviewer.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboReviewer.AutoCompleteSource = AutoCompleteSource.ListItems;
            cboReviewer.Dock = DockStyle.Fill;
            cboReviewer.DrawMode = DrawMode.OwnerDrawVariable;
            cboReviewer.DropDownStyle = ComboBoxStyle.DropDownList;
            cboReviewer.FormattingEnabled = true;
            cboReviewer.Location = new Point(350, 77);
            cboReviewer.Margin = new Padding(6, 3, 3, 3);
            cboReviewer.Name = "cboReviewer";
            cboReviewer.Size = new Size(330, 21);
            cboReviewer.TabIndex = 3;
            cboReviewer.DrawItem += allComboBoxes_DrawItem;
            cboReviewer.DropDown += cboReviewer_DropDown;
            cboReviewer.MeasureItem += allComboBoxes_MeasureItem;
            cboReviewer.SelectedIndexChanged += cboReviewer_SelectedIndexChanged;
            cboReviewer.MouseEnter += cboReviewer_MouseEnter;
            cboReviewer.MouseLeave += allObjects_MouseLeave;
            cboReviewer.MouseUp += cboReviewer_MouseUp;
            // 
            // dtpVisitDate
            // 
            dtpVisitDate.Dock = DockStyle.Fill;
            dtpVisitDate.Location = new Point(350, 29);
            dtpVisitDate.Margin = new Padding(6, 3, 3, 3);
            dtpVisitDate.MinDate = new DateTime(1996, 1, 1, 0, 0, 0, 0);
            dtpVisitDate.Name = "dtpVisitDate";
            dtpVisitDate.Size = new Size(330, 20);
            dtpVisitDate.TabIndex = 1;
            dtpVisitDate.CloseUp += dtpVisitDate_CloseUp;
            dtpVisitDate.ValueChanged += dtpVisitDate_ValueChanged;
            dtpVisitDate.DropDown += dtpVisitDate_DropDown;
            dtpVisitDate.KeyDown += dtpVisitDate_KeyDown;
            dtpVisitDate.KeyUp += dtpVisitDate_KeyUp;
            dtpVisitDate.Leave += dtpVisitDate_Leave;
            dtpVisitDate.MouseEnter += dtpVisitDate_MouseEnter;
            dtpVisitDate.MouseLeave += allObjects_MouseLeave;
             //
             // lblReviewer
             // 
            lblReviewer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblReviewer.AutoSize = true;
            lblReviewer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblReviewer.ForeColor = Color.Navy;
            lblReviewer.Location = new Point(350, 57);
            lblReviewer.Margin = new Padding(6, 3, 3, 4);
            lblReviewer.Name = "lblReviewer";
            lblReviewer.Size = new Size(69, 13);
            lblReviewer.TabIndex = 0;
            lblReviewer.Text = "* Reviewer";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 79f));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.Controls.Add(lblFutureDateAllowed, 1, 0);
            tableLayoutPanel1.Controls.Add(lblVisitDate, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(344, 5);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            tableLayoutPanel1.Size = new Size(339, 21);
            tableLayoutPanel1.TabIndex = 4;
            // 
            // lblFutureDateAllowed
            // 
            lblFutureDateAllowed.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblFutureDateAllowed.AutoSize = true;
            lblFutureDateAllowed.Font = new Font("Microsoft Sans Serif", 6F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblFutureDateAllowed.ForeColor = Color.Navy;
            lblFutureDateAllowed.Location = new Point(79, 2);
            lblFutureDateAllowed.Margin = new Padding(0, 0, 3, 10);
            lblFutureDateAllowed.Name = "lblFutureDateAllowed";
            lblFutureDateAllowed.Size = new Size(10, 9);
            lblFutureDateAllowed.TabIndex = 1;
            lblFutureDateAllowed.Text = "†";
            lblFutureDateAllowed.Visible = false;
            // 
            // lblVisitDate
            // 
            lblVisitDate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblVisitDate.AutoSize = true;
            lblVisitDate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblVisitDate.ForeColor = Color.Navy;
            lblVisitDate.Location = new Point(6, 4);
            lblVisitDate.Margin = new Padding(6, 3, 0, 4);
            lblVisitDate.Name = "lblVisitDate";
            lblVisitDate.Size = new Size(71, 13);
            lblVisitDate.TabIndex = 0;
            lblVisitDate.Text = "* Visit Date";
            // 
            // lblVisitInformation
            // 
            lblVisitInformation.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblVisitInformation.AutoSize = true;
            lblVisitInformation.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblVisitInformation.ForeColor = Color.Maroon;
            lblVisitInformation.Location = new Point(3, 4);
            lblVisitInformation.Margin = new Padding(3);
            lblVisitInformation.Name = "lblVisitInformation";
            lblVisitInformation.Size = new Size(111, 15);
            lblVisitInformation.TabIndex = 0;
            lblVisitInformation.Text = "Visit Information";
            lblVisitInformation.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblServiceType
            // 
            lblServiceType.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblServiceType.AutoSize = true;
            lblServiceType.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblServiceType.ForeColor = Color.Maroon;
            lblServiceType.Location = new Point(867, 4);
            lblServiceType.Margin = new Padding(3);
            lblServiceType.Name = "lblServiceType";
            lblServiceType.Size = new Size(98, 15);
            lblServiceType.TabIndex = 0;
            lblServiceType.Text = "* Service Type";
            lblServiceType.TextAlign = ContentAlignment.MiddleLeft;
            //
            // panel8
            // 
            panel8.BackColor = Color.Silver;
            panel8.BorderStyle = BorderStyle.Fixed3D;
            tplCtrlPatient.SetColumnSpan(panel8, 2);
            panel8.Controls.Add(lblSelectPastDate);
            panel8.Controls.Add(lnkUpdate);
            panel8.Controls.Add(tableLayoutPanel5);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(867, 25);
            panel8.Name = "panel8";
            panel8.Size = new Size(388, 349);
            panel8.TabIndex = 0;
            //
            // lblSelectPastDate
            // 
            lblSelectPastDate.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            lblSelectPastDate.BackColor = Color.White;
            lblSelectPastDate.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            lblSelectPastDate.ForeColor = Color.Navy;
            lblSelectPastDate.Location = new Point(19, 197);
            lblSelectPastDate.Name = "lblSelectPastDate";
            lblSelectPastDate.Size = new Size(347, 62);
            lblSelectPastDate.TabIndex = 4;
            lblSelectPastDate.Text = "Prior years' visits can be audited by selecting the appropriate visit date.";
            lblSelectPastDate.Visible = false;
            // 
            // lnkUpdate
            // 
            lnkUpdate.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            lnkUpdate.BackColor = Color.White;
            lnkUpdate.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lnkUpdate.ForeColor = Color.Black;
            lnkUpdate.Location = new Point(15, 24);
            lnkUpdate.Margin = new Padding(6, 3, 3, 3);
            lnkUpdate.Name = "lnkUpdate";
            lnkUpdate.Size = new Size(351, 60);
            lnkUpdate.TabIndex = 3;
            lnkUpdate.TabStop = true;
            lnkUpdate.Text = "Please check Mibemex.example for an updated version.\r\n";
            lnkUpdate.Visible = false;
            lnkUpdate.LinkClicked += lnkUpdate_LinkClicked;
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 2;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
            tableLayoutPanel5.Controls.Add(cbxSharedVisit, 1, 2);
            tableLayoutPanel5.Controls.Add(cbxTeachingPhysician, 0, 2);
            tableLayoutPanel5.Controls.Add(bttnLoadSickVisit, 1, 1);
            tableLayoutPanel5.Controls.Add(cbxSplitVisit, 0, 1);
            tableLayoutPanel5.Controls.Add(lbxServiceType, 0, 0);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Location = new Point(0, 0);
            tableLayoutPanel5.Margin = new Padding(0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            tableLayoutPanel5.RowCount = 4;
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 84f));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 8f));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 8f));
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tableLayoutPanel5.Size = new Size(384, 345);
            tableLayoutPanel5.TabIndex = 0;
            // 
            // cbxSharedVisit
            // 
            cbxSharedVisit.AutoSize = true;
            cbxSharedVisit.Dock = DockStyle.Fill;
            cbxSharedVisit.Enabled = false;
            cbxSharedVisit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            cbxSharedVisit.ForeColor = Color.Navy;
            cbxSharedVisit.Location = new Point(233, 302);
            cbxSharedVisit.Name = "cbxSharedVisit";
            cbxSharedVisit.Size = new Size(148, 20);
            cbxSharedVisit.TabIndex = 4;
            cbxSharedVisit.Text = "Split/Shared Visit";
            cbxSharedVisit.UseVisualStyleBackColor = true;
            cbxSharedVisit.Visible = false;
            cbxSharedVisit.CheckedChanged += cbxSharedVisit_CheckedChanged;
            cbxSharedVisit.MouseClick += cbxSharedVisit_Click;
            cbxSharedVisit.MouseEnter += cbxSharedVisit_MouseEnter;
            cbxSharedVisit.MouseLeave += allObjects_MouseLeave;
            // 
            // cbxTeachingPhysician
            // 
            cbxTeachingPhysician.AutoCheck = false;
            cbxTeachingPhysician.AutoSize = true;
            cbxTeachingPhysician.Dock = DockStyle.Fill;
            cbxTeachingPhysician.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            cbxTeachingPhysician.ForeColor = Color.Navy;
            cbxTeachingPhysician.Location = new Point(3, 302);
            cbxTeachingPhysician.Name = "cbxTeachingPhysician";
            cbxTeachingPhysician.Padding = new Padding(5, 0, 0, 0);
            cbxTeachingPhysician.Size = new Size(224, 20);
            cbxTeachingPhysician.TabIndex = 2;
            cbxTeachingPhysician.Text = "Teaching Physician";
            cbxTeachingPhysician.UseVisualStyleBackColor = true;
            cbxTeachingPhysician.CheckedChanged += cbxTeachingPhysician_CheckedChanged;
            cbxTeachingPhysician.Click += cbxTeachingPhysician_Click;
            cbxTeachingPhysician.MouseEnter += cbxTeachingPhysician_MouseEnter;
            cbxTeachingPhysician.MouseLeave += allObjects_MouseLeave;
            // 
            // bttnLoadSickVisit
            // 
            bttnLoadSickVisit.Dock = DockStyle.Fill;
            bttnLoadSickVisit.FlatAppearance.BorderColor = Color.Navy;
            bttnLoadSickVisit.FlatAppearance.BorderSize = 2;
            bttnLoadSickVisit.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnLoadSickVisit.ForeColor = Color.Maroon;
            bttnLoadSickVisit.Location = new Point(233, 276);
            bttnLoadSickVisit.Name = "bttnLoadSickVisit";
            bttnLoadSickVisit.Size = new Size(148, 20);
            bttnLoadSickVisit.TabIndex = 3;
            bttnLoadSickVisit.Text = "Load Preventive Visit";
            bttnLoadSickVisit.UseCompatibleTextRendering = true;
            bttnLoadSickVisit.UseVisualStyleBackColor = true;
            bttnLoadSickVisit.Visible = false;
            bttnLoadSickVisit.Click += bttnLoadSickVisit_Click;
            // 
            // cbxSplitVisit
            // 
            cbxSplitVisit.AutoSize = true;
            cbxSplitVisit.Dock = DockStyle.Fill;
            cbxSplitVisit.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            cbxSplitVisit.ForeColor = Color.Navy;
            cbxSplitVisit.Location = new Point(3, 276);
            cbxSplitVisit.Name = "cbxSplitVisit";
            cbxSplitVisit.Padding = new Padding(5, 0, 0, 0);
            cbxSplitVisit.Size = new Size(224, 20);
            cbxSplitVisit.TabIndex = 1;
            cbxSplitVisit.Text = "Preventive Split Visit";
            cbxSplitVisit.UseVisualStyleBackColor = true;
            cbxSplitVisit.CheckedChanged += cbxSplitVisit_CheckedChanged;
            cbxSplitVisit.MouseClick += cbxSplitVisit_Click;
            cbxSplitVisit.MouseEnter += cbxSplitVisit_MouseEnter;
            cbxSplitVisit.MouseLeave += allObjects_MouseLeave;
            // 
            // lbxServiceType
            // 
            tableLayoutPanel5.SetColumnSpan(lbxServiceType, 2);
            lbxServiceType.Dock = DockStyle.Fill;
            lbxServiceType.DrawMode = TreeViewDrawMode.OwnerDrawText;
            lbxServiceType.HideSelection = false;
            lbxServiceType.Location = new Point(3, 3);
            lbxServiceType.Name = "lbxServiceType";
            lbxServiceType.Size = new Size(378, 267);
            lbxServiceType.TabIndex = 0;
            lbxServiceType.DrawNode += lbxServiceType_DrawNode;
            lbxServiceType.AfterSelect += lbxServiceType_SelectedIndexChanged;
            lbxServiceType.MouseLeave += allObjects_MouseLeave;
            lbxServiceType.MouseMove += lbxServiceType_MouseMove;
            //
            // panel5
            // 
            panel5.BackColor = Color.Silver;
            panel5.BorderStyle = BorderStyle.Fixed3D;
            panel5.Controls.Add(tlpPanel5);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(3, 3);
            panel5.Name = "panel5";
            panel5.Size = new Size(690, 114);
            panel5.TabIndex = 0;
            // 
            // tlpPanel5
            // 
            tlpPanel5.ColumnCount = 4;
            tlpPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 22f));
            tlpPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31f));
            tlpPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27f));
            tlpPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20f));
            tlpPanel5.Controls.Add(txtLastName, 1, 1);
            tlpPanel5.Controls.Add(bttnPatientID, 0, 0);
            tlpPanel5.Controls.Add(gboxPatientStatus, 0, 2);
            tlpPanel5.Controls.Add(gboxPatientGender, 2, 2);
            tlpPanel5.Controls.Add(lblLastName, 1, 0);
            tlpPanel5.Controls.Add(txtPatientID, 0, 1);
            tlpPanel5.Controls.Add(lblFirstName, 2, 0);
            tlpPanel5.Controls.Add(txtFirstName, 2, 1);
            tlpPanel5.Controls.Add(lblDOB, 3, 0);
            tlpPanel5.Controls.Add(dtpDOB, 3, 1);
            tlpPanel5.Dock = DockStyle.Fill;
            tlpPanel5.Location = new Point(0, 0);
            tlpPanel5.Margin = new Padding(0);
            tlpPanel5.Name = "tlpPanel5";
            tlpPanel5.Padding = new Padding(5, 0, 0, 0);
            tlpPanel5.RowCount = 3;
            tlpPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 24.77064f));
            tlpPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 21.10092f));
            tlpPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 54.12844f));
            tlpPanel5.Size = new Size(686, 110);
            tlpPanel5.TabIndex = 0;
            // 
            // txtLastName
            // 
            txtLastName.Dock = DockStyle.Fill;
            txtLastName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtLastName.Location = new Point(157, 30);
            txtLastName.MaxLength = 50;
            txtLastName.Name = "txtLastName";
            txtLastName.Size = new Size(205, 20);
            txtLastName.TabIndex = 2;
            txtLastName.WordWrap = false;
            txtLastName.TextChanged += txtLastName_TextChanged;
            txtLastName.MouseEnter += txtLastName_MouseEnter;
            txtLastName.MouseLeave += allObjects_MouseLeave;
            // 
            // bttnPatientID
            // 
            bttnPatientID.Cursor = Cursors.Hand;
            bttnPatientID.Dock = DockStyle.Fill;
            bttnPatientID.FlatStyle = FlatStyle.Flat;
            bttnPatientID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            bttnPatientID.Location = new Point(8, 3);
            bttnPatientID.Margin = new Padding(3, 3, 19, 2);
            bttnPatientID.Name = "bttnPatientID";
            bttnPatientID.Size = new Size(127, 22);
            bttnPatientID.TabIndex = 0;
            bttnPatientID.Text = "* Patient ID…";
            bttnPatientID.UseVisualStyleBackColor = true;
            bttnPatientID.Click += bttnPatientID_Click;
            bttnPatientID.MouseEnter += bttnPatientID_MouseEnter;
            bttnPatientID.MouseLeave += allObjects_MouseLeave;
            // 
            // gboxPatientStatus
            // 
            tlpPanel5.SetColumnSpan(gboxPatientStatus, 2);
            gboxPatientStatus.Controls.Add(rbtnEstablished);
            gboxPatientStatus.Controls.Add(rbtnNew);
            gboxPatientStatus.Dock = DockStyle.Fill;
            gboxPatientStatus.FlatStyle = FlatStyle.Popup;
            gboxPatientStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            gboxPatientStatus.ForeColor = Color.Navy;
            gboxPatientStatus.Location = new Point(8, 51);
            gboxPatientStatus.Margin = new Padding(3, 1, 3, 3);
            gboxPatientStatus.Name = "gboxPatientStatus";
            gboxPatientStatus.Padding = new Padding(50, 5, 50, 10);
            gboxPatientStatus.Size = new Size(354, 56);
            gboxPatientStatus.TabIndex = 5;
            gboxPatientStatus.TabStop = false;
            gboxPatientStatus.Text = "* Patient Status";
            // 
            // rbtnEstablished
            // 
            rbtnEstablished.AutoSize = true;
            rbtnEstablished.Dock = DockStyle.Right;
            rbtnEstablished.Location = new Point(204, 19);
            rbtnEstablished.Name = "rbtnEstablished";
            rbtnEstablished.Size = new Size(100, 27);
            rbtnEstablished.TabIndex = 15;
            rbtnEstablished.Text = "Established";
            rbtnEstablished.UseVisualStyleBackColor = true;
            rbtnEstablished.MouseEnter += rbtnEstablished_MouseEnter;
            rbtnEstablished.MouseLeave += allObjects_MouseLeave;
            // 
            // rbtnNew
            // 
            rbtnNew.AutoSize = true;
            rbtnNew.Checked = true;
            rbtnNew.Dock = DockStyle.Left;
            rbtnNew.Location = new Point(50, 19);
            rbtnNew.Name = "rbtnNew";
            rbtnNew.Size = new Size(53, 27);
            rbtnNew.TabIndex = 14;
            rbtnNew.TabStop = true;
            rbtnNew.Text = "New";
            rbtnNew.UseVisualStyleBackColor = true;
            rbtnNew.CheckedChanged += rbtnNew_CheckedChanged;
            rbtnNew.MouseEnter += rbtnNew_MouseEnter;
            rbtnNew.MouseLeave += allObjects_MouseLeave;
            // 
            // gboxPatientGender
            // 
            gboxPatientGender.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right)));
            tlpPanel5.SetColumnSpan(gboxPatientGender, 2);
            gboxPatientGender.Controls.Add(tlpGender);
            gboxPatientGender.FlatStyle = FlatStyle.Popup;
            gboxPatientGender.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            gboxPatientGender.ForeColor = Color.Navy;
            gboxPatientGender.Location = new Point(368, 51);
            gboxPatientGender.Margin = new Padding(3, 1, 6, 3);
            gboxPatientGender.Name = "gboxPatientGender";
            gboxPatientGender.Padding = new Padding(2, 0, 2, 2);
            gboxPatientGender.Size = new Size(312, 56);
            gboxPatientGender.TabIndex = 6;
            gboxPatientGender.TabStop = false;
            gboxPatientGender.Text = "* Patient Gender";
            // 
            // tlpGender
            // 
            tlpGender.ColumnCount = 2;
            tlpGender.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpGender.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpGender.Controls.Add(rbtnUnknown, 1, 1);
            tlpGender.Controls.Add(rbtnFemale, 1, 0);
            tlpGender.Controls.Add(rbtnOther, 0, 1);
            tlpGender.Controls.Add(rbtnMale, 0, 0);
            tlpGender.Dock = DockStyle.Fill;
            tlpGender.Location = new Point(2, 14);
            tlpGender.Margin = new Padding(0);
            tlpGender.Name = "tlpGender";
            tlpGender.RowCount = 2;
            tlpGender.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            tlpGender.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            tlpGender.Size = new Size(308, 40);
            tlpGender.TabIndex = 20;
            // 
            // rbtnUnknown
            // 
            rbtnUnknown.AutoSize = true;
            rbtnUnknown.Checked = true;
            rbtnUnknown.Dock = DockStyle.Left;
            rbtnUnknown.Location = new Point(184, 21);
            rbtnUnknown.Margin = new Padding(30, 1, 1, 1);
            rbtnUnknown.Name = "rbtnUnknown";
            rbtnUnknown.Size = new Size(84, 18);
            rbtnUnknown.TabIndex = 19;
            rbtnUnknown.TabStop = true;
            rbtnUnknown.Text = "Unknown";
            rbtnUnknown.UseVisualStyleBackColor = true;
            rbtnUnknown.CheckedChanged += rbtnGender_CheckedChanged;
            rbtnUnknown.MouseEnter += rbtnUnknown_MouseEnter;
            rbtnUnknown.MouseLeave += allObjects_MouseLeave;
            // 
            // rbtnFemale
            // 
            rbtnFemale.AutoSize = true;
            rbtnFemale.Dock = DockStyle.Left;
            rbtnFemale.Location = new Point(184, 1);
            rbtnFemale.Margin = new Padding(30, 1, 1, 1);
            rbtnFemale.Name = "rbtnFemale";
            rbtnFemale.Size = new Size(73, 18);
            rbtnFemale.TabIndex = 17;
            rbtnFemale.Text = "Female";
            rbtnFemale.UseVisualStyleBackColor = true;
            rbtnFemale.CheckedChanged += rbtnGender_CheckedChanged;
            rbtnFemale.MouseEnter += rbtnFemale_MouseEnter;
            rbtnFemale.MouseLeave += allObjects_MouseLeave;
            // 
            // rbtnOther
            // 
            rbtnOther.AutoSize = true;
            rbtnOther.Dock = DockStyle.Left;
            rbtnOther.Location = new Point(30, 21);
            rbtnOther.Margin = new Padding(30, 1, 1, 1);
            rbtnOther.Name = "rbtnOther";
            rbtnOther.Size = new Size(60, 18);
            rbtnOther.TabIndex = 18;
            rbtnOther.Text = "Other";
            rbtnOther.UseVisualStyleBackColor = true;
            rbtnOther.CheckedChanged += rbtnGender_CheckedChanged;
            rbtnOther.MouseEnter += rbtnOther_MouseEnter;
            rbtnOther.MouseLeave += allObjects_MouseLeave;
            // 
            // rbtnMale
            // 
            rbtnMale.AutoSize = true;
            rbtnMale.Dock = DockStyle.Left;
            rbtnMale.Location = new Point(30, 1);
            rbtnMale.Margin = new Padding(30, 1, 1, 1);
            rbtnMale.Name = "rbtnMale";
            rbtnMale.Size = new Size(57, 18);
            rbtnMale.TabIndex = 16;
            rbtnMale.Text = "Male";
            rbtnMale.UseVisualStyleBackColor = true;
            rbtnMale.CheckedChanged += rbtnGender_CheckedChanged;
            rbtnMale.MouseEnter += rbtnMale_MouseEnter;
            rbtnMale.MouseLeave += allObjects_MouseLeave;
            // 
            // lblLastName
            // 
            lblLastName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblLastName.AutoSize = true;
            lblLastName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblLastName.ForeColor = Color.Navy;
            lblLastName.Location = new Point(160, 10);
            lblLastName.Margin = new Padding(6, 3, 3, 4);
            lblLastName.Name = "lblLastName";
            lblLastName.Size = new Size(67, 13);
            lblLastName.TabIndex = 0;
            lblLastName.Text = "Last Name";
            // 
            // txtPatientID
            // 
            txtPatientID.Dock = DockStyle.Fill;
            txtPatientID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtPatientID.Location = new Point(8, 30);
            txtPatientID.MaxLength = 255;
            txtPatientID.Name = "txtPatientID";
            txtPatientID.Size = new Size(143, 20);
            txtPatientID.TabIndex = 1;
            txtPatientID.TextChanged += txtPatientID_TextChanged;
            txtPatientID.MouseEnter += txtPatientID_MouseEnter;
            txtPatientID.MouseLeave += allObjects_MouseLeave;
            // 
            // lblFirstName
            // 
            lblFirstName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblFirstName.AutoSize = true;
            lblFirstName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblFirstName.ForeColor = Color.Navy;
            lblFirstName.Location = new Point(371, 10);
            lblFirstName.Margin = new Padding(6, 3, 3, 4);
            lblFirstName.Name = "lblFirstName";
            lblFirstName.Size = new Size(67, 13);
            lblFirstName.TabIndex = 0;
            lblFirstName.Text = "First Name";
            // 
            // txtFirstName
            // 
            txtFirstName.Dock = DockStyle.Fill;
            txtFirstName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtFirstName.Location = new Point(368, 30);
            txtFirstName.MaxLength = 50;
            txtFirstName.Name = "txtFirstName";
            txtFirstName.Size = new Size(177, 20);
            txtFirstName.TabIndex = 3;
            txtFirstName.WordWrap = false;
            txtFirstName.TextChanged += txtFirstName_TextChanged;
            txtFirstName.MouseEnter += txtFirstName_MouseEnter;
            txtFirstName.MouseLeave += allObjects_MouseLeave;
            // 
            // lblDOB
            // 
            lblDOB.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblDOB.AutoSize = true;
            lblDOB.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblDOB.ForeColor = Color.Navy;
            lblDOB.Location = new Point(554, 10);
            lblDOB.Margin = new Padding(6, 3, 3, 4);
            lblDOB.Name = "lblDOB";
            lblDOB.Size = new Size(45, 13);
            lblDOB.TabIndex = 0;
            lblDOB.Text = "D.O.B.";
            // 
            // dtpDOB
            // 
            dtpDOB.Dock = DockStyle.Fill;
            dtpDOB.Location = new Point(551, 30);
            dtpDOB.Margin = new Padding(3, 3, 6, 3);
            dtpDOB.MaxDate = DateTime.Today.Add(new TimeSpan(23, 59, 59));
            dtpDOB.MinDate = new DateTime(1880, 1, 1, 0, 0, 0, 0);
            dtpDOB.MinimumSize = new Size(104, 23);
            dtpDOB.Name = "dtpDOB";
            dtpDOB.ReadOnly = false;
            dtpDOB.Size = new Size(129, 23);
            dtpDOB.TabIndex = 4;
            dtpDOB.Value = new DateTime?(new DateTime(0L));
            dtpDOB.ValueChanged += dtpDOB_ValueChanged;
            dtpDOB.MouseEnter += dtpDOB_MouseEnter;
            dtpDOB.MouseLeave += allObjects_MouseLeave;
            // 
            // bttnHelpPatientScreen
            // 
            bttnHelpPatientScreen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bttnHelpPatientScreen.AutoSize = true;
            bttnHelpPatientScreen.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            bttnHelpPatientScreen.FlatAppearance.BorderColor = SystemColors.Control;
            bttnHelpPatientScreen.FlatAppearance.BorderSize = 0;
            bttnHelpPatientScreen.FlatAppearance.MouseDownBackColor = Color.Transparent;
            bttnHelpPatientScreen.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            bttnHelpPatientScreen.FlatStyle = FlatStyle.Flat;
            bttnHelpPatientScreen.Image = Cydario.Properties.Resources.paper_icon;
            bttnHelpPatientScreen.Location = new Point(1200, 0);
            bttnHelpPatientScreen.Margin = new Padding(0);
            bttnHelpPatientScreen.Name = "bttnHelpPatientScreen";
            bttnHelpPatientScreen.Size = new Size(25, 22);
            bttnHelpPatientScreen.TabIndex = 13;
            bttnHelpPatientScreen.TabStop = false;
            bttnHelpPatientScreen.UseVisualStyleBackColor = true;
            bttnHelpPatientScreen.Click += bttnHelpPatientScreen_Click;
            // 
            // tlpVisitInformation
            // 
            tlpVisitInformation.ColumnCount = 1;
            tlpVisitInformation.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpVisitInformation.Controls.Add(panel2, 0, 1);
            tlpVisitInformation.Controls.Add(panel6, 0, 2);
            tlpVisitInformation.Controls.Add(panel5, 0, 0);
            tlpVisitInformation.Dock = DockStyle.Fill;
            tlpVisitInformation.Location = new Point(168, 22);
            tlpVisitInformation.Margin = new Padding(0);
            tlpVisitInformation.Name = "tlpVisitInformation";
            tlpVisitInformation.RowCount = 3;
            tlpVisitInformation.RowStyles.Add(new RowStyle(SizeType.Percent, 34f));
            tlpVisitInformation.RowStyles.Add(new RowStyle(SizeType.Percent, 33f));
            tlpVisitInformation.RowStyles.Add(new RowStyle(SizeType.Percent, 33f));
            tlpVisitInformation.Size = new Size(696, 355);
            tlpVisitInformation.TabIndex = 1;
            // 
            // tplCtrlPatient
            // 
            tplCtrlPatient.ColumnCount = 4;
            tplCtrlPatient.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 14f));
            tplCtrlPatient.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58f));
            tplCtrlPatient.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 28f));
            tplCtrlPatient.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 58f));
            tplCtrlPatient.Controls.Add(tlpVisitInformation, 1, 1);
            tplCtrlPatient.Controls.Add(panel8, 2, 1);
            tplCtrlPatient.Controls.Add(tabcPatientTabs, 1, 2);
            tplCtrlPatient.Controls.Add(tlpTopLabel, 1, 0);
            tplCtrlPatient.Controls.Add(bttnHelpPatientScreen, 3, 0);
            tplCtrlPatient.Controls.Add(lblServiceType, 2, 0);
            tplCtrlPatient.Controls.Add(label6, 0, 0);
            tplCtrlPatient.Controls.Add(tlpLeftSide, 0, 1);
            tplCtrlPatient.Dock = DockStyle.Fill;
            tplCtrlPatient.Location = new Point(0, 0);
            tplCtrlPatient.Margin = new Padding(0);
            tplCtrlPatient.Name = "tplCtrlPatient";
            tplCtrlPatient.RowCount = 3;
            tplCtrlPatient.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            tplCtrlPatient.RowStyles.Add(new RowStyle(SizeType.Percent, 70f));
            tplCtrlPatient.RowStyles.Add(new RowStyle(SizeType.Percent, 30f));
            tplCtrlPatient.Size = new Size(1258, 530);
            tplCtrlPatient.TabIndex = 0;
            // 
            // tlpTopLabel
            // 
            tlpTopLabel.ColumnCount = 2;
            tlpTopLabel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpTopLabel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            tlpTopLabel.Controls.Add(lblRequired, 1, 0);
            tlpTopLabel.Controls.Add(lblVisitInformation, 0, 0);
            tlpTopLabel.Dock = DockStyle.Fill;
            tlpTopLabel.Location = new Point(168, 0);
            tlpTopLabel.Margin = new Padding(0);
            tlpTopLabel.Name = "tlpTopLabel";
            tlpTopLabel.RowCount = 1;
            tlpTopLabel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            tlpTopLabel.Size = new Size(696, 22);
            tlpTopLabel.TabIndex = 1;
            // 
            // tlpLeftSide
            // 
            tlpLeftSide.ColumnCount = 1;
            tlpLeftSide.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tlpLeftSide.Controls.Add(panel3, 0, 0);
            tlpLeftSide.Controls.Add(label1, 0, 1);
            tlpLeftSide.Controls.Add(panel4, 0, 2);
            tlpLeftSide.Dock = DockStyle.Fill;
            tlpLeftSide.Location = new Point(0, 22);
            tlpLeftSide.Margin = new Padding(0);
            tlpLeftSide.Name = "tlpLeftSide";
            tlpLeftSide.RowCount = 3;
            tplCtrlPatient.SetRowSpan(tlpLeftSide, 2);
            tlpLeftSide.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            tlpLeftSide.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            tlpLeftSide.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            tlpLeftSide.Size = new Size(168, 508);
            tlpLeftSide.TabIndex = 3;
            // 
            // ctrlPatient
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tplCtrlPatient);
            Margin = new Padding(0);
            Name = "ctrlPatient";
            Size = new Size(1258, 530);
            Load += ctrlPatient_Load;
            VisibleChanged += ctrlPatient_VisibleChanged;
            KeyDown += ctrlPatient_KeyDown;
            MouseHover += ctrlPatient_MouseHover;
            panel6.ResumeLayout(false);
            tlpPanel6.ResumeLayout(false);
            tlpPanel6.PerformLayout();
            gboxRVU.ResumeLayout(false);
            gboxRVU.PerformLayout();
            panel4.ResumeLayout(false);
            tlpPanel4.ResumeLayout(false);
            panel3.ResumeLayout(false);
            tlpPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgrAuditPrep).EndInit();
            panel2.ResumeLayout(false);
            tlpPanel2.ResumeLayout(false);
            tlpPanel2.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel8.ResumeLayout(false);
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            panel5.ResumeLayout(false);
            tlpPanel5.ResumeLayout(false);
            tlpPanel5.PerformLayout();
            gboxPatientStatus.ResumeLayout(false);
            gboxPatientStatus.PerformLayout();
            gboxPatientGender.ResumeLayout(false);
            tlpGender.ResumeLayout(false);
            tlpGender.PerformLayout();
            tlpVisitInformation.ResumeLayout(false);
            tplCtrlPatient.ResumeLayout(false);
            tplCtrlPatient.PerformLayout();
            tlpTopLabel.ResumeLayout(false);
            tlpTopLabel.PerformLayout();
            tlpLeftSide.ResumeLayout(false);
            tlpLeftSide.PerformLayout();
            ResumeLayout(false);
        }
    }
}
