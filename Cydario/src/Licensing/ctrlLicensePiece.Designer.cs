namespace Cydario.Licensing
{
    partial class ctrlLicensePiece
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
            this.lblLicensePiece = new System.Windows.Forms.Label();
            this.txtLicensePiece = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblLicensePiece
            // 
            this.lblLicensePiece.AutoSize = true;
            this.lblLicensePiece.Location = new System.Drawing.Point(22, 4);
            this.lblLicensePiece.Name = "lblLicensePiece";
            this.lblLicensePiece.Size = new System.Drawing.Size(14, 13);
            this.lblLicensePiece.TabIndex = 0;
            this.lblLicensePiece.Text = "A";
            // 
            // txtLicensePiece
            // 
            this.txtLicensePiece.BackColor = System.Drawing.Color.White;
            this.txtLicensePiece.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLicensePiece.Location = new System.Drawing.Point(8, 24);
            this.txtLicensePiece.MaxLength = 5;
            this.txtLicensePiece.Name = "txtLicensePiece";
            this.txtLicensePiece.ReadOnly = true;
            this.txtLicensePiece.Size = new System.Drawing.Size(41, 20);
            this.txtLicensePiece.TabIndex = 1;
            this.txtLicensePiece.Text = "00000";
            this.txtLicensePiece.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ctrlLicensePiece
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtLicensePiece);
            this.Controls.Add(this.lblLicensePiece);
            this.Name = "ctrlLicensePiece";
            this.Size = new System.Drawing.Size(56, 51);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblLicensePiece;
        private System.Windows.Forms.TextBox txtLicensePiece;
    }
}
