/*
 * Runs the main form's construction and the plumbing around it. Change tracking: element edits are
 * tagged as sick or preventive when the visit is split, then handed to AuditTrail. Navigation
 * buttons are highlighted, and a Maroon back colour on the current screen's button later chooses
 * the F1 help page. Ctrl shortcuts format the notes editor and keep the toolbar buttons in sync
 * with the selection. The login and activation dialogs refresh the user, office, permission menus
 * and product mode, and further handlers cover note macros, closing and reaudit dates.
 */
using Mibemex;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.UIControls;
using Cydario.Decision;
using Cydario.End;
using Cydario.Licensing;
using Cydario.Properties;
using Cydario.User_Login;
using Mibemex_Document_Editor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;

namespace Cydario
{
    public partial class frmMain : Form, iLockable 
    {
        #region Variables

        private int _HistoryScreenID = 1;
        public string HistoryValue = "";
        public string ExamValue = "";
        public string DecisionValue = "";
        private clsActivation cls_Activation = new clsActivation();
        public List<AuditTrailData> VisitAuditTrail = new List<AuditTrailData>();
        private bool shouldShowInteliNoteCountdown = true;
        public ObservableCollection<CombinedRiskElement> OfficeRiskElements = new ObservableCollection<CombinedRiskElement>();//added 04/2020 for Decision - shows all Risk elements for use in this form and ctrlDecision
       
        Color DefaultHelpColor = Color.FromArgb(192, 255, 255);
        public Color AlternateHelpColor = Color.FromArgb(255, 255, 153);

        private object ProvidedCheckLock = new object();

        public object configLock = new object();
        private object ReportLockObj = new object();

        public object OfficeLock = new object();
        #endregion

        #region Construction
        public frmMain()
        {
            InitializeComponent();

            // We keep a reference to ourself so we can access this form
            // from any other forms.
            frm_Main = this;

            // The loading image is bound to this form and is shown and closed around longer work
            // such as switching users.
            cls_LoadingImage = new Mibemex.clsLoadingImage(this);

            // Each chevron gets its own Bitmap copy because RotateFlip changes the image in place.
            // Rotating the right-pointing chevron 270 degrees gives the up arrow, and 90 degrees
            // gives the down arrow.
            WhiteChevronUp = new Bitmap(Properties.Resources.RightChevronWhite);
            WhiteChevronUp.RotateFlip(RotateFlipType.Rotate270FlipX);
            WhiteChevronDown = new Bitmap(Properties.Resources.RightChevronWhite);
            WhiteChevronDown.RotateFlip(RotateFlipType.Rotate90FlipNone);

          
            // we don't know if the schedule is valid until its linked to an attending provider
            FeeSchedule = null;
        }

        #endregion

        #region Information Tracking

        /// <summary>
        /// Starts as "Created"; any change to it happens outside the code shown here.
        /// </summary>
        private string dataChangedAction = "Created";

        #endregion

        #region Tracking Changes
        /// <summary>
        /// Records a changed value in the changed-items dictionary, ChangedItem by default. It does
        /// nothing once hasSwappedSplitVisits is set. Unlike handleElementChange, it does not check
        /// isLoading and it renames only the ID. Visit must be non-null because its parent and
        /// child links are read.
        /// </summary>
        public void AddToChangedItems(string ElementID, object value, Dictionary<string, clsChanges> Changes = null)
        {
            if (hasSwappedSplitVisits) { return; }

            if (Changes == null)
            {
                Changes = ChangedItem;
            }

            // In a split visit every element except the patient record gets a prefix, so the two
            // halves' entries stay apart. For example, "ctrlExam.Skin" becomes
            // "Sick.ctrlExam.Skin" on the child visit and "Preventive.ctrlExam.Skin" on the
            // parent.
            if (Visit.ParentVisit != null)//this is a sick visit, but the Patient Demographics & Referring are preventive visit
            {
                if (ElementID != "ctrlPatient.Patient")
                {
                    ElementID = "Sick." + ElementID;
                }
            }
            else if (Visit.ChildVisit != null)
            {
                if (ElementID != "ctrlPatient.Patient")
                {
                    ElementID = "Preventive." + ElementID;
                }
            }

           AuditTrail.AddToChangedItems(ElementID, value, Changes);
        }

