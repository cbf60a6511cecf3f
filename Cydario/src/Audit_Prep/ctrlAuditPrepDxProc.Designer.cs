using System;

using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Business.Audit_Prep;
using System.Linq;

namespace Cydario.Audit_Prep
{
    [Obsolete("Use CtrlEndDxProc instead")]
    public class ctrlAuditPrepDxProc : UserControl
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
            this.pnlProcedure = new System.Windows.Forms.Panel();
            this.txtProcedure = new System.Windows.Forms.TextBox();
            this.lblModifier = new System.Windows.Forms.Label();
            this.cboModifier = new System.Windows.Forms.ComboBox();
            this.lblProcedureName = new System.Windows.Forms.Label();
            this.pnlDiagnoses = new System.Windows.Forms.Panel();
            this.pnlProcedureCodes = new System.Windows.Forms.Panel();
            this.pnlDiagnosisSelection = new System.Windows.Forms.Panel();
            this.txtDiagnosis = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.pnlDiagnosisCodes = new System.Windows.Forms.Panel();
            this.pnlProcedure.SuspendLayout();
            this.pnlDiagnosisSelection.SuspendLayout();
            this.pnlDiagnosisCodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlModifiers
            // 
            this.pnlModifiers.AutoSize = true;
            this.pnlModifiers.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlModifiers.Location = new System.Drawing.Point(0, 42);
            this.pnlModifiers.Name = "pnlModifiers";
            this.pnlModifiers.Size = new System.Drawing.Size(314, 0);
            this.pnlModifiers.TabIndex = 82;
            // 
            // pnlProcedure
            // 
            this.pnlProcedure.Controls.Add(this.txtProcedure);
            this.pnlProcedure.Controls.Add(this.lblModifier);
            this.pnlProcedure.Controls.Add(this.cboModifier);
            this.pnlProcedure.Controls.Add(this.lblProcedureName);
            this.pnlProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedure.Location = new System.Drawing.Point(0, 0);
            this.pnlProcedure.Name = "pnlProcedure";
            this.pnlProcedure.Size = new System.Drawing.Size(314, 42);
            this.pnlProcedure.TabIndex = 81;
            // 
            // txtProcedure
            // 
            this.txtProcedure.Location = new System.Drawing.Point(4, 19);
            this.txtProcedure.Name = "txtProcedure";
            this.txtProcedure.Size = new System.Drawing.Size(228, 20);
            this.txtProcedure.TabIndex = 0;
            this.txtProcedure.TextChanged += new System.EventHandler(this.txtProcedure_TextChanged);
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
            // cboModifier
            // 
            this.cboModifier.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboModifier.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboModifier.FormattingEnabled = true;
            this.cboModifier.Location = new System.Drawing.Point(251, 19);
            this.cboModifier.Name = "cboModifier";
            this.cboModifier.Size = new System.Drawing.Size(57, 21);
            this.cboModifier.TabIndex = 1;
            this.cboModifier.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboModifier_KeyUp);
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
            // pnlDiagnoses
            // 
            this.pnlDiagnoses.AutoSize = true;
            this.pnlDiagnoses.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnoses.Location = new System.Drawing.Point(0, 0);
            this.pnlDiagnoses.Name = "pnlDiagnoses";
            this.pnlDiagnoses.Size = new System.Drawing.Size(314, 0);
            this.pnlDiagnoses.TabIndex = 84;
            // 
            // pnlProcedureCodes
            // 
            this.pnlProcedureCodes.AutoSize = true;
            this.pnlProcedureCodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedureCodes.Location = new System.Drawing.Point(0, 42);
            this.pnlProcedureCodes.Name = "pnlProcedureCodes";
            this.pnlProcedureCodes.Size = new System.Drawing.Size(314, 0);
            this.pnlProcedureCodes.TabIndex = 85;
            // 
            // pnlDiagnosisSelection
            // 
            this.pnlDiagnosisSelection.Controls.Add(this.txtDiagnosis);
            this.pnlDiagnosisSelection.Controls.Add(this.label32);
            this.pnlDiagnosisSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisSelection.Location = new System.Drawing.Point(0, 42);
            this.pnlDiagnosisSelection.Name = "pnlDiagnosisSelection";
            this.pnlDiagnosisSelection.Size = new System.Drawing.Size(314, 29);
            this.pnlDiagnosisSelection.TabIndex = 86;
            // 
            // txtDiagnosis
            // 
            this.txtDiagnosis.Location = new System.Drawing.Point(4, 4);
            this.txtDiagnosis.Name = "txtDiagnosis";
            this.txtDiagnosis.Size = new System.Drawing.Size(228, 20);
            this.txtDiagnosis.TabIndex = 0;
            this.txtDiagnosis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtDiagnosis_KeyUp);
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
            // pnlDiagnosisCodes
            // 
            this.pnlDiagnosisCodes.AutoSize = true;
            this.pnlDiagnosisCodes.Controls.Add(this.pnlDiagnoses);
            this.pnlDiagnosisCodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisCodes.Location = new System.Drawing.Point(0, 71);
            this.pnlDiagnosisCodes.Name = "pnlDiagnosisCodes";
            this.pnlDiagnosisCodes.Size = new System.Drawing.Size(314, 0);
            this.pnlDiagnosisCodes.TabIndex = 87;
            // 
            // ctrlAuditPrepDxProc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlDiagnosisCodes);
            this.Controls.Add(this.pnlDiagnosisSelection);
            this.Controls.Add(this.pnlProcedureCodes);
            this.Controls.Add(this.pnlModifiers);
            this.Controls.Add(this.pnlProcedure);
            this.Name = "ctrlAuditPrepDxProc";
            this.Size = new System.Drawing.Size(314, 71);
            this.Load += new System.EventHandler(this.ctrlAuditPrepDxProc_Load);
            this.pnlProcedure.ResumeLayout(false);
            this.pnlProcedure.PerformLayout();
            this.pnlDiagnosisSelection.ResumeLayout(false);
            this.pnlDiagnosisSelection.PerformLayout();
            this.pnlDiagnosisCodes.ResumeLayout(false);
            this.pnlDiagnosisCodes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new ctrl_AuditPrepDxProc
        /// </summary>
        public ctrlAuditPrepDxProc()
        {
            InitializeComponent();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Set the title for the this control
        /// </summary>
        /// <param name="_Title"></param>
        public void SetTitle(string _Title)
        {
            this.lblProcedureName.Text = _Title;
        }
        #endregion



        #region Event handlers
        /// <summary>
        /// Raised when remove is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrl_AuditPrepModifier_Remove_Click(object sender, EventArgs eventargs)
        {
            Control c1 = (Control)sender;
            Control c2 = c1.Parent;

            ctrlAuditPrepModifier c3 = (ctrlAuditPrepModifier)(c2);

            MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").RemoveModifier(ProcedureOrdinal.ToString(), c3.Modifier);
            this.pnlModifiers.Controls.Remove(c2);

        }
        /// <summary>
        /// Search for code match
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboModifier_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Return)
            {
                var ctrls = pnlModifiers.Controls.Cast<ctrlAuditPrepModifier>().Where(o => o.Modifier == this.cboModifier.Text);
                if (this.cboModifier.Text != "" && ctrls.Count() <= 0)
                {

                    ctrlAuditPrepModifier newMod = new ctrlAuditPrepModifier();
                    newMod.Modifier = this.cboModifier.Text;
                    newMod.Description = this.cboModifier.Text;

                    newMod.Dock = DockStyle.Bottom;
                    MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").AddModifier(ProcedureOrdinal.ToString(), newMod.Modifier);
                    this.pnlModifiers.Controls.Add(newMod);
                    newMod.Remove_Click += new RemoveClick(this.ctrl_AuditPrepModifier_Remove_Click);
                }
            }
        }
        /// <summary>
        /// Raised when remove is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrl_AuditPrepDiagnosis_Remove_Click(object sender, EventArgs eventargs)
        {
            Control c1 = (Control)sender;
            Control c2 = c1.Parent;

            ctrlAuditPrepDiagnosis diag = (ctrlAuditPrepDiagnosis)(c2);
            this.pnlDiagnoses.Controls.Remove(c2);
            MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").RemoveDiagnosis(ProcedureOrdinal.ToString(), diag.DiagnosisCode);
        }
        private void ctrlAuditPrepDxProc_Load(object sender, EventArgs e)
        {

        }

        private void cboProcedure_TextUpdate(object sender, EventArgs e)
        {

        }

        private void cboProcedure_KeyUp(object sender, KeyEventArgs e)
        {
        }
        [Obsolete]
        public void LoadCombos()
        {
            MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").SetProcedureText(this.txtProcedure,false,this.IsEM);
            MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").LoadModifiers(this.cboModifier);

        }

        private  void txtDiagnosis_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ctrlAuditPrepDiagnosis newDiag = new ctrlAuditPrepDiagnosis();
                newDiag.DiagnosisCode = this.txtDiagnosis.Text;
                newDiag.Description = this.txtDiagnosis.Text;
                newDiag.Remove_Click += new RemoveClick(this.ctrl_AuditPrepDiagnosis_Remove_Click);
                newDiag.Dock = DockStyle.Bottom;
                MibemexVariables.GetData<clsAuditPrepXML>("AuditPrepXML").AddDiagnosis(ProcedureOrdinal.ToString(), newDiag.DiagnosisCode);
                this.pnlDiagnoses.Controls.Add(newDiag);
                this.txtDiagnosis.Text = "";
            }
        }
        public string[] DiagnosisCodes
        {

            get
            {
                try
                {
                    return pnlDiagnoses.Controls.Cast<ctrlAuditPrepDiagnosis>().
                                    Select(p => p.DiagnosisCode).ToArray<string>();
                }
                catch
                {
                    return null;
                }
            }
        }
        private void txtProcedure_TextChanged(object sender, EventArgs e)
        {
            this.Text_Change(sender, e);
        }
        public string Procedure 
        {
            get
            {
                return this.txtProcedure.Text;
            }
            set
            {
                this.txtProcedure.Text = value;
            }
        }
        public string[] Modifiers
        {
            get
            {
                return this.pnlModifiers.Controls.Cast<ctrlAuditPrepModifier>()
                        .Select(o => o.Modifier).ToArray<string>();
            }

        }
        public int ProcedureOrdinal { get { return this.int_Ordinal; } set { this.int_Ordinal = value; } }
        public bool IsEM { get; set; }
        #endregion

        #region fields
        private System.Windows.Forms.Panel pnlModifiers;
        private System.Windows.Forms.Panel pnlProcedure;
        private System.Windows.Forms.Label lblModifier;
        private System.Windows.Forms.ComboBox cboModifier;
        private System.Windows.Forms.Label lblProcedureName;
        public event TextChange Text_Change;
        private System.Windows.Forms.Panel pnlDiagnoses;
        private System.Windows.Forms.Panel pnlProcedureCodes;
        private int int_Ordinal;


        private System.Windows.Forms.Panel pnlDiagnosisSelection;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlDiagnosisCodes;
        private System.Windows.Forms.TextBox txtProcedure;
        
        private System.Windows.Forms.TextBox txtDiagnosis;
        #endregion
    }
}
