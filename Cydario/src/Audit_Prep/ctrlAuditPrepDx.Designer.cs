using System;

using System.Drawing;

using System.Linq;
using System.Windows.Forms;
using Mibemex.Business.Audit_Prep;



namespace Cydario.Audit_Prep
{
    public class ctrlAuditPrepDx : UserControl
    {
        #region Fields


        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new ctrlAuditPrepDx
        /// </summary>
        public ctrlAuditPrepDx()
        {
            InitializeComponent();
        }
        #endregion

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
            this.pnlDiagnosisSelection = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.pnlProcedureList = new System.Windows.Forms.Panel();
            this.pnlDiagnoses = new System.Windows.Forms.Panel();
            this.pnlDiagnosisSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDiagnosisSelection
            // 
            this.pnlDiagnosisSelection.Controls.Add(this.textBox1);
            this.pnlDiagnosisSelection.Controls.Add(this.label32);
            this.pnlDiagnosisSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisSelection.Location = new System.Drawing.Point(0, 0);
            this.pnlDiagnosisSelection.Name = "pnlDiagnosisSelection";
            this.pnlDiagnosisSelection.Size = new System.Drawing.Size(330, 59);
            this.pnlDiagnosisSelection.TabIndex = 0;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(7, 4);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(236, 20);
            this.textBox1.TabIndex = 72;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.ForeColor = System.Drawing.Color.Navy;
            this.label32.Location = new System.Drawing.Point(249, 8);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(22, 13);
            this.label32.TabIndex = 71;
            this.label32.Text = "Dx";
            // 
            // pnlProcedureList
            // 
            this.pnlProcedureList.Location = new System.Drawing.Point(71, 65);
            this.pnlProcedureList.Name = "pnlProcedureList";
            this.pnlProcedureList.Size = new System.Drawing.Size(200, 137);
            this.pnlProcedureList.TabIndex = 1;
            // 
            // pnlDiagnoses
            // 
            this.pnlDiagnoses.Location = new System.Drawing.Point(30, 226);
            this.pnlDiagnoses.Name = "pnlDiagnoses";
            this.pnlDiagnoses.Size = new System.Drawing.Size(200, 100);
            this.pnlDiagnoses.TabIndex = 2;
            // 
            // ctrlAuditPrepDx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlDiagnoses);
            this.Controls.Add(this.pnlProcedureList);
            this.Controls.Add(this.pnlDiagnosisSelection);
            this.Name = "ctrlAuditPrepDx";
            this.Size = new System.Drawing.Size(330, 329);
            this.Load += new System.EventHandler(this.ctrlAuditPrepDx_Load);
            this.pnlDiagnosisSelection.ResumeLayout(false);
            this.pnlDiagnosisSelection.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        #region Event Handlers

        private void cboDiagnosisCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {

            }
        }
        private void ctrl_AuditPrepDiagnosis_Remove_Click(object sender, EventArgs eventargs)
        {
            pnlDiagnoses.Controls.Remove(((Control)sender).Parent);
        }
        #endregion
        #region Public methods
        public string[] DiagnosisCodes
        {

            get
            {
                try
                {
                    return pnlDiagnoses.Controls.Cast<ctrlAuditPrepDiagnosis>().
                                    Select(p => p.DiagnosisCode).Reverse().ToArray<string>();
                }
                catch
                {
                    return null;
                }
            }
        }
        #endregion

        private System.Windows.Forms.Panel pnlDiagnosisSelection;
        private System.Windows.Forms.Panel pnlProcedureList;

        private clsAuditPrepXML xml_AuditPrep;

        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlDiagnoses;
        private System.Windows.Forms.TextBox textBox1;

        private void ctrlAuditPrepDx_Load(object sender, EventArgs e)
        {
            xml_AuditPrep = new clsAuditPrepXML();

        }

        private void cboDiagnosisCode_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
