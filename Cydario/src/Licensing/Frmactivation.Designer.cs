using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Mibemex;
using Mibemex.UIControls;
using Mibemex.DataAccess.Office.User;

namespace Cydario.Licensing
{
    public class frmActivation : Form, iLockable
    {
        clsActivation cls_Activation;
        public closeForm myCloser;
        private bool _expiring;
        private int DaysRemaining = -1;
        Mibemex.MibemexConfiguration config;
        private iLockable LockSource;
        public frmActivation(iLockable lockSource)
        {
            InitializeComponent();
            this.LockSource = lockSource;
            this.LockSource.onLock += Lock;
            this.SelectedUser = this.LockSource.SelectedUser;
            cls_Activation = new clsActivation();
            cls_Activation.VerifyLicenseInformation();
                     
            string ExpirationDate = cls_Activation.cls_Licensing.getMibemexExpiration();
            if (cls_Activation.Active)
            {
                DateTime dateExp;
                if (DateTime.TryParse(ExpirationDate, out dateExp))
                {
                    this.lblDate.Text = dateExp.ToLongDateString();
                    DaysRemaining = (dateExp.Date - DateTime.Today).Days;
                }
                this.bttnReportViewer.Enabled = false;
            }
            else
            {
                DateTime dateEvaluation = cls_Activation.EvaluationDate;
                this.lblDate.Text = cls_Activation.EvaluationDate.ToLongDateString();
                DaysRemaining = (cls_Activation.EvaluationDate.Date - DateTime.Today).Days;
            }
            if (!cls_Activation.Evaluation)
            {
                DisableEvaluation();

            }

            bool isExpired = DaysRemaining < 0;
            SetActivationEvaluationText(cls_Activation.Evaluation, isExpired);
            this.config = new MibemexConfiguration();
        }
        public frmActivation(bool _IsEvaluation, DateTime ExpirationDate, string ProductID, bool expiring = false, bool WasEvaluation = false)
        {
            InitializeComponent();

            lblDate.Text = ExpirationDate.ToLongDateString();
            DaysRemaining = (ExpirationDate.Date - DateTime.Today).Days;


            this._expiring = expiring;
            if (expiring)
            {
                
                this.rbttnEnterprise.Enabled = false;
                this.rbttnPATH.Enabled = false;
                this.rbttnPro.Enabled = false;
                this.rbttnSolo.Enabled = false;
                this.bttnEvaluation.Enabled = true;
                bttnEvaluation.Text = "Continue to Mibemex";
            }
            else
            {
                this.bttnEvaluation.Enabled = _IsEvaluation;
                if (!_IsEvaluation)
                {
                    DisableEvaluation();
                }
            }
            bool isExpired = this.DaysRemaining < 0;
            SetActivationEvaluationText(_IsEvaluation || WasEvaluation, isExpired);
            config = new MibemexConfiguration();
        }

        private void DisableEvaluation()
        {
            this.rbttnEnterprise.Enabled = false;
            this.rbttnPATH.Enabled = false;
            this.rbttnPro.Enabled = false;
            this.rbttnSolo.Enabled = false;
            this.bttnEvaluation.Enabled = false;
        }
        private void SetProductSelection(string ID, bool BlankIfNone = false)
        {
            switch (ID)
            {
                case "1":
                    this.rbttnSolo.Checked = true;
                    break;
                case "2":
                    this.rbttnPro.Checked = true;
                    break;
                case "3":
                    this.rbttnPATH.Checked = true;
                    break;
                case "4":
                    this.rbttnEnterprise.Checked = true;
                    break;
                default:
                    if (BlankIfNone)
                    {
                        this.rbttnSolo.Checked = false;
                        this.rbttnPro.Checked = false;
                        this.rbttnPATH.Checked = false;
                        this.rbttnEnterprise.Checked = false;
                    }
                    break;
            }
        }
        private void frmActivation_Load(object sender, EventArgs e)
        {
            config = new MibemexConfiguration();
            if (this.cls_Activation == null)
            {
                cls_Activation = new clsActivation();
                cls_Activation.VerifyLicenseInformation();
            }
            if (this.bttnEvaluation.Enabled && !cls_Activation.Active)
            {
                string EvalProductID = config.GetValue("EvaluationProductID", false,false);
                SetProductSelection(EvalProductID);

            }
            else
            {
                if (cls_Activation.Active || cls_Activation.IsExpired)
                {
                    this.gbxProducts.Text = "Product Activation";
                    bttnEvaluation.Text = "Continue to Mibemex";
                    SetProductSelection(cls_Activation?.ProductID, true);
                }
            }
            pnlContinue.Visible = this.bttnEvaluation.Enabled;

            if (DaysRemaining >= 0)
            {
                if (cls_Activation.Active || cls_Activation.Evaluation)
                {
                    if (DaysRemaining <= 1)
                    {
                        pnlContinue.BackColor = System.Drawing.Color.Red;
                    }
                    else if (DaysRemaining <= 10)
                    {
                        pnlContinue.BackColor = System.Drawing.Color.Yellow;
                    }
                    else
                    {
                        pnlContinue.BackColor = System.Drawing.Color.FromArgb(39, 232, 51);
                    }



                    if (DaysRemaining == 1)
                    {
                        lblDaysRemaining.Text = $"{1} Day Remaining";
                    }
                    else
                    {
                        lblDaysRemaining.Text = string.Format("{0} Days Remaining", DaysRemaining);
                    }
                }
                else
                {
                    lblDaysRemaining.Text = string.Format("Activation Error. Please Activate Mibemex.");
                }
            }
            else
            {
                lblDaysRemaining.Text = string.Format("No Days Remaining");
            }

        }

