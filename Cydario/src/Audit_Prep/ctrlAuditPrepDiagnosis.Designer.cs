using System;

namespace Cydario.Audit_Prep
{
    partial class ctrlAuditPrepDiagnosis
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public event RemoveClick Remove_Click;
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
            this.bttnRemove = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bttnRemove
            // 
            this.bttnRemove.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.bttnRemove.Location = new System.Drawing.Point(2, 4);
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new System.Drawing.Size(27, 11);
            this.bttnRemove.TabIndex = 71;
            this.bttnRemove.Text = "-";
            this.bttnRemove.UseVisualStyleBackColor = false;
            this.bttnRemove.Click += new System.EventHandler(this.bttnRemove_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.ForeColor = System.Drawing.Color.Navy;
            this.lblDescription.Location = new System.Drawing.Point(31, 3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(187, 13);
            this.lblDescription.TabIndex = 70;
            this.lblDescription.Text = "421.0 AC/SUBAC BACT ENDOCARD";
            // 
            // ctrlAuditPrepDiagnosis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bttnRemove);
            this.Controls.Add(this.lblDescription);
            this.Name = "ctrlAuditPrepDiagnosis";
            this.Size = new System.Drawing.Size(307, 19);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public string DiagnosisCode { get; set; }
        public string Description
        {
            set
            {
                this.lblDescription.Text = value;
            }
        }
        public override string Text
        {
            get
            {
                return lblDescription.Text;
            }
        }



        /// <summary>
        /// Raised when remove is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        #endregion
        private void bttnRemove_Click(object sender, EventArgs e)
        {
            this.Remove_Click(sender, e);
        }

        private System.Windows.Forms.Button bttnRemove;
        private System.Windows.Forms.Label lblDescription;
    }
}
