namespace Cydario.Licensing
{
    partial class ctrlSelectActivation
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvLicenses = new System.Windows.Forms.DataGridView();
            this.ActivationID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MibemexProduct = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InteliCurve = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.InteliNote = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.MibemexExpiration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InteliCurveExpiration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InteliNoteExpiration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bttnSelect = new System.Windows.Forms.Button();
            this.bttnBack = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenses)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvLicenses
            // 
            this.dgvLicenses.AllowUserToAddRows = false;
            this.dgvLicenses.AllowUserToDeleteRows = false;
            this.dgvLicenses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvLicenses.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.dgvLicenses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLicenses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ActivationID,
            this.MibemexProduct,
            this.InteliCurve,
            this.InteliNote,
            this.MibemexExpiration,
            this.InteliCurveExpiration,
            this.InteliNoteExpiration,
            this.Data});
            this.dgvLicenses.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvLicenses.Location = new System.Drawing.Point(12, 29);
            this.dgvLicenses.MultiSelect = false;
            this.dgvLicenses.Name = "dgvLicenses";
            this.dgvLicenses.ReadOnly = true;
            this.dgvLicenses.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvLicenses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvLicenses.Size = new System.Drawing.Size(624, 132);
            this.dgvLicenses.TabIndex = 0;
            // 
            // ActivationID
            // 
            this.ActivationID.DataPropertyName = "ActivationID";
            this.ActivationID.HeaderText = "ActivationID";
            this.ActivationID.Name = "ActivationID";
            this.ActivationID.ReadOnly = true;
            this.ActivationID.Visible = false;
            this.ActivationID.Width = 90;
            // 
            // MibemexProduct
            // 
            this.MibemexProduct.DataPropertyName = "Mibemex Product";
            this.MibemexProduct.HeaderText = "Mibemex Product";
            this.MibemexProduct.Name = "MibemexProduct";
            this.MibemexProduct.ReadOnly = true;
            this.MibemexProduct.Width = 108;
            // 
            // InteliCurve
            // 
            this.InteliCurve.DataPropertyName = "InteliCurve";
            this.InteliCurve.HeaderText = "InteliCurve";
            this.InteliCurve.Name = "InteliCurve";
            this.InteliCurve.ReadOnly = true;
            this.InteliCurve.Width = 63;
            // 
            // InteliNote
            // 
            this.InteliNote.DataPropertyName = "InteliNote";
            this.InteliNote.HeaderText = "InteliNote";
            this.InteliNote.Name = "InteliNote";
            this.InteliNote.ReadOnly = true;
            this.InteliNote.Width = 58;
            // 
            // MibemexExpiration
            // 
            this.MibemexExpiration.DataPropertyName = "Mibemex Expiration";
            this.MibemexExpiration.HeaderText = "Mibemex Expiration";
            this.MibemexExpiration.Name = "MibemexExpiration";
            this.MibemexExpiration.ReadOnly = true;
            this.MibemexExpiration.Width = 116;
            // 
            // InteliCurveExpiration
            // 
            this.InteliCurveExpiration.DataPropertyName = "InteliCurve Expiration";
            this.InteliCurveExpiration.HeaderText = "InteliCurve Expiration";
            this.InteliCurveExpiration.Name = "InteliCurveExpiration";
            this.InteliCurveExpiration.ReadOnly = true;
            this.InteliCurveExpiration.Width = 120;
            // 
            // InteliNoteExpiration
            // 
            this.InteliNoteExpiration.DataPropertyName = "InteliNote Expiration";
            this.InteliNoteExpiration.HeaderText = "InteliNote Expiration";
            this.InteliNoteExpiration.Name = "InteliNoteExpiration";
            this.InteliNoteExpiration.ReadOnly = true;
            this.InteliNoteExpiration.Width = 115;
            // 
            // Data
            // 
            this.Data.HeaderText = "Data";
            this.Data.Name = "Data";
            this.Data.ReadOnly = true;
            this.Data.Visible = false;
            this.Data.Width = 55;
            // 
            // bttnSelect
            // 
            this.bttnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnSelect.Location = new System.Drawing.Point(561, 167);
            this.bttnSelect.Name = "bttnSelect";
            this.bttnSelect.Size = new System.Drawing.Size(75, 23);
            this.bttnSelect.TabIndex = 1;
            this.bttnSelect.Text = "Select";
            this.bttnSelect.UseVisualStyleBackColor = true;
            this.bttnSelect.Click += new System.EventHandler(this.bttnSelect_Click);
            // 
            // bttnBack
            // 
            this.bttnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnBack.Location = new System.Drawing.Point(12, 169);
            this.bttnBack.Name = "bttnBack";
            this.bttnBack.Size = new System.Drawing.Size(75, 23);
            this.bttnBack.TabIndex = 2;
            this.bttnBack.Text = "Back";
            this.bttnBack.UseVisualStyleBackColor = true;
            this.bttnBack.Click += new System.EventHandler(this.bttnBack_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Select your activation:";
            // 
            // ctrlSelectActivation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bttnBack);
            this.Controls.Add(this.bttnSelect);
            this.Controls.Add(this.dgvLicenses);
            this.Name = "ctrlSelectActivation";
            this.Size = new System.Drawing.Size(652, 200);
            this.Tag = "";
            ((System.ComponentModel.ISupportInitialize)(this.dgvLicenses)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dgvLicenses;
        private System.Windows.Forms.Button bttnSelect;
        private System.Windows.Forms.Button bttnBack;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ActivationID;
        private System.Windows.Forms.DataGridViewTextBoxColumn MibemexProduct;
        private System.Windows.Forms.DataGridViewCheckBoxColumn InteliCurve;
        private System.Windows.Forms.DataGridViewCheckBoxColumn InteliNote;
        private System.Windows.Forms.DataGridViewTextBoxColumn MibemexExpiration;
        private System.Windows.Forms.DataGridViewTextBoxColumn InteliCurveExpiration;
        private System.Windows.Forms.DataGridViewTextBoxColumn InteliNoteExpiration;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data;
    }
}