        /// <summary>
        /// Logs an element change to the audit trail and returns AuditTrail's result. While the
        /// visit is loading it returns false without logging, unless ForceLog is set, so filling
        /// controls from saved data is not recorded as edits. Null collections fall back to the
        /// form's own lists. Visit must already exist.
        /// </summary>
        public bool handleElementChange(Control sender, string ElementID, string ElementName, int ActionID, int newVal, List<AuditTrailData> lstAuditTrailData = null, Dictionary<string, clsChanges> Changes = null, Dictionary<string, AuditTrailData> Additions = null, int Area = 1, XDocument PrimaryIDs = null, bool ForceLog = false)
        {
            if(isLoading && !ForceLog)
            {
                return false;
            }

            if(lstAuditTrailData == null)
            {
                lstAuditTrailData = this.lstAuditTrail;
            }
            if (Changes == null)
            {
                Changes = ChangedItem;
            }
            if (Additions == null)
            {
                Additions = AddedItems;
            }
            // Same split-visit rule as AddToChangedItems, but the display name is prefixed too.
            // For example, ElementName "Reviewer" on a sick visit becomes "Sick Visit - Reviewer".
            if (Visit.ParentVisit != null)
            {
                if (ElementID != "ctrlPatient.Patient")
                {
                    ElementID = "Sick." + ElementID;
                    ElementName = "Sick Visit - " + ElementName;
                }
            }
            else if (Visit.ChildVisit != null)
            {
                if (ElementID != "ctrlPatient.Patient")
                {
                    ElementID = "Preventive." + ElementID;
                    ElementName = "Preventive Visit - " + ElementName;
                }
            }

            return AuditTrail.handleElementChange(ElementID, ElementName, ActionID, newVal, lstAuditTrailData, Changes, Additions, Area, PrimaryIDs);
        }

        #endregion

        #region Highlight Buttons

        /// <summary>
        /// For navigation buttons, marks _bttn as current and resets every other button in
        /// al_NavigationButtons. The Maroon back colour set here is what frmMain_KeyDown checks to
        /// choose the F1 help page. For other buttons, the result depends on whether the button
        /// currently uses the visual-style background.
        /// </summary>
        private void HighlightScreenButton(Button _bttn, bool _IsNavigation)
        {
            if (_IsNavigation)
            {
                foreach (Button _obj in al_NavigationButtons)
                {
                    if (_obj.Equals(_bttn))
                    {
                        _obj.FlatStyle = FlatStyle.Flat;
                        _obj.ForeColor = Color.White;
                        _obj.BackColor = Color.Maroon;
                        _obj.FlatAppearance.BorderColor = Color.White;
                        _obj.FlatAppearance.BorderSize = 1;

                        string name = _bttn.Text;

                        // The Finish button is shown only while the selected navigation button's
                        // text is "End" or "Finish", and hidden for every other screen.
                        if (name == "End" || name == "Finish")
                        {
                            bttnFinish.Visible = true;
                        }
                        else
                        {
                            bttnFinish.Visible = false;
                        }
                    }
                    else
                    {
                        _obj.FlatStyle = FlatStyle.Standard;
                        // Disabled buttons keep the system text colour so they still look disabled
                        // after the reset.
                        if (!_obj.Enabled)
                        {
                            _obj.ForeColor = SystemColors.ControlText;
                        }
                        else
                        {
                            _obj.ForeColor = Color.Maroon;
                        }
                        
                        _obj.FlatAppearance.BorderColor = Color.Navy;
                        _obj.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    }
                }
                this.lblComponentLabel.Text = "";
            }
            else
            {
                Button bttn = _bttn;
                if (bttn.UseVisualStyleBackColor)
                {
                    bttn.ForeColor = Color.White;
                    bttn.BackColor = Color.MidnightBlue;
                }
                else
                {
                    bttn.ForeColor = Color.Black;
                    bttn.FlatAppearance.BorderColor = Color.Navy;
                    bttn.UseVisualStyleBackColor = true;
                }
            }
        }

        #endregion

