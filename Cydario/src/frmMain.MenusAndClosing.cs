/*
 * Handles the main window's menu commands, its note-formatting buttons and the prompts shown when
 * the window closes. Most admin menu handlers return early while the window is Locked. Otherwise
 * they open a modal dialog owned by this form, attach its unlock and data-change events to this
 * form's handlers, and detach them once the dialog returns. The aborting flag links these paths:
 * any path that exits or restarts the application sets it first, and frmMain_FormClosing skips its
 * save prompts once it is set. Export and sync pause PollTimer (export also pauses IdleTimer)
 * around their work and restart the timers on every way out.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using System.Linq;

using Mibemex;
using Mibemex.Business;
using Mibemex.Security;
using Mibemex.UIControls;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.Security.Administration;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;

using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Audit_Trail;
using Cydario.Patient;
using Cydario.Preferences;

namespace Cydario
{
    public partial class frmMain : Form, iLockable
    {
        /// <summary>
        /// Shows the admin dialog with this form's handlers attached, brings SelectedUser up to
        /// date with what the dialog changed, then detaches the handlers. An Abort result sets
        /// aborting and exits the application, first launching Mibemex.exe again unless the dialog
        /// reports ShouldExit. Application.Exit returns to the caller, so the user refresh and the
        /// event removals below still run after an abort.
        /// </summary>
        private void ShowAdminForm(frmAdmin frm_Admin)
        {
            // Subscriptions are made before ShowDialog so the dialog can unlock this form and
            // report data, user and preference changes while it is still open.
            frm_Admin.onUnlock += new EventHandler(Unlock);
            frm_Admin.OnDataChanged += new Mibemex.DataAccess.Office.DataChangeEvent(HandleDataChange);
            frm_Admin.OnUserDataChanged += new frmAdmin.UserDataChange(HandleUserDataChange);

            frm_Admin.OfficePreferencePropertyChanged += Preferences_PropertyChanged;
            
            DialogResult result = frm_Admin.ShowDialog(this);

            if (result == DialogResult.Abort)
            {
                // Set before exiting so frmMain_FormClosing, raised as the windows close, skips
                // the save-visit prompt.
                aborting = true;
                if (frm_Admin.ShouldExit)
                {
                    Application.Exit();
                }
                else
                {
                    // This path launches a new instance from the startup folder before the current
                    // one exits.
                    Process.Start(Application.StartupPath + @"\Mibemex.exe");
                    Application.Exit();
                }
            }
            // Active Directory users are reloaded from the directory only when the admin form
            // reports that an update is needed. Mibemex users are copied from the admin form's
            // lookup when it contains them.
            if(!SelectedUser.IsMibemexUser)
            {
                if(frm_Admin.ADUpdateNeeded)
                {
                    //User is an AD user, and we need to retrieve the user and preferences associated with this office
                    try
                    {
                        //Refresh Active Directory
                        var user = new clsADUserAccess().GetCurrentUser();
                        if (user != null)
                        {
                            // SelectedUser is replaced before the office check so that
                            // HandleOfficePermissionLost and the patient control's user list both
                            // see the refreshed user.
                            SelectedUser = user;

                            //If the user does not have this office, it was revoked and the user must be logged off
                            clsOfficesData office;
                            if (!user.OfficeLookup.TryGetValue(SelectedOffice.OfficeID, out office))
                            {
                                // HandleOfficePermissionLost shows its notice and then the
                                // office-change screen. loadUsers below still runs after it
                                // returns.
                                HandleOfficePermissionLost();
                            }
                            //refresh the office user dropdown to avoid any last-minute office changes
                            ctrl_Patient.loadUsers();
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed directory lookup is only logged. SelectedUser keeps its
                        // previous value and the method goes on to detach the handlers.
                        frmError.logException(ex);
                    }
                }
            }
            else
            {
                //User is Mibemex user, just retrieve the modified data
                if (frm_Admin.UserLookup.ContainsKey(SelectedUser.UserID))
                {
                    // If the current UserID is not a key in the dialog's lookup, SelectedUser is
                    // left unchanged.
                    SelectedUser = frm_Admin.UserLookup[SelectedUser.UserID];
                }
            }
            

            // Removing with fresh delegate instances works because delegates compare equal when
            // their target and method match. The four removals mirror the four subscriptions made
            // above.
            frm_Admin.onUnlock -= new EventHandler(Unlock);
            frm_Admin.OnUserDataChanged -= new frmAdmin.UserDataChange(HandleUserDataChange);
            frm_Admin.OfficePreferencePropertyChanged -= Preferences_PropertyChanged;
            frm_Admin.OnDataChanged -= new Mibemex.DataAccess.Office.DataChangeEvent(HandleDataChange);
        }
        /// <summary>
        /// The constructor arguments are passed as shown, along with both timers. The using block
        /// disposes the dialog after ShowAdminForm returns, including after its abort path has
        /// called Application.Exit.
        /// </summary>
        private void tsmiManageUserOffices_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            using (frmAdmin frm_Admin = new frmAdmin(3, false, SelectedOffice, this, PollTimer, IdleTimer, false, true))
            {
                ShowAdminForm(frm_Admin);
            }
        }

        private void tsmiViewAuditLog_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            // The events are wired both ways. The audit log can unlock this form, and this form's
            // onLock event calls the audit log's Lock, so a lock raised while the dialog is open
            // also reaches the dialog.
            using (frmAuditLog frm_AuditLog = new frmAuditLog(this, SelectedUser, SelectedOffice))
            {
                frm_AuditLog.onUnlock += new EventHandler(Unlock);
                onLock += new EventHandler(frm_AuditLog.Lock);

                DialogResult result = frm_AuditLog.ShowDialog(this);

                frm_AuditLog.onUnlock -= new EventHandler(Unlock);
                onLock -= new EventHandler(frm_AuditLog.Lock);

                // The handlers are already detached at this point. Abort sets aborting before
                // exiting so that no save prompt appears during shutdown.
                if (result == DialogResult.Abort)
                {
                    aborting = true;
                    Application.Exit();
                }
            }
        }
        /// <summary>
        /// Called from ShowAdminForm when a directory refresh no longer lists the current office.
        /// It shows an OK-only notice naming SelectedOffice and then calls ShowOfficeChange with
        /// true. The notice is disposed before ShowOfficeChange runs.
        /// </summary>
        public void HandleOfficePermissionLost()
        {
            DialogInfo di = new DialogInfo();
            di.DlgType = DialogType.Question;
            di.DlgButtons = DialogButtons.OK;
            di.DlgTitle = "Office Access Lost";
            di.DlgReason = "You do not have access to office \"" + SelectedOffice.Name + "\"";
            di.DlgMessage = "Please log in to another office or exit Mibemex.";
            using (frmError errorForm = new frmError(di))
            {
                errorForm.ShowDialog();
            }
            ShowOfficeChange(true);

        }

        private void riskElementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            // Each maintenance item uses the same Locked guard and then passes a fixed name to
            // ShowManagement, always with false.
            ShowManagement("Risk Elements", false);
        }

        private void payorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            ShowManagement("Payor", false);
        }

        private void repairOfficeToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void printSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void residentMaintenanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            ShowManagement("Resident", false);
        }

        private void specialtySubSpecialtyMaintenanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            ShowManagement("Specialty", false);
        }

        private void modifierCodesMaintenanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            ShowManagement("Modifiers", false);
        }

        private void visitSummariesArchiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both visit-summary items pass only a SummaryType value to OpenVisitSummaries.
            OpenVisitSummaries(Visit_Summaries.frmVisitSummaries.SummaryType.VisitSummaryArchive);
        }

        private void deletedVisitsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenVisitSummaries(Visit_Summaries.frmVisitSummaries.SummaryType.DeletedVisits);
        }

        /// <summary>
        /// Checks for an update notification, then either opens the update web page or runs the
        /// provided updater. The possible outcomes are: a notification the user accepts, so the
        /// page opens; a notification the user declines, so nothing more happens; no notification
        /// with no changelog error, so the updater runs; and no notification with a changelog
        /// error, so nothing more happens. The working image is closed on every path by the last
        /// line.
        /// </summary>
        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);
            bool showDownload = false;
            bool error = false;

            Mibemex.DataAccess.Downloader.clsChangelog cls_Changelog = new Mibemex.DataAccess.Downloader.clsChangelog(cls_LoadingImage, this);
            // A null result leads to the same branch whether nothing is new or the request failed.
            // The failure is told apart only by WasError, which is checked below.
            Mibemex.DataAccess.Downloader.ChangeData cd_Update = cls_Changelog.GetUpdateNotificationData();

            if (cd_Update != null)
            {
                //show update in memory
                using (dlgConfirmation frm_Update = new dlgConfirmation(cd_Update))
                {
                    // The working image is closed before the confirmation dialog so it does not
                    // stay visible over the dialog.
                    cls_LoadingImage.CloseWorkingImage();
                    if (frm_Update.ShowDialog(this) == DialogResult.Yes)
                    {
                        showDownload = true;
                    }
                    else
                    {
                        // Declining sets error, so neither the web page nor the provided updater
                        // runs after this.
                        error = true;
                        showDownload = false;
                    }
                }
            }
            else
            {
                showDownload = false;
            }


            if (cls_Changelog.WasError)
            {
                error = true;
            }

            if (showDownload)
            {
                cls_LoadingImage.CloseWorkingImage();

                string _Url = "http://mibemex.com/update";

                try
                {
                    Process.Start(SystemOpener.StartInfo(_Url));
                }
                catch (Exception)
                {
                    // If no handler can be started for the address, the message shows the address
                    // so the user can open it by hand.
                    MessageBox.Show(this, "There was an error loading the update web page." + Environment.NewLine + "Please go to " + _Url + " to retrieve the latest update.");
                }
            }
            else if (!error)
            {
                Mibemex.DataAccess.Office.Versioning.clsProvidedUpdater cls_Updater = new Mibemex.DataAccess.Office.Versioning.clsProvidedUpdater();
                DialogInfo di = null;
                bool wasAborted = false;

                cls_LoadingImage.ShowWorkingImage(false);
                // The updater reports back through out parameters. error overwrites the local
                // flag, a non-null di takes priority over the no-update notice, and wasAborted
                // triggers the restart below.
                cls_Updater.RunUpdateProcess(this, cls_LoadingImage, out wasAborted, out error, out di);
                cls_LoadingImage.CloseWorkingImage();

                //show errors that need to show
                if (di != null)
                {
                    using (frmError errorForm = new frmError(di))
                    {
                        errorForm.ShowDialog(this);
                    }
                }
                else
                {
                    // With no dialog and no error, a notice reports that no newer version was
                    // found.
                    if (!error)
                    {
                        di = new DialogInfo();
                        di.DlgButtons = DialogButtons.OK;
                        di.DlgProduct = DialogProduct.Mibemex;
                        di.DlgType = DialogType.Question;
                        di.DlgTitle = "Mibemex Update";
                        di.DlgReason = "No newer version is reported by the update server. Check Mibemex.com for the latest information and updates.";
                        di.DlgMessage = "";
                        using (frmError errorForm = new frmError(di))
                        {
                            errorForm.ShowDialog(this);
                        }
                    }
                }

                // The restart happens after any dialog above has been dismissed. aborting is set
                // first so frmMain_FormClosing does not prompt to save.
                if (wasAborted)
                {
                    aborting = true;
                    Process.Start(Path.Combine(Application.StartupPath, "Mibemex.exe"));
                    Application.Exit();
                }
            }
            // This final close also covers the path with no notification and a changelog error,
            // where the image shown at the start is still up.
            cls_LoadingImage.CloseWorkingImage();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            using (frmAbout frm_about = new frmAbout())
            {
                frm_about.ShowDialog(this);
            }
        }

        private void dataVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (iHelp.frmDataVersion frm_DataVersion = new iHelp.frmDataVersion())
            {
                frm_DataVersion.ShowDialog(this);
            }
        }

        private void disclaimerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (iHelp.frmDisclaimer frm_Disclaimer = new iHelp.frmDisclaimer())
            {
                frm_Disclaimer.ShowDialog(this);
            }
        }

        private void licenseAgreementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("License_Agreement.htm");
        }

        private void exportOfficeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // canExport gates the item. Both timers are stopped so polling and the idle timer do
            // not fire while the office is copied, and every return below restarts them.
            if (!canExport)
            {
                return;
            }
            PollTimer.Stop();
            IdleTimer.Stop();

            try
            {
                // A new clsBusiness is created for each export and stored in the cls_Business
                // field. Its exportFile is read below if the copy fails. If construction throws,
                // the exception is shown in an error dialog and the method returns.
                cls_Business = new clsBusiness(this);
            }
            catch (Exception ex)
            {
                DialogInfo di = new DialogInfo();
                di.DlgType = DialogType.Error;
                di.DlgButtons = DialogButtons.OK;
                di.DlgTitle = "Export Error";
                di.DlgReason = ex.Message;
                di.DlgMessage = "If the error persists, please restart Mibemex.";
                using (frmError errorForm = new frmError(di))
                {
                    errorForm.e = ex;
                    errorForm.ShowDialog(this);
                }
                PollTimer.Start();
                IdleTimer.Start();
                return;
            }

            if (cls_Business.CopyOfficeToSQLite(SelectedOffice, SelectedUser))
            {
                GC.Collect();

                System.Windows.Forms.MessageBox.Show(this, "Export completed successfully!", "Finished");
            }
            else
            {
                // A failed copy has its export file removed through deleteFile. That method
                // swallows errors, so a file that cannot be deleted is left without any message.
                deleteFile(cls_Business.exportFile);
            }
            PollTimer.Start();
            IdleTimer.Start();
        }

        /// <summary>
        /// Forces a collection and waits for pending finalizers before deleting, so unreferenced
        /// objects that still hold the file can be finalized first. Any exception is swallowed and
        /// the file may remain. Both the export file and the import file are removed through this
        /// method.
        /// </summary>
        private void deleteFile(string importFile)
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                File.Delete(importFile);
            }
            catch { }
        }

        private void syncOfficeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // canMerge gates the item. Only PollTimer is stopped here, so IdleTimer keeps running
            // during the sync.
            if (!canMerge)
            {
                return;
            }
            PollTimer.Stop();
            try
            {
                cls_Business = new clsBusiness(this);
            }
            catch (Exception ex)
            {
                DialogInfo di = new DialogInfo();
                di.DlgType = DialogType.Error;
                di.DlgButtons = DialogButtons.OK;
                di.DlgTitle = "Merge Error";
                di.DlgReason = ex.Message;
                di.DlgMessage = "If the error persists, please restart Mibemex.";
                using (frmError errorForm = new frmError(di))
                {
                    errorForm.e = ex;
                    errorForm.ShowDialog(this);
                }
                PollTimer.Start();
                return;
            }

            if (cls_Business.SyncOfficeToServer(SelectedOffice, SelectedUser))
            {
                // The event is copied to a local before the null check, so a handler removed
                // between the check and the call cannot lead to a null call. Subscribers receive a
                // null sender with Action "Sync" and Area "Office".
                Mibemex.DataAccess.Office.DataChangeEvent callback = this.OnDataChanged;
                if (callback != null)
                {
                    callback(null, new Mibemex.DataAccess.Office.DataChangeEventArg()
                    {
                        Action = "Sync",
                        Area = "Office"
                    });
                }
            }

            // The import file is deleted whether the sync succeeded or not.
            deleteFile(cls_Business.importFile);
            PollTimer.Start();
        }

        private void retrievedSavedReportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Lets the user pick a saved report of one of six extensions, all listed in one filter
            // entry, and opens it with the start info built by SystemOpener.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = @"Open Saved Report";
            ofd.Filter = "Mibemex Report (*.doc; *.docx; *.pdf; *.csv; *.xls; *.xlsx)" +
                        "|*.doc;*.docx;*.pdf;*.csv;*.xls;*.xlsx";
            ofd.RestoreDirectory = true;

            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    Process proc = new Process();
                    var fileToOpen = new ProcessStartInfo { FileName = ofd.FileName, Verb = "Open" };
                    // Only the chosen file's name is used from fileToOpen. The process's start
                    // info comes from SystemOpener.StartInfo.
                    proc.StartInfo = SystemOpener.StartInfo(fileToOpen.FileName);
                    proc.Start();
                }
            }
        }

        private void tsmiGuidelines_Click(object sender, EventArgs e)
        {
            // Opens the guidelines web page through SystemOpener.StartInfo, the same helper used
            // for the update page and saved reports.
            System.Diagnostics.Process.Start(SystemOpener.StartInfo("http://mibemex.com/coding-resources"));
        }

        private void mibemexHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("");
        }

        /// <summary>
        /// The three justify handlers keep exactly one button highlighted. The pressed one turns
        /// navy with its white icon, and the other two return to the default color, visual styles
        /// and black icons. The alignment then applies to the current selection in rtxtNotes, and
        /// focus goes back there so typing continues in the notes.
        /// </summary>
        private void bttnLeftJustify_Click(object sender, EventArgs e)
        {
            bttnLeftJustify.BackColor = Color.Navy;
            bttnLeftJustify.Image = Properties.Resources.LeftWhite;
            bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnCenterJustify.UseVisualStyleBackColor = true;
            bttnCenterJustify.Image = Properties.Resources.CenterBlack;
            bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnRightJustify.UseVisualStyleBackColor = true;
            bttnRightJustify.Image = Properties.Resources.RightBlack;

            rtxtNotes.SelectionAlignment = HorizontalAlignment.Left;
            rtxtNotes.Focus();
        }

        private void bttnCenterJustify_Click(object sender, EventArgs e)
        {
            // Same pattern as bttnLeftJustify_Click, with center as the highlighted button and
            // alignment.
            bttnCenterJustify.BackColor = Color.Navy;
            bttnCenterJustify.Image = Properties.Resources.CenterWhite;
            bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnLeftJustify.UseVisualStyleBackColor = true;
            bttnLeftJustify.Image = Properties.Resources.LeftBlack;
            bttnRightJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnRightJustify.UseVisualStyleBackColor = true;
            bttnRightJustify.Image = Properties.Resources.RightBlack;

            rtxtNotes.SelectionAlignment = HorizontalAlignment.Center;
            rtxtNotes.Focus();
        }

        private void bttnRightJustify_Click(object sender, EventArgs e)
        {
            // Same pattern as bttnLeftJustify_Click, with right as the highlighted button and
            // alignment.
            bttnRightJustify.BackColor = Color.Navy;
            bttnRightJustify.Image = Properties.Resources.RightWhite;
            bttnLeftJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnLeftJustify.UseVisualStyleBackColor = true;
            bttnLeftJustify.Image = Properties.Resources.LeftBlack;
            bttnCenterJustify.BackColor = System.Windows.Forms.Control.DefaultBackColor;
            bttnCenterJustify.UseVisualStyleBackColor = true;
            bttnCenterJustify.Image = Properties.Resources.CenterBlack;

            rtxtNotes.SelectionAlignment = HorizontalAlignment.Right;
            rtxtNotes.Focus();
        }

        private void rtxtNotes_MouseUp(object sender, MouseEventArgs e)
        {
            // Mouse release and key release both call NoteMacroButtonFunctions, so it runs after
            // every click or keystroke in the notes box.
            NoteMacroButtonFunctions();
        }

        private void rtxtNotes_KeyUp(object sender, KeyEventArgs e)
        {
            NoteMacroButtonFunctions();

            // Perform spell check after space
            if (e.KeyCode == Keys.Space)
            {
                // CustomPaint is called only on a Space key release. Other keys only reach
                // NoteMacroButtonFunctions above.
                rtxtNotes.CustomPaint();
            }
        }

        private void bttnSpell_Click(object sender, System.EventArgs e)
        {
            this.rtxtNotes.Focus(); //Keep focus on rtxtNotes. Otherwise it gives error.
            NHunspellComponent.Spelling.NHunspellWrapper.Instance.ShowCheckAllWindow();
        }

        public void HideSpellCheck()
        {
            // Any exception raised while closing the check-all window is ignored, so callers never
            // need to handle one.
            try
            {
                NHunspellComponent.Spelling.NHunspellWrapper.Instance.CloseCheckAllWindow();
            }
            catch
            { }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The size is saved first so it is stored even when the close is cancelled further
            // down.
            FormSizer.SaveSize(this);

            // A report viewer closes without any prompt and only reaches the aborting assignment
            // at the end.
            if (!isReportViewer)
            {
                // Prompts appear only while bttnHistory is enabled and no abort path has set
                // aborting. Without the permission checked next, the window closes without a
                // prompt.
                if (bttnHistory.Enabled && !aborting)
                {
                    if (SelectedUser.HasPermission("4b730b3e92cc498c8ba0c11b5426f253"))
                    {
                        // A visit can be saved unless it is a split visit with neither a parent
                        // nor a child. For example, with IsSplitVisit true and both ParentVisit
                        // and ChildVisit null, control goes to the incomplete-visit warning
                        // further down.
                        if (!IsSplitVisit || Visit.ParentVisit != null || Visit.ChildVisit != null)
                        {
                            DialogInfo di = new DialogInfo();
                            di.DlgTitle = "Mibemex";
                            di.DlgReason = "Save Visit";
                            di.DlgMessage = "Would you like to save the current visit?";
                            di.DlgType = DialogType.Question;
                            di.DlgButtons = DialogButtons.YesNoCancel;
                            frmError errorlog = new frmError(di);
                            DialogResult result = errorlog.ShowDialog(this);
                            // Locked is checked after the answer, so a login is demanded only for
                            // Yes. An unlock result of Abort lets the close continue with aborting
                            // set, and any other result except OK cancels the close.
                            if (Locked && result == DialogResult.Yes)
                            {
                                //force login
                                errorlog = new frmError(new DialogInfo()
                                {
                                    DlgTitle = "Mibemex",
                                    DlgReason = "Save Visit",
                                    DlgMessage = "Please log in if you wish to save the visit.",
                                    DlgType = DialogType.Question,
                                    DlgButtons = DialogButtons.OK
                                });
                                errorlog.ShowDialog(this);
                                DialogResult unlockResult = ShowUnlock(sender, null);
                                if (unlockResult != DialogResult.OK)
                                {
                                    if (unlockResult == DialogResult.Abort)
                                    {
                                        aborting = true;
                                        return;
                                    }
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            // An existing visit under RequiresReasonForEdit collects its reason in
                            // frmFinish, and CallSave is not called on this path. OK or Abort lets
                            // the window close, and any other result cancels it.
                            if (result == DialogResult.Yes && !Visit.isNewVisit && Preferences.RequiresReasonForEdit)
                            {
                                MessageBox.Show(this, "A reason for edit is required to save the visit.", "Mibemex", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                using (Finish.frmFinish frm = new Finish.frmFinish(this))
                                {
                                    frm.onUnlock += new EventHandler(Unlock);

                                    DialogResult reasonFormResult = frm.ShowDialog(this);

                                    frm.onUnlock -= new EventHandler(Unlock);

                                    if (reasonFormResult == DialogResult.OK || reasonFormResult == DialogResult.Abort)
                                    {
                                        aborting = true;
                                        return;
                                    }
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else
                            {
                                if (result == DialogResult.Yes)
                                {
                                    // If CallSave(null) fails and SaveException is set, the user
                                    // is asked whether to exit anyway, and No or Cancel keeps the
                                    // window open. A success, or a failure with no SaveException,
                                    // lets the close continue.
                                    if (!CallSave(null) && SaveException != null)
                                    {
                                        if (SaveException is mibemexSaveException)
                                        {
                                            // di is the same object as the first prompt, so any
                                            // property not set here keeps the value it had there.
                                            di.DlgButtons = DialogButtons.YesNoCancel;
                                            di.DlgProduct = DialogProduct.Mibemex;
                                            di.DlgType = DialogType.Error;
                                            di.DlgTitle = "Save Failed";
                                            di.DlgReason = "Save Failed";
                                            // A message containing "Preventive" is shown as it is.
                                            // Any other mibemexSaveException gets the fixed text
                                            // about another user's update.
                                            if (frm_Main.SaveException.Message.Contains("Preventive"))
                                            {
                                                di.DlgMessage = frm_Main.SaveException.Message
                                                    + Environment.NewLine
                                                    + Environment.NewLine
                                                    + "Would you like to exit anyway?";
                                                errorlog = new frmError(di);
                                                result = errorlog.ShowDialog(this);
                                                if (result == DialogResult.No || result == DialogResult.Cancel)
                                                {
                                                    e.Cancel = true;
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                di.DlgMessage = "Patient Information has been Updated by Another User. Visit could not be saved in this state.\r\n\r\nWould you like to exit anyway?";
                                                errorlog = new frmError(di);
                                                result = errorlog.ShowDialog(this);
                                                if (result == DialogResult.No || result == DialogResult.Cancel)
                                                {
                                                    e.Cancel = true;
                                                    return;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // DlgButtons is not set here, so it stays YesNoCancel
                                            // from the first prompt. The exception is attached to
                                            // the dialog through errorlog.e.
                                            di.DlgProduct = DialogProduct.Mibemex;
                                            di.DlgType = DialogType.Error;
                                            di.DlgTitle = "Save Failed";
                                            di.DlgReason = "Save Failed";
                                            di.DlgMessage = frm_Main.SaveException.Message
                                                + Environment.NewLine
                                                + Environment.NewLine
                                                + "Would you like to exit anyway?";
                                            errorlog = new frmError(di);
                                            errorlog.e = frm_Main.SaveException;
                                            result = errorlog.ShowDialog(this);
                                            if (result == DialogResult.No || result == DialogResult.Cancel)
                                            {
                                                e.Cancel = true;
                                                return;
                                            }
                                        }
                                    }
                                }
                                else if (result == DialogResult.Cancel)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                                else
                                {
                                    // Answering No logs the visit close without saving.
                                    LogVisitClose();
                                }
                            }
                        }
                        else
                        {
                            // For an incomplete split visit, Yes cancels the close so the visit
                            // can be finished. No shows a second warning that must be answered OK
                            // before the close is logged. Any other result logs the close
                            // directly.
                            DialogInfo info = new DialogInfo();
                            info.DlgTitle = "Mibemex";
                            info.DlgReason = "Cannot Save Visit";
                            info.DlgMessage = "Cannot Save Incomplete Visit. Would you Like to Finish Visit Before Exiting?";
                            info.DlgType = DialogType.Warning;
                            info.DlgButtons = DialogButtons.YesNo;
                            frmError errorlog = new frmError(info);
                            DialogResult result = errorlog.ShowDialog(this);

                            if (result == DialogResult.Yes)
                            {
                                e.Cancel = true;
                                return;
                            }
                            else if (result == DialogResult.No)
                            {
                                info = new DialogInfo();
                                info.DlgTitle = "Mibemex";
                                info.DlgReason = "Visit Will not be Saved";
                                info.DlgMessage = "";
                                info.DlgType = DialogType.Warning;
                                info.DlgButtons = DialogButtons.OK;
                                errorlog = new frmError(info);
                                if (errorlog.ShowDialog(this) != DialogResult.OK)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                                LogVisitClose();
                            }
                            else
                            {
                                LogVisitClose();
                            }
                        }
                    }
                    // Reached on every path through the prompts that lets the window close. With
                    // aborting set, a later FormClosing on this form skips the prompts.
                    aborting = true;
                    return;
                }
            }
            aborting = true;
        }

        /// <summary>
        /// Passes the current Visit and SelectedUser to at and returns its result. The calls in
        /// frmMain_FormClosing ignore that result.
        /// </summary>
        public bool LogVisitClose()
        {
            return at.LogVisitClose(Visit, SelectedUser);
        }

        public bool LogVisitOpen()
        {
            // Same pattern as LogVisitClose, using at.LogVisitOpen.
            return at.LogVisitOpen(Visit, SelectedUser);
        }
    }
}
