namespace Cydario.Audit_Prep {
    partial class ctrlAuditPrepProc {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cboProcedure = new System.Windows.Forms.ComboBox();
            this.cboModifier = new System.Windows.Forms.ComboBox();
            this.lblModifier = new System.Windows.Forms.Label();
            this.pnlModifiers = new System.Windows.Forms.Panel();
            this.pnlProcedure = new System.Windows.Forms.Panel();
            this.lblProcedureName = new System.Windows.Forms.Label();
            this.pnlProcedure.SuspendLayout();
            this.SuspendLayout();
            // 
            // cboProcedure
            // 
            this.cboProcedure.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboProcedure.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboProcedure.FormattingEnabled = true;
            this.cboProcedure.Location = new System.Drawing.Point(4, 19);
            this.cboProcedure.Name = "cboProcedure";
            this.cboProcedure.Size = new System.Drawing.Size(241, 21);
            this.cboProcedure.TabIndex = 2;
            this.cboProcedure.SelectedIndexChanged += new System.EventHandler(this.cboProcedure_SelectedIndexChanged);
            this.cboProcedure.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboModifier_KeyUp);
            // 
            // cboModifier
            // 
            this.cboModifier.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboModifier.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboModifier.FormattingEnabled = true;
            this.cboModifier.Location = new System.Drawing.Point(251, 19);
            this.cboModifier.Name = "cboModifier";
            this.cboModifier.Size = new System.Drawing.Size(48, 21);
            this.cboModifier.TabIndex = 3;
            this.cboModifier.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboModifier_KeyUp);
            // 
            // lblModifier
            // 
            this.lblModifier.AutoSize = true;
            this.lblModifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifier.ForeColor = System.Drawing.Color.Navy;
            this.lblModifier.Location = new System.Drawing.Point(252, 4);
            this.lblModifier.Name = "lblModifier";
            this.lblModifier.Size = new System.Drawing.Size(47, 12);
            this.lblModifier.TabIndex = 80;
            this.lblModifier.Text = "Modifier";
            // 
            // pnlModifiers
            // 
            this.pnlModifiers.AutoSize = true;
            this.pnlModifiers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlModifiers.Location = new System.Drawing.Point(0, 42);
            this.pnlModifiers.Name = "pnlModifiers";
            this.pnlModifiers.Size = new System.Drawing.Size(330, 29);
            this.pnlModifiers.TabIndex = 80;
            // 
            // pnlProcedure
            // 
            this.pnlProcedure.Controls.Add(this.cboProcedure);
            this.pnlProcedure.Controls.Add(this.lblModifier);
            this.pnlProcedure.Controls.Add(this.cboModifier);
            this.pnlProcedure.Controls.Add(this.lblProcedureName);
            this.pnlProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedure.Location = new System.Drawing.Point(0, 0);
            this.pnlProcedure.Name = "pnlProcedure";
            this.pnlProcedure.Size = new System.Drawing.Size(330, 42);
            this.pnlProcedure.TabIndex = 79;
            // 
            // lblProcedureName
            // 
            this.lblProcedureName.AutoSize = true;
            this.lblProcedureName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcedureName.ForeColor = System.Drawing.Color.Navy;
            this.lblProcedureName.Location = new System.Drawing.Point(2, 4);
            this.lblProcedureName.Name = "lblProcedureName";
            this.lblProcedureName.Size = new System.Drawing.Size(140, 12);
            this.lblProcedureName.TabIndex = 78;
            this.lblProcedureName.Text = "Provider Additional Code 1";
            // 
            // ctrlAuditPrepProc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlModifiers);
            this.Controls.Add(this.pnlProcedure);
            this.Name = "ctrlAuditPrepProc";
            this.Size = new System.Drawing.Size(330, 71);
            this.Load += new System.EventHandler(this.ctrlAuditPrepProcedure_Load);
            this.pnlProcedure.ResumeLayout(false);
            this.pnlProcedure.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboProcedure;
        private System.Windows.Forms.ComboBox cboModifier;
        private System.Windows.Forms.Label lblModifier;
        private System.Windows.Forms.Panel pnlModifiers;
        private System.Windows.Forms.Panel pnlProcedure;
        private System.Windows.Forms.Label lblProcedureName;
    }
}