        #region FormEvents
        /// <summary>
        /// Handles Ctrl+letter shortcuts in the notes editor. The bold, italic, strikeout and
        /// underline keys flip one style bit with XOR and leave the others alone: Bold|Italic ^
        /// Bold gives Italic. After each change the matching toolbar button is redrawn from the
        /// selection's real state.
        /// </summary>
        private void rtxtNotes_KeyDown(object sender, KeyEventArgs e)
        {
            FontStyle currentFontStyle;
            if ((e.Modifiers == Keys.Control))
            {
                switch(e.KeyCode)
                {
                   case Keys.B:
                        // RichTextBox.SelectionFont is null when the selection spans more than one
                        // font, so the style cannot be toggled and the user is warned instead.
                        if (rtxtNotes.SelectionFont != null)
                        {
                            currentFontStyle = rtxtNotes.SelectionFont.Style;
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont, currentFontStyle ^ FontStyle.Bold);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtxtNotes.Focus();

                        if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Bold)
                        {
                            bttnBold.BackColor = Color.Navy;
                            bttnBold.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnBold.ForeColor = SystemColors.ControlText;
                            bttnBold.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                            bttnBold.UseVisualStyleBackColor = true;
                        }
                        break;

                    case Keys.E:
                        // E, L and R set the paragraph alignment. Exactly one of the three
                        // alignment buttons is highlighted with its white icon, and the other two
                        // go back to default colours and black icons.
                        bttnCenterJustify.BackColor = Color.Navy;
                        bttnCenterJustify.Image = Resources.CenterWhite;
                        bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnLeftJustify.UseVisualStyleBackColor = true;
                        bttnLeftJustify.Image = Resources.LeftBlack;
                        bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnRightJustify.UseVisualStyleBackColor = true;
                        bttnRightJustify.Image = Resources.RightBlack;
                        rtxtNotes.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Center;
                        rtxtNotes.Focus();
                        break;

                    case Keys.I:
                        
                        try
                        {
                            FontStyle currentStyle = rtxtNotes.SelectionFont.Style;
                            this.rtxtNotes.SelectionFont = new Font(this.rtxtNotes.SelectionFont, (currentStyle ^ FontStyle.Italic));
                            e.SuppressKeyPress = true;
                        }
                        catch(Exception Ex)
                        {
                            e.SuppressKeyPress = true;
                        }
                            
                            rtxtNotes.Focus();
                        if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Italic)
                        {
                            bttnItalic.BackColor = Color.Navy;
                            bttnItalic.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnItalic.ForeColor = SystemColors.ControlText;
                            bttnItalic.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                            bttnItalic.UseVisualStyleBackColor = true;
                        }
                        break;

                    case Keys.J:
                        
                        break;

                    case Keys.K:
                        if (rtxtNotes.SelectionFont != null)
                        {
                            currentFontStyle = rtxtNotes.SelectionFont.Style;
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont, currentFontStyle ^ FontStyle.Strikeout);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtxtNotes.Focus();
                        if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Strikeout)
                        {
                            bttnStrikeout.BackColor = Color.Navy;
                            bttnStrikeout.ForeColor = Color.White;
                            bttnStrikeout.Image = Resources.StrikeWhite;
                        }
                        else
                        {
                            bttnStrikeout.ForeColor = SystemColors.ControlText;
                            bttnStrikeout.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                            bttnStrikeout.UseVisualStyleBackColor = true;
                            bttnStrikeout.Image = Resources.StrikeBlack;
                        }
                        break;

                    case Keys.L:
                        bttnLeftJustify.BackColor = Color.Navy;
                        bttnLeftJustify.Image = Resources.LeftWhite;
                        bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnCenterJustify.UseVisualStyleBackColor = true;
                        bttnCenterJustify.Image = Resources.CenterBlack;
                        bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnRightJustify.UseVisualStyleBackColor = true;
                        bttnRightJustify.Image = Resources.RightBlack;
                        rtxtNotes.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Left;
                        rtxtNotes.Focus();
                        break;

                    case Keys.R:
                        bttnRightJustify.BackColor = Color.Navy;
                        bttnRightJustify.Image = Resources.RightWhite;
                        bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnLeftJustify.UseVisualStyleBackColor = true;
                        bttnLeftJustify.Image = Resources.LeftBlack;
                        bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                        bttnCenterJustify.UseVisualStyleBackColor = true;
                        bttnCenterJustify.Image = Resources.CenterBlack;
                        rtxtNotes.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Right;
                        rtxtNotes.Focus();
                        break;