        private void bttnActivate_Click(object sender, EventArgs e)
        {
            using (frmActivateMibemex frm = new frmActivateMibemex(this))
            {
                frm.onUnlock += Unlock ;
                var result = frm.ShowDialog(this);

                if (result != DialogResult.Cancel || !bttnEvaluation.Enabled)
                {
                    this.DialogResult = result;
                }
                frm.onUnlock -= Unlock;
            }
        }
        private void bttnEvaluation_Click(object sender, EventArgs e)
        {
            if (!_expiring)
            {
                if (rbttnSolo.Checked)
                {
                    MibemexVariables.SetData("ProductID", "1");
                    config.SetValue("EvaluationProductID", "1", false);
                }

                else if (rbttnPro.Checked)
                {
                    MibemexVariables.SetData("ProductID", "2");
                    config.SetValue("EvaluationProductID", "2", false);
                }
                else if (rbttnPATH.Checked)
                {
                    MibemexVariables.SetData("ProductID", "3");
                    config.SetValue("EvaluationProductID", "3", false);
                }
                else if (rbttnEnterprise.Checked)
                {
                    MibemexVariables.SetData("ProductID", "4");
                    config.SetValue("EvaluationProductID", "4", false);
                }
                config.SaveChanges();
            }

            this.DialogResult = DialogResult.OK;
        }

        private void frmActivation_Shown(object sender, EventArgs e)
        {
            if (myCloser != null)
            {
                myCloser.Invoke();
            }
        }

