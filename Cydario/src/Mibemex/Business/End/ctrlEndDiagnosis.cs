/*
 * A one-line control showing a visit diagnosis with remove, up and down buttons. The owner passes
 * three handlers and the parent procedure data to the constructor; the buttons raise events bound
 * to those handlers, and a change to the procedure code is copied into the shown diagnosis. The
 * label shows code and description in an order set by IsDescription, colored by the diagnosis
 * version. RemoveEvents undoes all of this wiring and runs after a remove click or after
 * Dispose().
 */
using Mibemex.DataAccess.Office.MedicalNecessity;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitProcedures;
using Cydario;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.End
{
    public class ctrlEndDiagnosis : UserControl
    {
        public event RemoveClick Remove_Click;

        public event UpClick Up_Click;

        public event DownClick Down_Click;

        /// <summary>
        /// Kept so RemoveEvents can unsubscribe exactly the handlers the constructor added.
        /// </summary>
        public RemoveClick Remove_Event;

        public UpClick Up_Event;

        public DownClick Down_Event;

        private bool ShouldLog;

        private clsVisitProceduresData ProceduresData;

        private bool _IsDescription;

        private clsVisitDiagnosisData _Data;

        private string _DefaultValue = "";

        private bool isProvider;

        private System.ComponentModel.IContainer components;

        private Button bttnRemove;

        private Label lblDescription;

        private Button bttnUp;

        private Button bttnDown;

        /// <summary>
        /// Subscribes to ParentData.PropertyChanged, so ParentData must not be null; the
        /// subscription lasts until RemoveEvents.
        /// </summary>
        public ctrlEndDiagnosis(frmMain MainForm, bool Provider, clsVisitProceduresData ParentData, bool _ShouldLog, RemoveClick remove, UpClick up, DownClick down)
        {
            InitializeComponent();
            ProceduresData = ParentData;
            ProceduresData.PropertyChanged += ProceduresData_PropertyChanged;
            frm_Main = MainForm;
            isProvider = Provider;
            ShouldLog = _ShouldLog;
            Remove_Event = remove;
            Up_Event = up;
            Down_Event = down;
            Remove_Click += Remove_Event;
            Up_Click += Up_Event;
            Down_Click += Down_Event;
        }

        /// <summary>
        /// Calling it again does nothing more: ProceduresData is cleared and null-checked, and
        /// removing a null delegate has no effect.
        /// </summary>
        public void RemoveEvents()
        {
            if (ProceduresData != null)
            {
                ProceduresData.PropertyChanged -= ProceduresData_PropertyChanged;
            }
            Remove_Click -= Remove_Event;
            Up_Click -= Up_Event;
            Down_Click -= Down_Event;
            Remove_Event = null;
            Up_Event = null;
            Down_Event = null;
            ProceduresData = null;
        }

        private void ProceduresData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the procedure code change matters, and it is ignored until Data is set.
            if (e.PropertyName == "VisitProcedures.Code" && Data != null)
            {
                Data.ProcedureCode = ProceduresData.Code;
            }
        }

        public frmMain frm_Main { get; set; }

        public int ProcedureOrdinal { get; set; }

        public string DiagnosisCode { get; set; }

        /// <summary>
        /// Writes the label directly, without the code and description ordering that Data and
        /// IsDescription apply.
        /// </summary>
        public string Description
        {
            set
            {
                lblDescription.Text = value;
            }
        }

        /// <summary>
        /// Returns whatever the label shows, not the control's own text.
        /// </summary>
        public override string Text
        {
            get { return lblDescription.Text; }
        }

        /// <summary>
        /// Raises the remove event first and then unwires, so the owner's handler runs once and
        /// later procedure changes are no longer copied.
        /// </summary>
        private void bttnRemove_Click(object sender, EventArgs e)
        {
            if (Remove_Click != null) Remove_Click(sender, e);
            RemoveEvents();
        }

        public bool IsDescription
        {
            set
            {
                // When Data is null only the flag is stored and the Data setter applies it later.
                // With code X and description Y, true shows "Y X" and false shows "X Y".
                if (IsDescription != value)
                {
                    _IsDescription = value;
                    if (Data != null)
                    {
                        if (value)
                        {
                            this.lblDescription.Text = Data.DiagnosisDescription + " " + Data.DiagnosisCode;
                        }
                        else
                        {
                            this.lblDescription.Text = Data.DiagnosisCode + " " + Data.DiagnosisDescription;
                        }
                    }
                }
            }
            get
            {
                return _IsDescription;
            }
        }

        public clsVisitDiagnosisData Data
        {
            get
            {
                return _Data;
            }
            set
            {
                // Assigning null keeps the previous label text, ordinal and color.
                _Data = value;
                if (_Data != null)
                {
                    if (IsDescription)
                    {
                        this.lblDescription.Text = Data.DiagnosisDescription + " " + Data.DiagnosisCode;
                    }
                    else
                    {
                        this.lblDescription.Text = Data.DiagnosisCode + " " + Data.DiagnosisDescription;
                    }
                    // Copies the diagnosis ordinal, which DefaultValue uses in its log key.
                    this.ProcedureOrdinal = Data.Ordinal;
                    // Version 9 diagnoses get one fixed color and every other version gets
                    // another.
                    if (Data.Version == 9)
                    {
                        this.lblDescription.ForeColor = Color.FromArgb(-43008);
                    }
                    else
                    {
                        this.lblDescription.ForeColor = Color.FromArgb(-13991936);
                    }
                }
            }
        }

        public string DefaultValue
        {
            get
            {
                return this._DefaultValue;
            }
            set
            {
                this._DefaultValue = value;
                // For a provider control with ordinal 2 the key is
                // "ctrlEnd.Procedures.ProviderDiagnosis2"; when ShouldLog is false nothing is
                // logged, and when it is true frm_Main must be set.
                if (ShouldLog)
                {
                    frm_Main.AddToChangedItems("ctrlEnd.Procedures." + (isProvider ? "Provider" : "Reviewer") + "Diagnosis" + ProcedureOrdinal.ToString(), value, null);
                }
            }
        }

        private void bttnUp_Click(object sender, EventArgs e)
        {
            Up_Click(sender, e);
        }

        private void bttnDown_Click(object sender, EventArgs e)
        {
            Down_Click(sender, e);
        }

        /// <summary>
        /// Hides rather than overrides Control.Dispose, so RemoveEvents runs only when this is
        /// called through a ctrlEndDiagnosis reference; Dispose(bool) itself does not unwire.
        /// </summary>
        public new void Dispose()
        {
            RemoveEvents();
            base.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bttnRemove = new Button();
            this.lblDescription = new Label();
            this.bttnUp = new Button();
            this.bttnDown = new Button();
            this.SuspendLayout();
            // 
            // bttnRemove
            // 
            this.bttnRemove.BackColor = Color.FromArgb(0, 0, 192);
            this.bttnRemove.Location = new Point(2, 4);
            this.bttnRemove.Name = "bttnRemove";
            this.bttnRemove.Size = new Size(27, 11);
            this.bttnRemove.TabIndex = 1;
            this.bttnRemove.Text = "-";
            this.bttnRemove.UseVisualStyleBackColor = false;
            this.bttnRemove.Click += new EventHandler(this.bttnRemove_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.ForeColor = Color.Navy;
            this.lblDescription.Location = new Point(67, 2);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(187, 13);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "421.0 AC/SUBAC BACT ENDOCARD";
            // 
            // bttnUp
            // 
            this.bttnUp.Location = new Point(32, 3);
            this.bttnUp.Name = "bttnUp";
            this.bttnUp.Size = new Size(16, 16);
            this.bttnUp.TabIndex = 3;
            this.bttnUp.Text = "^";
            this.bttnUp.UseVisualStyleBackColor = true;
            this.bttnUp.Click += new EventHandler(this.bttnUp_Click);
            // 
            // bttnDown
            // 
            this.bttnDown.Font = new Font("Microsoft Sans Serif", 6F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bttnDown.Location = new Point(45, 3);
            this.bttnDown.Name = "bttnDown";
            this.bttnDown.Size = new Size(16, 16);
            this.bttnDown.TabIndex = 4;
            this.bttnDown.Text = "v";
            this.bttnDown.UseVisualStyleBackColor = true;
            this.bttnDown.Click += new EventHandler(this.bttnDown_Click);
            // 
            // ctrlEndDiagnosis
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.bttnDown);
            this.Controls.Add(this.bttnUp);
            this.Controls.Add(this.bttnRemove);
            this.Controls.Add(this.lblDescription);
            this.Name = "ctrlEndDiagnosis";
            this.Size = new Size(367, 19);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