                    case Keys.U:
                        if (rtxtNotes.SelectionFont != null)
                        {
                            currentFontStyle = rtxtNotes.SelectionFont.Style;
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont, currentFontStyle ^ FontStyle.Underline);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtxtNotes.Focus();
                        if (rtxtNotes.SelectionFont != null && rtxtNotes.SelectionFont.Underline)
                        {
                            bttnUnderline.BackColor = Color.Navy;
                            bttnUnderline.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnUnderline.ForeColor = SystemColors.ControlText;
                            bttnUnderline.BackColor = System.Windows.Forms.Control.DefaultBackColor; ;
                            bttnUnderline.UseVisualStyleBackColor = true;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Reopens the login dialog to switch user or office. It does nothing while the form is
        /// locked. The unlock, data-change and preference handlers are attached only while the
        /// dialog is open and detached right after, so the disposed dialog cannot call back into
        /// this form.
        /// </summary>
        private void tsmichangeUserConnectionToolStrip_Click(object sender, EventArgs e)
        {
            if(Locked)
            {
                return;
            }
            using (frmUserLogin frm_UserLogin = new frmUserLogin(this, SelectedOffice, SelectedUser, this, PollTimer, IdleTimer))
            {
                bool UpdateVisitLock = false;

                frm_UserLogin.onUnlock += this.Unlock;

                frm_UserLogin.onDataChange += this.HandleDataChange;

                frm_UserLogin.OfficePreferencePropertyChanged += this.Preferences_PropertyChanged;
                DialogResult result = frm_UserLogin.ShowDialog(this);

                frm_UserLogin.onUnlock -= this.Unlock;

                frm_UserLogin.OfficePreferencePropertyChanged -= this.Preferences_PropertyChanged;
                frm_UserLogin.onDataChange -= this.HandleDataChange;

                // OK adopts the new user and office. Any open editor is closed first so it does
                // not keep working under the old login. UpdateVisitLock stays false on this path,
                // and the poll timer is restarted.
                if (result == DialogResult.OK)
                {
                    if (MibemexVariables.DataExists("Editor"))
                    {
                        MibemexVariables.GetData<frmEditor>("Editor").closeForm(true);
                    }

                    cls_LoadingImage.ShowWorkingImage(false);

                    SelectedUser = frm_UserLogin.LoggedInUser;
                    SelectedOffice = frm_UserLogin.SelectedOffice;
                    loginManager.SetLogin(SelectedUser, SelectedOffice.OfficeID);
                    SetMibemexTitle();
                    HandleUserPermissionMenus();
                    PollTimer.Start();
                    cls_LoadingImage.CloseWorkingImage();
                }
                else if (result == DialogResult.Abort)
                {
                    // Abort and No both log out and flag aborting before the application exits.
                    // Abort restarts the executable unless the dialog asked to exit outright.
                    aborting = true;
                    loginManager.LogOut();
                    if (!frm_UserLogin.ShouldExit)
                    {
                        Process.Start(Application.StartupPath + "\\Mibemex.exe");
                        Application.Exit();
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
                else if (result == DialogResult.No)
                {
                    aborting = true;
                    loginManager.LogOut();
                    Application.Exit();
                }
                else if (frm_UserLogin.SelectedOffice != null && frm_UserLogin.LoggedInUser != null && frm_UserLogin.SelectedOffice.Revision > SelectedOffice.Revision)
                {
                    if (!frm_UserLogin.LoggedInUser.IsMibemexUser)
                    {
                        UpdateVisitLock = !frm_UserLogin.LoggedInUser.OfficeLookup.ContainsKey(frm_UserLogin.SelectedOffice.OfficeID);
                    }

                    SelectedUser = frm_UserLogin.LoggedInUser;
                    SelectedOffice = frm_UserLogin.SelectedOffice;
                    loginManager.SetLogin(SelectedUser, SelectedOffice.OfficeID);
                    SetMibemexTitle();
                }
                else if (SelectedUser != null)
                {
                    // When nothing new was adopted, the current user's access to the current
                    // office is checked again.
                    if (!SelectedUser.IsMibemexUser)
                    {
                        UpdateVisitLock = !SelectedUser.OfficeLookup.ContainsKey(SelectedOffice.OfficeID);
                    }
                }

                // A non-Mibemex user whose office lookup no longer holds the current office loses
                // access to the visit.
                if (UpdateVisitLock)
                {
                    HandleOfficePermissionLost();
                }
            }
        }

        /// <summary>
        /// Logs a reviewer change using the hash of the new user ID, then refreshes the
        /// permission-driven menus. The logging is skipped before a visit exists.
        /// </summary>
        private void HandleUserChange(iLoginUser data)
        {
            //Initial load when user has not logged in, the Visit has not been finished loading
            if (Visit != null)
            {
                frm_Main.handleElementChange(this, "ctrlPatient.User", "Reviewer", 3, data.UserID.GetHashCode());
            }
            HandleUserPermissionMenus();
        }

        /// <summary>
        /// Shows or hides the office and user menu items from the selected user's permissions.
        /// SelectedUser must be set. A ProductID of "1" hides export and sync whatever the
        /// permissions say. Sync is also hidden in report-viewer mode.
        /// </summary>
        private void HandleUserPermissionMenus()
        {
            bool canUse = MibemexVariables.GetData<string>("ProductID") != "1";
   
            if(SelectedUser.HasPermission("ce895b4d19a24404a22fe4d62c25672c") && canUse)
            {
                exportOfficeToolStripMenuItem.Visible = true;
                canExport = true;
            }
            else
            {
                exportOfficeToolStripMenuItem.Visible = false;
                canExport = false;
            }
            
            bool perm = SelectedUser.HasPermission("bb3b3958328d4a90bf04aa9ac08c64d0");
            if (!isReportViewer && perm && canUse)
            {
                syncOfficeToolStripMenuItem.Visible = true;
                canMerge = true;
            }
            else
            {
                syncOfficeToolStripMenuItem.Visible = false;
                canMerge = false;
            }
            // The separator is shown only when at least one of the export or sync items is
            // visible.
            OfficeToolSeparator.Visible = canMerge || canExport;

            bool canManageUsers = SelectedUser.HasPermission("cb6c4d56f6a04e1bac7c699fd7fb4b85");
            tsmiManageUserOffices.Visible = canManageUsers;
            tsmiManageUserOffices.Enabled = canManageUsers;

            bool canViewAuditLog = SelectedUser.HasPermission("dc5784bfec4a4c04a18bebe7da2fed3b");
            tsmiViewAuditLog.Visible = canViewAuditLog;
            tsmiViewAuditLog.Enabled = canViewAuditLog;
        }
        /// <summary>
        /// Shared MouseLeave handler; clears the help text when the pointer leaves a control.
        /// </summary>
        public void allObjects_MouseLeave(object sender, EventArgs e)
        {
            frm_Main.SetHelpText(null);
        }
        /// <summary>
        /// Each of these MouseEnter handlers shows the help entry for its toolbar button under a
        /// fixed key.
        /// </summary>
        private void bttnNoteMacros_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("NoteMacros");
        }

        private void bttnSpell_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Spell");
        }

        private void bttnBold_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Bold");
        }

