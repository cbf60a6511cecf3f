/*
 * Gathers event handlers and helpers for the visit-summary form. They save collected audit-trail
 * entries, copy procedure modifiers between offices, show a sync-conflict dialog, pick a sync
 * direction from revisions, delete visits on the Delete key, owner-draw combo boxes with tooltips,
 * and keep the summary boxes free of carets. ExecuteQuery compares the office list and date range
 * with lstCurrentOffices and CurrentQueryBeginDate/EndDate, and after a reload it updates them so
 * the next query compares against the new values. The Locked setter raises or lowers the Redacted
 * overlay, and Lock and Unlock also raise onLock and onUnlock. Closing saves size, layout and
 * filters, writes an audit entry, and detaches from frm_Main.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Collections.Concurrent;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.RiskElements;

namespace Cydario.Visit_Summaries
{
    public partial class frmVisitSummaries : Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /// <summary>
        /// Puts UserXML on every entry only when one is supplied, so entries keep their own UserXML
        /// when it is null. If the save reports failure, each queued exception is popped and logged
        /// until Exceptions is empty, and nothing is thrown to the caller.
        /// </summary>
        private void SaveCollectedLogs(List<AuditTrailData> lstAuditTrail, XDocument UserXML)
        {
            if (UserXML != null)
            {
                foreach (var l in lstAuditTrail)
                {
                    l.UserXML = UserXML;
                }
            }
            AuditTrail audit_Trail = new AuditTrail();
            // The second argument tells SaveUserAuditTrail whether the entries were given user
            // XML.
            if (!audit_Trail.SaveUserAuditTrail(lstAuditTrail, UserXML != null))
            {
                while (audit_Trail.Exceptions.Count > 0)
                {
                    frmError.logException(audit_Trail.Exceptions.Pop());
                }
            }
        }

        /// <summary>
        /// For each procedure, copies every modifier the receiving office lacks from the sending
        /// office. lstSentModifiers is a form-level list, so each modifier and office pair is
        /// handled at most once for the life of the form, across all calls. Assumes proc.modifier
        /// is not null, since Split is called on it directly.
        /// </summary>
        private void HandleProcedures(List<Mibemex.DataAccess.Office.VisitSummaries.ReportProcedure> procs, string receivingOfficeID, string sendingOfficeID)
        {
            var intelModifiers = new Mibemex.DataAccess.Office.Modifiers.Modifiers();

            foreach (var proc in procs)
            {
                // RemoveEmptyEntries drops blanks, so "A;;B;" yields only A and B.
                var modifiers = proc.modifier.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries); // split if they are only multiple EX: "A;B;C"

                foreach (var modifier in modifiers)
                {
                    // The key keeps the office direction. With modifier A, sending office S1 and
                    // receiving office R1 the key is "A+S1+R1", and the reverse direction
                    // "A+R1+S1" is tracked separately.
                    var procString = modifier + "+" + sendingOfficeID + "+" + receivingOfficeID;

                    if (!lstSentModifiers.Contains(procString))
                    {
                        // If the receiving office does not have this modifier yet, copy it from the sending office
                        if (intelModifiers.GetModifier(receivingOfficeID, modifier) == null)
                        {
                            // If the sending office lacks the modifier too, nothing is copied, but
                            // the key is still recorded below, so the pair is not retried later.
                            var other = intelModifiers.GetModifier(sendingOfficeID, modifier);
                            if (other != null)
                            {
                                // The copy gets a fresh ID, Guid "N" format being 32 hex digits
                                // without hyphens. It takes the receiving office ID and carries
                                // over the sender's description and revision data unchanged.
                                var m = new Mibemex.DataAccess.Office.Modifiers.clsModifiersData()
                                {
                                    ModifierID = Guid.NewGuid().ToString("N"),
                                    OfficeID = receivingOfficeID,
                                    Modifier = modifier,
                                    Description = other.Description,
                                    Revision = other.Revision,
                                    RevisionDate = other.RevisionDate,
                                };
                                intelModifiers.AddModifier(m);
                            }
                        }

                        // Remember this modifier so it is not handled again for the same offices
                        lstSentModifiers.Add(procString);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the sync-conflict dialog for one conflict and returns the row the user picked, or
        /// null if the dialog ends with anything but OK. newID is always assigned: it is empty
        /// unless the dialog queued data for the server, and then it takes the first queued entry's
        /// newID.
        /// </summary>
        private object GetUserDecision(List<Tuple<string, string>> addedItemsWithVal, Mibemex.Business.frmSyncConflictInterface.conflict c, out string newID)
        {
            // The working image is closed before the modal dialog so it does not sit over it, and
            // shown again as soon as the dialog returns.
            cls_LoadingImage.CloseWorkingImage();
            newID = "";
            using (Mibemex.Business.frmSyncConflictInterface f = new Mibemex.Business.frmSyncConflictInterface(addedItemsWithVal, c, false))
            {
                var res = f.ShowDialog(this);
                cls_LoadingImage.ShowWorkingImage();
                if (res == System.Windows.Forms.DialogResult.OK)
                {
                    var row = f.indvRowSelectedData;
                    if (f.dataToAddToServer.Count > 0)
                    {
                        // assign the newly generated id that the conflicted ID is going to use
                        newID = f.dataToAddToServer[0].newID;
                    }
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines which source-target should be used to sync between the local database and the IC server
        /// </summary>
        /// <param name="sourceRev"> The source revision number</param>
        /// <param name="sourceRevDt">The source revision date</param>
        /// <param name="targRev"> The target revision number</param>
        /// <param name="targRevDt">The target revision date</param>
        /// <returns>
        /// true    : source higher than target
        /// false   : target higher than source
        /// null    : values equal
        /// </returns>
        private bool? UseSource(int sourceRev, DateTime sourceRevDt, int targRev, DateTime targRevDt)
        {
            // Both the number and the date must be strictly higher for the source to win. Source
            // (5, d2) against target (4, d1) with d2 later than d1 gives true. Source (5, d1)
            // against target (4, d2) is a mixed case and falls through to false, as does any case
            // where only one value differs.
            if (sourceRev > targRev && sourceRevDt > targRevDt)
                return true;
            if (sourceRev == targRev && sourceRevDt == targRevDt)
                return null;

            return false;
        }

        /// <summary>
        /// Acts only when the user has delete permission and the key is Delete. bool_isFilter is
        /// raised around the delete and lowered again on both the normal and the exception path.
        /// </summary>
        private void DeleteVisit_KeyDown(object sender, KeyEventArgs e)
        {
            if (UserHasDeletePermissions())
            {
                try
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        this.bool_isFilter = true;
                        // In the deleted-visits view, Delete removes visits permanently. In every
                        // other view it calls the ordinary DeleteVisit.
                        if (summary_Type == SummaryType.DeletedVisits)
                        {
                            cls_VisitSummary.DeleteVisitPermanent(this);
                        }
                        else
                        {
                            cls_VisitSummary.DeleteVisit(this);
                        }
                        this.bool_isFilter = false;
                    }
                }
                catch (Exception ex)
                {
                    // Lowered here as well, so a failed delete does not leave the flag set.
                    this.bool_isFilter = false;
                    DialogInfo dialogInfo = new DialogInfo();
                    dialogInfo.DlgButtons = DialogButtons.OK;
                    dialogInfo.DlgTitle = "Error Deleting Visit(s)";
                    dialogInfo.DlgReason = "The Visit(s) did not delete.";
                    dialogInfo.DlgType = DialogType.Error;
                    using (frmError frm = new frmError(dialogInfo))
                    {
                        frm.e = ex;
                        // Closes any working image first so the modal error dialog is not covered.
                        cls_LoadingImage.CloseWorkingImage();
                        frm.ShowDialog(this);
                    }
                }
            }
        }

        #region Summary Page
        /// <summary>
        /// These MouseUp handlers clear the selection and hide the caret after each click, so the
        /// summary boxes act as display-only fields. Each handler works only on its own named box.
        /// </summary>
        private void txtTotalVisits_MouseUp(object sender, MouseEventArgs e)
        {
            txtTotalVisits.SelectionLength = 0;
            HideCaret(txtTotalVisits.Handle);
        }

        private void txtAccuratelyCoded_MouseUp(object sender, MouseEventArgs e)
        {
            txtAccuratelyCoded.SelectionLength = 0;
            HideCaret(txtAccuratelyCoded.Handle);
        }

        private void txtAccuratelyCodedPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtAccuratelyCodedPercent.SelectionLength = 0;
            HideCaret(txtAccuratelyCodedPercent.Handle);
        }

        private void txtUnderBilled_MouseUp(object sender, MouseEventArgs e)
        {
            txtUnderBilled.SelectionLength = 0;
            HideCaret(txtUnderBilled.Handle);
        }

        private void txtUnderBilledPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtUnderBilledPercent.SelectionLength = 0;
            HideCaret(txtUnderBilledPercent.Handle);
        }

        private void txtOverBilled_MouseUp(object sender, MouseEventArgs e)
        {
            txtOverBilled.SelectionLength = 0;
            HideCaret(txtOverBilled.Handle);
        }

        private void txtOverBilledPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtOverBilledPercent.SelectionLength = 0;
            HideCaret(txtOverBilledPercent.Handle);
        }

        private void txtWrongCategory_MouseUp(object sender, MouseEventArgs e)
        {
            txtWrongCategory.SelectionLength = 0;
            HideCaret(txtWrongCategory.Handle);
        }

        private void txtWrongCategoryPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtWrongCategoryPercent.SelectionLength = 0;
            HideCaret(txtWrongCategoryPercent.Handle);
        }

        private void txtProcedureAccuracy_MouseUp(object sender, MouseEventArgs e)
        {
            txtProcedureAccuracy.SelectionLength = 0;
            HideCaret(txtProcedureAccuracy.Handle);
        }

        private void txtProcedureAccuracyPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtProcedureAccuracyPercent.SelectionLength = 0;
            HideCaret(txtProcedureAccuracyPercent.Handle);
        }

        private void txtDiagnosisAccuracy_MouseUp(object sender, MouseEventArgs e)
        {
            txtDiagnosisAccuracy.SelectionLength = 0;
            HideCaret(txtDiagnosisAccuracy.Handle);
        }

        private void txtDiagnosisAccuracyPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtDiagnosisAccuracyPercent.SelectionLength = 0;
            HideCaret(txtDiagnosisAccuracyPercent.Handle);
        }

        private void txtTotalBilled_MouseUp(object sender, MouseEventArgs e)
        {
            txtTotalBilled.SelectionLength = 0;
            HideCaret(txtTotalBilled.Handle);
        }

        private void txtFinancialError_MouseUp(object sender, MouseEventArgs e)
        {
            txtFinancialError.SelectionLength = 0;
            HideCaret(txtFinancialError.Handle);
        }

        private void txtUnderBilledAmount_MouseUp(object sender, MouseEventArgs e)
        {
            txtUnderBilledAmount.SelectionLength = 0;
            HideCaret(txtUnderBilledAmount.Handle);
        }

        private void txtOverBilledAmount_MouseUp(object sender, MouseEventArgs e)
        {
            txtOverBilledAmount.SelectionLength = 0;
            HideCaret(txtOverBilledAmount.Handle);
        }

        private void txtNonCompliantTP_MouseUp(object sender, MouseEventArgs e)
        {
            txtNonCompliantTP.SelectionLength = 0;
            HideCaret(txtNonCompliantTP.Handle);
        }

        private void txtNonCompliantTPPercent_MouseUp(object sender, MouseEventArgs e)
        {
            txtNonCompliantTPPercent.SelectionLength = 0;
            HideCaret(txtNonCompliantTPPercent.Handle);
        }

        /// <summary>
        /// The rich text boxes only hide the caret, so any selection made in them stays.
        /// </summary>
        private void rtbxSelectedVisitNotes_MouseUp(object sender, MouseEventArgs e)
        {
            HideCaret(rtbxSelectedVisitNotes.Handle);
        }

        private void rtxNoteMacros_MouseUp(object sender, MouseEventArgs e)
        {
            HideCaret(rtxNoteMacros.Handle);
        }

        /// <summary>
        /// Shared focus handler. TextBox and RichTextBox are separate types, so each gets its own
        /// branch, and other senders are ignored.
        /// </summary>
        private void TextBox_GotFocus(object sender, EventArgs e)
        {
            if (sender is TextBox txt)
            {
                txt.SelectionLength = 0;
                HideCaret(txt.Handle);
            }
            else if (sender is RichTextBox rtx)
            {
                rtx.SelectionLength = 0;
                HideCaret(rtx.Handle);
            }
        }


        /// <summary>
        /// Shared handler for string combo boxes. Drawing is delegated, then both
        /// cboVariance_isLoading and cboStatus_isLoading are cleared whichever combo fired, so the
        /// first draw of any of them ends loading for both.
        /// </summary>
        private void allComboBoxesWithString_DrawItem(object sender, DrawItemEventArgs e)
        {
            Mibemex.UIControls.clsComboBoxDrawing.ComboBoxWithString_DrawItem(sender, e);
            Control control = (Control)sender;

            cboVariance_isLoading = false;

            cboStatus_isLoading = false;
        }

        private void allComboBoxes_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            Mibemex.UIControls.clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }

        /// <summary>
        /// Same pattern for combo boxes of other item types. Any draw clears both
        /// mddProvider_isLoading and cboReviewerUser_isLoading.
        /// </summary>
        private void allComboBoxes_DrawItem(object sender, DrawItemEventArgs e)
        {
            Mibemex.UIControls.clsComboBoxDrawing.ComboBox_DrawItem(sender, e);
            Control control = (Control)sender;

            mddProvider_isLoading = false;

            cboReviewerUser_isLoading = false;
        }

        /// <summary>
        /// Items must be strings, because the cast throws otherwise. DrawBackground paints the
        /// highlight for a selected item, so its text is drawn white and other items black.
        /// </summary>
        private void cboBilledEM_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Index is -1 when there is no item to draw, such as an empty edit portion, and then
            // only the background is painted.
            if (e.Index != -1) // ensure there is an index
            {
                System.Drawing.Brush brush;
                Font font;
                string description = (string)comboBox.Items[e.Index];
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush = System.Drawing.Brushes.White;
                    font = comboBox.Font;
                    e.Graphics.DrawString(description, font, brush, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    // The early return means cboBilledEM_isLoading is cleared only when an
                    // unselected item is drawn.
                    return;
                }
                else
                {
                    brush = System.Drawing.Brushes.Black;
                    font = comboBox.Font;
                    e.Graphics.DrawString(description, font, brush, new System.Drawing.RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }

                cboBilledEM_isLoading = false;
            }
        }

        /// <summary>
        /// Items must be clsSpecialtiesData, and their Specialty text is drawn. While the list is
        /// open, the selected item also shows its full text in a tooltip at its lower right corner.
        /// The loading flag is cleared on every call, including when Index is -1.
        /// </summary>
        private void cboSpecialty_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (e.Index != -1) // ensure there is an index
            {
                clsSpecialtiesData item = (clsSpecialtiesData)comboBox.Items[e.Index];

                string specialty = item.Specialty;

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(specialty, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    if (comboBox.DroppedDown)
                    {
                        // Shows the tooltip only while the item lies within the visible list. With
                        // DropDownHeight 106 and ItemHeight 15, an item whose bottom is 130 is
                        // past the 121 limit and its tooltip is hidden, as is one with a negative
                        // top after scrolling.
                        if (e.Bounds.Bottom <= comboBox.DropDownHeight + comboBox.ItemHeight)
                        {
                            if (e.Bounds.Top >= 0)
                            {
                                toolTip1.Show(specialty, comboBox, e.Bounds.Right, e.Bounds.Bottom);
                            }
                            else
                            {
                                toolTip1.Hide(comboBox);
                            }
                        }
                        else
                        {
                            toolTip1.Hide(comboBox);
                        }
                    }
                    else
                    {
                        toolTip1.Hide(comboBox);
                    }

                }
                else
                {
                    e.Graphics.DrawString(specialty, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    toolTip1.Hide(comboBox);
                }
            }

            cboSpecialty_isLoading = false;
        }

        /// <summary>
        /// Same draw-and-tooltip pattern as the specialty combo, but items here must be plain
        /// strings.
        /// </summary>
        private void cboServiceCategory_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (e.Index != -1) // ensure there is an index
            {
                string value = (string)comboBox.Items[e.Index];

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(value, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    if (comboBox.DroppedDown)
                    {
                        if (e.Bounds.Bottom <= comboBox.DropDownHeight + comboBox.ItemHeight)
                        {
                            if (e.Bounds.Top >= 0)
                            {
                                toolTip1.Show(value, comboBox, e.Bounds.Right, e.Bounds.Bottom);
                            }
                            else
                            {
                                toolTip1.Hide(comboBox);
                            }
                        }
                        else
                        {
                            toolTip1.Hide(comboBox);
                        }
                    }
                    else
                    {
                        toolTip1.Hide(comboBox);
                    }

                }
                else
                {
                    e.Graphics.DrawString(value, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    toolTip1.Hide(comboBox);
                }
            }

            cboServiceCategory_isLoading = false;

        }

        /// <summary>
        /// String items, drawn without a tooltip. The loading flag is cleared on every call.
        /// </summary>
        private void cboSubCategory_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (e.Index != -1) // ensure there is an index
            {
                string subcat = (string)comboBox.Items[e.Index];
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(subcat, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
                else
                {
                    e.Graphics.DrawString(subcat, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                }
            }
            cboSubCategory_isLoading = false;
        }

        /// <summary>
        /// Items must be clsNoteMacrosData, shown by MacroName, with the same visible-range tooltip
        /// check as the other combos.
        /// </summary>
        private void cboNoteMacro_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            e.DrawBackground();
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (e.Index != -1) // ensure there is an index
            {
                Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData item = (Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData)comboBox.Items[e.Index];
                string subcat = item.MacroName;
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    e.Graphics.DrawString(subcat, comboBox.Font, Brushes.White, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));


                    if (comboBox.DroppedDown)
                    {
                        if (e.Bounds.Bottom <= comboBox.DropDownHeight + comboBox.ItemHeight)
                        {
                            if (e.Bounds.Top >= 0)
                            {
                                toolTip1.Show(subcat, comboBox, e.Bounds.Right, e.Bounds.Bottom);
                            }
                            else
                            {
                                toolTip1.Hide(comboBox);
                            }
                        }
                        else
                        {
                            toolTip1.Hide(comboBox);
                        }
                    }
                    else
                    {
                        toolTip1.Hide(comboBox);
                    }

                }
                else
                {
                    e.Graphics.DrawString(subcat, comboBox.Font, Brushes.Black, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
                    toolTip1.Hide(comboBox);
                }
            }

            cboNoteMacro_isLoading = false;
        }
        #endregion

        /// <summary>
        /// Opens the same help topic as the F1 key handler below.
        /// </summary>
        private void bttnHelpVisit_Click(object sender, EventArgs e)
        {
            Mibemex.frmHelp.ShowHelp("Visit_Summaries.htm");
        }

        private void frmVisitSummaries_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.F1)
            {
                Mibemex.frmHelp.ShowHelp("Visit_Summaries.htm");
            }
        }

        private void grdVisits_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// During a column drag, sets the form's AutoScrollDirection from the pointer's X position.
        /// Releasing the left button outside a button-up event still ends the drag here, on the
        /// next move.
        /// </summary>
        private void grdVisits_MouseMove(object sender, MouseEventArgs e)
        {
            if (columnDragging)
            {
                // Check if the mouse button is down.
                if (Control.MouseButtons != MouseButtons.Left)
                {
                    columnDragging = false;
                    return;
                }

                // With a grid 800 wide, X of 775 or more scrolls right (1). X within 60 of the
                // top-left header cell's content X scrolls left (-1). Anything between stops
                // scrolling (0).
                int rightThresh = this.grdVisits.Size.Width - 25;
                int leftThresh = this.grdVisits.TopLeftHeaderCell.ContentBounds.X + 60;

                if (e.X >= rightThresh)
                {
                    this.AutoScrollDirection = 1;
                }
                else if (e.X <= leftThresh)
                {
                    this.AutoScrollDirection = -1;
                }
                else
                {
                    this.AutoScrollDirection = 0;
                }
            }
        }

        private void grdVisits_MouseLeave(object sender, EventArgs e)
        {
        }

        private void cboServiceCategory_Click(object sender, EventArgs e)
        {
        }

        private void frmVisitSummaries_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void frmVisitSummaries_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The order matters here. hideUnallowedColumns runs before the grid layout and filters are
        /// saved. The audit log reads frm_Main's user and office before frm_Main is cleared. The
        /// Lock handler is removed from frm_Main.onLock so the main form no longer holds this form.
        /// </summary>
        private void frmVisitSummaries_FormClosing(object sender, FormClosingEventArgs e)
        {
            Mibemex.UIControls.FormSizer.SaveSize(this);
            hideUnallowedColumns();
            if (cls_VisitSummary != null)
            {
                cls_VisitSummary.SaveGridLayout();
                cls_VisitSummary.SaveFilterSettings(pnlFilters);

                AuditTrail audit_Trail = new AuditTrail();

                // Only the three summary types are logged, each with its own label, and any other
                // type writes no audit entry.
                switch (summary_Type)
                {
                    case SummaryType.VisitSummary:
                        {
                            audit_Trail.LogVisitSummaries(frm_Main.SelectedUser , frm_Main.SelectedOffice);
                            break;
                        }
                    case SummaryType.VisitSummaryArchive:
                        {
                            audit_Trail.LogVisitSummaries(frm_Main.SelectedUser, frm_Main.SelectedOffice , "Archived");
                            break;
                        }
                    case SummaryType.DeletedVisits:
                        {
                            audit_Trail.LogVisitSummaries(frm_Main.SelectedUser, frm_Main.SelectedOffice , "Deleted");
                            break;
                        }
                    default:
                        break;
                }
            }
            frm_Main.onLock -= Lock;
            frm_Main = null;
        }

     
        /// <summary>
        /// Runs only in manual mode with a loaded summary helper, because auto mode drives queries
        /// itself.
        /// </summary>
        private void bttnQueryNow_Click(object sender, EventArgs e)
        {
            if (!bool_AutoQuery)
            {
                if (cls_VisitSummary != null)
                {
                    ExecuteQuery();
                }
            }
        }

        /// <summary>
        /// Reloads or refilters the grid. Column autosizing and headers are switched off while rows
        /// change and restored afterwards, and the grid is frozen and the working image shown for
        /// the duration. The finally block always resumes layout and closes the image. Clearing
        /// shouldQuery on success means a later switch to auto mode does not query again.
        /// </summary>
        private void ExecuteQuery()
        {
            var sizeMode = grdVisits.AutoSizeColumnsMode;

            this.bool_isFilter = true;
            try
            {
                ControlFreezer.Suspend(this.grdVisits);
                grdVisits.SuspendLayout();
                grdVisits.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                grdVisits.ColumnHeadersVisible = false;
                cls_LoadingImage.ShowWorkingImage();

                // A previous query error or a changed office selection forces the full office
                // reload. The offices and dates used are then recorded for the next comparison.
                if (QueryError || GetOfficesChanged())
                {
                    handleOfficeChange();
                    cls_VisitSummary.FilterVisits(false);
                    lstCurrentOffices.Clear();
                    foreach (clsOfficesData selectedOffice in lbxVisitMasterOffices.SelectedItems.Cast<clsOfficesData>())
                    {
                        lstCurrentOffices.Add(selectedOffice.OfficeID);
                    }

                    // Only the date part is recorded.
                    CurrentQueryBeginDate = beginDate.Date;
                    CurrentQueryEndDate = endDate.Date;
                }
                else if (CheckDateChanged())
                {
                    HandleDateChange();

                    FilterData(null, null);

                    CurrentQueryBeginDate = beginDate.Date;
                    CurrentQueryEndDate = endDate.Date;
                }
                else
                {
                    // With nothing changed, the existing data is just filtered again.
                    cls_VisitSummary.FilterVisits(false);
                }

                grdVisits.AutoSizeColumnsMode = sizeMode;
                grdVisits.ColumnHeadersVisible = true;

                cls_VisitSummary.LoadGridLayout(null);
                this.bool_isFilter = false;
                shouldQuery = false;
            }
            finally
            {
                grdVisits.ResumeLayout();
                ControlFreezer.Resume(this.grdVisits);
                cls_LoadingImage.CloseWorkingImage();
            }
        }
         

        /// <summary>
        /// Returns true if the selected offices differ from the last queried set. A different
        /// count, or a null selection, is an immediate change. With equal counts, both directions
        /// are checked: last {A,B} with selected {B,A} gives false, and with selected {A,C} gives
        /// true because B is missing.
        /// </summary>
        private bool GetOfficesChanged()
        {
            if (lbxVisitMasterOffices.SelectedItems != null && lbxVisitMasterOffices.SelectedItems.Count == lstCurrentOffices.Count)
            {
                List<string> recentSelectedOfficeIds = new List<string>();
                foreach (clsOfficesData selectedOffice in lbxVisitMasterOffices.SelectedItems.Cast<clsOfficesData>())
                {
                    recentSelectedOfficeIds.Add(selectedOffice.OfficeID);
                }


                foreach (var id in lstCurrentOffices)
                {
                    if (!recentSelectedOfficeIds.Contains(id))
                    {
                        return true;
                    }
                }

                foreach (var id in recentSelectedOfficeIds)
                {
                    if (!lstCurrentOffices.Contains(id))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if either bound differs from the range of the last reload.
        /// </summary>
        private bool CheckDateChanged()
        {
            if (CurrentQueryBeginDate != beginDate || CurrentQueryEndDate != endDate)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ignored while the summary helper is still loading. Switching to auto disables Query Now
        /// and runs a query only if shouldQuery marks one as pending.
        /// </summary>
        private void rbtnAutoQueryMode_Click(object sender, EventArgs e)
        {
            if (cls_VisitSummary?.isloading ?? false)
                return;

            if (rbtnAutoQueryMode.Checked)
            {
                bool_AutoQuery = true;
                bttnQueryNow.Enabled = false;
                if (shouldQuery)
                {
                    ExecuteQuery();
                }
            }
            else
            {
                bool_AutoQuery = false;
                bttnQueryNow.Enabled = true;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so each sets the mode explicitly. It is
        /// skipped during loading or while isClearing is set, so programmatic resets do not flip
        /// the mode.
        /// </summary>
        private void rbtnManQueryMode_CheckedChanged(object sender, EventArgs e)
        {
            if ((cls_VisitSummary?.isloading ?? false) || isClearing)
                return;

            if (rbtnManQueryMode.Checked)
            {
                bool_AutoQuery = false;
                bttnQueryNow.Enabled = true;
            }
            else
            {
                bool_AutoQuery = true;
                bttnQueryNow.Enabled = false;
            }
        }

        private void txtProvRVU_MouseUp(object sender, MouseEventArgs e)
        {
            txtProvRVU.SelectionLength = 0;
            HideCaret(txtProvRVU.Handle);
        }

        private void txtUserRVU_MouseUp(object sender, MouseEventArgs e)
        {
            txtUserRVU.SelectionLength = 0;
            HideCaret(txtUserRVU.Handle);
        }

        private void txtTotalPoints_MouseUp(object sender, MouseEventArgs e)
        {
            txtTotalPoints.SelectionLength = 0;
            HideCaret(txtTotalPoints.Handle);
        }
        /// <summary>
        /// The draw handlers hide their tooltip only on a redraw, so closing the list hides it
        /// here.
        /// </summary>
        private void cbo_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox combo = ((ComboBox)sender);
            toolTip1.Hide(combo);
        }

        /// <summary>
        /// GetRowCount with None counts every row. An empty grid disables both report buttons, and
        /// any rows enable them.
        /// </summary>
        private void grdVisits_DataSourceChanged(object sender, EventArgs e)
        {
            if(!(grdVisits.Rows.GetRowCount(DataGridViewElementStates.None) > 0))
            {
                bttnReports.Enabled = false;
                bttnPrintSelected.Enabled = false;
            }
            else
            {
                bttnReports.Enabled = true;
                bttnPrintSelected.Enabled = true;
            }
        }

      
        #region iLockable Implementation

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        /// <summary>
        /// Setting true brings the Redacted overlay to the front and focuses it. Setting false
        /// sends it back, refocuses the form and raises onUnlock from within the setter.
        /// </summary>
        public bool Locked
        {
            get => _locked;
            set
            {
                _locked = value;

                if (value)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();

                    this.Focus();

                    if (onUnlock != null)
                        onUnlock(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Locks without raising onLock, unlike Lock below.
        /// </summary>
        private void frm_Main_onLock(object sender, EventArgs e)
        {
            Locked = true;
        }
        /// <summary>
        /// Subscribed to frm_Main.onLock and removed on closing. After locking it re-raises onLock
        /// with the same arguments for this form's own listeners.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;

            if (onLock != null)
                onLock(this, e);
        }

        /// <summary>
        /// Besides the setter's own onUnlock call, raises onUnlock again here.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;

            if (onUnlock != null)
                onUnlock(this, new EventArgs());
        }

        #region Unlock Events

        private void Redacted_Click(object sender, EventArgs e)
        {
            unLockClick(sender, e);
        }

        /// <summary>
        /// Asks the current user to unlock. OK clears the lock, and Abort sets this form's
        /// DialogResult to Abort, which closes it when it is shown modally. Any other result leaves
        /// the form locked.
        /// </summary>
        private void unLockClick(object sender, EventArgs e)
        {
            using (Mibemex.UIControls.frmUnlock frmUnlock = new Mibemex.UIControls.frmUnlock(frm_Main.SelectedUser))
            {
                DialogResult res = frmUnlock.ShowDialog(this);

                if (res == DialogResult.OK)
                    Locked = false;
                else if (res == DialogResult.Abort)
                    DialogResult = DialogResult.Abort;
            }
        }

        #endregion

        private void lblUnlock_Click(object sender, EventArgs e)
        {
            unLockClick(sender, e);
        }

        #endregion

        #region iReportable implementation 

        #region Properties

        /// <summary>
        /// Reads and writes the main form's selected user, so it depends on frm_Main still being
        /// set.
        /// </summary>
        public iLoginUser SelectedUser { get => frm_Main.SelectedUser; set => frm_Main.SelectedUser = value; }

        #endregion
        #endregion

        /// <summary>
        /// Shows the past-date message each time the mouse enters, without checking the selected
        /// date here.
        /// </summary>
        private void dateEnd_MouseEnter(object sender, EventArgs e)
        {
            ttpDate.Show("The selected date is in the past. Current visits will not be displayed.", dateEnd);
        }

        private void dateEnd_MouseLeave(object sender, EventArgs e)
        {
            ttpDate.Hide(dateEnd);
        }
        /// <summary>
        /// Builds the combined risk-element list for the queried offices and stores it under
        /// "OfficeRiskElements". Elements already loaded for one office are passed in, and that
        /// office is skipped when loading. With offices {A,B,C}, currentOfficeID B and its elements
        /// supplied, only A and C are loaded. With currentOfficeID null, every office is loaded.
        /// </summary>
        private void GetSelectedOfficeRiskElements(IEnumerable<clsRiskElementsData> currentOfficeRE = null, string currentOfficeID = null)
        {
            RiskElements reRepo = new RiskElements();
            List<clsRiskElementsData> riskElements = new List<clsRiskElementsData>();
            
            if (currentOfficeRE != null)
            {
                riskElements.AddRange(currentOfficeRE);
            }

            foreach (var officeID in lstCurrentOffices)
            {
                if(currentOfficeID==null|| officeID != currentOfficeID)
                {
                    riskElements.AddRange(reRepo.GetRiskElements(officeID));
                }
            }
           
            MibemexVariables.SetData("OfficeRiskElements", riskElements.AsEnumerable());
        }
    }
}