        private void frmActivation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.LockSource != null)
            {
                this.LockSource.onLock -= Lock;
            }

        }

        public event EventHandler onUnlock;
        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock frmUnlock = new frmUnlock(SelectedUser))
            {
                var frmUnlockResult = frmUnlock.ShowDialog(this);
                if (frmUnlockResult == DialogResult.OK)
                {
                    this.Locked = false;
                }
                else
                {
                    if (frmUnlockResult == DialogResult.Abort)
                    {
                        this.DialogResult = DialogResult.Abort;
                    }
                }
            }
        }
        public bool Locked
        {
            get { return _locked; }
            set
            {
                this._locked = value;
                if (value)
                {
                    this.Redacted.BringToFront();
                    this.Redacted.Focus();
                }
                else
                {
                    this.Redacted.SendToBack();
                    this.Focus();
                    if (this.onUnlock != null) { this.onUnlock(this, new EventArgs()); }
                }
            }
        }
        public void Lock(object sender, EventArgs e)
        {
            this.Locked = true;
            if (this.onLock != null) { this.onLock(this, e); }
        }
        public event EventHandler onLock;

        public void Unlock(object sender, EventArgs e)
        {
            this.Locked = false;
            if (this.onUnlock != null) { this.onUnlock(this, new EventArgs()); }
        }

        public iLoginUser SelectedUser { get; set; }
        private void SetActivationEvaluationText(bool isEvaluation, bool isExpired)
        {
            string suffix = (isExpired ? "d" : "s");
            if (isEvaluation)
            {
                this.Text = "Mibemex Evaluation";
                this.lblTitle.Text = "Mibemex Evaluation";
                this.lblExpireOn.Text = $"Evaluation Expire{suffix} after:";
            }
            else
            {
                this.Text = "Mibemex Activation";
                this.lblTitle.Text = "Mibemex Activation";
                this.lblExpireOn.Text = $"Activation Expire{suffix} after:";
            }
        }

        private void bttnReportViewer_Click(object sender, EventArgs e)
        {
            MibemexVariables.SetData("ProductID", "0");
            this.DialogResult = DialogResult.OK;
        }

        private bool _locked;

        private void frmActivation_Deactivate(object sender, EventArgs e)
        {
            if (this.TopMost)
            {
                this.TopMost = false;
            }
        }

        #region Designer
        private System.ComponentModel.IContainer components = null;




        private Button bttnEvaluation;
        private Button bttnActivate;
        private GroupBox gbxProducts;
        private RadioButton rbttnEnterprise;
        private RadioButton rbttnPATH;
        private RadioButton rbttnPro;
        private RadioButton rbttnSolo;

        private Panel Redacted;
        private Label lblUnlock;

        private Panel panel1;
        private Button bttnReportViewer;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private Panel pnlContinue;
        private Label lblDaysRemaining;
        private Label lblDate;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivation));
            this.lblTitle = new System.Windows.Forms.Label();
            this.bttnEvaluation = new System.Windows.Forms.Button();
            this.bttnActivate = new System.Windows.Forms.Button();
            this.lblDaysLeft = new System.Windows.Forms.Label();
            this.lblExpireOn = new System.Windows.Forms.Label();
            this.gbxProducts = new System.Windows.Forms.GroupBox();
            this.rbttnEnterprise = new System.Windows.Forms.RadioButton();
            this.rbttnPATH = new System.Windows.Forms.RadioButton();
            this.rbttnPro = new System.Windows.Forms.RadioButton();
            this.rbttnSolo = new System.Windows.Forms.RadioButton();
            this.pnlContinue = new System.Windows.Forms.Panel();
            this.bttnReportViewer = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDaysRemaining = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbxProducts.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.Maroon;
            this.lblTitle.Location = new System.Drawing.Point(104, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(162, 16);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Mibemex® Evaluation";
            // 
            // bttnEvaluation
            // 
            this.bttnEvaluation.Location = new System.Drawing.Point(6, 112);
            this.bttnEvaluation.Name = "bttnEvaluation";
            this.bttnEvaluation.Size = new System.Drawing.Size(146, 30);
            this.bttnEvaluation.TabIndex = 2;
            this.bttnEvaluation.Text = "Continue Evaluation";
            this.bttnEvaluation.UseVisualStyleBackColor = true;
            this.bttnEvaluation.Click += new System.EventHandler(this.bttnEvaluation_Click);
            // 
            // bttnActivate
            // 
            this.bttnActivate.Location = new System.Drawing.Point(6, 23);
            this.bttnActivate.Name = "bttnActivate";
            this.bttnActivate.Size = new System.Drawing.Size(146, 30);
            this.bttnActivate.TabIndex = 3;
            this.bttnActivate.Text = "Activate Mibemex...";
            this.bttnActivate.UseVisualStyleBackColor = true;
            this.bttnActivate.Click += new System.EventHandler(this.bttnActivate_Click);
            // 
            // lblDaysLeft
            // 
            this.lblDaysLeft.AutoSize = true;
            this.lblDaysLeft.Location = new System.Drawing.Point(129, 157);
            this.lblDaysLeft.Name = "lblDaysLeft";
            this.lblDaysLeft.Size = new System.Drawing.Size(0, 13);
            this.lblDaysLeft.TabIndex = 4;
            // 
            // lblExpireOn
            // 
            this.lblExpireOn.AutoSize = true;
            this.lblExpireOn.Location = new System.Drawing.Point(18, 38);
            this.lblExpireOn.Name = "lblExpireOn";
            this.lblExpireOn.Size = new System.Drawing.Size(121, 13);
            this.lblExpireOn.TabIndex = 6;
            this.lblExpireOn.Text = "Evaluation Expires after:";
            // 
            // gbxProducts
            // 
            this.gbxProducts.Controls.Add(this.bttnEvaluation);
            this.gbxProducts.Controls.Add(this.rbttnEnterprise);
            this.gbxProducts.Controls.Add(this.rbttnPATH);
            this.gbxProducts.Controls.Add(this.rbttnPro);
            this.gbxProducts.Controls.Add(this.rbttnSolo);
            this.gbxProducts.Controls.Add(this.pnlContinue);
            this.gbxProducts.Location = new System.Drawing.Point(12, 81);
            this.gbxProducts.Name = "gbxProducts";
            this.gbxProducts.Size = new System.Drawing.Size(161, 151);
            this.gbxProducts.TabIndex = 9;
            this.gbxProducts.TabStop = false;
            this.gbxProducts.Text = "Product Evaluation";
            // 
            // rbttnEnterprise
            // 
            this.rbttnEnterprise.AutoSize = true;
            this.rbttnEnterprise.Location = new System.Drawing.Point(6, 89);
            this.rbttnEnterprise.Name = "rbttnEnterprise";
            this.rbttnEnterprise.Size = new System.Drawing.Size(72, 17);
            this.rbttnEnterprise.TabIndex = 3;
            this.rbttnEnterprise.Text = "Enterprise";
            this.rbttnEnterprise.UseVisualStyleBackColor = true;
            // 
            // rbttnPATH
            // 
            this.rbttnPATH.AutoSize = true;
            this.rbttnPATH.Checked = true;
            this.rbttnPATH.Location = new System.Drawing.Point(6, 66);
            this.rbttnPATH.Name = "rbttnPATH";
            this.rbttnPATH.Size = new System.Drawing.Size(66, 17);
            this.rbttnPATH.TabIndex = 2;
            this.rbttnPATH.TabStop = true;
            this.rbttnPATH.Text = "P.A.T.H.";
            this.rbttnPATH.UseVisualStyleBackColor = true;
            // 
            // rbttnPro
            // 
            this.rbttnPro.AutoSize = true;
            this.rbttnPro.Location = new System.Drawing.Point(7, 43);
            this.rbttnPro.Name = "rbttnPro";
            this.rbttnPro.Size = new System.Drawing.Size(41, 17);
            this.rbttnPro.TabIndex = 1;
            this.rbttnPro.Text = "Pro";
            this.rbttnPro.UseVisualStyleBackColor = true;
            // 
            // rbttnSolo
            // 
            this.rbttnSolo.AutoSize = true;
            this.rbttnSolo.Location = new System.Drawing.Point(7, 20);
            this.rbttnSolo.Name = "rbttnSolo";
            this.rbttnSolo.Size = new System.Drawing.Size(46, 17);
            this.rbttnSolo.TabIndex = 0;
            this.rbttnSolo.Text = "Solo";
            this.rbttnSolo.UseVisualStyleBackColor = true;
            // 
            // pnlContinue
            // 
            this.pnlContinue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(232)))), ((int)(((byte)(51)))));
            this.pnlContinue.Location = new System.Drawing.Point(4, 110);
            this.pnlContinue.Name = "pnlContinue";
            this.pnlContinue.Size = new System.Drawing.Size(150, 34);
            this.pnlContinue.TabIndex = 4;
            // 
            // bttnReportViewer
            // 
            this.bttnReportViewer.Location = new System.Drawing.Point(6, 23);
            this.bttnReportViewer.Name = "bttnReportViewer";
            this.bttnReportViewer.Size = new System.Drawing.Size(146, 30);
            this.bttnReportViewer.TabIndex = 26;
            this.bttnReportViewer.Text = "Read-Only Report Viewer";
            this.bttnReportViewer.UseVisualStyleBackColor = true;
            this.bttnReportViewer.Click += new System.EventHandler(this.bttnReportViewer_Click);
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
            this.Redacted.Size = new System.Drawing.Size(369, 252);
            this.Redacted.TabIndex = 24;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 38F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(3, 103);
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
            this.panel1.Controls.Add(this.lblDate);
            this.panel1.Controls.Add(this.lblDaysRemaining);
            this.panel1.Controls.Add(this.lblExpireOn);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.gbxProducts);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(369, 269);
            this.panel1.TabIndex = 25;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(137, 38);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(79, 13);
            this.lblDate.TabIndex = 31;
            this.lblDate.Text = "Expiration Date";
            // 
            // lblDaysRemaining
            // 
            this.lblDaysRemaining.AutoSize = true;
            this.lblDaysRemaining.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDaysRemaining.Location = new System.Drawing.Point(18, 60);
            this.lblDaysRemaining.Name = "lblDaysRemaining";
            this.lblDaysRemaining.Size = new System.Drawing.Size(98, 13);
            this.lblDaysRemaining.TabIndex = 30;
            this.lblDaysRemaining.Text = "Days Remaining";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.bttnReportViewer);
            this.groupBox3.Location = new System.Drawing.Point(190, 81);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(159, 62);
            this.groupBox3.TabIndex = 28;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Report Viewer";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bttnActivate);
            this.groupBox2.Location = new System.Drawing.Point(190, 170);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(159, 62);
            this.groupBox2.TabIndex = 27;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Activation";
            // 
            // frmActivation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 245);
            this.Controls.Add(this.lblDaysLeft);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Redacted);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmActivation";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Mibemex Evaluation";
            this.Deactivate += new System.EventHandler(this.frmActivation_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmActivation_FormClosing);
            this.Load += new System.EventHandler(this.frmActivation_Load);
            this.Shown += new System.EventHandler(this.frmActivation_Shown);
            this.gbxProducts.ResumeLayout(false);
            this.gbxProducts.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        private Label lblTitle;
        private Label lblDaysLeft;
        private Label lblExpireOn;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern long HideCaret(IntPtr hwnd);
        #endregion

        public delegate void closeForm();

    }
}
