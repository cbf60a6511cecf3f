namespace Cydario.End
{
    partial class ctrlEndDxEM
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlModifiers = new System.Windows.Forms.Panel();
            this.pnlAddons = new System.Windows.Forms.Panel();
            this.pnlProcedure = new System.Windows.Forms.Panel();
            this.tlpPnlProcedure = new System.Windows.Forms.TableLayoutPanel();
            this.grpAddon = new System.Windows.Forms.GroupBox();
            this.tlpAddOnGroup = new System.Windows.Forms.TableLayoutPanel();
            this.cboAddon = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlAddonNudMargin = new System.Windows.Forms.Panel();
            this.nmuMultiplier = new System.Windows.Forms.NumericUpDown();
            this.cboProcedure = new System.Windows.Forms.ComboBox();
            this.cboModifier = new System.Windows.Forms.ComboBox();
            this.lblProcedureName = new System.Windows.Forms.Label();
            this.lblModifier = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.bttnPreferTime = new System.Windows.Forms.Button();
            this.bttnMDMRequired = new System.Windows.Forms.Button();
            this.pnlDiagnoses = new System.Windows.Forms.Panel();
            this.pnlProcedureCodes = new System.Windows.Forms.Panel();
            this.pnlDiagnosisSelection = new System.Windows.Forms.Panel();
            this.tlpPanelDiagnosis = new System.Windows.Forms.TableLayoutPanel();
            this.txtDiagnosis = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.bttnDxAgree = new System.Windows.Forms.Button();
            this.pnlDiagnosisCodes = new System.Windows.Forms.Panel();
            this.pnlProcedure.SuspendLayout();
            this.tlpPnlProcedure.SuspendLayout();
            this.grpAddon.SuspendLayout();
            this.tlpAddOnGroup.SuspendLayout();
            this.pnlAddonNudMargin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmuMultiplier)).BeginInit();
            this.pnlDiagnosisSelection.SuspendLayout();
            this.tlpPanelDiagnosis.SuspendLayout();
            this.pnlDiagnosisCodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlModifiers
            // 
            this.pnlModifiers.AutoSize = true;
            this.pnlModifiers.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlModifiers.Location = new System.Drawing.Point(0, 123);
            this.pnlModifiers.Name = "pnlModifiers";
            this.pnlModifiers.Size = new System.Drawing.Size(350, 0);
            this.pnlModifiers.TabIndex = 82;
            // 
            // pnlAddons
            // 
            this.pnlAddons.AutoSize = true;
            this.pnlAddons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlAddons.Location = new System.Drawing.Point(0, 123);
            this.pnlAddons.Name = "pnlAddons";
            this.pnlAddons.Size = new System.Drawing.Size(350, 0);
            this.pnlAddons.TabIndex = 83;
            // 
            // pnlProcedure
            // 
            this.pnlProcedure.AutoSize = true;
            this.pnlProcedure.Controls.Add(this.tlpPnlProcedure);
            this.pnlProcedure.Controls.Add(this.lblCode);
            this.pnlProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedure.Location = new System.Drawing.Point(0, 0);
            this.pnlProcedure.Name = "pnlProcedure";
            this.pnlProcedure.Padding = new System.Windows.Forms.Padding(3, 10, 5, 5);
            this.pnlProcedure.Size = new System.Drawing.Size(350, 123);
            this.pnlProcedure.TabIndex = 1;
            this.pnlProcedure.TabStop = true;
            // 
            // tlpPnlProcedure
            // 
            this.tlpPnlProcedure.ColumnCount = 3;
            this.tlpPnlProcedure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
            this.tlpPnlProcedure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tlpPnlProcedure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tlpPnlProcedure.Controls.Add(this.grpAddon, 2, 0);
            this.tlpPnlProcedure.Controls.Add(this.cboProcedure, 0, 1);
            this.tlpPnlProcedure.Controls.Add(this.cboModifier, 1, 1);
            this.tlpPnlProcedure.Controls.Add(this.lblProcedureName, 0, 0);
            this.tlpPnlProcedure.Controls.Add(this.lblModifier, 1, 0);
            this.tlpPnlProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpPnlProcedure.Location = new System.Drawing.Point(3, 50);
            this.tlpPnlProcedure.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.tlpPnlProcedure.Name = "tlpPnlProcedure";
            this.tlpPnlProcedure.RowCount = 2;
            this.tlpPnlProcedure.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPnlProcedure.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpPnlProcedure.Size = new System.Drawing.Size(342, 68);
            this.tlpPnlProcedure.TabIndex = 0;
            // 
            // grpAddon
            // 
            this.grpAddon.Controls.Add(this.tlpAddOnGroup);
            this.grpAddon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAddon.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.25F, System.Drawing.FontStyle.Bold);
            this.grpAddon.ForeColor = System.Drawing.Color.Navy;
            this.grpAddon.Location = new System.Drawing.Point(188, 1);
            this.grpAddon.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.grpAddon.Name = "grpAddon";
            this.grpAddon.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.tlpPnlProcedure.SetRowSpan(this.grpAddon, 2);
            this.grpAddon.Size = new System.Drawing.Size(154, 66);
            this.grpAddon.TabIndex = 3;
            this.grpAddon.TabStop = false;
            // 
            // tlpAddOnGroup
            // 
            this.tlpAddOnGroup.AutoSize = true;
            this.tlpAddOnGroup.ColumnCount = 2;
            this.tlpAddOnGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tlpAddOnGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tlpAddOnGroup.Controls.Add(this.cboAddon, 1, 1);
            this.tlpAddOnGroup.Controls.Add(this.label2, 1, 0);
            this.tlpAddOnGroup.Controls.Add(this.label1, 0, 0);
            this.tlpAddOnGroup.Controls.Add(this.pnlAddonNudMargin, 0, 1);
            this.tlpAddOnGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpAddOnGroup.Location = new System.Drawing.Point(2, 10);
            this.tlpAddOnGroup.Margin = new System.Windows.Forms.Padding(0);
            this.tlpAddOnGroup.Name = "tlpAddOnGroup";
            this.tlpAddOnGroup.RowCount = 2;
            this.tlpAddOnGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAddOnGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tlpAddOnGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpAddOnGroup.Size = new System.Drawing.Size(150, 56);
            this.tlpAddOnGroup.TabIndex = 15;
            // 
            // cboAddon
            // 
            this.cboAddon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboAddon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAddon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.cboAddon.FormattingEnabled = true;
            this.cboAddon.IntegralHeight = false;
            this.cboAddon.Location = new System.Drawing.Point(63, 30);
            this.cboAddon.Name = "cboAddon";
            this.cboAddon.Size = new System.Drawing.Size(84, 23);
            this.cboAddon.TabIndex = 1;
            this.cboAddon.SelectedIndexChanged += new System.EventHandler(this.cboAddon_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.Navy;
            this.label2.Location = new System.Drawing.Point(65, 10);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "Add on Code";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Navy;
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "Add on #";
            // 
            // pnlAddonNudMargin
            // 
            this.pnlAddonNudMargin.Controls.Add(this.nmuMultiplier);
            this.pnlAddonNudMargin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAddonNudMargin.Location = new System.Drawing.Point(3, 30);
            this.pnlAddonNudMargin.Name = "pnlAddonNudMargin";
            this.pnlAddonNudMargin.Size = new System.Drawing.Size(54, 23);
            this.pnlAddonNudMargin.TabIndex = 0;
            // 
            // nmuMultiplier
            // 
            this.nmuMultiplier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmuMultiplier.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.nmuMultiplier.Location = new System.Drawing.Point(0, 0);
            this.nmuMultiplier.Margin = new System.Windows.Forms.Padding(0);
            this.nmuMultiplier.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nmuMultiplier.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmuMultiplier.Name = "nmuMultiplier";
            this.nmuMultiplier.Size = new System.Drawing.Size(54, 23);
            this.nmuMultiplier.TabIndex = 0;
            this.nmuMultiplier.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cboProcedure
            // 
            this.cboProcedure.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboProcedure.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboProcedure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboProcedure.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.cboProcedure.FormattingEnabled = true;
            this.cboProcedure.IntegralHeight = false;
            this.cboProcedure.Location = new System.Drawing.Point(3, 41);
            this.cboProcedure.MaxDropDownItems = 15;
            this.cboProcedure.Name = "cboProcedure";
            this.cboProcedure.Size = new System.Drawing.Size(113, 23);
            this.cboProcedure.TabIndex = 0;
            this.cboProcedure.SelectedValueChanged += new System.EventHandler(this.cboProcedure_SelectedValueChanged);
            this.cboProcedure.TextChanged += new System.EventHandler(this.cboProcedure_TextChanged);
            this.cboProcedure.Leave += new System.EventHandler(this.cboProcedure_Leave);
            this.cboProcedure.Resize += new System.EventHandler(this.cboProcedure_Resize);
            // 
            // cboModifier
            // 
            this.cboModifier.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboModifier.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboModifier.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboModifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboModifier.FormattingEnabled = true;
            this.cboModifier.IntegralHeight = false;
            this.cboModifier.Location = new System.Drawing.Point(122, 41);
            this.cboModifier.MaxDropDownItems = 15;
            this.cboModifier.MaxLength = 50;
            this.cboModifier.Name = "cboModifier";
            this.cboModifier.Size = new System.Drawing.Size(62, 23);
            this.cboModifier.TabIndex = 1;
            this.cboModifier.DropDown += new System.EventHandler(this.cboModifier_DropDown);
            this.cboModifier.SelectedIndexChanged += new System.EventHandler(this.cboModifierSelectedIndexChanged);
            this.cboModifier.DropDownClosed += new System.EventHandler(this.cboModifier_DropDownClosed);
            this.cboModifier.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboModifier_KeyUp);
            // 
            // lblProcedureName
            // 
            this.lblProcedureName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblProcedureName.AutoSize = true;
            this.lblProcedureName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcedureName.ForeColor = System.Drawing.Color.Navy;
            this.lblProcedureName.Location = new System.Drawing.Point(5, 21);
            this.lblProcedureName.Margin = new System.Windows.Forms.Padding(5, 0, 3, 5);
            this.lblProcedureName.Name = "lblProcedureName";
            this.lblProcedureName.Size = new System.Drawing.Size(75, 12);
            this.lblProcedureName.TabIndex = 2;
            this.lblProcedureName.Text = "Provider E&&M";
            this.lblProcedureName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModifier
            // 
            this.lblModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblModifier.AutoSize = true;
            this.lblModifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifier.ForeColor = System.Drawing.Color.Navy;
            this.lblModifier.Location = new System.Drawing.Point(124, 21);
            this.lblModifier.Margin = new System.Windows.Forms.Padding(5, 0, 3, 5);
            this.lblModifier.Name = "lblModifier";
            this.lblModifier.Size = new System.Drawing.Size(47, 12);
            this.lblModifier.TabIndex = 4;
            this.lblModifier.Text = "Modifier";
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCode.ForeColor = System.Drawing.Color.Navy;
            this.lblCode.Location = new System.Drawing.Point(3, 10);
            this.lblCode.Margin = new System.Windows.Forms.Padding(3);
            this.lblCode.MaximumSize = new System.Drawing.Size(190, 60);
            this.lblCode.MinimumSize = new System.Drawing.Size(160, 20);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(187, 40);
            this.lblCode.TabIndex = 11;
            this.lblCode.Text = "99291/99292x3/99481x1/G2211";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCode.TextChanged += new System.EventHandler(this.lblCode_TextChanged);
            // 
            // bttnPreferTime
            // 
            this.bttnPreferTime.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.bttnPreferTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPreferTime.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPreferTime.Location = new System.Drawing.Point(159, 4);
            this.bttnPreferTime.Name = "bttnPreferTime";
            this.bttnPreferTime.Size = new System.Drawing.Size(86, 26);
            this.bttnPreferTime.TabIndex = 0;
            this.bttnPreferTime.Text = "Prefer Time";
            this.bttnPreferTime.UseVisualStyleBackColor = true;
            this.bttnPreferTime.Click += new System.EventHandler(this.bttnPreferTime_Click);
            this.bttnPreferTime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bttnPreferTime_MouseMove);
            // 
            // bttnMDMRequired
            // 
            this.bttnMDMRequired.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.bttnMDMRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnMDMRequired.ForeColor = System.Drawing.Color.Maroon;
            this.bttnMDMRequired.Location = new System.Drawing.Point(247, 4);
            this.bttnMDMRequired.Name = "bttnMDMRequired";
            this.bttnMDMRequired.Size = new System.Drawing.Size(94, 26);
            this.bttnMDMRequired.TabIndex = 1;
            this.bttnMDMRequired.Text = "Require MDM";
            this.bttnMDMRequired.UseVisualStyleBackColor = true;
            this.bttnMDMRequired.Click += new System.EventHandler(this.bttnMDMRequired_Click);
            this.bttnMDMRequired.MouseMove += new System.Windows.Forms.MouseEventHandler(this.bttnMDMRequired_MouseMove);
            // 
            // pnlDiagnoses
            // 
            this.pnlDiagnoses.AutoSize = true;
            this.pnlDiagnoses.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnoses.Location = new System.Drawing.Point(0, 0);
            this.pnlDiagnoses.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDiagnoses.Name = "pnlDiagnoses";
            this.pnlDiagnoses.Size = new System.Drawing.Size(350, 0);
            this.pnlDiagnoses.TabIndex = 84;
            // 
            // pnlProcedureCodes
            // 
            this.pnlProcedureCodes.AutoSize = true;
            this.pnlProcedureCodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedureCodes.Location = new System.Drawing.Point(0, 123);
            this.pnlProcedureCodes.Name = "pnlProcedureCodes";
            this.pnlProcedureCodes.Size = new System.Drawing.Size(350, 0);
            this.pnlProcedureCodes.TabIndex = 85;
            // 
            // pnlDiagnosisSelection
            // 
            this.pnlDiagnosisSelection.Controls.Add(this.tlpPanelDiagnosis);
            this.pnlDiagnosisSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisSelection.Location = new System.Drawing.Point(0, 123);
            this.pnlDiagnosisSelection.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
            this.pnlDiagnosisSelection.Name = "pnlDiagnosisSelection";
            this.pnlDiagnosisSelection.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlDiagnosisSelection.Size = new System.Drawing.Size(350, 34);
            this.pnlDiagnosisSelection.TabIndex = 2;
            this.pnlDiagnosisSelection.TabStop = true;
            // 
            // tlpPanelDiagnosis
            // 
            this.tlpPanelDiagnosis.AutoSize = true;
            this.tlpPanelDiagnosis.ColumnCount = 3;
            this.tlpPanelDiagnosis.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.73256F));
            this.tlpPanelDiagnosis.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.62791F));
            this.tlpPanelDiagnosis.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 20.63953F));
            this.tlpPanelDiagnosis.Controls.Add(this.txtDiagnosis, 0, 0);
            this.tlpPanelDiagnosis.Controls.Add(this.label32, 1, 0);
            this.tlpPanelDiagnosis.Controls.Add(this.bttnDxAgree, 2, 0);
            this.tlpPanelDiagnosis.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpPanelDiagnosis.Location = new System.Drawing.Point(3, 4);
            this.tlpPanelDiagnosis.Name = "tlpPanelDiagnosis";
            this.tlpPanelDiagnosis.RowCount = 1;
            this.tlpPanelDiagnosis.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPanelDiagnosis.Size = new System.Drawing.Size(344, 28);
            this.tlpPanelDiagnosis.TabIndex = 0;
            // 
            // txtDiagnosis
            // 
            this.txtDiagnosis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDiagnosis.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiagnosis.Location = new System.Drawing.Point(3, 3);
            this.txtDiagnosis.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.txtDiagnosis.MaxLength = 255;
            this.txtDiagnosis.Name = "txtDiagnosis";
            this.txtDiagnosis.Size = new System.Drawing.Size(222, 21);
            this.txtDiagnosis.TabIndex = 0;
            this.txtDiagnosis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtDiagnosis_KeyUp);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Dock = System.Windows.Forms.DockStyle.Left;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.ForeColor = System.Drawing.Color.Navy;
            this.label32.Location = new System.Drawing.Point(236, 3);
            this.label32.Margin = new System.Windows.Forms.Padding(3);
            this.label32.MaximumSize = new System.Drawing.Size(35, 0);
            this.label32.MinimumSize = new System.Drawing.Size(26, 22);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(26, 22);
            this.label32.TabIndex = 1;
            this.label32.Text = "Dx";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bttnDxAgree
            // 
            this.bttnDxAgree.AutoSize = true;
            this.bttnDxAgree.Dock = System.Windows.Forms.DockStyle.Right;
            this.bttnDxAgree.Location = new System.Drawing.Point(298, 2);
            this.bttnDxAgree.Margin = new System.Windows.Forms.Padding(3, 2, 2, 3);
            this.bttnDxAgree.MaximumSize = new System.Drawing.Size(0, 23);
            this.bttnDxAgree.MinimumSize = new System.Drawing.Size(42, 23);
            this.bttnDxAgree.Name = "bttnDxAgree";
            this.bttnDxAgree.Size = new System.Drawing.Size(44, 23);
            this.bttnDxAgree.TabIndex = 2;
            this.bttnDxAgree.Text = "Same";
            this.bttnDxAgree.UseVisualStyleBackColor = true;
            this.bttnDxAgree.Click += new System.EventHandler(this.bttnDxAgree_Click);
            // 
            // pnlDiagnosisCodes
            // 
            this.pnlDiagnosisCodes.AutoSize = true;
            this.pnlDiagnosisCodes.Controls.Add(this.pnlDiagnoses);
            this.pnlDiagnosisCodes.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlDiagnosisCodes.Location = new System.Drawing.Point(0, 157);
            this.pnlDiagnosisCodes.Name = "pnlDiagnosisCodes";
            this.pnlDiagnosisCodes.Size = new System.Drawing.Size(350, 0);
            this.pnlDiagnosisCodes.TabIndex = 87;
            // 
            // ctrlEndDxEM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.bttnMDMRequired);
            this.Controls.Add(this.bttnPreferTime);
            this.Controls.Add(this.pnlDiagnosisCodes);
            this.Controls.Add(this.pnlDiagnosisSelection);
            this.Controls.Add(this.pnlProcedureCodes);
            this.Controls.Add(this.pnlModifiers);
            this.Controls.Add(this.pnlAddons);
            this.Controls.Add(this.pnlProcedure);
            this.MinimumSize = new System.Drawing.Size(350, 0);
            this.Name = "ctrlEndDxEM";
            this.Size = new System.Drawing.Size(350, 157);
            this.Load += new System.EventHandler(this.ctrlEndProc_Load);
            this.VisibleChanged += new System.EventHandler(this.ctrlEndDxEM_VisibleChanged);
            this.Resize += new System.EventHandler(this.ctrlEndDxEm_Resize);
            this.pnlProcedure.ResumeLayout(false);
            this.pnlProcedure.PerformLayout();
            this.tlpPnlProcedure.ResumeLayout(false);
            this.tlpPnlProcedure.PerformLayout();
            this.grpAddon.ResumeLayout(false);
            this.grpAddon.PerformLayout();
            this.tlpAddOnGroup.ResumeLayout(false);
            this.tlpAddOnGroup.PerformLayout();
            this.pnlAddonNudMargin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nmuMultiplier)).EndInit();
            this.pnlDiagnosisSelection.ResumeLayout(false);
            this.pnlDiagnosisSelection.PerformLayout();
            this.tlpPanelDiagnosis.ResumeLayout(false);
            this.tlpPanelDiagnosis.PerformLayout();
            this.pnlDiagnosisCodes.ResumeLayout(false);
            this.pnlDiagnosisCodes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlModifiers;
        private System.Windows.Forms.Panel pnlProcedure;
        private System.Windows.Forms.Label lblModifier;
        private System.Windows.Forms.ComboBox cboModifier;
        private System.Windows.Forms.Label lblProcedureName;
        private System.Windows.Forms.Panel pnlDiagnoses;
        private System.Windows.Forms.Panel pnlProcedureCodes;
        private System.Windows.Forms.Panel pnlDiagnosisSelection;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlDiagnosisCodes;
        private System.Windows.Forms.TextBox txtDiagnosis;
        private System.Windows.Forms.Button bttnDxAgree;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboAddon;
        private System.Windows.Forms.ComboBox cboProcedure;
        private System.Windows.Forms.GroupBox grpAddon;
        private System.Windows.Forms.Panel pnlAddons;
        private System.Windows.Forms.TableLayoutPanel tlpPnlProcedure;
        private System.Windows.Forms.TableLayoutPanel tlpAddOnGroup;
        private System.Windows.Forms.TableLayoutPanel tlpPanelDiagnosis;
        private System.Windows.Forms.Button bttnMDMRequired;
        private System.Windows.Forms.Button bttnPreferTime;
        private System.Windows.Forms.Panel pnlAddonNudMargin;
        private System.Windows.Forms.NumericUpDown nmuMultiplier;
    }
}
