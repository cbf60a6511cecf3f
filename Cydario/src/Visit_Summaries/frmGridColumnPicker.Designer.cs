namespace Cydario.Visit_Summaries
{
    partial class frmGridColumnPicker
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGridColumnPicker));
            this.cbxReviewer = new System.Windows.Forms.CheckBox();
            this.cbxIT = new System.Windows.Forms.CheckBox();
            this.cbxDiff = new System.Windows.Forms.CheckBox();
            this.cbxTP = new System.Windows.Forms.CheckBox();
            this.cbxDC = new System.Windows.Forms.CheckBox();
            this.cbxServiceSubCategory = new System.Windows.Forms.CheckBox();
            this.cbxServiceCategory = new System.Windows.Forms.CheckBox();
            this.cbxAuditDate = new System.Windows.Forms.CheckBox();
            this.cbxDateOfService = new System.Windows.Forms.CheckBox();
            this.cbxVariance = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.cbxPatientLastName = new System.Windows.Forms.CheckBox();
            this.cbxPatientFirstName = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.cbxProviderEM = new System.Windows.Forms.CheckBox();
            this.cbxReviewerEM = new System.Windows.Forms.CheckBox();
            this.cbxSpecialty = new System.Windows.Forms.CheckBox();
            this.cbxRequester = new System.Windows.Forms.CheckBox();
            this.cbxProviderRVU = new System.Windows.Forms.CheckBox();
            this.cbxUserRVU = new System.Windows.Forms.CheckBox();
            this.cbxHistory = new System.Windows.Forms.CheckBox();
            this.cbxExam = new System.Windows.Forms.CheckBox();
            this.cbxDecision = new System.Windows.Forms.CheckBox();
            this.cbxDOB = new System.Windows.Forms.CheckBox();
            this.cbxDiagnosisTotal = new System.Windows.Forms.CheckBox();
            this.cbxDiagnosisAccurate = new System.Windows.Forms.CheckBox();
            this.cbxOffice = new System.Windows.Forms.CheckBox();
            this.bttnSelectNone = new System.Windows.Forms.Button();
            this.bttnSelectAll = new System.Windows.Forms.Button();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.cbxPoints = new System.Windows.Forms.CheckBox();
            this.cbxPayor = new System.Windows.Forms.CheckBox();
            this.cbxFeeSchedule = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.cbxVisitID = new System.Windows.Forms.CheckBox();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.cbxRevisionDt = new System.Windows.Forms.CheckBox();
            this.cbxAdditionalProvider = new System.Windows.Forms.CheckBox();
            this.cbxSplitShared = new System.Windows.Forms.CheckBox();
            this.cbxOrigReviewer = new System.Windows.Forms.CheckBox();
            this.cbxModifierTotal = new System.Windows.Forms.CheckBox();
            this.cbxModifierAccurate = new System.Windows.Forms.CheckBox();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxReviewer
            // 
            this.cbxReviewer.AutoSize = true;
            this.cbxReviewer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxReviewer.ForeColor = System.Drawing.Color.Navy;
            this.cbxReviewer.Location = new System.Drawing.Point(316, 14);
            this.cbxReviewer.Name = "cbxReviewer";
            this.cbxReviewer.Size = new System.Drawing.Size(71, 17);
            this.cbxReviewer.TabIndex = 2;
            this.cbxReviewer.Text = "Reviewer";
            this.cbxReviewer.UseVisualStyleBackColor = true;
            // 
            // cbxIT
            // 
            this.cbxIT.AutoSize = true;
            this.cbxIT.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxIT.ForeColor = System.Drawing.Color.Navy;
            this.cbxIT.Location = new System.Drawing.Point(316, 104);
            this.cbxIT.Name = "cbxIT";
            this.cbxIT.Size = new System.Drawing.Size(36, 17);
            this.cbxIT.TabIndex = 11;
            this.cbxIT.Text = "IT";
            this.cbxIT.UseVisualStyleBackColor = true;
            // 
            // cbxDiff
            // 
            this.cbxDiff.AutoSize = true;
            this.cbxDiff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDiff.ForeColor = System.Drawing.Color.Navy;
            this.cbxDiff.Location = new System.Drawing.Point(12, 134);
            this.cbxDiff.Name = "cbxDiff";
            this.cbxDiff.Size = new System.Drawing.Size(42, 17);
            this.cbxDiff.TabIndex = 12;
            this.cbxDiff.Text = "Diff";
            this.cbxDiff.UseVisualStyleBackColor = true;
            // 
            // cbxTP
            // 
            this.cbxTP.AutoSize = true;
            this.cbxTP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxTP.ForeColor = System.Drawing.Color.Navy;
            this.cbxTP.Location = new System.Drawing.Point(12, 164);
            this.cbxTP.Name = "cbxTP";
            this.cbxTP.Size = new System.Drawing.Size(40, 17);
            this.cbxTP.TabIndex = 15;
            this.cbxTP.Text = "TP";
            this.cbxTP.UseVisualStyleBackColor = true;
            // 
            // cbxDC
            // 
            this.cbxDC.AutoSize = true;
            this.cbxDC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDC.ForeColor = System.Drawing.Color.Navy;
            this.cbxDC.Location = new System.Drawing.Point(151, 104);
            this.cbxDC.Name = "cbxDC";
            this.cbxDC.Size = new System.Drawing.Size(41, 17);
            this.cbxDC.TabIndex = 10;
            this.cbxDC.Text = "DC";
            this.cbxDC.UseVisualStyleBackColor = true;
            // 
            // cbxServiceSubCategory
            // 
            this.cbxServiceSubCategory.AutoSize = true;
            this.cbxServiceSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxServiceSubCategory.ForeColor = System.Drawing.Color.Navy;
            this.cbxServiceSubCategory.Location = new System.Drawing.Point(309, 322);
            this.cbxServiceSubCategory.Name = "cbxServiceSubCategory";
            this.cbxServiceSubCategory.Size = new System.Drawing.Size(108, 17);
            this.cbxServiceSubCategory.TabIndex = 244;
            this.cbxServiceSubCategory.Text = "SubService Type";
            this.cbxServiceSubCategory.UseVisualStyleBackColor = true;
            this.cbxServiceSubCategory.Visible = false;
            // 
            // cbxServiceCategory
            // 
            this.cbxServiceCategory.AutoSize = true;
            this.cbxServiceCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxServiceCategory.ForeColor = System.Drawing.Color.Navy;
            this.cbxServiceCategory.Location = new System.Drawing.Point(12, 74);
            this.cbxServiceCategory.Name = "cbxServiceCategory";
            this.cbxServiceCategory.Size = new System.Drawing.Size(89, 17);
            this.cbxServiceCategory.TabIndex = 6;
            this.cbxServiceCategory.Text = "Service Type";
            this.cbxServiceCategory.UseVisualStyleBackColor = true;
            // 
            // cbxAuditDate
            // 
            this.cbxAuditDate.AutoSize = true;
            this.cbxAuditDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAuditDate.ForeColor = System.Drawing.Color.Navy;
            this.cbxAuditDate.Location = new System.Drawing.Point(151, 44);
            this.cbxAuditDate.Name = "cbxAuditDate";
            this.cbxAuditDate.Size = new System.Drawing.Size(67, 17);
            this.cbxAuditDate.TabIndex = 4;
            this.cbxAuditDate.Text = "Audit Dt.";
            this.cbxAuditDate.UseVisualStyleBackColor = true;
            // 
            // cbxDateOfService
            // 
            this.cbxDateOfService.AutoSize = true;
            this.cbxDateOfService.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDateOfService.ForeColor = System.Drawing.Color.Navy;
            this.cbxDateOfService.Location = new System.Drawing.Point(12, 44);
            this.cbxDateOfService.Name = "cbxDateOfService";
            this.cbxDateOfService.Size = new System.Drawing.Size(62, 17);
            this.cbxDateOfService.TabIndex = 3;
            this.cbxDateOfService.Text = "Visit Dt.";
            this.cbxDateOfService.UseVisualStyleBackColor = true;
            // 
            // cbxVariance
            // 
            this.cbxVariance.AutoSize = true;
            this.cbxVariance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxVariance.ForeColor = System.Drawing.Color.Navy;
            this.cbxVariance.Location = new System.Drawing.Point(316, 74);
            this.cbxVariance.Name = "cbxVariance";
            this.cbxVariance.Size = new System.Drawing.Size(42, 17);
            this.cbxVariance.TabIndex = 8;
            this.cbxVariance.Text = "Var";
            this.cbxVariance.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox2.ForeColor = System.Drawing.Color.Navy;
            this.checkBox2.Location = new System.Drawing.Point(151, 314);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(45, 17);
            this.checkBox2.TabIndex = 31;
            this.checkBox2.Text = "Stat";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // cbxPatientLastName
            // 
            this.cbxPatientLastName.AutoSize = true;
            this.cbxPatientLastName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPatientLastName.ForeColor = System.Drawing.Color.Navy;
            this.cbxPatientLastName.Location = new System.Drawing.Point(12, 14);
            this.cbxPatientLastName.Name = "cbxPatientLastName";
            this.cbxPatientLastName.Size = new System.Drawing.Size(59, 17);
            this.cbxPatientLastName.TabIndex = 0;
            this.cbxPatientLastName.Text = "Pat. ID";
            this.cbxPatientLastName.UseVisualStyleBackColor = true;
            // 
            // cbxPatientFirstName
            // 
            this.cbxPatientFirstName.AutoSize = true;
            this.cbxPatientFirstName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPatientFirstName.ForeColor = System.Drawing.Color.Navy;
            this.cbxPatientFirstName.Location = new System.Drawing.Point(151, 14);
            this.cbxPatientFirstName.Name = "cbxPatientFirstName";
            this.cbxPatientFirstName.Size = new System.Drawing.Size(59, 17);
            this.cbxPatientFirstName.TabIndex = 1;
            this.cbxPatientFirstName.Text = "Patient";
            this.cbxPatientFirstName.UseVisualStyleBackColor = true;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox1.ForeColor = System.Drawing.Color.Navy;
            this.checkBox1.Location = new System.Drawing.Point(316, 44);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(65, 17);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Text = "Provider";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox3.ForeColor = System.Drawing.Color.Navy;
            this.checkBox3.Location = new System.Drawing.Point(151, 134);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(68, 17);
            this.checkBox3.TabIndex = 13;
            this.checkBox3.Text = "Resident";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // cbxProviderEM
            // 
            this.cbxProviderEM.AutoSize = true;
            this.cbxProviderEM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxProviderEM.ForeColor = System.Drawing.Color.Navy;
            this.cbxProviderEM.Location = new System.Drawing.Point(151, 74);
            this.cbxProviderEM.Name = "cbxProviderEM";
            this.cbxProviderEM.Size = new System.Drawing.Size(93, 17);
            this.cbxProviderEM.TabIndex = 7;
            this.cbxProviderEM.Text = "Provider Code";
            this.cbxProviderEM.UseVisualStyleBackColor = true;
            // 
            // cbxReviewerEM
            // 
            this.cbxReviewerEM.AutoSize = true;
            this.cbxReviewerEM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxReviewerEM.ForeColor = System.Drawing.Color.Navy;
            this.cbxReviewerEM.Location = new System.Drawing.Point(12, 104);
            this.cbxReviewerEM.Name = "cbxReviewerEM";
            this.cbxReviewerEM.Size = new System.Drawing.Size(99, 17);
            this.cbxReviewerEM.TabIndex = 9;
            this.cbxReviewerEM.Text = "Reviewer Code";
            this.cbxReviewerEM.UseVisualStyleBackColor = true;
            // 
            // cbxSpecialty
            // 
            this.cbxSpecialty.AutoSize = true;
            this.cbxSpecialty.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSpecialty.ForeColor = System.Drawing.Color.Navy;
            this.cbxSpecialty.Location = new System.Drawing.Point(316, 134);
            this.cbxSpecialty.Name = "cbxSpecialty";
            this.cbxSpecialty.Size = new System.Drawing.Size(69, 17);
            this.cbxSpecialty.TabIndex = 14;
            this.cbxSpecialty.Text = "Specialty";
            this.cbxSpecialty.UseVisualStyleBackColor = true;
            // 
            // cbxRequester
            // 
            this.cbxRequester.AutoSize = true;
            this.cbxRequester.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRequester.ForeColor = System.Drawing.Color.Navy;
            this.cbxRequester.Location = new System.Drawing.Point(12, 194);
            this.cbxRequester.Name = "cbxRequester";
            this.cbxRequester.Size = new System.Drawing.Size(75, 17);
            this.cbxRequester.TabIndex = 18;
            this.cbxRequester.Text = "Requester";
            this.cbxRequester.UseVisualStyleBackColor = true;
            // 
            // cbxProviderRVU
            // 
            this.cbxProviderRVU.AutoSize = true;
            this.cbxProviderRVU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxProviderRVU.ForeColor = System.Drawing.Color.Navy;
            this.cbxProviderRVU.Location = new System.Drawing.Point(151, 164);
            this.cbxProviderRVU.Name = "cbxProviderRVU";
            this.cbxProviderRVU.Size = new System.Drawing.Size(91, 17);
            this.cbxProviderRVU.TabIndex = 16;
            this.cbxProviderRVU.Text = "Provider RVU";
            this.cbxProviderRVU.UseVisualStyleBackColor = true;
            // 
            // cbxUserRVU
            // 
            this.cbxUserRVU.AutoSize = true;
            this.cbxUserRVU.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUserRVU.ForeColor = System.Drawing.Color.Navy;
            this.cbxUserRVU.Location = new System.Drawing.Point(316, 164);
            this.cbxUserRVU.Name = "cbxUserRVU";
            this.cbxUserRVU.Size = new System.Drawing.Size(74, 17);
            this.cbxUserRVU.TabIndex = 17;
            this.cbxUserRVU.Text = "User RVU";
            this.cbxUserRVU.UseVisualStyleBackColor = true;
            // 
            // cbxHistory
            // 
            this.cbxHistory.AutoSize = true;
            this.cbxHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHistory.ForeColor = System.Drawing.Color.Navy;
            this.cbxHistory.Location = new System.Drawing.Point(12, 224);
            this.cbxHistory.Name = "cbxHistory";
            this.cbxHistory.Size = new System.Drawing.Size(58, 17);
            this.cbxHistory.TabIndex = 21;
            this.cbxHistory.Text = "History";
            this.cbxHistory.UseVisualStyleBackColor = true;
            // 
            // cbxExam
            // 
            this.cbxExam.AutoSize = true;
            this.cbxExam.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExam.ForeColor = System.Drawing.Color.Navy;
            this.cbxExam.Location = new System.Drawing.Point(151, 194);
            this.cbxExam.Name = "cbxExam";
            this.cbxExam.Size = new System.Drawing.Size(52, 17);
            this.cbxExam.TabIndex = 19;
            this.cbxExam.Text = "Exam";
            this.cbxExam.UseVisualStyleBackColor = true;
            // 
            // cbxDecision
            // 
            this.cbxDecision.AutoSize = true;
            this.cbxDecision.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDecision.ForeColor = System.Drawing.Color.Navy;
            this.cbxDecision.Location = new System.Drawing.Point(316, 194);
            this.cbxDecision.Name = "cbxDecision";
            this.cbxDecision.Size = new System.Drawing.Size(67, 17);
            this.cbxDecision.TabIndex = 20;
            this.cbxDecision.Text = "Decision";
            this.cbxDecision.UseVisualStyleBackColor = true;
            // 
            // cbxDOB
            // 
            this.cbxDOB.AutoSize = true;
            this.cbxDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDOB.ForeColor = System.Drawing.Color.Navy;
            this.cbxDOB.Location = new System.Drawing.Point(316, 224);
            this.cbxDOB.Name = "cbxDOB";
            this.cbxDOB.Size = new System.Drawing.Size(49, 17);
            this.cbxDOB.TabIndex = 23;
            this.cbxDOB.Text = "DOB";
            this.cbxDOB.UseVisualStyleBackColor = true;
            // 
            // cbxDiagnosisTotal
            // 
            this.cbxDiagnosisTotal.AutoSize = true;
            this.cbxDiagnosisTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDiagnosisTotal.ForeColor = System.Drawing.Color.Navy;
            this.cbxDiagnosisTotal.Location = new System.Drawing.Point(12, 254);
            this.cbxDiagnosisTotal.Name = "cbxDiagnosisTotal";
            this.cbxDiagnosisTotal.Size = new System.Drawing.Size(99, 17);
            this.cbxDiagnosisTotal.TabIndex = 24;
            this.cbxDiagnosisTotal.Text = "Diagnosis Total";
            this.cbxDiagnosisTotal.UseVisualStyleBackColor = true;
            // 
            // cbxDiagnosisAccurate
            // 
            this.cbxDiagnosisAccurate.AutoSize = true;
            this.cbxDiagnosisAccurate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDiagnosisAccurate.ForeColor = System.Drawing.Color.Navy;
            this.cbxDiagnosisAccurate.Location = new System.Drawing.Point(151, 224);
            this.cbxDiagnosisAccurate.Name = "cbxDiagnosisAccurate";
            this.cbxDiagnosisAccurate.Size = new System.Drawing.Size(118, 17);
            this.cbxDiagnosisAccurate.TabIndex = 22;
            this.cbxDiagnosisAccurate.Text = "Diagnosis Accurate";
            this.cbxDiagnosisAccurate.UseVisualStyleBackColor = true;
            // 
            // cbxOffice
            // 
            this.cbxOffice.AutoSize = true;
            this.cbxOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxOffice.ForeColor = System.Drawing.Color.Navy;
            this.cbxOffice.Location = new System.Drawing.Point(151, 254);
            this.cbxOffice.Name = "cbxOffice";
            this.cbxOffice.Size = new System.Drawing.Size(54, 17);
            this.cbxOffice.TabIndex = 25;
            this.cbxOffice.Text = "Office";
            this.cbxOffice.UseVisualStyleBackColor = true;
            // 
            // bttnSelectNone
            // 
            this.bttnSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnSelectNone.Location = new System.Drawing.Point(12, 405);
            this.bttnSelectNone.Name = "bttnSelectNone";
            this.bttnSelectNone.Size = new System.Drawing.Size(75, 23);
            this.bttnSelectNone.TabIndex = 36;
            this.bttnSelectNone.Text = "Select None";
            this.bttnSelectNone.UseVisualStyleBackColor = true;
            this.bttnSelectNone.Click += new System.EventHandler(this.bttnSelectNone_Click);
            // 
            // bttnSelectAll
            // 
            this.bttnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnSelectAll.Location = new System.Drawing.Point(111, 405);
            this.bttnSelectAll.Name = "bttnSelectAll";
            this.bttnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.bttnSelectAll.TabIndex = 37;
            this.bttnSelectAll.Text = "Select All";
            this.bttnSelectAll.UseVisualStyleBackColor = true;
            this.bttnSelectAll.Click += new System.EventHandler(this.bttnSelectAll_Click);
            // 
            // bttnOK
            // 
            this.bttnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnOK.Location = new System.Drawing.Point(342, 405);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(75, 23);
            this.bttnOK.TabIndex = 39;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = true;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(243, 405);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 38;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            // 
            // cbxPoints
            // 
            this.cbxPoints.AutoSize = true;
            this.cbxPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPoints.ForeColor = System.Drawing.Color.Navy;
            this.cbxPoints.Location = new System.Drawing.Point(12, 284);
            this.cbxPoints.Name = "cbxPoints";
            this.cbxPoints.Size = new System.Drawing.Size(55, 17);
            this.cbxPoints.TabIndex = 27;
            this.cbxPoints.Text = "Points";
            this.cbxPoints.UseVisualStyleBackColor = true;
            // 
            // cbxPayor
            // 
            this.cbxPayor.AutoSize = true;
            this.cbxPayor.ForeColor = System.Drawing.Color.Navy;
            this.cbxPayor.Location = new System.Drawing.Point(316, 254);
            this.cbxPayor.Name = "cbxPayor";
            this.cbxPayor.Size = new System.Drawing.Size(53, 17);
            this.cbxPayor.TabIndex = 26;
            this.cbxPayor.Text = "Payor";
            this.cbxPayor.UseVisualStyleBackColor = true;
            // 
            // cbxFeeSchedule
            // 
            this.cbxFeeSchedule.AutoSize = true;
            this.cbxFeeSchedule.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFeeSchedule.ForeColor = System.Drawing.Color.Navy;
            this.cbxFeeSchedule.Location = new System.Drawing.Point(12, 314);
            this.cbxFeeSchedule.Name = "cbxFeeSchedule";
            this.cbxFeeSchedule.Size = new System.Drawing.Size(92, 17);
            this.cbxFeeSchedule.TabIndex = 30;
            this.cbxFeeSchedule.Text = "Fee Schedule";
            this.cbxFeeSchedule.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox4.ForeColor = System.Drawing.Color.Navy;
            this.checkBox4.Location = new System.Drawing.Point(151, 284);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(145, 17);
            this.checkBox4.TabIndex = 28;
            this.checkBox4.Text = "Audited Document Name";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // cbxVisitID
            // 
            this.cbxVisitID.AutoSize = true;
            this.cbxVisitID.ForeColor = System.Drawing.Color.Navy;
            this.cbxVisitID.Location = new System.Drawing.Point(316, 284);
            this.cbxVisitID.Name = "cbxVisitID";
            this.cbxVisitID.Size = new System.Drawing.Size(59, 17);
            this.cbxVisitID.TabIndex = 29;
            this.cbxVisitID.Text = "Visit ID";
            this.cbxVisitID.UseVisualStyleBackColor = true;
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Location = new System.Drawing.Point(0, 0);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(435, 464);
            this.clickBlocker.TabIndex = 272;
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
            this.Redacted.Size = new System.Drawing.Size(435, 413);
            this.Redacted.TabIndex = 273;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 45F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(4, 157);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(426, 69);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // cbxRevisionDt
            // 
            this.cbxRevisionDt.AutoSize = true;
            this.cbxRevisionDt.ForeColor = System.Drawing.Color.Navy;
            this.cbxRevisionDt.Location = new System.Drawing.Point(316, 314);
            this.cbxRevisionDt.Name = "cbxRevisionDt";
            this.cbxRevisionDt.Size = new System.Drawing.Size(84, 17);
            this.cbxRevisionDt.TabIndex = 32;
            this.cbxRevisionDt.Text = "Revision Dt.";
            this.cbxRevisionDt.UseVisualStyleBackColor = true;
            // 
            // cbxAdditionalProvider
            // 
            this.cbxAdditionalProvider.AutoSize = true;
            this.cbxAdditionalProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAdditionalProvider.ForeColor = System.Drawing.Color.Navy;
            this.cbxAdditionalProvider.Location = new System.Drawing.Point(12, 344);
            this.cbxAdditionalProvider.Name = "cbxAdditionalProvider";
            this.cbxAdditionalProvider.Size = new System.Drawing.Size(114, 17);
            this.cbxAdditionalProvider.TabIndex = 33;
            this.cbxAdditionalProvider.Text = "Additional Provider";
            this.cbxAdditionalProvider.UseVisualStyleBackColor = true;
            // 
            // cbxSplitShared
            // 
            this.cbxSplitShared.AutoSize = true;
            this.cbxSplitShared.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSplitShared.ForeColor = System.Drawing.Color.Navy;
            this.cbxSplitShared.Location = new System.Drawing.Point(151, 344);
            this.cbxSplitShared.Name = "cbxSplitShared";
            this.cbxSplitShared.Size = new System.Drawing.Size(85, 17);
            this.cbxSplitShared.TabIndex = 34;
            this.cbxSplitShared.Text = "Split/Shared";
            this.cbxSplitShared.UseVisualStyleBackColor = true;
            // 
            // cbxOrigReviewer
            // 
            this.cbxOrigReviewer.AutoSize = true;
            this.cbxOrigReviewer.ForeColor = System.Drawing.Color.Navy;
            this.cbxOrigReviewer.Location = new System.Drawing.Point(316, 344);
            this.cbxOrigReviewer.Name = "cbxOrigReviewer";
            this.cbxOrigReviewer.Size = new System.Drawing.Size(109, 17);
            this.cbxOrigReviewer.TabIndex = 35;
            this.cbxOrigReviewer.Text = "Original Reviewer";
            this.cbxOrigReviewer.UseVisualStyleBackColor = true;
            // 
            // cbxModifierTotal
            // 
            this.cbxModifierTotal.AutoSize = true;
            this.cbxModifierTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxModifierTotal.ForeColor = System.Drawing.Color.Navy;
            this.cbxModifierTotal.Location = new System.Drawing.Point(12, 374);
            this.cbxModifierTotal.Name = "cbxModifierTotal";
            this.cbxModifierTotal.Size = new System.Drawing.Size(90, 17);
            this.cbxModifierTotal.TabIndex = 274;
            this.cbxModifierTotal.Text = "Modifier Total";
            this.cbxModifierTotal.UseVisualStyleBackColor = true;
            // 
            // cbxModifierAccurate
            // 
            this.cbxModifierAccurate.AutoSize = true;
            this.cbxModifierAccurate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxModifierAccurate.ForeColor = System.Drawing.Color.Navy;
            this.cbxModifierAccurate.Location = new System.Drawing.Point(151, 374);
            this.cbxModifierAccurate.Name = "cbxModifierAccurate";
            this.cbxModifierAccurate.Size = new System.Drawing.Size(109, 17);
            this.cbxModifierAccurate.TabIndex = 275;
            this.cbxModifierAccurate.Text = "Modifier Accurate";
            this.cbxModifierAccurate.UseVisualStyleBackColor = true;
            // 
            // frmGridColumnPicker
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(429, 440);
            this.Controls.Add(this.cbxModifierAccurate);
            this.Controls.Add(this.cbxModifierTotal);
            this.Controls.Add(this.cbxRevisionDt);
            this.Controls.Add(this.cbxVisitID);
            this.Controls.Add(this.checkBox4);
            this.Controls.Add(this.cbxFeeSchedule);
            this.Controls.Add(this.cbxPayor);
            this.Controls.Add(this.cbxPoints);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnSelectNone);
            this.Controls.Add(this.bttnSelectAll);
            this.Controls.Add(this.cbxProviderEM);
            this.Controls.Add(this.cbxReviewerEM);
            this.Controls.Add(this.checkBox3);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.cbxReviewer);
            this.Controls.Add(this.cbxIT);
            this.Controls.Add(this.cbxDiff);
            this.Controls.Add(this.cbxTP);
            this.Controls.Add(this.cbxDC);
            this.Controls.Add(this.cbxServiceSubCategory);
            this.Controls.Add(this.cbxServiceCategory);
            this.Controls.Add(this.cbxAuditDate);
            this.Controls.Add(this.cbxDateOfService);
            this.Controls.Add(this.cbxVariance);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.cbxPatientLastName);
            this.Controls.Add(this.cbxPatientFirstName);
            this.Controls.Add(this.cbxSpecialty);
            this.Controls.Add(this.cbxRequester);
            this.Controls.Add(this.cbxProviderRVU);
            this.Controls.Add(this.cbxUserRVU);
            this.Controls.Add(this.cbxHistory);
            this.Controls.Add(this.cbxExam);
            this.Controls.Add(this.cbxDecision);
            this.Controls.Add(this.cbxDOB);
            this.Controls.Add(this.cbxDiagnosisTotal);
            this.Controls.Add(this.cbxDiagnosisAccurate);
            this.Controls.Add(this.cbxOffice);
            this.Controls.Add(this.cbxSplitShared);
            this.Controls.Add(this.cbxAdditionalProvider);
            this.Controls.Add(this.cbxOrigReviewer);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGridColumnPicker";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose Columns";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGridColumnPicker_FormClosed);
            this.Load += new System.EventHandler(this.frmGridColumnPicker_Load);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbxReviewer;
        private System.Windows.Forms.CheckBox cbxIT;
        private System.Windows.Forms.CheckBox cbxDiff;
        private System.Windows.Forms.CheckBox cbxTP;
        private System.Windows.Forms.CheckBox cbxDC;
        private System.Windows.Forms.CheckBox cbxServiceSubCategory;
        private System.Windows.Forms.CheckBox cbxServiceCategory;
        private System.Windows.Forms.CheckBox cbxAuditDate;
        private System.Windows.Forms.CheckBox cbxDateOfService;
        private System.Windows.Forms.CheckBox cbxVariance;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox cbxPatientLastName;
        private System.Windows.Forms.CheckBox cbxPatientFirstName;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox cbxProviderEM;
        private System.Windows.Forms.CheckBox cbxReviewerEM;
        private System.Windows.Forms.CheckBox cbxSpecialty;
        private System.Windows.Forms.CheckBox cbxRequester;
        private System.Windows.Forms.CheckBox cbxProviderRVU;
        private System.Windows.Forms.CheckBox cbxUserRVU;
        private System.Windows.Forms.CheckBox cbxHistory;
        private System.Windows.Forms.CheckBox cbxExam;
        private System.Windows.Forms.CheckBox cbxDecision;
        private System.Windows.Forms.CheckBox cbxDOB;
        private System.Windows.Forms.CheckBox cbxDiagnosisTotal;
        private System.Windows.Forms.CheckBox cbxDiagnosisAccurate;
        private System.Windows.Forms.CheckBox cbxOffice;
        private System.Windows.Forms.Button bttnSelectNone;
        private System.Windows.Forms.Button bttnSelectAll;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.CheckBox cbxPoints;
        private System.Windows.Forms.CheckBox cbxPayor;
        private System.Windows.Forms.CheckBox cbxFeeSchedule;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox cbxVisitID;
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.CheckBox cbxRevisionDt;
        private System.Windows.Forms.CheckBox cbxSplitShared;
        private System.Windows.Forms.CheckBox cbxAdditionalProvider;
        private System.Windows.Forms.CheckBox cbxOrigReviewer;
        private System.Windows.Forms.CheckBox cbxModifierAccurate;
        private System.Windows.Forms.CheckBox cbxModifierTotal;
    }
}
