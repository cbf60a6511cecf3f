/*
 * Shows the save-confirmation dialog for the visit open in the parent main form and maps the
 * user's choice to a DialogResult for that caller. Load reads the visit and preferences, sizes the
 * form and sets which buttons are enabled through loadPermissions. The save handlers check the
 * optional reason text, call the main form's CallSave and turn the outcome or its SaveException
 * into OK, Cancel, Ignore, Retry or Abort. Lock state is shared with the main form: its onLock
 * locks this form, and a full-size overlay panel blocks input until frmUnlock succeeds. MouseMove
 * on the background panel explains with a tooltip why a Save button is disabled.
 */
using Mibemex;
using Mibemex.Business.Reports.Reporting;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.User_Security;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario.Finish
{
	/// <summary>
	/// Summary description for Finish.
	/// </summary>
	public class frmFinish : System.Windows.Forms.Form, iReportable, iLockable
	{
        /// <summary>
        /// Optional in the constructor, but Load, the save handlers and the help hooks call through
        /// it without null checks, so those paths need a parent to have been passed.
        /// </summary>
        private frmMain frm_Main = null;
        /// <summary>
        /// Created in Load, so it exists only once the form has been loaded.
        /// </summary>
        private clsLoadingImage cls_LoadingImage;
        /// <summary>
        /// Set by loadPermissions; TextChanged re-enables the Save buttons only when this is true,
        /// and MouseMove uses it to pick the tooltip text.
        /// </summary>
        private bool bln_SavePermission = false;
        /// <summary>
        /// True when the stored ProductID is "0"; that mode forces bln_SavePermission to false.
        /// </summary>
        private bool isReportViewer = false;
        /// <summary>
        /// Copied in Load from the main form's RequiresReasonForEdit preference.
        /// </summary>
        private bool commentRequired = false;
        /// <summary>
        /// The control whose disabled-reason tooltip is showing, or null; it stops MouseMove from
        /// showing the tooltip again on every mouse move.
        /// </summary>
        private Control currentToolTipControl;
        /// <summary>
        /// Largest number of characters allowed in the reason text; it sets the text box MaxLength,
        /// the truncation in TextChanged and the length check in both save handlers.
        /// </summary>
        private const Int32 cap = 128;
        /// <summary>
        /// Starts true and is set in Load to the inverse of Visit.isNewVisit, so before Load every
        /// visit counts as an edit.
        /// </summary>
        private Boolean isEditing = true;
        /// <summary>
        /// Load replaces {charlen} with the cap, giving "Reason for Edit: (128 characters)";
        /// TextChanged later replaces "128" in that string with the number of characters left.
        /// </summary>
        private String reasonDefaultText = "Reason for Edit: ({charlen} characters)";

        #region Passthrough Fields

        /// <summary>
        /// Reads and writes the main form's visit, so a change made here is seen by the main form.
        /// </summary>
        private Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData Visit
        {
            get { return frm_Main.Visit; }
            set { frm_Main.Visit = value; }
        }

        #endregion Passthrough Fields

        #region Constructor

        private System.Windows.Forms.Button bttnSaveAndPrint;
        private System.Windows.Forms.Button bttnSave;
        private System.Windows.Forms.Button bttnClearVisit;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Subscribes to the parent's onLock before the controls are built; FormClosing removes the
        /// handler again.
        /// </summary>
        public frmFinish(frmMain parent = null)
        {
            frm_Main = parent;
            if (parent != null)
            {
                parent.onLock += this.Lock;
            }
            InitializeComponent();
        }
        
        #endregion Constructor

        #region Events

        /// <summary>
        /// Raised by the Locked setter each time the form is unlocked.
        /// </summary>
        public event EventHandler onUnlock;

		/// <summary>
		/// Runs when the overlay panel or its label is clicked: OK from frmUnlock unlocks the form,
		/// Abort ends this dialog with Abort, and any other result leaves it locked.
		/// </summary>
		private void Redacted_Click(object sender, EventArgs e)
        {
			using (frmUnlock form = new frmUnlock(frm_Main.SelectedUser))
			{
				DialogResult result = form.ShowDialog(this);
				if (result == DialogResult.OK)
				{
					this.Locked = false;
				}
				else if (result == DialogResult.Abort)
				{
                    this.DialogResult = DialogResult.Abort;
                }
			}
		}
        
        #region Tooltips

        /// <summary>
        /// Shows why a Save button is disabled; MouseMove shows and hides it, and FormClosing
        /// deactivates it.
        /// </summary>
        private System.Windows.Forms.ToolTip disabledToolTip = new System.Windows.Forms.ToolTip();
        #endregion Tooltips

        /// <summary>
        /// Switches the main form to the patient view if it is hidden and logs the visit close, all
        /// under the working image; the dialog then returns OK.
        /// </summary>
        private void bttnClearVisit_Click(object sender, System.EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);

            if (!frm_Main.ctrl_Patient.Visible)
            {
                frm_Main.bttnPatient.PerformClick();
            }
            frm_Main.LogVisitClose();
            cls_LoadingImage.CloseWorkingImage();
            this.DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Checks the reason text, then saves through the main form. Result mapping: success gives
        /// OK; failure without an exception gives Ignore; a mibemexSaveException whose message
        /// contains "Preventive" gives Cancel on OK or Ignore otherwise; any other
        /// mibemexSaveException gives Retry; any other exception gives Cancel.
        /// </summary>
        private void bttnSave_Click(object sender, System.EventArgs e)
        {
            Boolean makeSickVisit = frm_Main.IsSplitVisit;

            // Returns before saving when the text is longer than the cap, so nothing is sent to
            // CallSave.
            if (this.richTextBox1.Text.Length > cap)
            {
                MessageBox.Show(this, "The comment you entered is too long. Please remove text to get it down to " + cap + " characters in length");

                return;
            }

            // A reason is needed only when an existing visit is edited and the preference requires
            // it; text made only of whitespace counts as empty.
            if (isEditing && commentRequired && this.richTextBox1.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this, "Reason for Edit is required. Please give a reason in the text box");

                return;
            }

            try
            {
                // The finally block closes the working image on every path, including paths that
                // already closed it before showing an error dialog.
                cls_LoadingImage.ShowWorkingImage(true);

                // The trimmed reason text is what gets saved.
                if (!frm_Main.CallSave(this.richTextBox1.Text.Trim()))
                {
                    if (frm_Main.SaveException != null)
                    {
                        if (frm_Main.SaveException is mibemexSaveException)
                        {
                            frmError error;
                            DialogInfo DIalogInfo = new DialogInfo();
                            DIalogInfo.DlgButtons = DialogButtons.OK;
                            DIalogInfo.DlgProduct = DialogProduct.Mibemex;
                            DIalogInfo.DlgType = DialogType.Error;
                            DIalogInfo.DlgTitle = "Save Failed";
                            DIalogInfo.DlgReason = "Save Failed";

                            // A message containing "Preventive" gets OK and Cancel buttons, and
                            // the dialog's answer decides the result.
                            if (frm_Main.SaveException.Message.Contains("Preventive"))
                            {
                                DIalogInfo.DlgButtons = DialogButtons.OKCancel;
                                DIalogInfo.DlgMessage = frm_Main.SaveException.Message + "\r\n\r\nPatient will be set to proper patient.";

                                error = new frmError(DIalogInfo);
                                cls_LoadingImage.CloseWorkingImage();

                                // OK in the error dialog makes this dialog return Cancel; Cancel
                                // there makes it return Ignore.
                                if (error.ShowDialog(this) == DialogResult.OK)
                                {
                                    this.DialogResult = DialogResult.Cancel;
                                }
                                else
                                {
                                    this.DialogResult = DialogResult.Ignore;
                                }
                            }
                            else
                            {
                                DIalogInfo.DlgMessage = "Patient Information has been Updated by Another User, Please Recreate your Visit";

                                error = new frmError(DIalogInfo);
                                cls_LoadingImage.CloseWorkingImage();
                                error.ShowDialog(this);
                                // Retry tells the caller the patient data changed underneath this
                                // visit.
                                this.DialogResult = DialogResult.Retry;
                            }
                        }
                        else
                        {
                            frmError err = new frmError(new DialogInfo()
                            {
                                DlgButtons = DialogButtons.OK,
                                DlgProduct = DialogProduct.Mibemex,
                                DlgType = DialogType.Error,
                                DlgTitle = "Save Failed",
                                DlgReason = "Save Failed",
                                DlgMessage = frm_Main.SaveException.Message

                            });

                            // Hands the exception itself to the error form along with its message.
                            err.e = frm_Main.SaveException;
                            cls_LoadingImage.CloseWorkingImage();
                            err.ShowDialog(this);
                            this.DialogResult = DialogResult.Cancel;
                        }
                    }
                    else
                    {
                        this.DialogResult = DialogResult.Ignore;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
                // Clears the main form's reload flag after any save attempt that threw no
                // exception.
                if (frm_Main.patientReloadNeeded)
                    frm_Main.patientReloadNeeded = false;

            }
            finally
            {
                cls_LoadingImage.CloseWorkingImage();
            }

            // Runs after the finally block, so the working image is gone before the form closes.
            this.Close();         

        }

        /// <summary>
        /// Checks the reason text the same way as bttnSave_Click, saves, and on success opens the
        /// Encounter Detail Report options. Every failure with an exception shows the same error
        /// dialog, whose OK or Cancel maps to Cancel or Ignore; a failure without an exception
        /// gives Ignore.
        /// </summary>
        private void bttnSaveAndPrint_Click(object sender, System.EventArgs e)
        {
            Boolean makeSickVisit = frm_Main.IsSplitVisit;

            if (this.richTextBox1.Text.Length > cap)
            {
                MessageBox.Show(this, "The comment you entered is too long. Please remove text to get it down to " + cap + " characters in length");

                return;
            }

            if (isEditing && commentRequired && this.richTextBox1.Text.Trim().Length <= 0)
            {
                MessageBox.Show(this, "Reason for Edit is required. Please give a reason in the text box");

                return;
            }

            try
            {
                cls_LoadingImage.ShowWorkingImage(true);

                if (!frm_Main.CallSave(this.richTextBox1.Text.Trim()))
                {
                    if (frm_Main.SaveException != null)
                    {
                        // Unlike bttnSave_Click, the exception type is not checked; only the
                        // "Preventive" text changes the buttons and the message.
                        DialogInfo informasi = new DialogInfo();
                        if (frm_Main.SaveException.Message.Contains("Preventive"))
                        {
                            informasi.DlgButtons = DialogButtons.OKCancel;
                            informasi.DlgMessage = frm_Main.SaveException.Message + "\r\n\r\nPatient will be set to proper patient.";

                        }
                        else
                        {
                            informasi.DlgButtons = DialogButtons.OK;
                            informasi.DlgMessage = frm_Main.SaveException.Message;
                        }

                        informasi.DlgProduct = DialogProduct.Mibemex;
                        informasi.DlgType = DialogType.Error;
                        informasi.DlgTitle = "Save Failed";
                        informasi.DlgReason = "Save Failed";
                        frmError err = new frmError(informasi);
                        err.e = frm_Main.SaveException;
                        cls_LoadingImage.CloseWorkingImage();
                        if (err.ShowDialog(this) == DialogResult.OK)
                        {
                            this.DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            this.DialogResult = DialogResult.Ignore;
                        }
                    }
                    else
                    {
                        this.DialogResult = DialogResult.Ignore;
                    }
                }
                else
                {
                    // The audit XML is built from the parent visit when there is one, otherwise
                    // from the visit itself; the report form is disposed when the using block
                    // ends.
                    using (frmReportOptionsMin report = new frmReportOptionsMin(AuditTrail.generateXML(Visit.ParentVisit == null ? Visit : Visit.ParentVisit, this), "Encounter Detail Report", this, null, false))
                    {
                        // Unlocking inside the report form also unlocks this form; the handler is
                        // removed again after the report closes.
                        report.onUnlock += Unlock;
                        cls_LoadingImage.CloseWorkingImage();

                        // When the report form is already disposed, it is not shown and this
                        // handler sets no DialogResult.
                        if (!report.IsDisposed)
                        {
                            // Abort from the report closes this form with Abort at once, skipping
                            // the OK result and the reload-flag reset.
                            if (report.ShowDialog(this) == DialogResult.Abort)
                            {
                                this.DialogResult = DialogResult.Abort;
                                this.Close();
                                return;
                            }
                            this.DialogResult = DialogResult.OK;
                        }

                        report.onUnlock -= Unlock;

                    }
                }
            }
            finally
            {
                cls_LoadingImage.CloseWorkingImage();
            }
            // Runs after the finally block, so the flag is also cleared after a failed save.
            if (frm_Main.patientReloadNeeded)
                frm_Main.patientReloadNeeded = false;
        }

        /// <summary>
        /// Each MouseEnter asks the main form for help text under a fixed key; all four buttons use
        /// the MouseLeave handler below to clear it.
        /// </summary>
        private void bttnClearVisit_MouseEnter(object sender, System.EventArgs e)
        {
            frm_Main.getEZhelp("clearVisit");
        }

        private void bttnClearVisit_MouseLeave(object sender, System.EventArgs e)
        {
            frm_Main.SetHelpText(null, false);
        }

        private void bttnSaveAndPrint_MouseEnter(object sender, System.EventArgs e)
        {
            frm_Main.getEZhelp("saveAndPrint");
        }

        private void bttnSave_MouseEnter(object sender, System.EventArgs e)
        {
            frm_Main.getEZhelp("Save");
        }

        private void bttnCancel_MouseEnter(object sender, System.EventArgs e)
        {
            frm_Main.getEZhelp("cancel");
        }

        /// <summary>
        /// Order matters here: isEditing and commentRequired must be set before loadPermissions
        /// reads them, and the split-visit check runs last so it can override the enabled state set
        /// earlier.
        /// </summary>
        private void frmFinish_Load(object sender, System.EventArgs e)
        {
            this.cls_LoadingImage = new clsLoadingImage(this);


            richTextBox1.MaxLength = cap;

            // With cap 128 the label text becomes "Reason for Edit: (128 characters)".
            this.reasonDefaultText = this.reasonDefaultText.Replace("{charlen}", cap.ToString());

            this.label1.Text = this.reasonDefaultText;

            isEditing = !Visit.isNewVisit;
            this.commentRequired = this.frm_Main.Preferences.RequiresReasonForEdit;
            // Distance from the form's outer top to the top of its client area on screen, that is
            // the title bar plus the top border.
            int formBorder = this.RectangleToScreen(this.ClientRectangle).Top - this.Top;

            if (!isEditing)
            {
                // A new visit has no reason box, so the form ends 15 pixels below Cancel: 111 + 27
                // + border + 15.
                this.Height = this.bttnCancel.Location.Y + this.bttnCancel.Height + formBorder + 15;

                this.richTextBox1.Visible = false;
                this.label1.Visible = false;
            }
            else
            {
                if (commentRequired)
                {
                    // Shows the asterisk label and enables the Save buttons only when some reason
                    // text is present; loadPermissions then sets them again.
                    this.lblCommentRequired.Visible = true;

                    if (this.richTextBox1.Text.Trim().Length <= 0)
                    {
                        this.bttnSave.Enabled = false;
                        this.bttnSaveAndPrint.Enabled = false;
                    }
                    else
                    {
                        this.bttnSave.Enabled = true;
                        this.bttnSaveAndPrint.Enabled = true;
                    }
                }
                else
                {
                    this.lblCommentRequired.Visible = false;
                }

                // An edit keeps the reason box, so the form ends 15 pixels below it: 160 + 43 +
                // border + 15.
                this.Height = this.richTextBox1.Location.Y + this.richTextBox1.Height + formBorder + 15;

                this.richTextBox1.Visible = true;
                this.label1.Visible = true;
            }

            loadPermissions();

            bttnSave.Text = "Save";
            // For a split visit that has neither a parent nor a child visit, Save and Print is
            // disabled and Save is relabeled "Go to Sick Visit"; that text no longer contains
            // "Save", so MouseMove shows no tooltip for it.
            if (frm_Main.IsSplitVisit && Visit.ParentVisit == null && Visit.ChildVisit == null)
            {
                bttnSaveAndPrint.Enabled = false;
                bttnSave.Text = "Go to Sick Visit";
            }
        }

        /// <summary>
        /// Report viewer mode always denies saving; otherwise the selected user must hold the fixed
        /// permission identifier. A missing reason also disables both buttons.
        /// </summary>
        private void loadPermissions()
        {
            this.isReportViewer = MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<String>("ProductID") == "0";

            UserSecurity security = new UserSecurity();

            if (isReportViewer)
            {
                bln_SavePermission = false;
            }
            else
            {
                // Looks up the save permission on the main form's selected user.
                bln_SavePermission = frm_Main.SelectedUser.HasPermission("4b730b3e92cc498c8ba0c11b5426f253");
            }

            Boolean enabled = this.bln_SavePermission;

            bool mustHaveReason = isEditing && this.commentRequired && this.richTextBox1.Text.Length <= 0;

            enabled = enabled && (!mustHaveReason);

            bttnSave.Enabled = enabled;
            bttnSaveAndPrint.Enabled = enabled;
        }

        #region Meat and Potatoes

        /// <summary>
        /// Returns or sets whether the form is locked.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            // True brings the overlay panel in front of every control and focuses it; false sends
            // it behind and raises onUnlock.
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
					if (onUnlock != null)
						this.onUnlock(this, new EventArgs());
				}
			}
        }

        public event EventHandler onLock;

        /// <summary>
        /// Locks this form and passes the same event on to this form's own onLock subscribers.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            this.Locked = true;
            if (onLock != null)
                this.onLock(this, e);
        }

        /// <summary>
        /// Handler used for the report form's onUnlock.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            this.Locked = false;
        }

        private bool _locked;

        #endregion Meat and Potatoes
        public Mibemex.DataAccess.Office.Office.clsOfficesData[] selectedOffices
        {
            get
            {
                throw new NotImplementedException();
            }
        }

		public DataGridView DataGrid
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public DateTime beginDate
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public DateTime endDate
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public bool isVisit
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public String provider
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public summary stats
		{
			get
			{
				throw new NotImplementedException();
			}
		}
        /// <summary>
        /// Keeps the reason text within the cap, updates the remaining-count label, and
        /// re-evaluates the Save buttons when a reason is required. Setting Text here raises
        /// TextChanged again; the second pass finds exactly cap characters.
        /// </summary>
        private void richTextBox1_TextChanged(object sender, EventArgs e)
        {
            Int32 charCount = this.richTextBox1.Text.Length;
            Int32 charLength = cap - charCount;


            // Example: 130 characters gives -2, so the text is cut to 128, the caret moves to the
            // end and the label shows 0.
            if (charLength < 0)
            {
               this.richTextBox1.Text = this.richTextBox1.Text.Substring(0, cap);
                this.richTextBox1.SelectionStart = cap;
                charLength = 0;
            }

            // Example: with 100 characters the label reads "Reason for Edit: (28 characters)".
            this.label1.Text = this.reasonDefaultText.Replace(cap.ToString(), charLength.ToString());

            // Without save permission the buttons stay as loadPermissions set them, whatever is
            // typed.
            if (isEditing && commentRequired && this.bln_SavePermission)
            {
                if (this.richTextBox1.Text.Trim().Length <= 0)
                {
                    bttnSave.Enabled = false;
                    bttnSaveAndPrint.Enabled = false;                    
                }
                else
                {
                    bttnSave.Enabled = true;
                    // Keeps the split-visit rule from Load, so typing a reason cannot re-enable
                    // Save and Print for an unsplit sick visit.
                    bttnSaveAndPrint.Enabled = !(frm_Main.IsSplitVisit && Visit.ParentVisit == null && Visit.ChildVisit == null);
                }
            }
        }

        /// <summary>
        /// Passes the selected user through to the main form.
        /// </summary>
        public iLoginUser SelectedUser
        {
            get
            {
                return this.frm_Main.SelectedUser;
            }
            set
            {
                this.frm_Main.SelectedUser = value;
            }
        }

        public void updateControl(clsReportOptionsData savedReport, bool OverrideFilter, bool OverrideColumnSort, bool UseFilteredProviders)
        {
            throw new NotImplementedException();
        }
        public void SuspendGridSave()
        {
        }

        public void ResumeGridSave(bool DoSave)
        {
        }
        #endregion


        /// <summary>
        /// Attached to the background panel's MouseMove; that panel sits at (0, 0) and so shares
        /// the form's client coordinates, which lets GetChildAtPoint find the button under the
        /// pointer.
        /// </summary>
        private void frmFinish_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = this.GetChildAtPoint(e.Location);
            // Acts only when the pointer is over a different control than the tracked one, or when
            // no control is tracked.
            if(currentToolTipControl != control || this.currentToolTipControl == null)
            {
                // We looking at a different control. We need to hide the one we were on
                if (this.currentToolTipControl != null && control.Enabled)
                {
                    // Moving onto an enabled control hides the current tooltip and clears the
                    // tracked control.
                    this.disabledToolTip.Hide(this.currentToolTipControl);
                    this.currentToolTipControl = null;
                    return;
                }
                else
                if (control != null && control.Text.Contains("Save") && !control.Enabled && !this.bln_SavePermission && this.currentToolTipControl == null)
                {
                    this.currentToolTipControl = control;
                    String reason = this.isReportViewer ? "Saving is disabled in report viewer mode" : "Insufficient Permission.";
                    this.disabledToolTip.ShowAlways = false;

                    this.disabledToolTip.Show(reason, control, 12, 7);
                }
                else
                if (control != null && control.Text.Contains("Save") && !control.Enabled && this.bln_SavePermission && this.commentRequired && this.isEditing && this.currentToolTipControl == null)
                {
                    this.currentToolTipControl = control;
                    String reason = "Requires a reason for edit before saving.";
                    this.disabledToolTip.ShowAlways = false;

                    this.disabledToolTip.Show(reason, control, 12, 7);
                }

            }
        }

        /// <summary>
        /// Deactivates the tooltip and unsubscribes from the parent's onLock, so the main form
        /// stops calling Lock on a closed form.
        /// </summary>
        private void frmFinish_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(this.disabledToolTip != null)
            {
                this.disabledToolTip.Active = false;
            }
            if(this.frm_Main != null)
            {
                this.frm_Main.onLock -= this.Lock;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Besides the designer components, the form's icon is disposed on every call.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            if (this.Icon != null)
            {
                this.Icon.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Full-size overlay that covers every control while the form is locked; clicking it or its
        /// label runs Redacted_Click.
        /// </summary>
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        /// <summary>
        /// Full-size panel behind the buttons; its MouseMove drives the disabled-button tooltips,
        /// and it holds the asterisk label shown when a reason is required.
        /// </summary>
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.Label lblCommentRequired;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFinish));
            this.bttnSaveAndPrint = new System.Windows.Forms.Button();
            this.bttnSave = new System.Windows.Forms.Button();
            this.bttnClearVisit = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.lblCommentRequired = new System.Windows.Forms.Label();
            this.Redacted.SuspendLayout();
            this.clickBlocker.SuspendLayout();
            this.SuspendLayout();
            // 
            // bttnSaveAndPrint
            // 
            this.bttnSaveAndPrint.BackColor = System.Drawing.SystemColors.Control;
            this.bttnSaveAndPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnSaveAndPrint.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnSaveAndPrint.FlatAppearance.BorderSize = 2;
            this.bttnSaveAndPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSaveAndPrint.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSaveAndPrint.Location = new System.Drawing.Point(12, 45);
            this.bttnSaveAndPrint.Name = "bttnSaveAndPrint";
            this.bttnSaveAndPrint.Size = new System.Drawing.Size(197, 27);
            this.bttnSaveAndPrint.TabIndex = 2;
            this.bttnSaveAndPrint.Text = "Save and Print…";
            this.bttnSaveAndPrint.UseCompatibleTextRendering = true;
            this.bttnSaveAndPrint.UseVisualStyleBackColor = true;
            this.bttnSaveAndPrint.Click += new System.EventHandler(this.bttnSaveAndPrint_Click);
            this.bttnSaveAndPrint.MouseEnter += new System.EventHandler(this.bttnSaveAndPrint_MouseEnter);
            this.bttnSaveAndPrint.MouseLeave += new System.EventHandler(this.bttnClearVisit_MouseLeave);
            // 
            // bttnSave
            // 
            this.bttnSave.BackColor = System.Drawing.SystemColors.Control;
            this.bttnSave.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnSave.FlatAppearance.BorderSize = 2;
            this.bttnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSave.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSave.Location = new System.Drawing.Point(12, 12);
            this.bttnSave.Name = "bttnSave";
            this.bttnSave.Size = new System.Drawing.Size(197, 27);
            this.bttnSave.TabIndex = 1;
            this.bttnSave.Text = "Save";
            this.bttnSave.UseCompatibleTextRendering = true;
            this.bttnSave.UseVisualStyleBackColor = true;
            this.bttnSave.Click += new System.EventHandler(this.bttnSave_Click);
            this.bttnSave.MouseEnter += new System.EventHandler(this.bttnSave_MouseEnter);
            this.bttnSave.MouseLeave += new System.EventHandler(this.bttnClearVisit_MouseLeave);
            // 
            // bttnClearVisit
            // 
            this.bttnClearVisit.BackColor = System.Drawing.SystemColors.Control;
            this.bttnClearVisit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnClearVisit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnClearVisit.FlatAppearance.BorderSize = 2;
            this.bttnClearVisit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearVisit.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearVisit.Location = new System.Drawing.Point(12, 78);
            this.bttnClearVisit.Name = "bttnClearVisit";
            this.bttnClearVisit.Size = new System.Drawing.Size(197, 27);
            this.bttnClearVisit.TabIndex = 3;
            this.bttnClearVisit.Text = "Exit Visit With No Changes";
            this.bttnClearVisit.UseCompatibleTextRendering = true;
            this.bttnClearVisit.UseVisualStyleBackColor = true;
            this.bttnClearVisit.Click += new System.EventHandler(this.bttnClearVisit_Click);
            this.bttnClearVisit.MouseEnter += new System.EventHandler(this.bttnClearVisit_MouseEnter);
            this.bttnClearVisit.MouseLeave += new System.EventHandler(this.bttnClearVisit_MouseLeave);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnCancel.FlatAppearance.BorderSize = 2;
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(13, 111);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(197, 27);
            this.bttnCancel.TabIndex = 4;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseCompatibleTextRendering = true;
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.MouseEnter += new System.EventHandler(this.bttnCancel_MouseEnter);
            this.bttnCancel.MouseLeave += new System.EventHandler(this.bttnClearVisit_MouseLeave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(188, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Reason for Edit: ({charlen} characters)";
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(15, 160);
            this.richTextBox1.MaxLength = cap;
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(193, 43);
            this.richTextBox1.TabIndex = 6;
            this.richTextBox1.Text = "";
            this.richTextBox1.TextChanged += new System.EventHandler(this.richTextBox1_TextChanged);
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
            this.Redacted.Size = new System.Drawing.Size(225, 214);
            this.Redacted.TabIndex = 21;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(15, 92);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(195, 31);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Controls.Add(this.lblCommentRequired);
            this.clickBlocker.Location = new System.Drawing.Point(0, 0);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(225, 214);
            this.clickBlocker.TabIndex = 22;
            this.clickBlocker.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmFinish_MouseMove);
            // 
            // lblCommentRequired
            // 
            this.lblCommentRequired.AutoSize = true;
            this.lblCommentRequired.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommentRequired.ForeColor = System.Drawing.Color.Maroon;
            this.lblCommentRequired.Location = new System.Drawing.Point(3, 144);
            this.lblCommentRequired.Name = "lblCommentRequired";
            this.lblCommentRequired.Size = new System.Drawing.Size(14, 18);
            this.lblCommentRequired.TabIndex = 0;
            this.lblCommentRequired.Text = "*";
            this.lblCommentRequired.Visible = false;
            // 
            // frmFinish
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(221, 210);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnClearVisit);
            this.Controls.Add(this.bttnSave);
            this.Controls.Add(this.bttnSaveAndPrint);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFinish";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Confirmation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFinish_FormClosing);
            this.Load += new System.EventHandler(this.frmFinish_Load);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.clickBlocker.ResumeLayout(false);
            this.clickBlocker.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
