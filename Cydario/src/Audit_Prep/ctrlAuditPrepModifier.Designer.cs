using System;

namespace Cydario.Audit_Prep
{
    partial class ctrlAuditPrepModifier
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
            this.lblModifierDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // bttnRemove
            // 
            this.bttnRemove.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.bttnRemove.Location = new System.Drawing.Point(4, 4);
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new System.Drawing.Size(27, 11);
            this.bttnRemove.TabIndex = 71;
            this.bttnRemove.Text = "-";
            this.bttnRemove.UseVisualStyleBackColor = false;
            this.bttnRemove.Click += new System.EventHandler(this.bttnRemove_Click);
            // 
            // lblModifierDescription
            // 
            this.lblModifierDescription.AutoSize = true;
            this.lblModifierDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifierDescription.ForeColor = System.Drawing.Color.Navy;
            this.lblModifierDescription.Location = new System.Drawing.Point(33, 3);
            this.lblModifierDescription.Name = "lblModifierDescription";
            this.lblModifierDescription.Size = new System.Drawing.Size(187, 13);
            this.lblModifierDescription.TabIndex = 70;
            this.lblModifierDescription.Text = "421.0 AC/SUBAC BACT ENDOCARD";
            // 
            // ctrlAuditPrepModifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bttnRemove);
            this.Controls.Add(this.lblModifierDescription);
            this.Name = "ctrlAuditPrepModifier";
            this.Size = new System.Drawing.Size(315, 19);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        public string Modifier { get; set; }
        public string Description
        {
            set
            {
                this.lblModifierDescription.Text = value;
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
        private System.Windows.Forms.Label lblModifierDescription;
    }
}
