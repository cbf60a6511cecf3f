/*
 * Runs the visit summary window's grid. It handles context-menu actions on selected visits and
 * saves the grid layout when the user changes columns. It applies saved report options to the
 * filter controls, opens a selected visit for editing, and prints the selected visits. Two flags,
 * bool_IsLoading and bool_isFilter, gate the column event handlers, so the layout is saved only
 * for user edits and not for changes made while options load or while a visit action runs.
 * loadVisit loads the selected visit and its parent or child partner through EF Core, casts it to
 * clsVisitMasterData and hands it to frm_Main. Printing swaps the shared office risk elements for
 * the run and puts them back after the report dialog.
 */
using Mibemex;
using Mibemex.Business.Reports.Reporting;
using Mibemex.Business.Visit_Summary;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.EntityFrameworkCore;
using VisitMaster = OfficeServer.VisitMaster;

namespace Cydario.Visit_Summaries
{

    public partial class frmVisitSummaries : Form, iReportable, iLockable
    {
        #region Menu

        /// <summary>
        /// Dispatches on the clicked item's Text, so each case string must match the menu caption
        /// exactly. A caption with no matching case does nothing.
        /// </summary>
        private void cmnuVisitsGrid_ItemClicked(object sender, EventArgs e)
        {
            string menu_item = ((MenuItem)sender).Text;
            switch (menu_item)
            {
                case "Delete Visit(s)":
                    // bool_isFilter stays true while the action runs, so column events raised
                    // meanwhile skip SaveGridLayout in the grid handlers below. Each visit action
                    // is wrapped the same way.
                    bool_isFilter = true;
                    cls_VisitSummary.DeleteVisit(this);
                    bool_isFilter = false;
                    break;
                case "Archive Visit(s)":
                    bool_isFilter = true;
                    cls_VisitSummary.ArchiveVisit(this);
                    bool_isFilter = false;
                    break;
                case "Restore Deleted Visit(s)":
                    bool_isFilter = true;
                    cls_VisitSummary.RestoreVisit(this);
                    bool_isFilter = false;
                    break;
                case "Restore Archived Visit(s)":
                    bool_isFilter = true;
                    cls_VisitSummary.RestoreArchivedVisit(this);
                    bool_isFilter = false;
                    break;
                case "Permanently Delete Visit(s)":
                    bool_isFilter = true;
                    // Only the permanent delete catches its exception. The working image is closed
                    // before the error dialog opens, and the flag is cleared after either outcome.
                    try
                    {
                        cls_VisitSummary.DeleteVisitPermanent(this);
                    }
                    catch (Exception ex)
                    {
                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.None;
                        dlgInfo.DlgTitle = "Error Deleting Visit(s)";
                        dlgInfo.DlgReason = "The Visit(s) did not delete.";
                        dlgInfo.DlgType = DialogType.Error;

                        using (frmError frmError = new frmError(dlgInfo))
                        {
                            frmError.e = ex;
                            cls_LoadingImage.CloseWorkingImage();
                            frmError.ShowDialog(this);
                        }
                    }
                    bool_isFilter = false;
                    break;
                case "Select Grid Columns...":
                    // The picker is given the header text of the visible columns with '&' removed,
                    // so a header such as "Pat&ient" is offered as "Patient".
                    using (frmGridColumnPicker frmColumnPicker = new frmGridColumnPicker(grdVisits.Columns.Cast<DataGridViewColumn>().Where(o => o.Visible).Select(o => o.HeaderText.Replace("&", "")), this))
                    {
                        // Unlock is subscribed only while the picker is shown and is removed as
                        // soon as ShowDialog returns.
                        frmColumnPicker.onUnlock += Unlock;
                        DialogResult result = frmColumnPicker.ShowDialog(this);
                        frmColumnPicker.onUnlock -= Unlock;
                        if (result == DialogResult.OK)
                        {
                            foreach (DataGridViewColumn Column in grdVisits.Columns)
                            {
                                // A column is made visible if the picker returned either its
                                // header text or its Name, both with '&' stripped. Every other
                                // column is hidden, including columns that were visible before.
                                if (frmColumnPicker.Columns.Contains(Column.HeaderText.Replace("&", "")) || frmColumnPicker.Columns.Contains(Column.Name.Replace("&", "")))
                                {
                                    Column.Visible = true;
                                }
                                else
                                {
                                    Column.Visible = false;
                                }
                            }
                            // Header height is refitted to the new set of columns, and the layout
                            // is saved once after all visibility changes are made.
                            grdVisits.AutoResizeColumnHeadersHeight();
                            cls_VisitSummary.SaveGridLayout();
                        }
                        else if (result == DialogResult.Abort)
                        {
                            // An Abort from the picker is passed on as this form's own
                            // DialogResult.
                            this.DialogResult = DialogResult.Abort;
                        }
                    }
                    break;
                case "Reset Grid To Default":
                    break;
                case "Send Visit(s) to Another Office...":
                    // Sending needs at least one selected row. Otherwise the user is told to
                    // select one or to check the date range and filter.
                    if (grdVisits.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                    {
                        SendVisits();
                    }
                    else
                    {
                        MessageBox.Show(this, "Please select an item in the grid to the right.\r\nIf no visits are visible please check your\r\ndate range and/or filter settings.", "No visit selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case "Show History...":
                    ShowHistory();
                    break;
                case "Reorder Grid Columns...":
                    using (frmGridReorder frmReorder = new frmGridReorder(grdVisits, this))
                    {
                        frmReorder.onUnlock += Unlock;
                        // The current isloading value is saved, and isloading is forced true while
                        // the reorder dialog is open. On OK it is lowered only for the
                        // SaveGridLayout call, and then the saved value is put back whatever the
                        // result.
                        bool loading = cls_VisitSummary.isloading;
                        cls_VisitSummary.isloading = true;
                        DialogResult result = frmReorder.ShowDialog(this);
                        frmReorder.onUnlock -= Unlock;
                        if (result == DialogResult.OK)
                        {
                            cls_VisitSummary.isloading = false;
                            cls_VisitSummary.SaveGridLayout();
                        }
                        cls_VisitSummary.isloading = loading;
                    }
                    break;
            }
            return;
        }


        #endregion

        /// <summary>
        /// Opens the audit log for the VisitMasterID of every selected row, for SelectedUser and
        /// the selected offices. With no selected row it returns without showing anything. If the
        /// log returns Abort, frm_Main.aborting is set and the application exits.
        /// </summary>
        public void ShowHistory()
        {
            var visitMaster = new Mibemex.DataAccess.Office.VisitMaster.VisitMaster();
            int rowCount = grdVisits.SelectedRows.Count;
            if (rowCount <= 0)
            {
                return;
            }
            List<string> visitMasterIDs = new List<string>();
            for (int i = 0; i < rowCount; i++)
            {
                // IDs are read from each selected row's VisitMasterID cell in SelectedRows order,
                // which need not match the grid's display order.
                string visitMasterID = grdVisits.SelectedRows[i].Cells["VisitMasterID"].Value.ToString();
                visitMasterIDs.Add(visitMasterID);
            }
            Mibemex.Security.frmAuditLog frmAuditLog = new Mibemex.Security.frmAuditLog(this, SelectedUser, selectedOffices.ToList(), visitMasterIDs);
            frmAuditLog.onUnlock += Unlock;
            // This form's onLock is forwarded to the audit log while it is open, so locking this
            // form also locks the dialog. Both subscriptions are removed once ShowDialog returns.
            this.onLock += frmAuditLog.Lock;
            DialogResult result = frmAuditLog.ShowDialog(this);
            frmAuditLog.onUnlock -= Unlock;
            this.onLock -= frmAuditLog.Lock;
            if (result == DialogResult.Abort)
            {
                frm_Main.aborting = true;
                Application.Exit();
            }
        }

        #region Grid

        /// <summary>
        /// Only a double click on a data cell opens the visit. Clicks on row or column headers have
        /// index -1 and are ignored.
        /// </summary>
        private void grdVisits_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                loadVisit();
            }
        }

        /// <summary>
        /// A header click re-sorts the grid, so the row colouring is redone and the sort order
        /// saved, except while bool_IsLoading is set.
        /// </summary>
        private void grdVisits_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (!bool_IsLoading)
            {
                cls_VisitSummary.ColourRows();
                cls_VisitSummary.SaveSortOrder();
            }
        }

