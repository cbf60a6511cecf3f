/*
 * Holds the main audit screen's font toolbar, modifier list, focus routing, loading-splash closing
 * and, above all, the save path for a visit. CallSave cleans the notes text and raises OnSave. It
 * then picks which visit record to hand to DoSave: the preventive parent, a visit with a child, or
 * a single visit; for a split that has no sick half yet, it builds that half and returns false
 * instead. DoSave runs inside one TransactionScope. It reconciles the patient with the stored
 * record, saves the visit master, logs revision and patient changes, raises SaveComplete and
 * writes the audit trail, committing only when that write succeeds. Failures reach callers through
 * SaveException and Exceptions rather than as thrown errors. Setting SelectedOffice stops the poll
 * timer and pauses code calculation through isLoading while the office-dependent state is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;
using System.Transactions;

using Mibemex.DataAccess;
using Mibemex.DataAccess.Office.VisitSummaries;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.UIControls;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Mibemex.Business.Reports.Reporting;

namespace Cydario
{
    /// <summary>
    /// Main Screen of Application
    /// </summary>
    public partial class frmMain : Form, iLockable
    {
        #region Fields
        #region FontControls ***********************************************************************************************************
        /// <summary>
        /// Opens the font dialog preset to the selection's font; on OK it applies the font to the
        /// selection and stores it as the preference. If showing or applying throws, a warning
        /// appears and the dialog opens again, repeating until a font is accepted or the dialog is
        /// cancelled. In every case the notes box regains focus and the toolbar is redrawn for the
        /// selection.
        /// </summary>
        private void FontSelect()
        {
            fntDialogMain.Font = rtxtNotes.SelectionFont;
            try
            {
                if (fntDialogMain.ShowDialog(this) == DialogResult.OK)
                {
                    rtxtNotes.SelectionFont = fntDialogMain.Font;
                    Preferences.SaveFont(fntDialogMain.Font);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Font not changed. Please choose a different font.", "Incompatible Font Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                FontSelect();
            }
            rtxtNotes.Focus();
            NoteMacroButtonFunctions();
        }
        #endregion


        #endregion

        #region Properties ***********************************************************************************************************
        #region iLockable
        public void SetPatient()
        {
        }


        /// <summary>
        /// Enables or disables every navigation button except those whose background is Maroon and
        /// the one captioned Patient, which keep their state. Enabled buttons get a Maroon caption,
        /// disabled ones a MidnightBlue caption.
        /// </summary>
        public void SetButtonEnableState(bool _Validated)
        {
            foreach (Button B in al_NavigationButtons)
            {                
                if (B.BackColor != Color.Maroon && B.Text !="Patient")
                {
                        B.Enabled = _Validated;
                        if (_Validated == true)
                        {
                            B.ForeColor = Color.Maroon;
                        }
                        else
                        {
                            B.ForeColor = Color.MidnightBlue;
                        }
                    
                }
            }
        }

        /// <summary>
        /// The setter acts only on an actual change: true pauses CodeCalculator, false resumes it
        /// with true. Setting true twice in a row pauses once, and a single false is enough to
        /// resume.
        /// </summary>
        public Boolean isLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (value != _isLoading)
                {
                    _isLoading = value;

                    if (value)
                    {
                        CodeCalculator.Pause();
                    }
                    else
                    {
                        CodeCalculator.Resume(true);
                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// Clears the list of modifiers
        /// </summary>
        public void clearModifiers()
        {
        }
        /// <summary>
        /// Toggles a drop-down list of the current modifiers under the Modifiers button. The panel
        /// is built on the first click and afterwards is only shown or hidden, so its height is
        /// fixed from the modifier count at that first click.
        /// </summary>
        private void bttnModifiers_Click(object sender, EventArgs e)
        {
            if (pnl_Modifiers == null)
            {
                pnl_Modifiers = new Panel();

                //Initial settings
                pnl_Modifiers.Top = panel1.Top + bttnModifiers.Top + bttnModifiers.Height + 2;
                pnl_Modifiers.Left = bttnModifiers.Left + 3;
                pnl_Modifiers.Width = bttnModifiers.Width - 2;
                pnl_Modifiers.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                pnl_Modifiers.Margin = bttnModifiers.Margin;

                //Add the listbox
                ListBox lst = new ListBox();
                lst.Dock = DockStyle.Fill;
                lst.DataSource = lstModifiers;

                pnl_Modifiers.Controls.Add(lst);

                //Resize the panel
                pnl_Modifiers.Height = lst.ItemHeight * ((lstModifiers.Count > 0) ? lstModifiers.Count : 1) + 5;

                // The panel goes on the form itself, not on panel1, which is why its Top adds
                // panel1.Top to the button's offset. BringToFront lifts it over the neighbouring
                // controls.
                this.Controls.Add(pnl_Modifiers);
                pnl_Modifiers.BringToFront();
            }
            else
            {
                pnl_Modifiers.Visible = !pnl_Modifiers.Visible;
            }
        }

        /// <summary>
        /// Adds modifier to list and associates it with the code
        /// </summary>
        /// <param name="Modifier"></param>
        public void AddModifier(String Modifier, Boolean SetReviewerEM = false)
        {
            // Modifiers are kept unique: adding one that is already in the list leaves the list
            // unchanged, but the reviewer EM modifier is still set on the EndScreen when
            // SetReviewerEM is true.
            if (!lstModifiers.Contains(Modifier))
            {
                lstModifiers.Add(Modifier);
            }
            if (SetReviewerEM)
            {
                this.frm_Container.EndScreen.SetReviewerEMModifier(Modifier, true);
            }
        }

        /// <summary>
        /// Removes modifier from list and associates it with the code
        /// </summary>
        /// <param name="Modifier"></param>
        public void RemoveModifier(String Modifier, Boolean SetReviewerEM = false)
        {
            // Removing an absent modifier leaves the list unchanged, but when SetReviewerEM is
            // true the EndScreen is still told to clear it.
            if (lstModifiers.Contains(Modifier))
            {
                lstModifiers.Remove(Modifier);
            }

            if (SetReviewerEM)
            {
                this.frm_Container.EndScreen.SetReviewerEMModifier(Modifier, false);
            }
        }

        /// <summary>
        /// With SetReviewerEM, the swap goes through RemoveModifier and AddModifier so the
        /// EndScreen is updated, and empty values are skipped. Without it, the list is edited in
        /// place so the modifier keeps its position: replacing 25 with 24 in [25, 59] gives [24,
        /// 59], and an empty new value gives [59]. If the old value is empty or not in the list,
        /// the new value is passed to AddModifier instead.
        /// </summary>
        public void ReplaceModifier(String oldModifier, String newModifier, Boolean SetReviewerEM = false)
        {
            if(SetReviewerEM)
            {
                if(!string.IsNullOrEmpty(oldModifier))
                {
                    this.RemoveModifier(oldModifier, SetReviewerEM);
                }
                if(!string.IsNullOrEmpty(newModifier))
                {
                    this.AddModifier(newModifier, SetReviewerEM);
                }
            }
            else
            {
                int i = string.IsNullOrEmpty(oldModifier) ? -1 :  this.lstModifiers.IndexOf(oldModifier);
                if (i >= 0)
                {
                    if (!String.IsNullOrEmpty(newModifier))
                    {
                        this.lstModifiers[i] = newModifier;
                    }
                    else
                    {
                        this.lstModifiers.RemoveAt(i);
                    }
                }
                else
                {
                    this.AddModifier(newModifier, SetReviewerEM);
                }
            }
        }

        #endregion Properties

        #region Methods ***********************************************************************************************************
        #region FontControls ***********************************************************************************************************
        /// <summary>
        /// mibemex notes functions
        /// </summary>
        private void NoteMacroButtonFunctions()
        {
            // Redraws the notes toolbar to match the current selection: the font name and size,
            // which style buttons are usable, the colour swatch, the active alignment and which
            // style toggles are on. FontSelect calls it after every font dialog.
            SetFontText();

            #region sets the state of the bold, italitc, underline buttons
            // RichTextBox reports a null SelectionFont when the selection mixes fonts. The style
            // buttons are then disabled, and the blocks below draw them as off.
            if (rtxtNotes.SelectionFont != null)
            {
                bttnBold.Enabled = true;
                bttnItalic.Enabled = true;
                bttnUnderline.Enabled = true;
                bttnStrikeout.Enabled = true;
            }
            else
            {
                bttnBold.Enabled = false;
                bttnItalic.Enabled = false;
                bttnUnderline.Enabled = false;
                bttnStrikeout.Enabled = false;
            }


            picFontColor.BackColor = rtxtNotes.SelectionColor;
            #endregion

            #region sets the state of the right, left and center buttons 
            // Exactly one alignment button is highlighted in Navy with its white icon, and the
            // other two are reset to the default look with black icons. Any alignment that is
            // neither Right nor Center highlights Left.
            if (rtxtNotes.SelectionAlignment == HorizontalAlignment.Right)
            {
                bttnRightJustify.BackColor = System.Drawing.Color.Navy;
                bttnRightJustify.Image = Cydario.Properties.Resources.RightWhite;

                bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnLeftJustify.UseVisualStyleBackColor = true;
                bttnLeftJustify.Image = Cydario.Properties.Resources.LeftBlack;

                bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnCenterJustify.UseVisualStyleBackColor = true;
                bttnCenterJustify.Image = Cydario.Properties.Resources.CenterBlack;
            }
            else if (rtxtNotes.SelectionAlignment == HorizontalAlignment.Center)
            {
                bttnCenterJustify.BackColor = System.Drawing.Color.Navy;
                bttnCenterJustify.Image = Cydario.Properties.Resources.CenterWhite;

                bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnLeftJustify.UseVisualStyleBackColor = true;
                bttnLeftJustify.Image = Cydario.Properties.Resources.LeftBlack;

                bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnRightJustify.UseVisualStyleBackColor = true;
                bttnRightJustify.Image = Cydario.Properties.Resources.RightBlack;
            }
            else
            {
                bttnLeftJustify.BackColor = System.Drawing.Color.Navy;
                bttnLeftJustify.Image = Cydario.Properties.Resources.LeftWhite;

                bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnCenterJustify.UseVisualStyleBackColor = true;
                bttnCenterJustify.Image = Cydario.Properties.Resources.CenterBlack;

                bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnRightJustify.UseVisualStyleBackColor = true;
                bttnRightJustify.Image = Cydario.Properties.Resources.RightBlack;
            }
            #endregion


            #region sets the state of the bold, italitc, underline buttons
            // Each style toggle is drawn in Navy with white text when the selection's font has
            // that style, and in the default colours otherwise, including when SelectionFont is
            // null. Strikeout also swaps its icon between white and black.
            if (rtxtNotes.SelectionFont != null)
            {
                if (rtxtNotes.SelectionFont.Bold)
                {
                    bttnBold.BackColor = System.Drawing.Color.Navy;
                    bttnBold.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    bttnBold.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                    bttnBold.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    bttnBold.UseVisualStyleBackColor = true;
                }
            }
            else
            {
                bttnBold.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                bttnBold.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnBold.UseVisualStyleBackColor = true;
            }


            if (rtxtNotes.SelectionFont != null)
            {
                if (rtxtNotes.SelectionFont.Italic)
                {
                    bttnItalic.BackColor = System.Drawing.Color.Navy;
                    bttnItalic.ForeColor = System.Drawing.Color.White;

                }
                else
                {
                    bttnItalic.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                    bttnItalic.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    bttnItalic.UseVisualStyleBackColor = true;
                }
            }
            else
            {
                bttnItalic.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                bttnItalic.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnItalic.UseVisualStyleBackColor = true;
            }


            if (rtxtNotes.SelectionFont != null)
            {
                if (rtxtNotes.SelectionFont.Underline)
                {
                    bttnUnderline.BackColor = System.Drawing.Color.Navy;
                    bttnUnderline.ForeColor = System.Drawing.Color.White;
                }
                else
                {
                    bttnUnderline.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                    bttnUnderline.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    bttnUnderline.UseVisualStyleBackColor = true;
                }
            }
            else
            {
                bttnUnderline.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                bttnUnderline.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnUnderline.UseVisualStyleBackColor = true;
            }
            if (rtxtNotes.SelectionFont != null)
            {
                if (rtxtNotes.SelectionFont.Strikeout)
                {
                    bttnStrikeout.BackColor = System.Drawing.Color.Navy;
                    bttnStrikeout.ForeColor = System.Drawing.Color.White;
                    bttnStrikeout.Image = Cydario.Properties.Resources.StrikeWhite;
                }
                else
                {
                    bttnStrikeout.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                    bttnStrikeout.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                    bttnStrikeout.UseVisualStyleBackColor = true;
                    bttnStrikeout.Image = Cydario.Properties.Resources.StrikeBlack;
                }
            }
            else
            {
                bttnStrikeout.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
                bttnStrikeout.BackColor = System.Windows.Forms.Control.DefaultBackColor;
                bttnStrikeout.UseVisualStyleBackColor = true;
                bttnStrikeout.Image = Cydario.Properties.Resources.StrikeBlack;
            }
            #endregion
        }

        /// <summary>
        /// sets the text for the font name and size
        /// </summary>
        private void SetFontText()
        {
            // Both labels are blanked when the selection spans several fonts, since there is then
            // no single name or size to show. Size is shown in the font's own unit, for example
            // 9.75 for a 9.75-point font.
            if (rtxtNotes.SelectionFont != null)
            {
                lblFontName.Text = rtxtNotes.SelectionFont.Name;
                var height = rtxtNotes.SelectionFont.Size;
                lblShowFontSize.Text = height.ToString();
            }
            else
            {
                lblFontName.Text = "";
                lblShowFontSize.Text = "";
            }
        }
        #endregion FontControls

        /// <summary>
        /// changes the coding help based upon the event that called the function
        /// </summary>
        /// <param name="item"></param>
        public void getEZhelp(string item)
        {
            // The help XML is loaded on the first call from a path relative to the process's
            // current directory, then kept in xdocEZHelp for later calls.
            if (xdocEZHelp == null)
            {
                xdocEZHelp = new XmlDocument();
                xdocEZHelp.Load("Help/EZhelp.xml");
            }


            // The item string is used as an XML tag name. Only the first matching element is used,
            // and the Value of its first child node becomes the help text. If no element matches,
            // the help text is left as it was.
            XmlNodeList xmlnodeList = xdocEZHelp.GetElementsByTagName(item);
            if (xmlnodeList.Count > 0)
            {
                string ezhelp = xmlnodeList[0].ChildNodes[0].Value;
                frm_Main.SetHelpText(ezhelp, false);
            }
        }

        /// <summary>
        /// Moving forward always lands on the note macros button and returns true. Moving back
        /// focuses the navigation button for the sub-screen the container shows. If the active type
        /// matches none of the five cases, it returns false and leaves focus where it is.
        /// </summary>
        public bool SetFocusLeavingSubScreen(bool forward)
        {
            if (forward)
            {
                bttnNoteMacros.Focus();
                return true;
            }
            else
            {
                Control c = null;

                switch (this.frm_Container.ActiveControlType)
                {
                    case ControlType.Patient:
                        c = this.bttnPatient;
                        break;
                    case ControlType.History:
                        c = this.bttnHistory;
                        break;
                    case ControlType.Exam:
                        c = this.bttnExam;
                        break;
                    case ControlType.Decision:
                        c = this.bttnDecision;
                        break;
                    case ControlType.End:
                        c = this.bttnEnd;
                        break;
                }

                if(c != null)
                {
                    c.Focus();
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
        }


      

        public void bttnNoteMacros_GetFocus()
        {
            this.bttnNoteMacros.Focus();
        }

        public void Control_GetFocus()
        {
            // Tries the sub-screens in a fixed order (Patient, History, Exam, Marshfield decision,
            // End) and focuses a chosen child of the first one that is on the container and
            // visible. Types are compared exactly, so a subclass of one of these controls is not
            // matched. If none of them is visible, focus does not move.
            Control ctrlControl = (from pc in frm_Container.Controls.Cast<Control>()
                                           where (pc.GetType() == typeof(Patient.ctrlPatient))
                                           select pc).FirstOrDefault();
            if (ctrlControl != null && ctrlControl.Visible == true)
            {
                ((Patient.ctrlPatient)ctrlControl).bttnPatientID.Focus();
                return;

            }

            Control historyControl = (from hc in frm_Container.Controls.Cast<Control>()
                                      where (hc.GetType() == typeof(History.ctrlHistory))
                                      select hc).FirstOrDefault();

            if (historyControl != null && historyControl.Visible == true)
            {
                ((History.ctrlHistory)historyControl).cbxChiefComplaintDocumented.Focus();
                return;

            }

            Control examcontrol = (from ec in frm_Container.Controls.Cast<Control>()
                                   where (ec.GetType() == typeof(Exam.ctrlExam))
                                   select ec).FirstOrDefault();
            if (examcontrol != null && examcontrol.Visible)
            {
                ((Exam.ctrlExam)examcontrol).tabcExam.Focus();
                return;
            }

            Control ctrlMarshfieldDecision = (from cMD in frm_Container.Controls.Cast<Control>()
                                   where (cMD.GetType() == typeof(Cydario.Decision.ctrlMarshfieldDecision))
                                   select cMD).FirstOrDefault();
            if (ctrlMarshfieldDecision != null && ctrlMarshfieldDecision.Visible)
            {
                ((Cydario.Decision.ctrlMarshfieldDecision)ctrlMarshfieldDecision).tabcMarshfield.Focus();
                return;
            }

            Control theEndControl = (from ce in frm_Container.Controls.Cast<Control>()
                                                  where (ce.GetType() == typeof(End.ctrlEnd))
                                                  select ce).FirstOrDefault();
            if (theEndControl != null && theEndControl.Visible)
            {
                ((End.ctrlEnd)theEndControl).txtFaceToFace.Focus();
                return;
            }
        }


        /// <summary>
        /// generic focus function
        /// </summary>
        /// <param name="FocusControl"></param>
        public void GetFocus(Control FocusControl)
        {
            FocusControl.Focus();
        }


        protected override bool ProcessTabKey(bool forward)
        {
            return base.ProcessTabKey(forward);
        }
        #endregion Methods

        #region Win32

        /// <summary>
        /// These Win32 imports are used to find the loading splash window by its title and close
        /// it.
        /// </summary>
        [DllImport("User32")]
        static extern int EnumWindows(IECallBack x, int y);

        [DllImport("user32")]
        static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Winapi)]
        static extern int GetClassName(int hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);


        /// <summary>
        /// Shared scratch state for the enumeration callback; each call of the callback overwrites
        /// it with the current window's handle and fresh text buffers.
        /// </summary>
        static IntPtr windowHandle = new IntPtr();
        static System.Text.StringBuilder sb = null, sbc = null;

        /// <summary>
        /// This is the signature EnumWindows expects: a window handle and the lParam passed to
        /// EnumWindows. Returning true continues the enumeration.
        /// </summary>
        public delegate bool IECallBack(int hwnd, int lParam);

        private static void RemoveLoadingImage(IntPtr hwnd)
        {
            // Posts message 0x10 to the window and returns without waiting for the window to
            // handle it.
            PostMessage(hwnd, 0x10, 0, 0);
        }

        private static bool EnumWindowCallBack(int hwnd, int lParam)
        {
            // Called once for each top-level window. The window's title is read into a
            // 1024-character buffer and compared exactly, case included, with "Mibemex Loading
            // Image".
            windowHandle = new IntPtr(hwnd);

            sb = new StringBuilder(1024);
            sbc = new StringBuilder(256);
            GetClassName(hwnd, sbc, sbc.Capacity);
            GetWindowText((int)windowHandle, sb, sb.Capacity);

            if (sb.Length > 0 && sb.ToString().Equals("Mibemex Loading Image"))
            {
                RemoveLoadingImage(windowHandle);
            }

            // Returning true keeps EnumWindows going through every window, so all windows with a
            // matching title are handled, not just the first.
            return (true);
        }

        public static void closeLoadingImage()
        {
            // EnumWindows returns only after the callback has run for every top-level window. The
            // callback does not read the lParam value 0.
            EnumWindows(new IECallBack(EnumWindowCallBack), 0);
        }

        #endregion

        /// <summary>
        /// Gathers the data for a visit summary report of one visit: the visit summary rows for its
        /// office, the selected office record and the UseOtherService setting. No XML is produced
        /// here; the rows are returned as DataRows inside a VisitSummaryObject.
        /// </summary>
        public VisitSummaryObject generateXML(Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData PassedVisit)
        {
            //Keep track of the sister visits.
            List<DataRow> list = new List<DataRow>();

            MemoryStream MS = new MemoryStream();
            StreamWriter SW = new StreamWriter(MS);
            StreamReader SR = new StreamReader(MS);
            using (DataGridView grd = new DataGridView())
            {
                var VisitID = PassedVisit.VisitID;
                // Only the visit's own office ID is passed in the office list.
                string[] strCurrent = { PassedVisit.OfficeID };


                grd.DataSource = new VisitSummaries().GetVisitSummaries(strCurrent.AsEnumerable(), true, null, null, PassedVisit);

                // The grid is parented to the form before Rows is read, because a DataGridView
                // generates rows from its DataSource only once it has a binding context. It is
                // removed again straight after, and Rows stays filled.
                this.Controls.Add(grd);

                using (RichTextBox Rtf = new RichTextBox())
                {
                    Rtf.Multiline = true;
                    this.Controls.Remove(grd);

                    foreach (DataGridViewRow row in grd.Rows)
                    {
                        // Null History, Exam and Decision cells are replaced with empty strings.
                        row.Cells["History"].Value = (row.Cells["History"].Value == null) ? "" : row.Cells["History"].Value;
                        row.Cells["Exam"].Value = (row.Cells["Exam"].Value == null) ? "" : row.Cells["Exam"].Value;
                        row.Cells["Decision"].Value = (row.Cells["Decision"].Value == null) ? "" : row.Cells["Decision"].Value;

                        // The Notes RTF is passed through a RichTextBox and trimmed, so each row
                        // holds the RTF that the control regenerates. A null Notes cell stays
                        // null.
                        Rtf.Rtf = (row.Cells["Notes"].Value == null) ? "" : row.Cells["Notes"].Value.ToString();

                        if (row.Cells["Notes"].Value != null)
                        {
                            row.Cells["Notes"].Value = Rtf.Rtf.Trim();       
                        }
                        // The underlying DataRow of every grid row is kept, in grid order, for the
                        // report.
                        list.Add(((DataRowView)row.DataBoundItem).Row);
                    }
                }

                clsOfficesData office = frm_Main.SelectedOffice;
                string city = office.City;
                string US = conf.GetValue("UseOtherService", false);
                // An unset UseOtherService setting counts as False. Any other text must parse as a
                // Boolean, or Boolean.Parse throws.
                if (US == "")
                {
                    US = "False";
                }
                return new VisitSummaryObject()
                {
                    offices = new List<clsOfficesData>()
                    {
                        office
                    },
                    visits = list,
                    blnUserOtherServices = Boolean.Parse(US)

                };
            }
        }

        /// <summary>
        /// Saves one visit record, with its child visit if any, inside a single transaction, and
        /// returns whether the audit trail write succeeded. Validation failures are thrown, not
        /// returned. A child visit with a different patient ID throws mibemexSaveException before
        /// anything is written. A patient ID clash throws inside the transaction, so nothing is
        /// committed.
        /// </summary>
        private Boolean DoSave(Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData theVisit, String Reason)
        {
            isSaving = true;
            Mibemex.DataAccess.Office.Patient.Patient patient = new Mibemex.DataAccess.Office.Patient.Patient();



            // New visits, and a new child visit, are stamped with the current time and with the
            // selected user's name as original reviewer before saving.
            if (theVisit.isNewVisit)
            {
                theVisit.AuditDate = DateTime.Now;
                theVisit.OriginalReviewerName = SelectedUser.UserName;
            }

            if (theVisit.ChildVisit != null)
            {
                if (theVisit.ChildVisit.isNewVisit)
                {
                    theVisit.ChildVisit.AuditDate = DateTime.Now;
                    theVisit.ChildVisit.OriginalReviewerName = SelectedUser.UserName;
                }
                // Patient IDs are compared exactly, so IDs that differ only by surrounding spaces
                // count as different.
                if (theVisit.ChildVisit.PatientID != theVisit.PatientID)
                {
                    isSaving = false;
                    throw new mibemexSaveException("The sick visit in a Preventive Split service must have the same patient as the preventive visit.");
                }
            }

            theVisit.SetUser(SelectedUser);

            // The TransactionOptions come from MibemexVariables. Nothing is committed unless
            // ts.Complete runs; leaving the using block any other way, including through an
            // exception, rolls back every write below.
            using (TransactionScope ts = new TransactionScope(System.Transactions.TransactionScopeOption.Required, Mibemex.MibemexVariables.GetData<System.Transactions.TransactionOptions>("TransactionOptions")))
            {
                hasLoggedDocument = false;

                #region Patient
                // LastPatient is the stored record for this ID as it was before the save; it is
                // kept so it can be compared with the entered patient for logging.
                clsPatientData LastPatient = patient.GetPatient(theVisit.OfficeID, theVisit.PatientID);
                clsPatientData NewPatient = theVisit.Patient;
                Mibemex.DataAccess.Office.VisitMaster.VisitMaster visitMaster = new Mibemex.DataAccess.Office.VisitMaster.VisitMaster();


                DateTime timestamp = AuditTrail.GetTimeStamp(false);

                // Rev is the audited document's revision before saving, or 0 when there is no
                // audited document. It is compared with the revision after SaveVisitMaster to
                // detect a change.
                int Rev = (theVisit.AuditedDocument != null) ? theVisit.AuditedDocument.Revision : 0;

                // For a new patient whose ID is not found, a second lookup tries the ID with
                // surrounding spaces removed. If that also finds nothing, both the visit and the
                // patient IDs are stored trimmed. If it finds a record, the next block treats that
                // record as an existing patient.
                if (theVisit.Patient.isNewPatient && LastPatient == null)
                {
                    if (theVisit.PatientID.Trim() != theVisit.PatientID)
                    {
                        LastPatient = patient.GetPatient(theVisit.OfficeID, theVisit.PatientID.Trim());
                        if (LastPatient == null)
                        {
                            theVisit.PatientID = theVisit.PatientID.Trim();
                            theVisit.Patient.PatientID = theVisit.Patient.PatientID.Trim();
                        }
                    }
                }

                if (theVisit.Patient.isNewPatient && LastPatient != null)
                {
                    clsPatientData NewP = theVisit.Patient;

                    //Test for Duplication of Patient ID
                    if (NewP.LastName == LastPatient.LastName && NewP.FirstName == LastPatient.FirstName)
                    {
                        if (LastPatient.PatientID != NewP.PatientID)
                        {
                            string s = theVisit.Status;
                            string t = theVisit.Patient.DOB;
                            string u = theVisit.Patient.Gender;

                            theVisit.Patient = LastPatient;
                            theVisit.PatientID = LastPatient.PatientID;
                            theVisit.Status = s;
                            theVisit.Patient.DOB = t;
                            theVisit.Patient.Gender = u;
                        }

                        theVisit.Patient.isNewPatient = false;
                    }
                    else
                    {
                        // Different names under the same ID mean another user created that
                        // patient. The stored patient is added to the patient control, and the
                        // save aborts with an exception, which rolls back the transaction.
                        ctrl_Patient.AddPatient(LastPatient);
                        throw new Exception("Another user has already created a patient with this ID. Please verify with other Mibemex users before continuing!");
                    }
                }
                else if (!theVisit.Patient.isNewPatient && LastPatient == null)  //Use this to verify that newly created patient is not being added
                {
                    // An existing patient whose record was not found gets a fresh revision
                    // timestamp.
                    theVisit.Patient.RevisionDate = AuditTrail.GetTimeStamp(false);
                }

                theVisit.Patient.OfficeID = theVisit.OfficeID;

                // The visit and its child share one timestamp taken before any writes, so both
                // carry the same revision date.
                theVisit.RevisionDate = timestamp;

                if (theVisit.ChildVisit != null)
                {
                    theVisit.ChildVisit.RevisionDate = timestamp;
                }

                visitMaster.SaveVisitMaster(theVisit);

                // Rev2 is read only when a revision existed before the save. For example, Rev 3
                // before and 4 after logs the audited document change, while Rev 0 skips the
                // check.
                int Rev2 = (Rev > 0) ? theVisit.AuditedDocument.Revision : 0;

                if (Rev > 0 && Rev2 > 0 && Rev != Rev2)
                {
                    LogAuditedDocumentChange(theVisit.AuditedDocument);
                }

                // NewPatient is the patient object the visit held before any merge above, so a
                // merged-in record is compared against what was entered.
                LogPatientChangeInVisit(LastPatient, NewPatient);

                #endregion Patient

                Mibemex.DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData auditprep = ctrl_Patient.SelectedAuditPrep;

                // SaveComplete is raised with the current Visit, not theVisit, and before the
                // audit trail is written. Its handlers therefore run inside the still-open
                // transaction, and they run even when the audit write then fails.
                if (SaveComplete != null)
                {
                    SaveComplete(this.Visit, new EventArgs());
                }
                Boolean success = at.SaveVisitAuditTrail(Reason, theVisit, Mibemex.Business.Reports.Reporting.frmReportOptionsMin.generateReport, this, SelectedUser, lstAuditTrail, auditprep);

                // Exceptions is replaced by the audit trail's exception stack when that stack has
                // entries, and cleared otherwise, so it describes this save only.
                if (at.Exceptions.Count > 0)
                {
                    Exceptions = at.Exceptions;
                }
                else
                {
                    Exceptions = null;
                }

                // Only a successful audit trail write commits. Otherwise DoSave returns false and
                // the transaction rolls back when it is disposed.
                if (success)
                {
                    ts.Complete();
                }

                hasLoggedDocument = false;
                isSaving = false;
                return success;
            }
        }

        /// <summary>
        /// DoSave raises this after the visit master is saved and before the audit trail is
        /// written.
        /// </summary>
        public event EventHandler SaveComplete = null;

        /// <summary>
        /// Clears the notes and saves the visit
        /// </summary>
        /// <returns></returns>
        public void CallCleanup()
        {
            // Copies the notes RTF into the visit and raises OnSave, without writing anything to
            // the database.
            Visit.Notes = this.rtxtNotes.Rtf;
            if (OnSave != null)
            {
                this.OnSave(this._Visit);
            }
        }


        public Boolean CallSave(String Reason = null)
        {
            // Locks on the Visit object held at entry, so two saves of the same visit cannot
            // overlap. The split branch below replaces Visit while still holding the lock on the
            // old object.
            lock (Visit)
            {
                try
                {
                    int badCharLocation;
                    // Every character with code 13 in the notes text is replaced: at the very
                    // start it is deleted, and anywhere else it becomes a space. For example, a
                    // match at index 4 in "abcd", then code 13, then "ef" gives "abcd ef". The
                    // loop rescans after each edit until no match remains, and it finishes before
                    // the RTF is copied into Visit.Notes.
                    while ((badCharLocation = GetFirstNonPrintableCharacterMatchIndex(rtxtNotes.Text)) >= 0 && badCharLocation < rtxtNotes.Text.Length)
                    {
                        rtxtNotes.SelectionStart = badCharLocation;
                        rtxtNotes.SelectionLength = 1;
                        if (badCharLocation == 0)
                        {
                            rtxtNotes.SelectedText = "";
                        }
                        else
                        {
                          rtxtNotes.SelectedText = " ";
                        }
                        
                    }
                    Visit.Notes = this.rtxtNotes.Rtf;



                    // The re-audit date is saved only when OnSave has subscribers, and always
                    // before they run.
                    if (OnSave != null)
                    {
                        this.saveReauditDate();
                        this.OnSave(this._Visit);
                    }

                    // This chain picks the record that goes to DoSave. A visit with a parent saves
                    // the parent, which carries this visit as its child. A visit with a child
                    // saves itself together with that child. A plain visit saves itself. On
                    // failure, the top of Exceptions, if there is one, becomes SaveException and
                    // false is returned.
                    if (Visit.ParentVisit != null)
                    {

                        if (!DoSave(Visit.ParentVisit, Reason))
                        {
                            if (Exceptions != null)
                            {
                                SaveException = Exceptions.Pop();
                            }
                            return false;
                        }
                    }
                    else if (Visit.ChildVisit != null)
                    {
                        if (!DoSave(Visit, Reason))
                        {
                            if (Exceptions != null)
                            {
                                SaveException = Exceptions.Pop();
                            }
                            return false;
                        }
                    }
                    else if (!IsSplitVisit)
                    {
                        if (!DoSave(Visit, Reason))
                        {
                            if (Exceptions != null)
                            {
                                SaveException = Exceptions.Pop();
                            }
                            return false;
                        }
                    }
                    else
                    {

                        // A split visit with no halves yet is not saved. Instead, a new sick visit
                        // is created for the same user, office, fee factor and date, copying the
                        // patient, status, providers, payor and fee schedule, and it becomes the
                        // current Visit. A false result with a null SaveException marks this case
                        // rather than an error.
                        Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData visit = new Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData(SelectedUser, SelectedOffice, null, Visit.FeeConversionFactor, Visit.VisitDate, null, null, Preferences.SingleProcedure);

                        visit.Patient = Visit.Patient;
                        visit.Status = Visit.Status;
                        visit.AttendingProvider = Visit.AttendingProvider;
                        visit.AttendingProviderID = Visit.AttendingProviderID;
                        visit.RequestingProvider = Visit.RequestingProvider;
                        visit.RequestingProviderID = Visit.RequestingProviderID;
                        visit.Payor = Visit.Payor;
                        visit.PayorID = Visit.PayorID;
                        visit.Final.FeeScheduleID = Visit.Final.FeeScheduleID;
                        visit.Final.FeeSchedule = Visit.Final.FeeSchedule;

                        // The sick half points back to its preventive half: the swap and the next save read ParentVisit.
                        visit.ParentVisit = Visit;
                        Visit.ChildVisit = visit;
                        Visit = visit;
                        SaveException = null;
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    // Any exception, including the validation exceptions DoSave throws, is
                    // reported through SaveException and a false result instead of propagating.
                    isSaving = false;

                    SaveException = ex;

                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the index of the first character with code 13 in txt, or -1 if there is none.
        /// </summary>
        private int GetFirstNonPrintableCharacterMatchIndex(string txt)
        {
            string pattern = ((char) 13) + "";
            Match mtch = Regex.Match(txt, pattern, RegexOptions.Compiled);
            if (mtch.Success)
            {
                return mtch.Index;
            }
            else
            {
                return -1;
            }
        }

        #region iLockable Members
        public event EventHandler onLock;

        bool _locked = false;

        /// <summary>
        /// For unlocking / locking child controls
        /// </summary>
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                // Locking brings the Redacted overlay in front of the form, focuses it, tells
                // MyFilter to suppress keys, and then raises onLock. Unlocking sends the overlay
                // back, lets keys through, raises onUnlock and refocuses the form. These steps run
                // on every set, even when the value does not change.
                _locked = value;

                if (value)
                {

                    Redacted.BringToFront();
                    this.Redacted.Focus();
                    MyFilter.SuppressKeys = true;
                    if (onLock != null)
                    {
                        onLock(this, new EventArgs());
                    }
                }
                else
                {
                    Redacted.SendToBack();
                    MyFilter.SuppressKeys = false;

                    if (onUnlock != null)
                    {
                        onUnlock(this, new EventArgs());
                    }

                    this.Focus();
                }
            }
        }

        #endregion

        /// <summary>
        /// Relays a tab page's validation change to the onTabValidationChange subscribers, if there
        /// are any.
        /// </summary>
        internal void TabValidationChanged(TabPage Page, String Name)
        {
            if (onTabValidationChange != null)
            {
                onTabValidationChange(Page, Name);
            }
        }

        public int HighestExamID
        {
            get;
            set;
        }

        public iLoginUser SelectedUser
        {
            get
            {
                return _SelectedUser;
            }
            set
            {
                // Only a different user triggers any work. The loaded visit, if there is one, is
                // given the new user and the password-change visibility is refreshed. OnUserChange
                // is raised even when no visit is loaded.
                if (_SelectedUser != value)
                {
                    _SelectedUser = value;

                    if (Visit != null)
                    {
                        Visit.SetUser(_SelectedUser);
                        SetPasswordChangeVisible();
                    }

                    if (OnUserChange != null)
                    {
                        OnUserChange(value);
                    }
                }
            }
        }

        public clsOfficesData SelectedOffice
        {
            get
            {
                return _Office;
            }
            set
            {
                // The order matters. The poll timer stops first. The office is swapped under
                // OfficeLock with isLoading set, so code calculation pauses, and then
                // handleOfficeChanged runs. Next the new office is watched, and its ID and name
                // are published to MibemexVariables. OnOfficeChange runs while still loading; only
                // after it does isLoading go false, which resumes the calculator, and the timer
                // restarts.
                if (PollTimer != null)
                {
                    PollTimer.Stop();
                }
                lock (OfficeLock)
                {
                    this.isLoading = true;
                    if (_Office != null)
                    {
                        // Unsubscribing the old office stops its later property changes from
                        // reaching this form.
                        _Office.PropertyChanged -= new PropertyChangedEventHandler(_Office_PropertyChanged);
                    }

                    _Office = value;
                }


                handleOfficeChanged();

                if (_Office != null)
                {
                    _Office.PropertyChanged += new PropertyChangedEventHandler(_Office_PropertyChanged);
                }

                if (value != null)
                {
                    Mibemex.MibemexVariables.SetData<String>("OfficeID", value.OfficeID);
                    Mibemex.MibemexVariables.SetData<String>("OfficeName", value.Name);
                }
                else
                {
                    // With no office, OfficeID and OfficeName are published as empty strings.
                    Mibemex.MibemexVariables.SetData<String>("OfficeID", "");
                    Mibemex.MibemexVariables.SetData<String>("OfficeName", "");
                }

                // This is still true from above unless handleOfficeChanged cleared it. The setter
                // ignores an unchanged value, so this pauses the calculator again only in that
                // case.
                this.isLoading = true;
                if (OnOfficeChange != null)
                {
                    OnOfficeChange();
                }
                this.isLoading = false;
                if (PollTimer != null)
                {
                    PollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Merges the changes into lstAuditTrail, the list that DoSave passes to
        /// SaveVisitAuditTrail.
        /// </summary>
        internal void AddChanges(List<AuditTrailData> list)
        {
            AuditTrail.AddChanges(list, lstAuditTrail);
        }
    }
}