        private void bttnItalic_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Italic");
        }

        private void bttnUnderline_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Underline");
        }

        private void bttnStrikeout_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Strikeout");
        }

        private void bttnLeftJustify_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("LeftJustify");
        }

        private void bttnCenterJustify_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("CenterJustify");
        }

        private void bttnRightJustify_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("RightJustify");
        }

        private void bttnFont_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Font");
        }

        private void bttnFontColorMain_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Color");
        }
        #endregion

        #region Main Menu Items

        private void changeSerialNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowActivationDialog();
        }

        ///<summary>
        ///Shows the Activation Window
        ///Parameters:
        /// MainLoaded - default: true, whether the Main Window is already loaded
        /// DisplayForm - default: null, the Main Window owns the window
        /// LockSource - Default: null or not sent, the Main Window owns the locks</summary>
        ///
        public void ShowActivationDialog(bool MainLoaded = true, Form DisplayForm = null, iLockable LockSource = null)
        {
            // Captures the report-viewer flag and ProductID before the dialog opens, so the
            // results can be compared afterwards and only what changed is refreshed.
            bool prevIR = isReportViewer;
            if (LockSource == null)
            {
                LockSource = this;
            }

            string prevID = MibemexVariables.DataExists("ProductID") ? MibemexVariables.GetData<string>("ProductID") : null;

            using (frmActivation frm_Activation = new frmActivation(this))
            {
                // Unlock events from the dialog go to LockSource, which is this form unless a
                // caller passes its own. The handler is removed after the dialog closes.
                frm_Activation.onUnlock += LockSource.Unlock;

                if (frm_Activation.ShowDialog(DisplayForm ?? this) == DialogResult.Abort)
                {
                    aborting = true;
                    Application.Exit();
                }
                // MainLoaded is false when the main window's controls are not yet usable, so none
                // of this post-activation refresh runs in that case.
                if (MainLoaded)
                {
                    SetMibemexTitle();

                    ctrl_Patient.SetTeachingPhysicanEnabled();

                    string id = MibemexVariables.DataExists("ProductID") ? MibemexVariables.GetData<string>("ProductID") : null;

                    // Report-viewer mode is on exactly when ProductID exists and equals "0". A
                    // change of mode reconfigures the form through HandleReportViewer. A change of
                    // ID alone only refreshes the permission menus.
                    isReportViewer = MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "0";

                    if (isReportViewer != prevIR)
                    {
                        HandleReportViewer(false);
                    }
                    else if (prevID != id)
                    {
                        HandleUserPermissionMenus();
                    }

                    // The editor licence is checked again only while the editor is disabled. Once
                    // enabled here it stays enabled, and the flag is shared through
                    // MibemexVariables so other parts can read it.
                    if (!EditorEnabled)
                    {
                        EditorEnabled = cls_Activation.VerifyEditorLicenseInformation(false, false, null);
                        if (EditorEnabled)
                        {
                            MibemexVariables.SetData("IsEditorEnabled", EditorEnabled);
                            ShowInteliNoteMenu();
                            ctrl_Patient.EnableInteliNote();
                        }
                    }
                }
                frm_Activation.onUnlock -= LockSource.Unlock;

            }


        }
        #endregion

        #region IDE generated events
        /// <summary>
        /// When the patient button gets focus, focus goes to the face-to-face field of a ctrlEnd
        /// that is a direct child of frm_Container. If there is no such control, nothing happens.
        /// </summary>
        private void bttnPatient_GotFocus(object sender, EventArgs e)
        {
            ctrlEnd ctrl = frm_Container.Controls.Cast<Control>().Where(ce => ce.GetType() == typeof(ctrlEnd)).FirstOrDefault() as ctrlEnd;
            if (ctrl != null)
            {
                ctrl.txtFaceToFace.Focus();
            }
        }

        /// <summary>
        /// F1 opens help for the screen whose navigation button is Maroon, that is, the one
        /// HighlightScreenButton marked as current. The checks run in order, so a later match would
        /// win. The Decision screen opens no help, and if no button matches the name passed is just
        /// ".htm".
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                string file = "";

                if (bttnPatient.BackColor == Color.Maroon)
                {
                    file = "Patient_Screen";
                }

                if (bttnHistory.BackColor == Color.Maroon)
                {
                    file = "History_Screen";
                }

                if (bttnExam.BackColor == Color.Maroon)
                {
                    file = "Exam_Screen";
                }
                if (bttnDecision.BackColor == Color.Maroon)
                {
                    return;
                }
                if (bttnEnd.BackColor == Color.Maroon)
                {
                    file = "End_Screen";
                }

                frmHelp.ShowHelp(file + ".htm");
            }
            else if (e.Control && e.Shift && Keyboard.IsKeyDown(System.Windows.Input.Key.F) && Keyboard.IsKeyDown(Key.D))
            {
                if (ctrl_Patient != null)
                {
                    ctrl_Patient.AllowFutureDates = !ctrl_Patient.AllowFutureDates;
                }
            }
        }

        private void bttnHelpExam_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Exam_Screen.htm");
        }

        #endregion

        private void mibemexUsersManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(SystemOpener.StartInfo(@"Help\Mibemex_Manual.pdf"));
        }

        private void mibemexTutorialsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(SystemOpener.StartInfo("http://help.example/tutorials11"));
        }

        /// <summary>
        /// On close the window is repositioned, and the user is logged out only if both a user and
        /// an office were selected. A logout failure is logged so it cannot stop the remaining
        /// cleanup.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            SetWindowPos(Handle, 0, 0, 0, Bounds.Width, Bounds.Height, 0x0042);

            try
            {
                if (SelectedUser != null && SelectedOffice != null)
                {
                    loginManager.LogOut();
                }
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
            }

            // Closing the loading image and ending processes with the given name are best effort;
            // any exception is swallowed.
            try
            {
                closeLoadingImage();

                foreach (Process process in System.Diagnostics.Process.GetProcessesByName("Mibemex 11.vshost"))
                {
                    if (process != null)
                    {
                        process.Kill();
                    }
                }
            }
            catch
            {
            }
        }

        #region Note Macros
        private void rtxNoteMacros_MouseUp(object sender, MouseEventArgs e)
        {
            // Hides the caret after a click in the macro list.
            HideCaret(((Control)sender).Handle);
        }

        /// <summary>
        /// Replaces the macro list display with the names sorted and one per line. Macros must not
        /// be null. The form keeps the given list, while the visit gets its own copy so later edits
        /// to one list do not affect the other. The change is logged with the hash of the trimmed
        /// text, so only a different set of names logs a different value.
        /// </summary>
        public void SetNoteMacros(List<clsNoteMacrosData> Macros)
        {
            ResetNoteMacros();
            string macroNames = string.Join("\r\n", Macros.OrderBy(o => o.MacroName).Select(o => o.MacroName).ToArray());
            rtxNoteMacros.AppendText(macroNames);
            lstNoteMacros = Macros;
            _Visit.NoteMacros = new List<clsNoteMacrosData>(Macros);
            frm_Main.handleElementChange(null, "frmMain.NoteMacros", "Note Macros", 3, rtxNoteMacros.Text.Trim().GetHashCode());
        }

        public void ResetNoteMacros()
        {
            rtxNoteMacros.Clear();
        }

        /// <summary>
        /// Appends a line to the notes unless it is already there. The check strips CR and LF and
        /// then looks for a substring, so a line contained anywhere in the notes is skipped. An
        /// empty line also returns here, because every string contains the empty string.
        /// </summary>
        public void AddTextToNotes(string line)
        {
            string trimmedString = line.Replace("\r", "").Replace("\n", "");
            if (rtxtNotes.Text.Contains(trimmedString))
            {
                return;
            }
            // A newline is added only when the notes have text that does not already end in one.
            // For example, with notes "abc" and line "def\r\n", the check uses "def" and the notes
            // become "abc" + NewLine + "def".
            if (rtxtNotes.Text.Trim().Length > 0)
            {
                if (!rtxtNotes.Text.EndsWith(Environment.NewLine))
                {
                    rtxtNotes.AppendText(Environment.NewLine + line.Trim());
                }
                else
                {
                    rtxtNotes.AppendText(line.Trim());
                }
            }
            else
            {
                rtxtNotes.AppendText(line.Trim());
            }
        } 
        #endregion

        private void SetFeeSchedule()
        {
        }

        /// <summary>
        /// Sets and saves the attending provider's reaudit date, counted from today by adding
        /// ReauditDays and then ReauditMonths. The order matters at month ends: day 21 plus 10 days
        /// is day 31, and one month later is clamped to 30 in a 30-day month. Nothing happens when
        /// the visit has no attending provider.
        /// </summary>
        private void saveReauditDate()
        {
            if (Visit.AttendingProvider != null)
            {
                DateTime date = DateTime.Today;
                date = date.AddDays(ReauditDays);
                date = date.AddMonths(ReauditMonths);
                // With no interval set, the date is today, and it replaces the stored date only
                // when the stored one is earlier, so a later date already saved is kept.
                if (ReauditDays == 0 && ReauditMonths == 0)
                {
                    if (date > Visit.AttendingProvider.ReauditDate)
                    {
                        Visit.AttendingProvider.ReauditDate = date;
                    }
                }
                else
                {
                    Visit.AttendingProvider.ReauditDate = date;
                }
                new AttendingProvider().SaveAttendingProvider(Visit.AttendingProvider);
            }
        }
    }
}