        /// <summary>
        /// Saves the layout for column state changes such as Visible or Frozen, but not while
        /// loading or during a visit action. Displayed and Selected changes are ignored because
        /// they come from scrolling and selection, not from layout edits.
        /// </summary>
        public void grdVisits_ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            if (!bool_IsLoading && !bool_isFilter && e.StateChanged != DataGridViewElementStates.Displayed && e.StateChanged != DataGridViewElementStates.Selected)
            {
                cls_VisitSummary.SaveGridLayout();
            }
        }

        /// <summary>
        /// Column moves save the layout under the same two flags as the other column handlers.
        /// </summary>
        public void grdVisits_ColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!bool_isFilter && !bool_IsLoading)
                cls_VisitSummary.SaveGridLayout();
        }

        /// <summary>
        /// Column width changes save the layout under the same two flags.
        /// </summary>
        private void grdVisits_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (!bool_isFilter && !bool_IsLoading)
                cls_VisitSummary.SaveGridLayout();
        }

        #endregion

        #region Tab Page Buttons

        /// <summary>
        /// Applies a saved clsReportOptionsData to the form. The column layout comes from
        /// VisitSummaryXML when OverrideColumnSort is set, and the filter controls are set when
        /// OverrideFilter is set. bool_IsLoading is raised for the whole update so the grid column
        /// handlers don't save the layout midway. FilterData runs once at the end, and only when
        /// the filters were changed.
        /// </summary>
        public void updateControl(clsReportOptionsData thedata, bool OverrideFilter = false, bool OverrideColumnSort = false, bool UseFilteredProviders = false)
        {
            bool_IsLoading = true;

            //Get Mibemex Settings
            var root = XDocument.Parse(thedata.VisitSummaryXML);
            // Columns are read from the first child element under Options, whatever its name, and
            // then from its Items/Columns. An Options element with no children makes First throw.
            var firstDescendant = root.Element("Options").Elements().First();
            var columns = firstDescendant.Element("Items").Element("Columns");

            //Load Columns
            if (OverrideColumnSort)
            {
                // The stored layout is applied and then saved straight back, so the saved layout
                // matches what the options applied.
                cls_VisitSummary.LoadGridLayout(columns);
                cls_VisitSummary.SaveGridLayout();
            }

            if (OverrideFilter)
            {
                // Each saved value is matched against the items already in its combo box.
                // FirstOrDefault gives null when nothing matches, which leaves that box with no
                // selection. For example, a Service value that is not among cboServiceCategory's
                // items clears that box.
                IEnumerable<string> lstCategory = cboServiceCategory.Items.Cast<String>().Where(o => o == thedata.Service);
                IEnumerable<string> lstBilledEM = cboBilledEM.Items.Cast<String>().Where(o => o == thedata.BilledEM);
                IEnumerable<string> lstSubCategory = cboSubCategory.Items.Cast<String>().Where(o => o == thedata.SubService);
                IEnumerable<clsNoteMacrosData> lstNoteMacro = cboNoteMacro.Items.Cast<clsNoteMacrosData>().Where(o => o.MacroName.ToString() == thedata.NoteMacro);
                // The reviewer is matched on the UserID column of the bound DataRowView items, not
                // on the text shown.
                IEnumerable<DataRowView> lstReviewerUser = cboReviewerUser.Items.Cast<DataRowView>().Where(o => o["UserID"].ToString() == thedata.Reviewer);

                IOrderedEnumerable<clsSpecialtiesData> lstSpecialty = cboSpecialty.Items.Cast<clsSpecialtiesData>().Where(o => o.Specialty.ToString() == thedata.Specialty).OrderBy(o => o.Specialty);
                // Status and Variance are assigned as given, without the item lookup the other
                // boxes use.
                cboStatus.SelectedItem = thedata.Status;
                cboVariance.SelectedItem = thedata.Variance;
                cboBilledEM.SelectedItem = lstBilledEM.FirstOrDefault();
                cboServiceCategory.SelectedItem = lstCategory.FirstOrDefault();
                cboSubCategory.SelectedItem = lstSubCategory.FirstOrDefault();
                // Provider selections are applied only when UseFilteredProviders is set. Otherwise
                // the attending and requesting pickers keep their current selections.
                if (UseFilteredProviders)
                {
                    mddAttending.SetSelectedItems<string>("ProviderID", thedata.AttendingIDs);
                    mddRequesting.SetSelectedItems<string>("ProviderID", thedata.RequestingIDs);
                }
                cboNoteMacro.SelectedItem = lstNoteMacro.FirstOrDefault();
                cboReviewerUser.SelectedItem = lstReviewerUser.FirstOrDefault();
                cboSpecialty.SelectedItem = lstSpecialty.FirstOrDefault();
            }

            // The flag is cleared before FilterData so the refilter runs with the grid handlers
            // active again.
            bool_IsLoading = false;

            if (OverrideFilter)
                FilterData(null, null);
        }

        /// <summary>
        /// Asks whether to continue with the visit's current MDM type and returns true only for
        /// Yes. Any other way of closing the dialog counts as No.
        /// </summary>
        [Obsolete("Only Marshfield decision is used for current visits, so changing MDM type shouldn't be and isn't done. Post-2020, AMA decision was added, but the siwtching mechanism is different.")]
        private bool shouldChangeMDM(string CurrentMDM)
        {
            DialogInfo dlgInfo = new DialogInfo();
            dlgInfo.DlgButtons = DialogButtons.YesNo;
            dlgInfo.DlgTitle = "Change MDM?";
            dlgInfo.DlgMessage = "This Visit was coded using " + CurrentMDM + ". Editing this visit will change your Default MDM in Tools->Preferences to " + CurrentMDM + ". Do you wish to continue?";
            dlgInfo.DlgType = DialogType.None;

            using (frmError frmError = new frmError(dlgInfo))
            {
                if (frmError.ShowDialog(this) == DialogResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Opens the first selected visit for editing. It loads the visit with its detail
        /// collections and links it to its parent or child if it has one. It then loads the
        /// reference rows the cast reads, casts the visit to clsVisitMasterData and hands the
        /// result to frm_Main.Visit. With no selected row nothing happens.
        /// </summary>
        private void loadVisit()
        {
            if (grdVisits.SelectedRows.Count > 0)
            {

                // The working image stays up while loading and is closed before each dialog and
                // before a successful finish.
                cls_LoadingImage.ShowWorkingImage();

                frm_Main.LogVisitClose();

                var visitMaster = new Mibemex.DataAccess.Office.VisitMaster.VisitMaster();
                clsVisitMasterData visitData = null;
                using (var entity = cls_Office.GetEntity(false))
                {
                    // The three IDs come from grid cells. An empty ParentVisitID or ChildVisitID
                    // means the visit has no partner on that side.
                    var selectedVisitID = grdVisits.SelectedRows[0].Cells["VisitMasterID"].Value.ToString();
                    var selectedVisitParentID = grdVisits.SelectedRows[0].Cells["ParentVisitID"].Value.ToString();
                    var selectedVisitChildID = grdVisits.SelectedRows[0].Cells["ChildVisitID"].Value.ToString();
                    bool hasChild = !String.IsNullOrEmpty(selectedVisitChildID);
                    bool hasParent = !String.IsNullOrEmpty(selectedVisitParentID);

                    VisitMaster selectedVisit;
                    // A visit with no partner is fetched by ID together with all its detail
                    // collections.
                    if (!hasChild && !hasParent)
                    {
                        selectedVisit = entity.VisitMaster
                        .Include("VisitFinal")
                        .Include("VisitHistoryLevels")
                        .Include("VisitHistoryUnobtainable")
                        .Include("VisitCMSDecision")
                        .Include("VisitTrailblazerDecision")
                        .Include("VisitAMADecision")
                        .Include("VisitHistory")
                        .Include("VisitExamElements")
                        .Include("VisitNoteMacros.NoteMacro")
                        .Include("VisitProcedures")
                        .Include("VisitProcedures.VisitDiagnosis")
                        .Include("VisitMedicalNecessity")
                        .Include("VisitOtherQuestions")
                        .Where(o => o.VisitID == selectedVisitID).FirstOrDefault();
                    }
                    else
                    {
                        // If this is a zero, one or two visit
                        string parentID = hasChild ? selectedVisitID : selectedVisitParentID;
                        // With a parent, the selected visit is the child: a selected "A" with
                        // parent "P" gives parentID "P" and childID "A". With a child "C",
                        // parentID is "A" and childID is "C". Both visits come back from one
                        // query.
                        string childID = hasParent ? selectedVisitID : selectedVisitChildID;
                        var visits = entity.VisitMaster
                        .Include("VisitFinal")
                            .Include("VisitHistoryLevels")
                            .Include("VisitHistoryUnobtainable")
                            .Include("VisitCMSDecision")
                            .Include("VisitTrailblazerDecision")
                            .Include("VisitAMADecision")
                            .Include("VisitHistory")
                            .Include("VisitExamElements")
                            .Include("VisitNoteMacros.NoteMacro")
                            .Include("VisitProcedures")
                            .Include("VisitProcedures.VisitDiagnosis")
                            .Include("VisitMedicalNecessity")
                            .Include("VisitOtherQuestions")
                        .Where(o => o.VisitID == parentID || o.VisitID == childID)
                        .ToList();

                        // The selected visit is picked out of the pair. If it is no longer in the
                        // database this yields null, and the missing-visit path below runs.
                        selectedVisit = visits.Where(o => o.VisitID == selectedVisitID).FirstOrDefault();
                        if (selectedVisit != null)
                        {
                            // Update the foreign keys so entity doesn't get confused
                            if (hasParent)
                            {
                                // The selected visit and its partner are pointed at each other
                                // through their navigation properties. A partner that wasn't found
                                // is left unlinked.
                                var parent = visits.Where(o => o.VisitID == parentID).FirstOrDefault();
                                if (parent != null)
                                {
                                    parent.ChildVisit = selectedVisit;
                                    selectedVisit.ParentVisit = parent;
                                }

                            }
                            else if (hasChild)
                            {
                                var child = visits.Where(o => o.VisitID == childID).FirstOrDefault();
                                if (child != null)
                                {
                                    child.ParentVisit = selectedVisit;
                                    selectedVisit.ChildVisit = child;
                                }
                            }
                        }
                    }

                    // A visit that no longer exists has its row removed from the grid, and the
                    // user is told before the method returns with frm_Main.Visit unchanged.
                    if (selectedVisit == null)
                    {
                        // Remove deleted visit row from grid
                        grdVisits.Rows.Remove(grdVisits.SelectedRows[0]);
                        cls_LoadingImage.CloseWorkingImage();
                        MessageBox.Show(this, "The selected visit no longer exists in the database.", "Visit Edit Canceled");
                        return;
                    }

                    // The selected visit is attached to the context before Related loads
                    // references through entity.Entry.
                    entity.VisitMaster.Attach(selectedVisit);
                    // EF Core loads no related row by itself (EF6 loaded them lazily): the rows the cast reads of the visit and its pair.
                    VisitMaster Related(VisitMaster visit)
                    {
                        // Related covers the given visit and its ChildVisit when present. On each
                        // it loads seven named references and FeeSchedules on its VisitFinal, then
                        // returns the same visit for the cast.
                        foreach (VisitMaster one in new[] { visit, visit?.ChildVisit }.Where(o => o != null))
                        {
                            foreach (string name in new[] { "Patients", "Payors", "ProvidersAttending", "AdditionalProvider", "ProvidersRequesting", "Residents", "Offices" })
                                entity.Entry(one).Reference(name).Load();
                            if (one.VisitFinal != null)
                                entity.Entry(one.VisitFinal).Reference("FeeSchedules").Load();
                        }
                        return visit;
                    }
                    // A child visit is cast through its parent, so the resulting data carries the
                    // pair, and the child is taken from the cast's ChildVisit. The ?. operator
                    // gives null if the cast returns null.
                    if (hasParent)
                    {
                        if (selectedVisit.ParentVisit != null)
                        {
                            visitData = clsVisitMasterData.CastWithoutUserProperties(Related(selectedVisit.ParentVisit))?.ChildVisit;

                        }
                        else
                        {
                            // When the parent wasn't linked in memory, it is queried again by
                            // ParentVisitID. If it still isn't found, the child is cast on its
                            // own.
                            var parentVisit = entity.VisitMaster
                            .Include("VisitFinal")
                            .Include("VisitHistoryLevels")
                            .Include("VisitHistoryUnobtainable")
                            .Include("VisitCMSDecision")
                            .Include("VisitTrailblazerDecision")
                            .Include("VisitAMADecision")
                            .Include("VisitHistory")
                            .Include("VisitExamElements")
                            .Include("VisitNoteMacros.NoteMacro")
                            .Include("VisitProcedures")
                            .Include("VisitProcedures.VisitDiagnosis")
                            .Include("VisitMedicalNecessity")
                            .Include("VisitOtherQuestions")
                            .Where(o => o.VisitID == selectedVisitParentID).FirstOrDefault();
                            if (parentVisit != null)
                            {
                                visitData = clsVisitMasterData.CastWithoutUserProperties(Related(parentVisit))?.ChildVisit;
                            }
                            else
                            {
                                visitData = clsVisitMasterData.CastWithoutUserProperties(Related(selectedVisit));
                            }
                        }
                    }
                    else
                    {
                        // Visits with no partner and parent visits are cast directly. For a
                        // parent, Related also loads its child's references.
                        visitData = clsVisitMasterData.CastWithoutUserProperties(Related(selectedVisit));
                    }
                }

                // A null result, from the cast or from a parent's data with no ChildVisit, cancels
                // the edit with a message.
                if (visitData == null)
                {
                    MessageBox.Show(this, "An error occurred while loading the visit. Please try again.", "Visit Edit Canceled");
                    return;
                }

                // A visit from another office is opened only after the user agrees to switch
                // offices. Choosing No leaves the form open with nothing loaded.
                if (visitData.OfficeID != frm_Main.SelectedOffice.OfficeID)
                {
                    // Open visit in another office
                    DialogInfo dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.YesNo;
                    dlgInfo.DlgTitle = "Change Office";
                    dlgInfo.DlgMessage = "This Visit belongs to another Office. Would you like to change Offices in order to review this Visit?";
                    dlgInfo.DlgType = DialogType.None;

                    DialogResult dlgResult;
                    using (frmError frmError = new frmError(dlgInfo))
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        dlgResult = frmError.ShowDialog(this);
                    }
                    if (dlgResult == DialogResult.Yes)
                    {
                        cls_LoadingImage.ShowWorkingImage();

                        Users users = new Users();

                        // Switching sets the selected office, logs the current user into it and
                        // stores it as the last used office, all before the visit is handed over.
                        frm_Main.SelectedOffice = visitData.Office;

                        frm_Main.loginManager.SetLogin(SelectedUser, frm_Main.SelectedOffice.OfficeID);

                        //Save Last Used Office To Registry
                        OfficeDatabase officedb = new OfficeDatabase();
                        officedb.SaveLastOfficeToRegistry(visitData.Office.OfficeID);

                        // The visit that was open before, if any, is cleaned up before it is
                        // replaced.
                        frm_Main?.Visit?.RunCleanup();

                        frm_Main.Visit = visitData;

                        cls_LoadingImage.CloseWorkingImage();

                        // OK tells the caller that a visit has been placed in frm_Main.Visit.
                        DialogResult = DialogResult.OK;

                        Close();
                    }
                }
                else
                {
                    // In the same office, the current visit is cleaned up and replaced, and
                    // setting DialogResult to OK ends this modal form's ShowDialog.
                    frm_Main?.Visit?.RunCleanup();
                    frm_Main.Visit = visitData;
                    cls_LoadingImage.CloseWorkingImage();
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void bttnEditVisit_Click(object sender, EventArgs e)
        {
            loadVisit();
        }

        /// <summary>
        /// Prints the selected visits through the Encounter Detail Report options dialog. The edit,
        /// print, reports and close buttons and the grid are disabled for the whole run and
        /// re-enabled at the end. The reports button comes back only for SummaryType.Normal. Office
        /// risk elements are switched for the print and restored afterwards.
        /// </summary>
        private void bttnPrintSelected_Click(object sender, EventArgs e)
        {
            bttnEditVisit.Enabled = false;
            bttnPrintSelected.Enabled = false;
            bttnReports.Enabled = false;
            bttnClose.Enabled = false;
            grdVisits.Enabled = false;

            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> originalOfficeRiskElements = null;
            // With no selection, a warning is shown and the method goes straight to re-enabling
            // the controls.
            if (grdVisits.Rows.GetRowCount(DataGridViewElementStates.Selected) <= 0)
            {
                MessageBox.Show(this, "Please select an item in the grid to the right.\r\nIf no visits are visible please check your\r\ndate range and/or filter settings.", "No visit selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                cls_LoadingImage.ShowWorkingImage();

                bool switchedRiskElements = false;
                // Risk elements are switched unless the user's office is the only current office.
                // If the office is among several, GetSelectedOfficeRiskElements gets the saved set
                // and the office ID. If the office is absent from the list, it gets nulls.
                string officeID = MibemexVariables.GetData<string>("OfficeID");
                if (lstCurrentOffices.Contains(officeID))
                {
                    if (lstCurrentOffices.Count > 1)
                    {
                        //save office risk elements while printing
                        originalOfficeRiskElements = MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("OfficeRiskElements");
                        GetSelectedOfficeRiskElements(originalOfficeRiskElements, officeID);
                        switchedRiskElements = true;
                    }
                }
                else
                {
                    //save office risk elements while printing
                    originalOfficeRiskElements = MibemexVariables.GetData<IEnumerable<clsRiskElementsData>>("OfficeRiskElements");
                    GetSelectedOfficeRiskElements(null, null);
                    switchedRiskElements = true;
                }
                bool visitExists = false;
                bool visitMissing = false;
                int missingCount = 0;
                try
                {
                    // missingCount is the size of the list GetPrintingVisits returns and is used
                    // only to choose singular or plural wording below. LogMissingVisits reports
                    // whether any visit was logged as missing.
                    List<int> previewVisits = GetPrintingVisits();
                    missingCount = previewVisits.Count;
                    visitMissing = LogMissingVisits(previewVisits);
                    // The selection is checked again after the lookup. If no row is selected by
                    // then, only a warning is shown and the report dialog isn't opened.
                    if (grdVisits.Rows.GetRowCount(DataGridViewElementStates.Selected) <= 0)
                    {
                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.None;
                        dlgInfo.DlgType = DialogType.Warning;

                        using (frmError frmError = new frmError(dlgInfo))
                        {
                            if (visitMissing)
                            {
                                if (missingCount > 1)
                                {
                                    dlgInfo.DlgTitle = "Missing Visits";
                                    dlgInfo.DlgReason = "The selected visits could not be printed.\r\nThe visits may have been deleted.";
                                    dlgInfo.DlgMessage = "The Visit IDs have been saved to a log.";
                                }
                                else
                                {
                                    dlgInfo.DlgTitle = "Missing Visit";
                                    dlgInfo.DlgReason = "The selected visit could not be printed.\r\nThe visit may have been deleted.";
                                    dlgInfo.DlgMessage = "The Visit ID has been saved to a log.";
                                }
                                // The link to the log is offered only when LogMissingVisits
                                // returned true.
                                frmError.linkLocation = MibemexVariables.MibemexDirectory + "/MissingVisits.log";
                                frmError.LinkMsg = "Click to open log";
                            }
                            else
                            {
                                dlgInfo.DlgTitle = "Missing Visit(s)";
                                dlgInfo.DlgReason = "The selected visit(s) could not be printed.\r\nThe visit(s) may have been deleted.";
                                dlgInfo.DlgMessage = "The Visit ID(s) has been saved to a log.";
                            }

                            cls_LoadingImage.CloseWorkingImage();
                            frmError.ShowDialog(this);
                        }
                    }
                    else
                    {
                        visitExists = true;
                    }
                }
                catch (Exception visitError)
                {
                    // Any exception here is shown as an unexpected error and leaves visitExists
                    // false, so no report opens. The risk elements are still restored below.
                    cls_LoadingImage.CloseWorkingImage();
                    string DlgTitle = "Unexpected Error";
                    string DlgReason = "An error has occurred while retrieving detailed visit data.";
                    string DlgMessage = "If the error persists, please restart Mibemex.";
                    ShowError(DlgTitle, DlgReason, DlgMessage, visitError);
                }

                if (visitExists)
                {
                    // When some visits are missing but rows are still selected, the warning is
                    // shown first and printing carries on.
                    if (visitMissing)
                    {
                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.None;
                        dlgInfo.DlgType = DialogType.Warning;
                        if (missingCount > 1)
                        {
                            dlgInfo.DlgTitle = "Missing Visits";
                            dlgInfo.DlgReason = "Some of the selected visits could not printed.\r\nThe visits may have been deleted.";
                            dlgInfo.DlgMessage = "The Visit IDs have been saved to a log";
                        }
                        else
                        {
                            dlgInfo.DlgTitle = "Missing Visit";
                            dlgInfo.DlgReason = "A selected visit could not be printed.\r\nThe visit may have been deleted.";
                            dlgInfo.DlgMessage = "The Visit ID has been saved to a log";
                        }

                        using (frmError frmError = new frmError(dlgInfo))
                        {
                            frmError.linkLocation = Mibemex.MibemexVariables.MibemexDirectory + "/MissingVisits.log";
                            frmError.LinkMsg = "Click to open log";
                            frmError.ShowDialog(this);
                        }
                    }

                    // The report options dialog gets the grid and an open context, and the context
                    // is disposed once the dialog closes.
                    using (var entity = cls_Office.GetEntity(false))
                    {
                        using (frmReportOptionsMin frmReports = new frmReportOptionsMin(grdVisits, "Encounter Detail Report", entity, this))
                        {
                            cls_LoadingImage.CloseWorkingImage();
                            // A dialog that is already disposed after construction is not shown.
                            if (!frmReports.IsDisposed)
                            {
                                frmReports.onUnlock += Unlock;
                                // An Abort from the report dialog aborts and closes this form as
                                // well.
                                if (frmReports.ShowDialog(this) == DialogResult.Abort)
                                {
                                    this.DialogResult = DialogResult.Abort;
                                    this.Close();
                                }
                                frmReports.onUnlock -= Unlock;
                            }
                        }
                    }
                    GC.Collect();
                }

                // The saved risk elements are written back only when they were switched and a
                // saved set exists.
                if (switchedRiskElements && originalOfficeRiskElements != null)
                {
                    MibemexVariables.SetData<IEnumerable<clsRiskElementsData>>("OfficeRiskElements", originalOfficeRiskElements);
                }
            }
            bttnEditVisit.Enabled = true;
            bttnPrintSelected.Enabled = true;
            bttnClose.Enabled = true;
            grdVisits.Enabled = true;
            // The reports button is re-enabled only for SummaryType.Normal, so other summary types
            // keep it disabled after printing.
            if (summary_Type == SummaryType.Normal)
            {
                bttnReports.Enabled = true;
            }
            return;
        }
    }
}
