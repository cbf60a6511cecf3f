using System;
using System.ComponentModel;
using System.Windows.Forms;
using MultiDropDown;

namespace Cydario.Visit_Summaries {

    public partial class frmVisitSummaries {

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVisitSummaries));
            this.cboBilledEM = new System.Windows.Forms.ComboBox();
            this.lblAttendingProviderSpecialtySubSpecialty = new System.Windows.Forms.Label();
            this.cboStatus = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboServiceCategory = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bttnHelpVisit = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.cboSubCategory = new System.Windows.Forms.ComboBox();
            this.cboSpecialty = new System.Windows.Forms.ComboBox();
            this.cboNoteMacro = new System.Windows.Forms.ComboBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cboVariance = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.cboReviewerUser = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.lbxVisitMasterOffices = new System.Windows.Forms.ListBox();
            this.bttnClearAllFilters = new System.Windows.Forms.Button();
            this.bttnEditVisit = new System.Windows.Forms.Button();
            this.bttnReports = new System.Windows.Forms.Button();
            this.bttnPrintSelected = new System.Windows.Forms.Button();
            this.gbxPatientControlPatientStatus = new System.Windows.Forms.GroupBox();
            this.rbtnVisitDate = new System.Windows.Forms.RadioButton();
            this.rbtnAuditDate = new System.Windows.Forms.RadioButton();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.dateBegin = new System.Windows.Forms.DateTimePicker();
            this.pnlDateIndicator = new System.Windows.Forms.Panel();
            this.grdVisits = new System.Windows.Forms.DataGridView();
            this.pnlFilters = new System.Windows.Forms.TableLayoutPanel();
            this.mddAttending = new MultiDropDown.MultiDropDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tlpEditClose = new System.Windows.Forms.TableLayoutPanel();
            this.bttnClose = new System.Windows.Forms.Button();
            this.pnlQueryMode = new System.Windows.Forms.Panel();
            this.lblQueryMode = new System.Windows.Forms.Label();
            this.bttnQueryNow = new System.Windows.Forms.Button();
            this.rbtnManQueryMode = new System.Windows.Forms.RadioButton();
            this.rbtnAutoQueryMode = new System.Windows.Forms.RadioButton();
            this.mddRequesting = new MultiDropDown.MultiDropDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtFinancialError = new System.Windows.Forms.TextBox();
            this.lblFinancialError = new System.Windows.Forms.Label();
            this.txtWrongCategoryPercent = new System.Windows.Forms.TextBox();
            this.txtWrongCategory = new System.Windows.Forms.TextBox();
            this.lblWrongCategory = new System.Windows.Forms.Label();
            this.pnlTotals = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txtModifierAccuracy = new System.Windows.Forms.TextBox();
            this.txtModifierAccuracyPercent = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblInvalidTP = new System.Windows.Forms.Label();
            this.rtbxSelectedVisitNotes = new System.Windows.Forms.RichTextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.txtAccuratelyCoded = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.lblTotalVisits = new System.Windows.Forms.Label();
            this.txtUserRVU = new System.Windows.Forms.TextBox();
            this.txtTotalVisits = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtDiagnosisAccuracy = new System.Windows.Forms.TextBox();
            this.lblAccuratelyCoded = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtAccuratelyCodedPercent = new System.Windows.Forms.TextBox();
            this.txtProcedureAccuracyPercent = new System.Windows.Forms.TextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtProcedureAccuracy = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtUnderBilled = new System.Windows.Forms.TextBox();
            this.lblUnderCoded = new System.Windows.Forms.Label();
            this.txtUnderBilledPercent = new System.Windows.Forms.TextBox();
            this.txtOverBilledPercent = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.lblOverCoded = new System.Windows.Forms.Label();
            this.txtOverBilled = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.txtDiagnosisAccuracyPercent = new System.Windows.Forms.TextBox();
            this.lblDiagnosisAccuracy = new System.Windows.Forms.Label();
            this.txtOverBilledAmount = new System.Windows.Forms.TextBox();
            this.txtNonCompliantTP = new System.Windows.Forms.TextBox();
            this.lblProcedureAccuracy = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtTotalPoints = new System.Windows.Forms.TextBox();
            this.txtUnderBilledAmount = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.lblParentVisitLegend = new System.Windows.Forms.Label();
            this.txtNonCompliantTPPercent = new System.Windows.Forms.TextBox();
            this.txtProvRVU = new System.Windows.Forms.TextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTotalBilled = new System.Windows.Forms.TextBox();
            this.lblChildVisitLegend = new System.Windows.Forms.Label();
            this.rtxNoteMacros = new System.Windows.Forms.RichTextBox();
            this.lblTotalPoints = new System.Windows.Forms.Label();
            this.lblTotalBilled = new System.Windows.Forms.Label();
            this.lblUnderBilled = new System.Windows.Forms.Label();
            this.lblOverBilled = new System.Windows.Forms.Label();
            this.lblNonCompliant = new System.Windows.Forms.Label();
            this.lblProvRVU = new System.Windows.Forms.Label();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.ttpDate = new System.Windows.Forms.ToolTip(this.components);
            this.gbxPatientControlPatientStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdVisits)).BeginInit();
            this.pnlFilters.SuspendLayout();
            this.tlpEditClose.SuspendLayout();
            this.pnlQueryMode.SuspendLayout();
            this.pnlTotals.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            //
            // cboBilledEM
            //
            this.cboBilledEM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboBilledEM.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboBilledEM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBilledEM.DropDownWidth = 110;
            this.cboBilledEM.FormattingEnabled = true;
            this.cboBilledEM.Location = new System.Drawing.Point(142, 113);
            this.cboBilledEM.Margin = new System.Windows.Forms.Padding(0, 1, 8, 1);
            this.cboBilledEM.Name = "cboBilledEM";
            this.cboBilledEM.Size = new System.Drawing.Size(66, 21);
            this.cboBilledEM.TabIndex = 3;
            this.cboBilledEM.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboBilledEM_DrawItem);
            this.cboBilledEM.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboBilledEM.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            //
            // lblAttendingProviderSpecialtySubSpecialty
            //
            this.lblAttendingProviderSpecialtySubSpecialty.AutoSize = true;
            this.lblAttendingProviderSpecialtySubSpecialty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAttendingProviderSpecialtySubSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAttendingProviderSpecialtySubSpecialty.ForeColor = System.Drawing.Color.Navy;
            this.lblAttendingProviderSpecialtySubSpecialty.Location = new System.Drawing.Point(142, 92);
            this.lblAttendingProviderSpecialtySubSpecialty.Margin = new System.Windows.Forms.Padding(0, 1, 4, 1);
            this.lblAttendingProviderSpecialtySubSpecialty.Name = "lblAttendingProviderSpecialtySubSpecialty";
            this.lblAttendingProviderSpecialtySubSpecialty.Size = new System.Drawing.Size(70, 19);
            this.lblAttendingProviderSpecialtySubSpecialty.TabIndex = 5;
            this.lblAttendingProviderSpecialtySubSpecialty.Text = "Billed E&&M";
            this.lblAttendingProviderSpecialtySubSpecialty.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // cboStatus
            //
            this.cboStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboStatus.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStatus.FormattingEnabled = true;
            this.cboStatus.Items.AddRange(new object[] {
            "",
            "New",
            "Est"});
            this.cboStatus.Location = new System.Drawing.Point(8, 113);
            this.cboStatus.Margin = new System.Windows.Forms.Padding(8, 1, 4, 1);
            this.cboStatus.Name = "cboStatus";
            this.cboStatus.Size = new System.Drawing.Size(60, 21);
            this.cboStatus.TabIndex = 1;
            this.cboStatus.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.allComboBoxesWithString_DrawItem);
            this.cboStatus.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboStatus.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Navy;
            this.label1.Location = new System.Drawing.Point(8, 92);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 1, 4, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "Status";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // cboServiceCategory
            //
            this.pnlFilters.SetColumnSpan(this.cboServiceCategory, 3);
            this.cboServiceCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboServiceCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboServiceCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboServiceCategory.FormattingEnabled = true;
            this.cboServiceCategory.Location = new System.Drawing.Point(8, 309);
            this.cboServiceCategory.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.cboServiceCategory.Name = "cboServiceCategory";
            this.cboServiceCategory.Size = new System.Drawing.Size(200, 21);
            this.cboServiceCategory.TabIndex = 7;
            this.cboServiceCategory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboServiceCategory_DrawItem);
            this.cboServiceCategory.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboServiceCategory.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            this.cboServiceCategory.DropDownClosed += new System.EventHandler(this.cbo_DropDownClosed);
            this.cboServiceCategory.Click += new System.EventHandler(this.cboServiceCategory_Click);
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label2, 3);
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Navy;
            this.label2.Location = new System.Drawing.Point(8, 291);
            this.label2.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(200, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Service Type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // bttnHelpVisit
            //
            this.bttnHelpVisit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnHelpVisit.AutoSize = true;
            this.bttnHelpVisit.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpVisit.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.bttnHelpVisit.FlatAppearance.BorderSize = 0;
            this.bttnHelpVisit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpVisit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpVisit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpVisit.Image = global::Cydario.Properties.Resources.paper_icon;
            this.bttnHelpVisit.Location = new System.Drawing.Point(194, 1);
            this.bttnHelpVisit.Margin = new System.Windows.Forms.Padding(1, 1, 1, 0);
            this.bttnHelpVisit.MaximumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpVisit.MinimumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpVisit.Name = "bttnHelpVisit";
            this.bttnHelpVisit.Size = new System.Drawing.Size(21, 21);
            this.bttnHelpVisit.TabIndex = 25;
            this.bttnHelpVisit.TabStop = false;
            this.bttnHelpVisit.UseVisualStyleBackColor = true;
            this.bttnHelpVisit.Click += new System.EventHandler(this.bttnHelpVisit_Click);
            //
            // label20
            //
            this.label20.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label20, 3);
            this.label20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label20.ForeColor = System.Drawing.Color.Navy;
            this.label20.Location = new System.Drawing.Point(8, 245);
            this.label20.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(200, 16);
            this.label20.TabIndex = 9;
            this.label20.Text = "Specialty/Sub Specialty";
            this.label20.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // label17
            //
            this.label17.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label17, 3);
            this.label17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.ForeColor = System.Drawing.Color.Navy;
            this.label17.Location = new System.Drawing.Point(8, 337);
            this.label17.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(200, 1);
            this.label17.TabIndex = 13;
            this.label17.Text = "SubService Type";
            this.label17.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label17.Visible = false;
            //
            // cboSubCategory
            //
            this.pnlFilters.SetColumnSpan(this.cboSubCategory, 3);
            this.cboSubCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboSubCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboSubCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSubCategory.FormattingEnabled = true;
            this.cboSubCategory.Location = new System.Drawing.Point(8, 337);
            this.cboSubCategory.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.cboSubCategory.Name = "cboSubCategory";
            this.cboSubCategory.Size = new System.Drawing.Size(200, 21);
            this.cboSubCategory.TabIndex = 14;
            this.cboSubCategory.Visible = false;
            this.cboSubCategory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboSubCategory_DrawItem);
            this.cboSubCategory.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboSubCategory.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            //
            // cboSpecialty
            //
            this.pnlFilters.SetColumnSpan(this.cboSpecialty, 3);
            this.cboSpecialty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboSpecialty.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboSpecialty.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSpecialty.FormattingEnabled = true;
            this.cboSpecialty.Location = new System.Drawing.Point(8, 263);
            this.cboSpecialty.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.cboSpecialty.Name = "cboSpecialty";
            this.cboSpecialty.Size = new System.Drawing.Size(200, 21);
            this.cboSpecialty.TabIndex = 6;
            this.cboSpecialty.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboSpecialty_DrawItem);
            this.cboSpecialty.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboSpecialty.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            this.cboSpecialty.DropDownClosed += new System.EventHandler(this.cbo_DropDownClosed);
            //
            // cboNoteMacro
            //
            this.pnlFilters.SetColumnSpan(this.cboNoteMacro, 3);
            this.cboNoteMacro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboNoteMacro.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboNoteMacro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboNoteMacro.FormattingEnabled = true;
            this.cboNoteMacro.Location = new System.Drawing.Point(8, 355);
            this.cboNoteMacro.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.cboNoteMacro.Name = "cboNoteMacro";
            this.cboNoteMacro.Size = new System.Drawing.Size(200, 21);
            this.cboNoteMacro.TabIndex = 8;
            this.cboNoteMacro.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboNoteMacro_DrawItem);
            this.cboNoteMacro.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboNoteMacro.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            this.cboNoteMacro.DropDownClosed += new System.EventHandler(this.cbo_DropDownClosed);
            //
            // label23
            //
            this.label23.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label23, 3);
            this.label23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label23.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.ForeColor = System.Drawing.Color.Navy;
            this.label23.Location = new System.Drawing.Point(8, 337);
            this.label23.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(200, 16);
            this.label23.TabIndex = 15;
            this.label23.Text = "Note Macro";
            this.label23.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // cboVariance
            //
            this.cboVariance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboVariance.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboVariance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVariance.FormattingEnabled = true;
            this.cboVariance.Items.AddRange(new object[] {
            "",
            "-10",
            "-9",
            "-8",
            "-7",
            "-6",
            "-5",
            "-4",
            "-3",
            "-2",
            "-1",
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "WC",
            "Overcoded",
            "Undercoded"});
            this.cboVariance.Location = new System.Drawing.Point(80, 113);
            this.cboVariance.Margin = new System.Windows.Forms.Padding(8, 1, 12, 1);
            this.cboVariance.Name = "cboVariance";
            this.cboVariance.Size = new System.Drawing.Size(50, 21);
            this.cboVariance.TabIndex = 2;
            this.cboVariance.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.allComboBoxesWithString_DrawItem);
            this.cboVariance.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboVariance.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            //
            // label21
            //
            this.label21.AutoSize = true;
            this.label21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.ForeColor = System.Drawing.Color.Navy;
            this.label21.Location = new System.Drawing.Point(80, 92);
            this.label21.Margin = new System.Windows.Forms.Padding(8, 1, 4, 1);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(58, 19);
            this.label21.TabIndex = 3;
            this.label21.Text = "Var";
            this.label21.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // cboReviewerUser
            //
            this.pnlFilters.SetColumnSpan(this.cboReviewerUser, 3);
            this.cboReviewerUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboReviewerUser.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboReviewerUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboReviewerUser.FormattingEnabled = true;
            this.cboReviewerUser.Location = new System.Drawing.Point(8, 401);
            this.cboReviewerUser.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.cboReviewerUser.Name = "cboReviewerUser";
            this.cboReviewerUser.Size = new System.Drawing.Size(200, 21);
            this.cboReviewerUser.TabIndex = 9;
            this.cboReviewerUser.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.allComboBoxes_DrawItem);
            this.cboReviewerUser.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboReviewerUser.SelectedIndexChanged += new System.EventHandler(this.FilterData);
            //
            // label19
            //
            this.label19.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label19, 3);
            this.label19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.ForeColor = System.Drawing.Color.Navy;
            this.label19.Location = new System.Drawing.Point(8, 383);
            this.label19.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(200, 16);
            this.label19.TabIndex = 17;
            this.label19.Text = "Reviewer/Auditor";
            this.label19.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // label18
            //
            this.label18.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label18, 3);
            this.label18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.ForeColor = System.Drawing.Color.Maroon;
            this.label18.Location = new System.Drawing.Point(8, 460);
            this.label18.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(200, 22);
            this.label18.TabIndex = 19;
            this.label18.Text = "Office/Department(s) to query";
            this.label18.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lbxVisitMasterOffices
            //
            this.pnlFilters.SetColumnSpan(this.lbxVisitMasterOffices, 3);
            this.lbxVisitMasterOffices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxVisitMasterOffices.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxVisitMasterOffices.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lbxVisitMasterOffices.FormattingEnabled = true;
            this.lbxVisitMasterOffices.ItemHeight = 15;
            this.lbxVisitMasterOffices.Location = new System.Drawing.Point(8, 484);
            this.lbxVisitMasterOffices.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.lbxVisitMasterOffices.Name = "lbxVisitMasterOffices";
            this.lbxVisitMasterOffices.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxVisitMasterOffices.Size = new System.Drawing.Size(200, 119);
            this.lbxVisitMasterOffices.Sorted = true;
            this.lbxVisitMasterOffices.TabIndex = 11;
            this.lbxVisitMasterOffices.SelectedIndexChanged += new System.EventHandler(this.lbxVisitMasterOffices_SelectedIndexChanged);
            //
            // bttnClearAllFilters
            //
            this.pnlFilters.SetColumnSpan(this.bttnClearAllFilters, 3);
            this.bttnClearAllFilters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearAllFilters.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnClearAllFilters.FlatAppearance.BorderSize = 2;
            this.bttnClearAllFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearAllFilters.ForeColor = System.Drawing.Color.Navy;
            this.bttnClearAllFilters.Location = new System.Drawing.Point(5, 429);
            this.bttnClearAllFilters.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnClearAllFilters.Name = "bttnClearAllFilters";
            this.bttnClearAllFilters.Size = new System.Drawing.Size(206, 29);
            this.bttnClearAllFilters.TabIndex = 10;
            this.bttnClearAllFilters.Text = "Clear All Filters";
            this.bttnClearAllFilters.UseCompatibleTextRendering = true;
            this.bttnClearAllFilters.UseVisualStyleBackColor = true;
            this.bttnClearAllFilters.Click += new System.EventHandler(this.bttnClearAllFilters_Click);
            //
            // bttnEditVisit
            //
            this.bttnEditVisit.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnEditVisit.FlatAppearance.BorderSize = 2;
            this.bttnEditVisit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnEditVisit.ForeColor = System.Drawing.Color.Maroon;
            this.bttnEditVisit.Location = new System.Drawing.Point(5, 1);
            this.bttnEditVisit.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnEditVisit.Name = "bttnEditVisit";
            this.bttnEditVisit.Size = new System.Drawing.Size(98, 29);
            this.bttnEditVisit.TabIndex = 0;
            this.bttnEditVisit.Text = "&Edit Visit";
            this.bttnEditVisit.UseCompatibleTextRendering = true;
            this.bttnEditVisit.UseVisualStyleBackColor = true;
            this.bttnEditVisit.Click += new System.EventHandler(this.bttnEditVisit_Click);
            //
            // bttnReports
            //
            this.pnlFilters.SetColumnSpan(this.bttnReports, 3);
            this.bttnReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnReports.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnReports.FlatAppearance.BorderSize = 2;
            this.bttnReports.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnReports.ForeColor = System.Drawing.Color.Maroon;
            this.bttnReports.Location = new System.Drawing.Point(5, 636);
            this.bttnReports.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnReports.Name = "bttnReports";
            this.bttnReports.Size = new System.Drawing.Size(206, 29);
            this.bttnReports.TabIndex = 14;
            this.bttnReports.Text = "&Reports";
            this.bttnReports.UseCompatibleTextRendering = true;
            this.bttnReports.UseVisualStyleBackColor = true;
            this.bttnReports.Click += new System.EventHandler(this.bttnReports_Click);
            //
            // bttnPrintSelected
            //
            this.pnlFilters.SetColumnSpan(this.bttnPrintSelected, 3);
            this.bttnPrintSelected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnPrintSelected.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnPrintSelected.FlatAppearance.BorderSize = 2;
            this.bttnPrintSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrintSelected.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrintSelected.Location = new System.Drawing.Point(5, 667);
            this.bttnPrintSelected.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnPrintSelected.Name = "bttnPrintSelected";
            this.bttnPrintSelected.Size = new System.Drawing.Size(206, 29);
            this.bttnPrintSelected.TabIndex = 15;
            this.bttnPrintSelected.Text = "&Print Selected…";
            this.toolTip1.SetToolTip(this.bttnPrintSelected, "Prints an Encounter Detail Report");
            this.bttnPrintSelected.UseCompatibleTextRendering = true;
            this.bttnPrintSelected.UseVisualStyleBackColor = true;
            this.bttnPrintSelected.Click += new System.EventHandler(this.bttnPrintSelected_Click);
            //
            // gbxPatientControlPatientStatus
            //
            this.pnlFilters.SetColumnSpan(this.gbxPatientControlPatientStatus, 3);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnVisitDate);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnAuditDate);
            this.gbxPatientControlPatientStatus.Controls.Add(this.dateEnd);
            this.gbxPatientControlPatientStatus.Controls.Add(this.dateBegin);
            this.gbxPatientControlPatientStatus.Controls.Add(this.pnlDateIndicator);
            this.gbxPatientControlPatientStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxPatientControlPatientStatus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gbxPatientControlPatientStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxPatientControlPatientStatus.ForeColor = System.Drawing.Color.Maroon;
            this.gbxPatientControlPatientStatus.Location = new System.Drawing.Point(3, 21);
            this.gbxPatientControlPatientStatus.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.gbxPatientControlPatientStatus.Name = "gbxPatientControlPatientStatus";
            this.gbxPatientControlPatientStatus.Size = new System.Drawing.Size(210, 67);
            this.gbxPatientControlPatientStatus.TabIndex = 0;
            this.gbxPatientControlPatientStatus.TabStop = false;
            this.gbxPatientControlPatientStatus.Text = "Date Range By:";
            //
            // rbtnVisitDate
            //
            this.rbtnVisitDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnVisitDate.AutoSize = true;
            this.rbtnVisitDate.Checked = true;
            this.rbtnVisitDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnVisitDate.ForeColor = System.Drawing.Color.Navy;
            this.rbtnVisitDate.Location = new System.Drawing.Point(114, 19);
            this.rbtnVisitDate.Name = "rbtnVisitDate";
            this.rbtnVisitDate.Size = new System.Drawing.Size(80, 17);
            this.rbtnVisitDate.TabIndex = 1;
            this.rbtnVisitDate.TabStop = true;
            this.rbtnVisitDate.Text = "Visit Date";
            this.rbtnVisitDate.UseVisualStyleBackColor = true;
            this.rbtnVisitDate.CheckedChanged += new System.EventHandler(this.rbtnVisitDate_CheckedChanged);
            //
            // rbtnAuditDate
            //
            this.rbtnAuditDate.AutoSize = true;
            this.rbtnAuditDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnAuditDate.ForeColor = System.Drawing.Color.Navy;
            this.rbtnAuditDate.Location = new System.Drawing.Point(17, 18);
            this.rbtnAuditDate.Name = "rbtnAuditDate";
            this.rbtnAuditDate.Size = new System.Drawing.Size(85, 17);
            this.rbtnAuditDate.TabIndex = 0;
            this.rbtnAuditDate.Text = "Audit Date";
            this.rbtnAuditDate.UseVisualStyleBackColor = true;
            //
            // dateEnd
            //
            this.dateEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dateEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateEnd.Location = new System.Drawing.Point(107, 41);
            this.dateEnd.MinDate = new System.DateTime(1995, 1, 1, 0, 0, 0, 0);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(97, 20);
            this.dateEnd.TabIndex = 3;
            this.dateEnd.CloseUp += new System.EventHandler(this.dateEnd_CloseUp);
            this.dateEnd.ValueChanged += new System.EventHandler(this.dateEnd_ValueChanged);
            this.dateEnd.DropDown += new System.EventHandler(this.dateEnd_DropDown);
            this.dateEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateEnd_KeyDown);
            this.dateEnd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dateEnd_KeyUp);
            this.dateEnd.MouseEnter += new System.EventHandler(this.dateEnd_MouseEnter);
            this.dateEnd.MouseLeave += new System.EventHandler(this.dateEnd_MouseLeave);
            //
            // dateBegin
            //
            this.dateBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dateBegin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateBegin.Location = new System.Drawing.Point(7, 41);
            this.dateBegin.MinDate = new System.DateTime(1995, 1, 1, 0, 0, 0, 0);
            this.dateBegin.Name = "dateBegin";
            this.dateBegin.Size = new System.Drawing.Size(97, 20);
            this.dateBegin.TabIndex = 2;
            this.dateBegin.CloseUp += new System.EventHandler(this.dateBegin_CloseUp);
            this.dateBegin.ValueChanged += new System.EventHandler(this.dateBegining_ValueChanged);
            this.dateBegin.DropDown += new System.EventHandler(this.dateBegin_DropDown);
            this.dateBegin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dateBegin_KeyDown);
            this.dateBegin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dateBegin_KeyUp);
            //
            // pnlDateIndicator
            //
            this.pnlDateIndicator.BackColor = System.Drawing.Color.Silver;
            this.pnlDateIndicator.Location = new System.Drawing.Point(105, 39);
            this.pnlDateIndicator.Name = "pnlDateIndicator";
            this.pnlDateIndicator.Size = new System.Drawing.Size(101, 24);
            this.pnlDateIndicator.TabIndex = 4;
            //
            // grdVisits
            //
            this.grdVisits.AllowUserToAddRows = false;
            this.grdVisits.AllowUserToDeleteRows = false;
            this.grdVisits.AllowUserToOrderColumns = true;
            this.grdVisits.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdVisits.BackgroundColor = System.Drawing.SystemColors.ControlDark;
            this.grdVisits.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdVisits.CausesValidation = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grdVisits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grdVisits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grdVisits.DefaultCellStyle = dataGridViewCellStyle2;
            this.grdVisits.Location = new System.Drawing.Point(220, 0);
            this.grdVisits.Margin = new System.Windows.Forms.Padding(5);
            this.grdVisits.Name = "grdVisits";
            this.grdVisits.ReadOnly = true;
            this.grdVisits.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdVisits.ShowCellErrors = false;
            this.grdVisits.Size = new System.Drawing.Size(913, 515);
            this.grdVisits.StandardTab = true;
            this.grdVisits.TabIndex = 1;
            this.grdVisits.DataSourceChanged += new System.EventHandler(this.grdVisits_DataSourceChanged);
            this.grdVisits.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdVisits_CellMouseDoubleClick);
            this.grdVisits.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.grdVisits_ColumnDisplayIndexChanged);
            this.grdVisits.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdVisits_ColumnHeaderMouseClick);
            this.grdVisits.ColumnStateChanged += new System.Windows.Forms.DataGridViewColumnStateChangedEventHandler(this.grdVisits_ColumnStateChanged);
            this.grdVisits.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.grdVisits_ColumnWidthChanged);
            this.grdVisits.RowUnshared += new System.Windows.Forms.DataGridViewRowEventHandler(this.grdVisits_RowUnshared);
            this.grdVisits.SelectionChanged += new System.EventHandler(this.grdVisits_SelectionChanged);
            this.grdVisits.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DeleteVisit_KeyDown);
            this.grdVisits.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdVisits_MouseDown);
            this.grdVisits.MouseLeave += new System.EventHandler(this.grdVisits_MouseLeave);
            this.grdVisits.MouseHover += new System.EventHandler(this.grdVisits_MouseHover);
            this.grdVisits.MouseMove += new System.Windows.Forms.MouseEventHandler(this.grdVisits_MouseMove);
            this.grdVisits.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdVisits_MouseUp);
            //
            // pnlFilters
            //
            this.pnlFilters.BackColor = System.Drawing.Color.Silver;
            this.pnlFilters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlFilters.ColumnCount = 3;
            this.pnlFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.67347F));
            this.pnlFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.65306F));
            this.pnlFilters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.67347F));
            this.pnlFilters.Controls.Add(this.mddAttending, 0, 5);
            this.pnlFilters.Controls.Add(this.label7, 0, 4);
            this.pnlFilters.Controls.Add(this.label6, 0, 6);
            this.pnlFilters.Controls.Add(this.lbxVisitMasterOffices, 0, 20);
            this.pnlFilters.Controls.Add(this.bttnPrintSelected, 0, 23);
            this.pnlFilters.Controls.Add(this.bttnReports, 0, 22);
            this.pnlFilters.Controls.Add(this.label18, 0, 19);
            this.pnlFilters.Controls.Add(this.label19, 0, 16);
            this.pnlFilters.Controls.Add(this.label17, 0, 12);
            this.pnlFilters.Controls.Add(this.bttnClearAllFilters, 0, 18);
            this.pnlFilters.Controls.Add(this.label23, 0, 14);
            this.pnlFilters.Controls.Add(this.cboServiceCategory, 0, 11);
            this.pnlFilters.Controls.Add(this.label2, 0, 10);
            this.pnlFilters.Controls.Add(this.label20, 0, 8);
            this.pnlFilters.Controls.Add(this.bttnHelpVisit, 2, 0);
            this.pnlFilters.Controls.Add(this.cboSpecialty, 0, 9);
            this.pnlFilters.Controls.Add(this.gbxPatientControlPatientStatus, 0, 1);
            this.pnlFilters.Controls.Add(this.label1, 0, 2);
            this.pnlFilters.Controls.Add(this.label21, 1, 2);
            this.pnlFilters.Controls.Add(this.lblAttendingProviderSpecialtySubSpecialty, 2, 2);
            this.pnlFilters.Controls.Add(this.cboBilledEM, 2, 3);
            this.pnlFilters.Controls.Add(this.cboVariance, 1, 3);
            this.pnlFilters.Controls.Add(this.cboStatus, 0, 3);
            this.pnlFilters.Controls.Add(this.cboSubCategory, 0, 13);
            this.pnlFilters.Controls.Add(this.cboNoteMacro, 0, 15);
            this.pnlFilters.Controls.Add(this.cboReviewerUser, 0, 17);
            this.pnlFilters.Controls.Add(this.tlpEditClose, 0, 24);
            this.pnlFilters.Controls.Add(this.pnlQueryMode, 0, 21);
            this.pnlFilters.Controls.Add(this.mddRequesting, 0, 7);
            this.pnlFilters.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlFilters.Location = new System.Drawing.Point(0, 0);
            this.pnlFilters.Margin = new System.Windows.Forms.Padding(1);
            this.pnlFilters.MinimumSize = new System.Drawing.Size(220, 650);
            this.pnlFilters.Name = "pnlFilters";
            this.pnlFilters.RowCount = 25;
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.pnlFilters.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.pnlFilters.Size = new System.Drawing.Size(220, 732);
            this.pnlFilters.TabIndex = 0;
            //
            // mddAttending
            //
            this.pnlFilters.SetColumnSpan(this.mddAttending, 3);
            this.mddAttending.DataSource = null;
            this.mddAttending.DisplayMember = null;
            this.mddAttending.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mddAttending.Location = new System.Drawing.Point(4, 165);
            this.mddAttending.Margin = new System.Windows.Forms.Padding(4, 1, 11, 0);
            this.mddAttending.Name = "mddAttending";
            this.mddAttending.NoFilterText = null;
            this.mddAttending.SelectedIndex = -1;
            this.mddAttending.SelectedItems = null;
            this.mddAttending.Size = new System.Drawing.Size(201, 27);
            this.mddAttending.TabIndex = 4;
            this.mddAttending.ValueMember = null;
            this.mddAttending.SelectedUpdated += new System.EventHandler(this.FilterData);
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label7, 3);
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Navy;
            this.label7.Location = new System.Drawing.Point(8, 141);
            this.label7.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(200, 22);
            this.label7.TabIndex = 27;
            this.label7.Text = "Attending Provider";
            this.label7.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.pnlFilters.SetColumnSpan(this.label6, 3);
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.Color.Navy;
            this.label6.Location = new System.Drawing.Point(8, 193);
            this.label6.Margin = new System.Windows.Forms.Padding(8, 1, 8, 1);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 22);
            this.label6.TabIndex = 26;
            this.label6.Text = "Requesting Provider";
            this.label6.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // tlpEditClose
            //
            this.tlpEditClose.ColumnCount = 2;
            this.pnlFilters.SetColumnSpan(this.tlpEditClose, 3);
            this.tlpEditClose.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEditClose.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEditClose.Controls.Add(this.bttnClose, 1, 0);
            this.tlpEditClose.Controls.Add(this.bttnEditVisit, 0, 0);
            this.tlpEditClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpEditClose.Location = new System.Drawing.Point(0, 697);
            this.tlpEditClose.Margin = new System.Windows.Forms.Padding(0);
            this.tlpEditClose.Name = "tlpEditClose";
            this.tlpEditClose.RowCount = 1;
            this.tlpEditClose.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEditClose.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpEditClose.Size = new System.Drawing.Size(216, 31);
            this.tlpEditClose.TabIndex = 16;
            //
            // bttnClose
            //
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnClose.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClose.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnClose.FlatAppearance.BorderSize = 2;
            this.bttnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClose.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClose.Location = new System.Drawing.Point(113, 1);
            this.bttnClose.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size(98, 29);
            this.bttnClose.TabIndex = 1;
            this.bttnClose.Text = "&Close";
            this.bttnClose.UseCompatibleTextRendering = true;
            this.bttnClose.UseVisualStyleBackColor = true;
            //
            // pnlQueryMode
            //
            this.pnlFilters.SetColumnSpan(this.pnlQueryMode, 3);
            this.pnlQueryMode.Controls.Add(this.lblQueryMode);
            this.pnlQueryMode.Controls.Add(this.bttnQueryNow);
            this.pnlQueryMode.Controls.Add(this.rbtnManQueryMode);
            this.pnlQueryMode.Controls.Add(this.rbtnAutoQueryMode);
            this.pnlQueryMode.Location = new System.Drawing.Point(0, 604);
            this.pnlQueryMode.Margin = new System.Windows.Forms.Padding(0);
            this.pnlQueryMode.Name = "pnlQueryMode";
            this.pnlQueryMode.Size = new System.Drawing.Size(211, 31);
            this.pnlQueryMode.TabIndex = 13;
            //
            // lblQueryMode
            //
            this.lblQueryMode.AutoSize = true;
            this.lblQueryMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblQueryMode.ForeColor = System.Drawing.Color.Maroon;
            this.lblQueryMode.Location = new System.Drawing.Point(23, -2);
            this.lblQueryMode.Name = "lblQueryMode";
            this.lblQueryMode.Size = new System.Drawing.Size(84, 15);
            this.lblQueryMode.TabIndex = 2;
            this.lblQueryMode.Text = "Query Mode";
            //
            // bttnQueryNow
            //
            this.bttnQueryNow.BackColor = System.Drawing.SystemColors.ControlLight;
            this.bttnQueryNow.Enabled = false;
            this.bttnQueryNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnQueryNow.ForeColor = System.Drawing.Color.Maroon;
            this.bttnQueryNow.Location = new System.Drawing.Point(119, 1);
            this.bttnQueryNow.Margin = new System.Windows.Forms.Padding(5, 1, 5, 1);
            this.bttnQueryNow.Name = "bttnQueryNow";
            this.bttnQueryNow.Size = new System.Drawing.Size(90, 28);
            this.bttnQueryNow.TabIndex = 2;
            this.bttnQueryNow.Text = "Query Now";
            this.bttnQueryNow.UseVisualStyleBackColor = false;
            this.bttnQueryNow.Click += new System.EventHandler(this.bttnQueryNow_Click);
            //
            // rbtnManQueryMode
            //
            this.rbtnManQueryMode.AutoSize = true;
            this.rbtnManQueryMode.Location = new System.Drawing.Point(61, 14);
            this.rbtnManQueryMode.Name = "rbtnManQueryMode";
            this.rbtnManQueryMode.Size = new System.Drawing.Size(60, 17);
            this.rbtnManQueryMode.TabIndex = 1;
            this.rbtnManQueryMode.Text = "Manual";
            this.rbtnManQueryMode.UseVisualStyleBackColor = true;
            this.rbtnManQueryMode.CheckedChanged += new System.EventHandler(this.rbtnManQueryMode_CheckedChanged);
            //
            // rbtnAutoQueryMode
            //
            this.rbtnAutoQueryMode.AutoSize = true;
            this.rbtnAutoQueryMode.Checked = true;
            this.rbtnAutoQueryMode.Location = new System.Drawing.Point(9, 14);
            this.rbtnAutoQueryMode.Name = "rbtnAutoQueryMode";
            this.rbtnAutoQueryMode.Size = new System.Drawing.Size(47, 17);
            this.rbtnAutoQueryMode.TabIndex = 0;
            this.rbtnAutoQueryMode.TabStop = true;
            this.rbtnAutoQueryMode.Text = "Auto";
            this.rbtnAutoQueryMode.UseVisualStyleBackColor = true;
            this.rbtnAutoQueryMode.Click += new System.EventHandler(this.rbtnAutoQueryMode_Click);
            //
            // mddRequesting
            //
            this.pnlFilters.SetColumnSpan(this.mddRequesting, 3);
            this.mddRequesting.DataSource = null;
            this.mddRequesting.DisplayMember = null;
            this.mddRequesting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mddRequesting.Location = new System.Drawing.Point(4, 217);
            this.mddRequesting.Margin = new System.Windows.Forms.Padding(4, 1, 11, 0);
            this.mddRequesting.Name = "mddRequesting";
            this.mddRequesting.NoFilterText = null;
            this.mddRequesting.SelectedIndex = -1;
            this.mddRequesting.SelectedItems = null;
            this.mddRequesting.Size = new System.Drawing.Size(201, 27);
            this.mddRequesting.TabIndex = 5;
            this.mddRequesting.ValueMember = null;
            this.mddRequesting.SelectedUpdated += new System.EventHandler(this.FilterData);
            //
            // toolTip1
            //
            this.toolTip1.AutomaticDelay = 200;
            //
            // txtFinancialError
            //
            this.txtFinancialError.BackColor = System.Drawing.Color.White;
            this.txtFinancialError.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtFinancialError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFinancialError.ForeColor = System.Drawing.Color.Black;
            this.txtFinancialError.Location = new System.Drawing.Point(115, 88);
            this.txtFinancialError.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtFinancialError.Name = "txtFinancialError";
            this.txtFinancialError.ReadOnly = true;
            this.txtFinancialError.Size = new System.Drawing.Size(90, 20);
            this.txtFinancialError.TabIndex = 14;
            this.txtFinancialError.TabStop = false;
            this.txtFinancialError.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtFinancialError, "Absolute values(Under & Over added together) or Net Values(Under subtracted from " +
                    "Over); set in Preferences Panel.");
            this.txtFinancialError.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtFinancialError.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtFinancialError_MouseUp);
            //
            // lblFinancialError
            //
            this.lblFinancialError.AutoSize = true;
            this.lblFinancialError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFinancialError.ForeColor = System.Drawing.Color.Navy;
            this.lblFinancialError.Location = new System.Drawing.Point(112, 72);
            this.lblFinancialError.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblFinancialError.Name = "lblFinancialError";
            this.lblFinancialError.Size = new System.Drawing.Size(104, 13);
            this.lblFinancialError.TabIndex = 32;
            this.lblFinancialError.Text = "Gross Financial Error";
            this.lblFinancialError.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblFinancialError, "Absolute values(Under & Over added together) or Net Values(Under subtracted from " +
                    "Over); set in Preferences Panel.");
            //
            // txtWrongCategoryPercent
            //
            this.txtWrongCategoryPercent.BackColor = System.Drawing.Color.White;
            this.txtWrongCategoryPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtWrongCategoryPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWrongCategoryPercent.ForeColor = System.Drawing.Color.Black;
            this.txtWrongCategoryPercent.Location = new System.Drawing.Point(497, 47);
            this.txtWrongCategoryPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtWrongCategoryPercent.Name = "txtWrongCategoryPercent";
            this.txtWrongCategoryPercent.ReadOnly = true;
            this.txtWrongCategoryPercent.Size = new System.Drawing.Size(45, 20);
            this.txtWrongCategoryPercent.TabIndex = 8;
            this.txtWrongCategoryPercent.TabStop = false;
            this.txtWrongCategoryPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtWrongCategoryPercent, "Wrong Category visits may also be over or under billed. When combined, the Accura" +
                    "te, Under Coded, Over Coded, and Wrong Category visits may exceed the number of" +
                    " total visits.");
            this.txtWrongCategoryPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtWrongCategoryPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtWrongCategoryPercent_MouseUp);
            //
            // txtWrongCategory
            //
            this.txtWrongCategory.BackColor = System.Drawing.Color.White;
            this.txtWrongCategory.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtWrongCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtWrongCategory.ForeColor = System.Drawing.Color.Black;
            this.txtWrongCategory.Location = new System.Drawing.Point(452, 47);
            this.txtWrongCategory.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtWrongCategory.Name = "txtWrongCategory";
            this.txtWrongCategory.ReadOnly = true;
            this.txtWrongCategory.Size = new System.Drawing.Size(45, 20);
            this.txtWrongCategory.TabIndex = 7;
            this.txtWrongCategory.TabStop = false;
            this.txtWrongCategory.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.txtWrongCategory, "Wrong Category visits may also be over or under billed. When combined, the Accura" +
                    "te, Under Coded, Over Coded, and Wrong Category visits may exceed the number of" +
                    " total visits.");
            this.txtWrongCategory.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtWrongCategory.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtWrongCategory.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtWrongCategory_MouseUp);
            //
            // lblWrongCategory
            //
            this.lblWrongCategory.AutoSize = true;
            this.lblWrongCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWrongCategory.ForeColor = System.Drawing.Color.Navy;
            this.lblWrongCategory.Location = new System.Drawing.Point(449, 30);
            this.lblWrongCategory.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblWrongCategory.Name = "lblWrongCategory";
            this.lblWrongCategory.Size = new System.Drawing.Size(108, 13);
            this.lblWrongCategory.TabIndex = 16;
            this.lblWrongCategory.Text = "Wrong Category(WC)";
            this.lblWrongCategory.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.lblWrongCategory, "Wrong Category visits may also be over or under billed. When combined, the Accura" +
                    "te, Under Coded, Over Coded, and Wrong Category visits may exceed the number of" +
                    " total visits.");
            //
            // pnlTotals
            //
            this.pnlTotals.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTotals.Controls.Add(this.label4);
            this.pnlTotals.Controls.Add(this.txtModifierAccuracy);
            this.pnlTotals.Controls.Add(this.txtModifierAccuracyPercent);
            this.pnlTotals.Controls.Add(this.label5);
            this.pnlTotals.Controls.Add(this.lblInvalidTP);
            this.pnlTotals.Controls.Add(this.rtbxSelectedVisitNotes);
            this.pnlTotals.Controls.Add(this.label32);
            this.pnlTotals.Controls.Add(this.txtAccuratelyCoded);
            this.pnlTotals.Controls.Add(this.label28);
            this.pnlTotals.Controls.Add(this.lblTotalVisits);
            this.pnlTotals.Controls.Add(this.txtUserRVU);
            this.pnlTotals.Controls.Add(this.txtTotalVisits);
            this.pnlTotals.Controls.Add(this.label10);
            this.pnlTotals.Controls.Add(this.txtDiagnosisAccuracy);
            this.pnlTotals.Controls.Add(this.lblAccuratelyCoded);
            this.pnlTotals.Controls.Add(this.label11);
            this.pnlTotals.Controls.Add(this.txtAccuratelyCodedPercent);
            this.pnlTotals.Controls.Add(this.txtProcedureAccuracyPercent);
            this.pnlTotals.Controls.Add(this.label29);
            this.pnlTotals.Controls.Add(this.txtProcedureAccuracy);
            this.pnlTotals.Controls.Add(this.label12);
            this.pnlTotals.Controls.Add(this.txtUnderBilled);
            this.pnlTotals.Controls.Add(this.lblUnderCoded);
            this.pnlTotals.Controls.Add(this.txtWrongCategoryPercent);
            this.pnlTotals.Controls.Add(this.txtUnderBilledPercent);
            this.pnlTotals.Controls.Add(this.txtOverBilledPercent);
            this.pnlTotals.Controls.Add(this.label13);
            this.pnlTotals.Controls.Add(this.lblOverCoded);
            this.pnlTotals.Controls.Add(this.txtOverBilled);
            this.pnlTotals.Controls.Add(this.label15);
            this.pnlTotals.Controls.Add(this.label14);
            this.pnlTotals.Controls.Add(this.txtWrongCategory);
            this.pnlTotals.Controls.Add(this.txtDiagnosisAccuracyPercent);
            this.pnlTotals.Controls.Add(this.lblDiagnosisAccuracy);
            this.pnlTotals.Controls.Add(this.txtOverBilledAmount);
            this.pnlTotals.Controls.Add(this.txtFinancialError);
            this.pnlTotals.Controls.Add(this.lblWrongCategory);
            this.pnlTotals.Controls.Add(this.txtNonCompliantTP);
            this.pnlTotals.Controls.Add(this.lblProcedureAccuracy);
            this.pnlTotals.Controls.Add(this.label8);
            this.pnlTotals.Controls.Add(this.txtTotalPoints);
            this.pnlTotals.Controls.Add(this.txtUnderBilledAmount);
            this.pnlTotals.Controls.Add(this.label31);
            this.pnlTotals.Controls.Add(this.lblParentVisitLegend);
            this.pnlTotals.Controls.Add(this.txtNonCompliantTPPercent);
            this.pnlTotals.Controls.Add(this.txtProvRVU);
            this.pnlTotals.Controls.Add(this.label30);
            this.pnlTotals.Controls.Add(this.label3);
            this.pnlTotals.Controls.Add(this.txtTotalBilled);
            this.pnlTotals.Controls.Add(this.lblChildVisitLegend);
            this.pnlTotals.Controls.Add(this.rtxNoteMacros);
            this.pnlTotals.Controls.Add(this.lblTotalPoints);
            this.pnlTotals.Controls.Add(this.lblTotalBilled);
            this.pnlTotals.Controls.Add(this.lblFinancialError);
            this.pnlTotals.Controls.Add(this.lblUnderBilled);
            this.pnlTotals.Controls.Add(this.lblOverBilled);
            this.pnlTotals.Controls.Add(this.lblNonCompliant);
            this.pnlTotals.Controls.Add(this.lblProvRVU);
            this.pnlTotals.Location = new System.Drawing.Point(220, 515);
            this.pnlTotals.Name = "pnlTotals";
            this.pnlTotals.Size = new System.Drawing.Size(913, 214);
            this.pnlTotals.TabIndex = 53;
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Navy;
            this.label4.Location = new System.Drawing.Point(888, 50);
            this.label4.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 54;
            this.label4.Text = "%";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtModifierAccuracy
            //
            this.txtModifierAccuracy.BackColor = System.Drawing.Color.White;
            this.txtModifierAccuracy.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtModifierAccuracy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModifierAccuracy.ForeColor = System.Drawing.Color.Black;
            this.txtModifierAccuracy.Location = new System.Drawing.Point(798, 47);
            this.txtModifierAccuracy.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtModifierAccuracy.Name = "txtModifierAccuracy";
            this.txtModifierAccuracy.ReadOnly = true;
            this.txtModifierAccuracy.Size = new System.Drawing.Size(45, 20);
            this.txtModifierAccuracy.TabIndex = 51;
            this.txtModifierAccuracy.TabStop = false;
            this.txtModifierAccuracy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtModifierAccuracy.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtModifierAccuracy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtSummary_MouseUp);
            //
            // txtModifierAccuracyPercent
            //
            this.txtModifierAccuracyPercent.BackColor = System.Drawing.Color.White;
            this.txtModifierAccuracyPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtModifierAccuracyPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtModifierAccuracyPercent.ForeColor = System.Drawing.Color.Black;
            this.txtModifierAccuracyPercent.Location = new System.Drawing.Point(843, 47);
            this.txtModifierAccuracyPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtModifierAccuracyPercent.Name = "txtModifierAccuracyPercent";
            this.txtModifierAccuracyPercent.ReadOnly = true;
            this.txtModifierAccuracyPercent.Size = new System.Drawing.Size(45, 20);
            this.txtModifierAccuracyPercent.TabIndex = 52;
            this.txtModifierAccuracyPercent.TabStop = false;
            this.txtModifierAccuracyPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtModifierAccuracyPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtSummary_MouseUp);
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Navy;
            this.label5.Location = new System.Drawing.Point(795, 30);
            this.label5.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 13);
            this.label5.TabIndex = 53;
            this.label5.Text = "Modifier Accuracy";
            this.label5.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblInvalidTP
            //
            this.lblInvalidTP.AutoSize = true;
            this.lblInvalidTP.Location = new System.Drawing.Point(345, 0);
            this.lblInvalidTP.Name = "lblInvalidTP";
            this.lblInvalidTP.Size = new System.Drawing.Size(417, 26);
            this.lblInvalidTP.TabIndex = 50;
            this.lblInvalidTP.Text = "TP Code GE* or GC* indicates visit(s) using outdated Teaching Physician requireme" +
                "nts.\r\nThese visit(s) need to be edited using the current requirements.\r\n";
            //
            // rtbxSelectedVisitNotes
            //
            this.rtbxSelectedVisitNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rtbxSelectedVisitNotes.BackColor = System.Drawing.Color.White;
            this.rtbxSelectedVisitNotes.Cursor = System.Windows.Forms.Cursors.Default;
            this.rtbxSelectedVisitNotes.Location = new System.Drawing.Point(17, 109);
            this.rtbxSelectedVisitNotes.Margin = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.rtbxSelectedVisitNotes.Name = "rtbxSelectedVisitNotes";
            this.rtbxSelectedVisitNotes.ReadOnly = true;
            this.rtbxSelectedVisitNotes.Size = new System.Drawing.Size(480, 99);
            this.rtbxSelectedVisitNotes.TabIndex = 23;
            this.rtbxSelectedVisitNotes.TabStop = false;
            this.rtbxSelectedVisitNotes.Text = "";
            this.rtbxSelectedVisitNotes.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.rtbxSelectedVisitNotes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rtbxSelectedVisitNotes_MouseUp);
            //
            // label32
            //
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.ForeColor = System.Drawing.Color.Navy;
            this.label32.Location = new System.Drawing.Point(205, 50);
            this.label32.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(15, 13);
            this.label32.TabIndex = 34;
            this.label32.Text = "%";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtAccuratelyCoded
            //
            this.txtAccuratelyCoded.BackColor = System.Drawing.Color.White;
            this.txtAccuratelyCoded.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtAccuratelyCoded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAccuratelyCoded.ForeColor = System.Drawing.Color.Black;
            this.txtAccuratelyCoded.Location = new System.Drawing.Point(115, 47);
            this.txtAccuratelyCoded.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtAccuratelyCoded.Name = "txtAccuratelyCoded";
            this.txtAccuratelyCoded.ReadOnly = true;
            this.txtAccuratelyCoded.Size = new System.Drawing.Size(45, 20);
            this.txtAccuratelyCoded.TabIndex = 1;
            this.txtAccuratelyCoded.TabStop = false;
            this.txtAccuratelyCoded.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAccuratelyCoded.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtAccuratelyCoded.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtAccuratelyCoded.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtAccuratelyCoded_MouseUp);
            //
            // label28
            //
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.ForeColor = System.Drawing.Color.Navy;
            this.label28.Location = new System.Drawing.Point(1, 50);
            this.label28.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(14, 13);
            this.label28.TabIndex = 3;
            this.label28.Text = "#";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblTotalVisits
            //
            this.lblTotalVisits.AutoSize = true;
            this.lblTotalVisits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalVisits.ForeColor = System.Drawing.Color.Navy;
            this.lblTotalVisits.Location = new System.Drawing.Point(14, 30);
            this.lblTotalVisits.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTotalVisits.Name = "lblTotalVisits";
            this.lblTotalVisits.Size = new System.Drawing.Size(58, 13);
            this.lblTotalVisits.TabIndex = 2;
            this.lblTotalVisits.Text = "Total Visits";
            this.lblTotalVisits.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtUserRVU
            //
            this.txtUserRVU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUserRVU.Location = new System.Drawing.Point(566, 88);
            this.txtUserRVU.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.txtUserRVU.Name = "txtUserRVU";
            this.txtUserRVU.Size = new System.Drawing.Size(90, 20);
            this.txtUserRVU.TabIndex = 21;
            this.txtUserRVU.TabStop = false;
            this.txtUserRVU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtUserRVU.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtUserRVU.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtUserRVU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtUserRVU_MouseUp);
            //
            // txtTotalVisits
            //
            this.txtTotalVisits.BackColor = System.Drawing.Color.White;
            this.txtTotalVisits.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtTotalVisits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTotalVisits.ForeColor = System.Drawing.Color.Black;
            this.txtTotalVisits.Location = new System.Drawing.Point(17, 47);
            this.txtTotalVisits.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtTotalVisits.Name = "txtTotalVisits";
            this.txtTotalVisits.ReadOnly = true;
            this.txtTotalVisits.Size = new System.Drawing.Size(90, 20);
            this.txtTotalVisits.TabIndex = 0;
            this.txtTotalVisits.TabStop = false;
            this.txtTotalVisits.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTotalVisits.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtTotalVisits.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtTotalVisits.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTotalVisits_MouseUp);
            //
            // label10
            //
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.Color.Navy;
            this.label10.Location = new System.Drawing.Point(774, 50);
            this.label10.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(15, 13);
            this.label10.TabIndex = 28;
            this.label10.Text = "%";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtDiagnosisAccuracy
            //
            this.txtDiagnosisAccuracy.BackColor = System.Drawing.Color.White;
            this.txtDiagnosisAccuracy.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtDiagnosisAccuracy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiagnosisAccuracy.ForeColor = System.Drawing.Color.Black;
            this.txtDiagnosisAccuracy.Location = new System.Drawing.Point(684, 47);
            this.txtDiagnosisAccuracy.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtDiagnosisAccuracy.Name = "txtDiagnosisAccuracy";
            this.txtDiagnosisAccuracy.ReadOnly = true;
            this.txtDiagnosisAccuracy.Size = new System.Drawing.Size(45, 20);
            this.txtDiagnosisAccuracy.TabIndex = 11;
            this.txtDiagnosisAccuracy.TabStop = false;
            this.txtDiagnosisAccuracy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiagnosisAccuracy.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtDiagnosisAccuracy.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtDiagnosisAccuracy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtDiagnosisAccuracy_MouseUp);
            //
            // lblAccuratelyCoded
            //
            this.lblAccuratelyCoded.AutoSize = true;
            this.lblAccuratelyCoded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccuratelyCoded.ForeColor = System.Drawing.Color.Navy;
            this.lblAccuratelyCoded.Location = new System.Drawing.Point(112, 30);
            this.lblAccuratelyCoded.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblAccuratelyCoded.Name = "lblAccuratelyCoded";
            this.lblAccuratelyCoded.Size = new System.Drawing.Size(91, 13);
            this.lblAccuratelyCoded.TabIndex = 5;
            this.lblAccuratelyCoded.Text = "Accurately Coded";
            this.lblAccuratelyCoded.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // label11
            //
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Navy;
            this.label11.Location = new System.Drawing.Point(656, 50);
            this.label11.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(15, 13);
            this.label11.TabIndex = 25;
            this.label11.Text = "%";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtAccuratelyCodedPercent
            //
            this.txtAccuratelyCodedPercent.BackColor = System.Drawing.Color.White;
            this.txtAccuratelyCodedPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtAccuratelyCodedPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAccuratelyCodedPercent.ForeColor = System.Drawing.Color.Black;
            this.txtAccuratelyCodedPercent.Location = new System.Drawing.Point(160, 47);
            this.txtAccuratelyCodedPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtAccuratelyCodedPercent.Name = "txtAccuratelyCodedPercent";
            this.txtAccuratelyCodedPercent.ReadOnly = true;
            this.txtAccuratelyCodedPercent.Size = new System.Drawing.Size(45, 20);
            this.txtAccuratelyCodedPercent.TabIndex = 2;
            this.txtAccuratelyCodedPercent.TabStop = false;
            this.txtAccuratelyCodedPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAccuratelyCodedPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtAccuratelyCodedPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtAccuratelyCodedPercent_MouseUp);
            //
            // txtProcedureAccuracyPercent
            //
            this.txtProcedureAccuracyPercent.BackColor = System.Drawing.Color.White;
            this.txtProcedureAccuracyPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtProcedureAccuracyPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProcedureAccuracyPercent.ForeColor = System.Drawing.Color.Black;
            this.txtProcedureAccuracyPercent.Location = new System.Drawing.Point(611, 47);
            this.txtProcedureAccuracyPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtProcedureAccuracyPercent.Name = "txtProcedureAccuracyPercent";
            this.txtProcedureAccuracyPercent.ReadOnly = true;
            this.txtProcedureAccuracyPercent.Size = new System.Drawing.Size(45, 20);
            this.txtProcedureAccuracyPercent.TabIndex = 10;
            this.txtProcedureAccuracyPercent.TabStop = false;
            this.txtProcedureAccuracyPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtProcedureAccuracyPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtProcedureAccuracyPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtProcedureAccuracyPercent_MouseUp);
            //
            // label29
            //
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.Navy;
            this.label29.Location = new System.Drawing.Point(3, 92);
            this.label29.Margin = new System.Windows.Forms.Padding(2, 3, 0, 3);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(13, 13);
            this.label29.TabIndex = 30;
            this.label29.Text = "$";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // txtProcedureAccuracy
            //
            this.txtProcedureAccuracy.BackColor = System.Drawing.Color.White;
            this.txtProcedureAccuracy.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtProcedureAccuracy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProcedureAccuracy.ForeColor = System.Drawing.Color.Black;
            this.txtProcedureAccuracy.Location = new System.Drawing.Point(566, 47);
            this.txtProcedureAccuracy.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtProcedureAccuracy.Name = "txtProcedureAccuracy";
            this.txtProcedureAccuracy.ReadOnly = true;
            this.txtProcedureAccuracy.Size = new System.Drawing.Size(45, 20);
            this.txtProcedureAccuracy.TabIndex = 9;
            this.txtProcedureAccuracy.TabStop = false;
            this.txtProcedureAccuracy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtProcedureAccuracy.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtProcedureAccuracy.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtProcedureAccuracy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtProcedureAccuracy_MouseUp);
            //
            // label12
            //
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.Color.Navy;
            this.label12.Location = new System.Drawing.Point(205, 91);
            this.label12.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(15, 13);
            this.label12.TabIndex = 9;
            this.label12.Text = "%";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtUnderBilled
            //
            this.txtUnderBilled.BackColor = System.Drawing.Color.White;
            this.txtUnderBilled.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtUnderBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUnderBilled.ForeColor = System.Drawing.Color.Black;
            this.txtUnderBilled.Location = new System.Drawing.Point(232, 47);
            this.txtUnderBilled.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtUnderBilled.Name = "txtUnderBilled";
            this.txtUnderBilled.ReadOnly = true;
            this.txtUnderBilled.Size = new System.Drawing.Size(45, 20);
            this.txtUnderBilled.TabIndex = 3;
            this.txtUnderBilled.TabStop = false;
            this.txtUnderBilled.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtUnderBilled.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtUnderBilled.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtUnderBilled.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtUnderBilled_MouseUp);
            //
            // lblUnderCoded
            //
            this.lblUnderCoded.AutoSize = true;
            this.lblUnderCoded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnderCoded.ForeColor = System.Drawing.Color.Navy;
            this.lblUnderCoded.Location = new System.Drawing.Point(229, 30);
            this.lblUnderCoded.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblUnderCoded.Name = "lblUnderCoded";
            this.lblUnderCoded.Size = new System.Drawing.Size(100, 13);
            this.lblUnderCoded.TabIndex = 8;
            this.lblUnderCoded.Text = "Under Coded/Billed";
            this.lblUnderCoded.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtUnderBilledPercent
            //
            this.txtUnderBilledPercent.BackColor = System.Drawing.Color.White;
            this.txtUnderBilledPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtUnderBilledPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUnderBilledPercent.ForeColor = System.Drawing.Color.Black;
            this.txtUnderBilledPercent.Location = new System.Drawing.Point(277, 47);
            this.txtUnderBilledPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtUnderBilledPercent.Name = "txtUnderBilledPercent";
            this.txtUnderBilledPercent.ReadOnly = true;
            this.txtUnderBilledPercent.Size = new System.Drawing.Size(45, 20);
            this.txtUnderBilledPercent.TabIndex = 4;
            this.txtUnderBilledPercent.TabStop = false;
            this.txtUnderBilledPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtUnderBilledPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtUnderBilledPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtUnderBilledPercent_MouseUp);
            //
            // txtOverBilledPercent
            //
            this.txtOverBilledPercent.BackColor = System.Drawing.Color.White;
            this.txtOverBilledPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtOverBilledPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOverBilledPercent.ForeColor = System.Drawing.Color.Black;
            this.txtOverBilledPercent.Location = new System.Drawing.Point(388, 47);
            this.txtOverBilledPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtOverBilledPercent.Name = "txtOverBilledPercent";
            this.txtOverBilledPercent.ReadOnly = true;
            this.txtOverBilledPercent.Size = new System.Drawing.Size(45, 20);
            this.txtOverBilledPercent.TabIndex = 6;
            this.txtOverBilledPercent.TabStop = false;
            this.txtOverBilledPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtOverBilledPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtOverBilledPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtOverBilledPercent_MouseUp);
            //
            // label13
            //
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.Color.Navy;
            this.label13.Location = new System.Drawing.Point(322, 50);
            this.label13.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(15, 13);
            this.label13.TabIndex = 13;
            this.label13.Text = "%";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblOverCoded
            //
            this.lblOverCoded.AutoSize = true;
            this.lblOverCoded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOverCoded.ForeColor = System.Drawing.Color.Navy;
            this.lblOverCoded.Location = new System.Drawing.Point(340, 30);
            this.lblOverCoded.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblOverCoded.Name = "lblOverCoded";
            this.lblOverCoded.Size = new System.Drawing.Size(94, 13);
            this.lblOverCoded.TabIndex = 12;
            this.lblOverCoded.Text = "Over Coded/Billed";
            this.lblOverCoded.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtOverBilled
            //
            this.txtOverBilled.BackColor = System.Drawing.Color.White;
            this.txtOverBilled.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtOverBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOverBilled.ForeColor = System.Drawing.Color.Black;
            this.txtOverBilled.Location = new System.Drawing.Point(343, 47);
            this.txtOverBilled.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtOverBilled.Name = "txtOverBilled";
            this.txtOverBilled.ReadOnly = true;
            this.txtOverBilled.Size = new System.Drawing.Size(45, 20);
            this.txtOverBilled.TabIndex = 5;
            this.txtOverBilled.TabStop = false;
            this.txtOverBilled.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtOverBilled.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtOverBilled.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtOverBilled.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtOverBilled_MouseUp);
            //
            // label15
            //
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ForeColor = System.Drawing.Color.Navy;
            this.label15.Location = new System.Drawing.Point(542, 50);
            this.label15.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(15, 13);
            this.label15.TabIndex = 21;
            this.label15.Text = "%";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // label14
            //
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.ForeColor = System.Drawing.Color.Navy;
            this.label14.Location = new System.Drawing.Point(434, 50);
            this.label14.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(15, 13);
            this.label14.TabIndex = 17;
            this.label14.Text = "%";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtDiagnosisAccuracyPercent
            //
            this.txtDiagnosisAccuracyPercent.BackColor = System.Drawing.Color.White;
            this.txtDiagnosisAccuracyPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtDiagnosisAccuracyPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiagnosisAccuracyPercent.ForeColor = System.Drawing.Color.Black;
            this.txtDiagnosisAccuracyPercent.Location = new System.Drawing.Point(729, 47);
            this.txtDiagnosisAccuracyPercent.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.txtDiagnosisAccuracyPercent.Name = "txtDiagnosisAccuracyPercent";
            this.txtDiagnosisAccuracyPercent.ReadOnly = true;
            this.txtDiagnosisAccuracyPercent.Size = new System.Drawing.Size(45, 20);
            this.txtDiagnosisAccuracyPercent.TabIndex = 12;
            this.txtDiagnosisAccuracyPercent.TabStop = false;
            this.txtDiagnosisAccuracyPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDiagnosisAccuracyPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtDiagnosisAccuracyPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtDiagnosisAccuracyPercent_MouseUp);
            //
            // lblDiagnosisAccuracy
            //
            this.lblDiagnosisAccuracy.AutoSize = true;
            this.lblDiagnosisAccuracy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDiagnosisAccuracy.ForeColor = System.Drawing.Color.Navy;
            this.lblDiagnosisAccuracy.Location = new System.Drawing.Point(681, 30);
            this.lblDiagnosisAccuracy.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblDiagnosisAccuracy.Name = "lblDiagnosisAccuracy";
            this.lblDiagnosisAccuracy.Size = new System.Drawing.Size(101, 13);
            this.lblDiagnosisAccuracy.TabIndex = 24;
            this.lblDiagnosisAccuracy.Text = "Diagnosis Accuracy";
            this.lblDiagnosisAccuracy.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtOverBilledAmount
            //
            this.txtOverBilledAmount.BackColor = System.Drawing.Color.White;
            this.txtOverBilledAmount.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtOverBilledAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOverBilledAmount.ForeColor = System.Drawing.Color.Black;
            this.txtOverBilledAmount.Location = new System.Drawing.Point(344, 88);
            this.txtOverBilledAmount.Margin = new System.Windows.Forms.Padding(1, 3, 8, 3);
            this.txtOverBilledAmount.Name = "txtOverBilledAmount";
            this.txtOverBilledAmount.ReadOnly = true;
            this.txtOverBilledAmount.Size = new System.Drawing.Size(90, 20);
            this.txtOverBilledAmount.TabIndex = 16;
            this.txtOverBilledAmount.TabStop = false;
            this.txtOverBilledAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtOverBilledAmount.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtOverBilledAmount.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtOverBilledAmount.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtOverBilledAmount_MouseUp);
            //
            // txtNonCompliantTP
            //
            this.txtNonCompliantTP.BackColor = System.Drawing.Color.White;
            this.txtNonCompliantTP.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtNonCompliantTP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNonCompliantTP.ForeColor = System.Drawing.Color.Black;
            this.txtNonCompliantTP.Location = new System.Drawing.Point(684, 88);
            this.txtNonCompliantTP.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.txtNonCompliantTP.Name = "txtNonCompliantTP";
            this.txtNonCompliantTP.ReadOnly = true;
            this.txtNonCompliantTP.Size = new System.Drawing.Size(45, 20);
            this.txtNonCompliantTP.TabIndex = 17;
            this.txtNonCompliantTP.TabStop = false;
            this.txtNonCompliantTP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNonCompliantTP.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtNonCompliantTP.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtNonCompliantTP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtNonCompliantTP_MouseUp);
            //
            // lblProcedureAccuracy
            //
            this.lblProcedureAccuracy.AutoSize = true;
            this.lblProcedureAccuracy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcedureAccuracy.ForeColor = System.Drawing.Color.Navy;
            this.lblProcedureAccuracy.Location = new System.Drawing.Point(563, 30);
            this.lblProcedureAccuracy.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblProcedureAccuracy.Name = "lblProcedureAccuracy";
            this.lblProcedureAccuracy.Size = new System.Drawing.Size(104, 13);
            this.lblProcedureAccuracy.TabIndex = 20;
            this.lblProcedureAccuracy.Text = "Procedure Accuracy";
            this.lblProcedureAccuracy.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Navy;
            this.label8.Location = new System.Drawing.Point(774, 91);
            this.label8.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(15, 13);
            this.label8.TabIndex = 19;
            this.label8.Text = "%";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // txtTotalPoints
            //
            this.txtTotalPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTotalPoints.Location = new System.Drawing.Point(798, 88);
            this.txtTotalPoints.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.txtTotalPoints.Name = "txtTotalPoints";
            this.txtTotalPoints.Size = new System.Drawing.Size(104, 20);
            this.txtTotalPoints.TabIndex = 22;
            this.txtTotalPoints.TabStop = false;
            this.txtTotalPoints.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTotalPoints.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtTotalPoints.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtTotalPoints.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTotalPoints_MouseUp);
            //
            // txtUnderBilledAmount
            //
            this.txtUnderBilledAmount.BackColor = System.Drawing.Color.White;
            this.txtUnderBilledAmount.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtUnderBilledAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUnderBilledAmount.ForeColor = System.Drawing.Color.Black;
            this.txtUnderBilledAmount.Location = new System.Drawing.Point(232, 88);
            this.txtUnderBilledAmount.Margin = new System.Windows.Forms.Padding(1, 3, 8, 3);
            this.txtUnderBilledAmount.Name = "txtUnderBilledAmount";
            this.txtUnderBilledAmount.ReadOnly = true;
            this.txtUnderBilledAmount.Size = new System.Drawing.Size(90, 20);
            this.txtUnderBilledAmount.TabIndex = 15;
            this.txtUnderBilledAmount.TabStop = false;
            this.txtUnderBilledAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtUnderBilledAmount.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtUnderBilledAmount.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtUnderBilledAmount.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtUnderBilledAmount_MouseUp);
            //
            // label31
            //
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.ForeColor = System.Drawing.Color.Navy;
            this.label31.Location = new System.Drawing.Point(330, 91);
            this.label31.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(13, 13);
            this.label31.TabIndex = 39;
            this.label31.Text = "$";
            this.label31.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // lblParentVisitLegend
            //
            this.lblParentVisitLegend.AutoSize = true;
            this.lblParentVisitLegend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParentVisitLegend.ForeColor = System.Drawing.Color.Red;
            this.lblParentVisitLegend.Location = new System.Drawing.Point(6, 0);
            this.lblParentVisitLegend.Name = "lblParentVisitLegend";
            this.lblParentVisitLegend.Size = new System.Drawing.Size(169, 13);
            this.lblParentVisitLegend.TabIndex = 35;
            this.lblParentVisitLegend.Text = "Preventive Visits are shown in red.";
            this.lblParentVisitLegend.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtNonCompliantTPPercent
            //
            this.txtNonCompliantTPPercent.BackColor = System.Drawing.Color.White;
            this.txtNonCompliantTPPercent.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtNonCompliantTPPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNonCompliantTPPercent.ForeColor = System.Drawing.Color.Black;
            this.txtNonCompliantTPPercent.Location = new System.Drawing.Point(729, 88);
            this.txtNonCompliantTPPercent.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.txtNonCompliantTPPercent.Name = "txtNonCompliantTPPercent";
            this.txtNonCompliantTPPercent.ReadOnly = true;
            this.txtNonCompliantTPPercent.Size = new System.Drawing.Size(45, 20);
            this.txtNonCompliantTPPercent.TabIndex = 18;
            this.txtNonCompliantTPPercent.TabStop = false;
            this.txtNonCompliantTPPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNonCompliantTPPercent.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtNonCompliantTPPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtNonCompliantTPPercent_MouseUp);
            //
            // txtProvRVU
            //
            this.txtProvRVU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProvRVU.Location = new System.Drawing.Point(452, 88);
            this.txtProvRVU.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.txtProvRVU.Name = "txtProvRVU";
            this.txtProvRVU.Size = new System.Drawing.Size(90, 20);
            this.txtProvRVU.TabIndex = 20;
            this.txtProvRVU.TabStop = false;
            this.txtProvRVU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtProvRVU.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtProvRVU.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtProvRVU.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtProvRVU_MouseUp);
            //
            // label30
            //
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label30.ForeColor = System.Drawing.Color.Navy;
            this.label30.Location = new System.Drawing.Point(220, 91);
            this.label30.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(13, 13);
            this.label30.TabIndex = 36;
            this.label30.Text = "$";
            this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Navy;
            this.label3.Location = new System.Drawing.Point(563, 72);
            this.label3.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 13);
            this.label3.TabIndex = 47;
            this.label3.Text = "User RVU";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // txtTotalBilled
            //
            this.txtTotalBilled.BackColor = System.Drawing.Color.White;
            this.txtTotalBilled.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtTotalBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTotalBilled.ForeColor = System.Drawing.Color.Black;
            this.txtTotalBilled.Location = new System.Drawing.Point(17, 88);
            this.txtTotalBilled.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtTotalBilled.Name = "txtTotalBilled";
            this.txtTotalBilled.ReadOnly = true;
            this.txtTotalBilled.Size = new System.Drawing.Size(90, 20);
            this.txtTotalBilled.TabIndex = 13;
            this.txtTotalBilled.TabStop = false;
            this.txtTotalBilled.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtTotalBilled.TextChanged += new System.EventHandler(this.txtSummary_TextChanged);
            this.txtTotalBilled.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtTotalBilled.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTotalBilled_MouseUp);
            //
            // lblChildVisitLegend
            //
            this.lblChildVisitLegend.AutoSize = true;
            this.lblChildVisitLegend.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblChildVisitLegend.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.lblChildVisitLegend.Location = new System.Drawing.Point(193, 0);
            this.lblChildVisitLegend.Name = "lblChildVisitLegend";
            this.lblChildVisitLegend.Size = new System.Drawing.Size(144, 13);
            this.lblChildVisitLegend.TabIndex = 36;
            this.lblChildVisitLegend.Text = "Sick Visits are shown in blue.";
            this.lblChildVisitLegend.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // rtxNoteMacros
            //
            this.rtxNoteMacros.BackColor = System.Drawing.SystemColors.Control;
            this.rtxNoteMacros.Location = new System.Drawing.Point(497, 109);
            this.rtxNoteMacros.Margin = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.rtxNoteMacros.Name = "rtxNoteMacros";
            this.rtxNoteMacros.ReadOnly = true;
            this.rtxNoteMacros.Size = new System.Drawing.Size(406, 99);
            this.rtxNoteMacros.TabIndex = 24;
            this.rtxNoteMacros.TabStop = false;
            this.rtxNoteMacros.Text = "";
            this.rtxNoteMacros.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.rtxNoteMacros.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rtxNoteMacros_MouseUp);
            //
            // lblTotalPoints
            //
            this.lblTotalPoints.AutoSize = true;
            this.lblTotalPoints.ForeColor = System.Drawing.Color.Navy;
            this.lblTotalPoints.Location = new System.Drawing.Point(795, 72);
            this.lblTotalPoints.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTotalPoints.Name = "lblTotalPoints";
            this.lblTotalPoints.Size = new System.Drawing.Size(63, 13);
            this.lblTotalPoints.TabIndex = 49;
            this.lblTotalPoints.Text = "Total Points";
            this.lblTotalPoints.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblTotalBilled
            //
            this.lblTotalBilled.AutoSize = true;
            this.lblTotalBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalBilled.ForeColor = System.Drawing.Color.Navy;
            this.lblTotalBilled.Location = new System.Drawing.Point(14, 72);
            this.lblTotalBilled.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblTotalBilled.Name = "lblTotalBilled";
            this.lblTotalBilled.Size = new System.Drawing.Size(59, 13);
            this.lblTotalBilled.TabIndex = 29;
            this.lblTotalBilled.Text = "Total Billed";
            this.lblTotalBilled.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblUnderBilled
            //
            this.lblUnderBilled.AutoSize = true;
            this.lblUnderBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnderBilled.ForeColor = System.Drawing.Color.Navy;
            this.lblUnderBilled.Location = new System.Drawing.Point(229, 72);
            this.lblUnderBilled.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblUnderBilled.Name = "lblUnderBilled";
            this.lblUnderBilled.Size = new System.Drawing.Size(64, 13);
            this.lblUnderBilled.TabIndex = 35;
            this.lblUnderBilled.Text = "Under Billed";
            this.lblUnderBilled.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblOverBilled
            //
            this.lblOverBilled.AutoSize = true;
            this.lblOverBilled.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOverBilled.ForeColor = System.Drawing.Color.Navy;
            this.lblOverBilled.Location = new System.Drawing.Point(340, 72);
            this.lblOverBilled.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblOverBilled.Name = "lblOverBilled";
            this.lblOverBilled.Size = new System.Drawing.Size(58, 13);
            this.lblOverBilled.TabIndex = 38;
            this.lblOverBilled.Text = "Over Billed";
            this.lblOverBilled.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblNonCompliant
            //
            this.lblNonCompliant.AutoSize = true;
            this.lblNonCompliant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNonCompliant.ForeColor = System.Drawing.Color.Navy;
            this.lblNonCompliant.Location = new System.Drawing.Point(681, 72);
            this.lblNonCompliant.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblNonCompliant.Name = "lblNonCompliant";
            this.lblNonCompliant.Size = new System.Drawing.Size(106, 13);
            this.lblNonCompliant.TabIndex = 41;
            this.lblNonCompliant.Text = "Non-Compliant TP (*)";
            this.lblNonCompliant.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // lblProvRVU
            //
            this.lblProvRVU.AutoSize = true;
            this.lblProvRVU.ForeColor = System.Drawing.Color.Navy;
            this.lblProvRVU.Location = new System.Drawing.Point(449, 72);
            this.lblProvRVU.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.lblProvRVU.Name = "lblProvRVU";
            this.lblProvRVU.Size = new System.Drawing.Size(72, 13);
            this.lblProvRVU.TabIndex = 45;
            this.lblProvRVU.Text = "Provider RVU";
            this.lblProvRVU.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // Redacted
            //
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(1143, 746);
            this.Redacted.TabIndex = 103;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            //
            // lblUnlock
            //
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(335, 335);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.lblUnlock_Click);
            //
            // clickBlocker
            //
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Location = new System.Drawing.Point(-116, -10);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(1382, 768);
            this.clickBlocker.TabIndex = 266;
            //
            // frmVisitSummaries
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1134, 732);
            this.Controls.Add(this.grdVisits);
            this.Controls.Add(this.pnlTotals);
            this.Controls.Add(this.pnlFilters);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(1150, 771);
            this.Name = "frmVisitSummaries";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Visit Summaries";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmVisitSummaries_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmVisitSummaries_FormClosed);
            this.Load += new System.EventHandler(this.frmVisitSummaries_Load);
            this.Shown += new System.EventHandler(this.frmVisitSummaries_Shown);
            this.VisibleChanged += new System.EventHandler(this.frmVisitSummaries_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmVisitSummaries_KeyDown);
            this.gbxPatientControlPatientStatus.ResumeLayout(false);
            this.gbxPatientControlPatientStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdVisits)).EndInit();
            this.pnlFilters.ResumeLayout(false);
            this.pnlFilters.PerformLayout();
            this.tlpEditClose.ResumeLayout(false);
            this.pnlQueryMode.ResumeLayout(false);
            this.pnlQueryMode.PerformLayout();
            this.pnlTotals.ResumeLayout(false);
            this.pnlTotals.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
