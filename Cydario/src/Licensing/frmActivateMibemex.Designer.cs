namespace Cydario.Licensing
{
    partial class frmActivateMibemex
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivateMibemex));
            this.label1 = new System.Windows.Forms.Label();
            this.pnlLicense = new System.Windows.Forms.Panel();
            this.bttnActivate = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.emailLink = new System.Windows.Forms.LinkLabel();
            this.bttnActivateUsingFile = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bttnAccountActivation = new System.Windows.Forms.Button();
            this.bttnCopy = new System.Windows.Forms.Button();
            this.lblMMA = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Redacted.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Maroon;
            this.label1.Location = new System.Drawing.Point(185, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(148, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Mibemex Activation";
            // 
            // pnlLicense
            // 
            this.pnlLicense.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLicense.Location = new System.Drawing.Point(12, 98);
            this.pnlLicense.Name = "pnlLicense";
            this.pnlLicense.Size = new System.Drawing.Size(507, 44);
            this.pnlLicense.TabIndex = 4;
            // 
            // bttnActivate
            // 
            this.bttnActivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnActivate.Location = new System.Drawing.Point(399, 148);
            this.bttnActivate.Name = "bttnActivate";
            this.bttnActivate.Size = new System.Drawing.Size(120, 23);
            this.bttnActivate.TabIndex = 1;
            this.bttnActivate.Text = "Activate Online";
            this.bttnActivate.UseVisualStyleBackColor = true;
            this.bttnActivate.Click += new System.EventHandler(this.bttnActivate_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(125, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(268, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Please call 1-800-555-0199 and present this System ID.";
            // 
            // emailLink
            // 
            this.emailLink.AutoSize = true;
            this.emailLink.Location = new System.Drawing.Point(121, 76);
            this.emailLink.Name = "emailLink";
            this.emailLink.Size = new System.Drawing.Size(280, 13);
            this.emailLink.TabIndex = 1;
            this.emailLink.TabStop = true;
            this.emailLink.Text = "Or click to send email to support@softwarevendor.example";
            this.emailLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.emailLink_LinkClicked);
            // 
            // bttnActivateUsingFile
            // 
            this.bttnActivateUsingFile.Location = new System.Drawing.Point(141, 148);
            this.bttnActivateUsingFile.Name = "bttnActivateUsingFile";
            this.bttnActivateUsingFile.Size = new System.Drawing.Size(121, 23);
            this.bttnActivateUsingFile.TabIndex = 3;
            this.bttnActivateUsingFile.Text = "Activate using File…";
            this.bttnActivateUsingFile.UseVisualStyleBackColor = true;
            this.bttnActivateUsingFile.Click += new System.EventHandler(this.bttnActivateUsingFile_Click);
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
            this.Redacted.Size = new System.Drawing.Size(537, 193);
            this.Redacted.TabIndex = 25;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 38F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(110, 56);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(362, 59);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.bttnAccountActivation);
            this.panel1.Controls.Add(this.bttnCopy);
            this.panel1.Controls.Add(this.lblMMA);
            this.panel1.Controls.Add(this.bttnActivateUsingFile);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.pnlLicense);
            this.panel1.Controls.Add(this.bttnActivate);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(537, 193);
            this.panel1.TabIndex = 0;
            // 
            // bttnAccountActivation
            // 
            this.bttnAccountActivation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnAccountActivation.Location = new System.Drawing.Point(268, 148);
            this.bttnAccountActivation.Name = "bttnAccountActivation";
            this.bttnAccountActivation.Size = new System.Drawing.Size(125, 23);
            this.bttnAccountActivation.TabIndex = 0;
            this.bttnAccountActivation.Text = "Activate by Account...";
            this.bttnAccountActivation.UseVisualStyleBackColor = true;
            this.bttnAccountActivation.Click += new System.EventHandler(this.bttnAccountActivation_Click);
            // 
            // bttnCopy
            // 
            this.bttnCopy.Location = new System.Drawing.Point(12, 148);
            this.bttnCopy.Name = "bttnCopy";
            this.bttnCopy.Size = new System.Drawing.Size(121, 23);
            this.bttnCopy.TabIndex = 2;
            this.bttnCopy.Text = "Copy ID to Clipboard";
            this.bttnCopy.UseVisualStyleBackColor = true;
            this.bttnCopy.Click += new System.EventHandler(this.bttnCopy_Click);
            // 
            // lblMMA
            // 
            this.lblMMA.AutoSize = true;
            this.lblMMA.Location = new System.Drawing.Point(259, 173);
            this.lblMMA.Name = "lblMMA";
            this.lblMMA.Size = new System.Drawing.Size(11, 13);
            this.lblMMA.TabIndex = 8;
            this.lblMMA.Text = "*";
            this.lblMMA.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(183, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(158, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "-After purchasing a subscription-";
            // 
            // frmActivateMibemex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 184);
            this.Controls.Add(this.emailLink);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Redacted);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmActivateMibemex";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mibemex Activation";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmActivateMibemex_FormClosed);
            this.Load += new System.EventHandler(this.frmActivateMibemex_Load);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlLicense;
        private System.Windows.Forms.Button bttnActivate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel emailLink;
        private System.Windows.Forms.Button bttnActivateUsingFile;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblMMA;
        private System.Windows.Forms.Button bttnCopy;
        private System.Windows.Forms.Button bttnAccountActivation;
    }
}
