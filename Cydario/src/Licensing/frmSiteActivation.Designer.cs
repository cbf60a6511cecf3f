namespace Cydario.Licensing
{
    partial class frmSiteActivation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSiteActivation));
            this.ctrlSelectActivation = new ctrlSelectActivation();
            this.ctrlRegister = new ctrlRegisterUser();
            this.ctrlEmail = new ctrlRequestEmail();
            this.SuspendLayout();
            // 
            // ctrlSelectActivation
            // 
            this.ctrlSelectActivation.isActive = false;
            this.ctrlSelectActivation.Location = new System.Drawing.Point(373, 12);
            this.ctrlSelectActivation.Name = "ctrlSelectActivation";
            this.ctrlSelectActivation.Size = new System.Drawing.Size(652, 200);
            this.ctrlSelectActivation.TabIndex = 5;
            this.ctrlSelectActivation.Tag = "";
            // 
            // ctrlRegister
            // 
            this.ctrlRegister.EmailAddress = null;
            this.ctrlRegister.isActive = false;
            this.ctrlRegister.Location = new System.Drawing.Point(12, 133);
            this.ctrlRegister.Name = "ctrlRegister";
            this.ctrlRegister.Size = new System.Drawing.Size(337, 264);
            this.ctrlRegister.TabIndex = 4;
            this.ctrlRegister.Tag = "";
            // 
            // ctrlEmail
            // 
            this.ctrlEmail.isActive = false;
            this.ctrlEmail.Location = new System.Drawing.Point(12, 12);
            this.ctrlEmail.Name = "ctrlEmail";
            this.ctrlEmail.Size = new System.Drawing.Size(302, 115);
            this.ctrlEmail.TabIndex = 3;
            this.ctrlEmail.Tag = "";
            // 
            // frmSiteActivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(313, 129);
            this.Controls.Add(this.ctrlSelectActivation);
            this.Controls.Add(this.ctrlRegister);
            this.Controls.Add(this.ctrlEmail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSiteActivation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSiteActivation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSiteActivation_FormClosing);
            this.Load += new System.EventHandler(this.frmSiteActivation_Load);
            this.ResumeLayout(false);
        }

        private ctrlRequestEmail ctrlEmail;
        private ctrlRegisterUser ctrlRegister;
        private ctrlSelectActivation ctrlSelectActivation;
    }
}
