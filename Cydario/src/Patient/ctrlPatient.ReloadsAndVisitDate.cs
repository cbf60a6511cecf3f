using Mibemex.Business.Calculator;
using Mibemex.Business.Management;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Cydario.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json;
using ActionPlanFromServerData = Mibemex.Jsons.ActionPlanFromServerData;


namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iReportViewer, iLockable
    {
        #region Properties
        /// <summary>
        /// Adds any archived attending provider, requesting provider, resident and fee schedule of the Visit to the selection lists.
        /// </summary>
        private void AddArchivedItems(Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData Data)
        {
            if (Data != null)
            {
                if (Data.AttendingProvider != null && Data.AttendingProvider.Archive)
                {
                    // This flag is what allows ClearArchivedItems to run its removal for this
                    // list. If it is not set, the archived row stays in the table.
                    hasArchivedAP = true;
                    // The Tag of each combo box holds a map from ID to its DataRowView. Both
                    // ClearArchivedItems and the duplicate check below depend on that map staying
                    // in step with the bound table.
                    Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
                    DataRow newRow = dt_AttendingProviders.NewRow();
                    newRow["ProviderID"] = Data.AttendingProvider.ProviderID;
                    // The "(Archived)" suffix and the provider number make the row stand out from
                    // active providers in the list. The row keeps the archived data object in
                    // "Data", and ClearArchivedItems uses it to find the row again.
                    newRow["Name"] = Data.AttendingProvider.LastName + ", " + Data.AttendingProvider.FirstName + " #" + Data.AttendingProvider.ProviderID + " (Archived)";
                    // A null fee schedule ID is stored as an empty string, so the column never
                    // receives a null.
                    newRow["DefaultFeeSchedule"] = Data.AttendingProvider.FeeScheduleID ?? "";
                    newRow["ProviderDefaultExam"] = Data.AttendingProvider.ExamTypeID.ToString();
                    newRow["Data"] = Data.AttendingProvider;
                    // The ID check keeps a Visit that is loaded twice from adding a second
                    // archived row. When the ID is already mapped, the new row is built but never
                    // added to the table.
                    if (!map.ContainsKey(Data.AttendingProvider.ProviderID))
                    {
                        dt_AttendingProviders.Rows.Add(newRow);
                        // The map entry is taken from the last position of the default view. That
                        // position is the row just added only while the view is neither sorted nor
                        // filtered.
                        DataRowView addedRow = dt_AttendingProviders.DefaultView[dt_AttendingProviders.Rows.Count - 1];
                        map.Add(Data.AttendingProvider.ProviderID, addedRow);
                    }
                    cboAttendingProvider.Tag = map;
                }

                if (Data.RequestingProvider != null && Data.RequestingProvider.Archive)
                {
                    hasArchivedRP = true;
                    Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboRequestingProvider.Tag;
                    DataRow newRow = dt_RequestingProviders.NewRow();
                    newRow["ProviderID"] = Data.RequestingProvider.ProviderID;
                    newRow["Name"] = Data.RequestingProvider.LastName + ", " + Data.RequestingProvider.FirstName + " #" + Data.RequestingProvider.ProviderID + " (Archived)";
                    newRow["Data"] = Data.RequestingProvider;
                    if (!map.ContainsKey(Data.RequestingProvider.ProviderID))
                    {
                        dt_RequestingProviders.Rows.Add(newRow);
                        DataRowView addedRow = dt_RequestingProviders.DefaultView[dt_RequestingProviders.Rows.Count - 1];
                        map.Add(Data.RequestingProvider.ProviderID, addedRow);
                    }
                    cboRequestingProvider.Tag = map;
                }

                if (Data.Resident != null && Data.Resident.Archive)
                {
                    hasArchivedRes = true;
                    Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboResident.Tag;
                    DataRow newRow = dt_Residents.NewRow();
                    newRow["ResidentID"] = Data.Resident.ResidentID;
                    newRow["Name"] = Data.Resident.LastName + ", " + Data.Resident.FirstName + " #" + Data.Resident.ResidentID + " (Archived)";
                    newRow["Data"] = Data.Resident;
                    if (!map.ContainsKey(Data.Resident.ResidentID))
                    {
                        dt_Residents.Rows.Add(newRow);
                        DataRowView addedRow = dt_Residents.DefaultView[dt_Residents.Rows.Count - 1];
                        map.Add(Data.Resident.ResidentID, addedRow);
                    }
                    cboResident.Tag = map;
                }

                // The null-conditional operator lets a Visit without a Final part skip the fee
                // schedule step without throwing.
                if (Data.Final?.FeeSchedule != null && Data.Final.FeeSchedule.Archive)
                {
                    hasArchivedFS = true;
                    // This table is shared through frm_Main. The archived fee schedule row is
                    // therefore visible in every control bound to it until ClearArchivedItems
                    // removes it from the same table.
                    DataTable FeeScheduleDt = frm_Main.dt_FeeSchedules;
                    Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;
                    DataRow newRow = FeeScheduleDt.NewRow();
                    newRow["FeeScheduleID"] = Data.Final.FeeSchedule.FeeScheduleID;
                    newRow["Name"] = Data.Final.FeeSchedule.FeeScheduleName + " (Archived)";
                    // Archived fee schedules get no FeeScheduleData. Only the summary object is
                    // kept in "Data".
                    newRow["FeeScheduleData"] = null;
                    newRow["Data"] = Data.Final.FeeSchedule;
                    if (!map.ContainsKey(Data.Final.FeeSchedule.FeeScheduleID))
                    {
                        FeeScheduleDt.Rows.Add(newRow);
                        DataRowView addedRow = FeeScheduleDt.DefaultView[FeeScheduleDt.Rows.Count - 1];
                        map.Add(Data.Final.FeeSchedule.FeeScheduleID, addedRow);
                    }
                    cboFeeSchedule.Tag = map;
                }
            }
        }
        /// <summary>
        /// Clears the Arachived data that was added to the Patient Tab when the Visit has changed.
        /// </summary>
        private void ClearArchivedItems()
        {
            //Clear provider archives added
            if (hasArchivedAP)
            {
                // The selection moves to the first item before any rows are removed, so the combo
                // box is not left pointing at a row that is about to be deleted. This assumes the
                // list has at least one item.
                cboAttendingProvider.SelectedIndex = 0;
                Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
                // IDs are collected and removed from the map after the loop. Changing the
                // dictionary while enumerating its Values would throw.
                List<string> toRemove = new List<string>();
                foreach (DataRowView row in map.Values)
                {
                    // Only rows that carry a data object flagged Archive are removed. Rows without
                    // Data, which hold DBNull, are skipped, so active entries stay.
                    if (row.Row["Data"] != null && row.Row["Data"] != DBNull.Value)
                    {
                        clsAttendingProviderData providerData = (clsAttendingProviderData)row.Row["Data"];
                        if (providerData.Archive)
                        {
                            toRemove.Add(providerData.ProviderID);
                            // Removing the DataRow is safe inside this loop because the loop
                            // enumerates the map, not the table's Rows collection.
                            dt_AttendingProviders.Rows.Remove(row.Row);
                        }
                    }
                }

                foreach (string id in toRemove)
                {
                    map.Remove(id);
                }
                // The flag is reset so that a later Visit change does not run the removal again
                // until AddArchivedItems adds a new archived row.
                hasArchivedAP = false;
                cboAttendingProvider.Tag = map;
            }

            if (hasArchivedRP)
            {
                cboRequestingProvider.SelectedIndex = 0;
                Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboRequestingProvider.Tag;
                List<string> toRemove = new List<string>();
                foreach (DataRowView row in map.Values)
                {
                    if (row.Row["Data"] != null && row.Row["Data"] != DBNull.Value)
                    {
                        clsProvidersRequestingData providerData = (clsProvidersRequestingData)row.Row["Data"];
                        if (providerData.Archive)
                        {
                            toRemove.Add(providerData.ProviderID);
                            dt_RequestingProviders.Rows.Remove(row.Row);
                        }
                    }
                }

                foreach (string id in toRemove)
                {
                    map.Remove(id);
                }
                hasArchivedRP = false;
                cboRequestingProvider.Tag = map;
            }

            if (hasArchivedRes)
            {
                cboResident.SelectedIndex = 0;
                Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboResident.Tag;
                List<string> toRemove = new List<string>();
                foreach (DataRowView row in map.Values)
                {
                    if (row.Row["Data"] != null && row.Row["Data"] != DBNull.Value)
                    {
                        clsResidentsData residentData = (clsResidentsData)row.Row["Data"];
                        if (residentData.Archive)
                        {
                            toRemove.Add(residentData.ResidentID);
                            dt_Residents.Rows.Remove(row.Row);
                        }
                    }
                }

                foreach (string id in toRemove)
                {
                    map.Remove(id);
                }
                hasArchivedRes = false;
                cboResident.Tag = map;
            }

            if (hasArchivedFS)
            {
                cboFeeSchedule.SelectedIndex = 0;
                Dictionary<string, DataRowView> map = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;
                List<string> toRemove = new List<string>();
                foreach (DataRowView row in map.Values)
                {
                    if (row.Row["Data"] != null && row.Row["Data"] != DBNull.Value)
                    {
                        clsFeeScheduleWithoutXMLData feeScheduleData = (clsFeeScheduleWithoutXMLData)row.Row["Data"];
                        if (feeScheduleData.Archive)
                        {
                            toRemove.Add(feeScheduleData.FeeScheduleID);
                            // Removal happens on the shared frm_Main table, the same one
                            // AddArchivedItems added to.
                            frm_Main.dt_FeeSchedules.Rows.Remove(row.Row);
                        }
                    }
                }

                foreach (string id in toRemove)
                {
                    map.Remove(id);
                }

                hasArchivedFS = false;
                cboFeeSchedule.Tag = map;
            }
        }

        /// <summary>
        /// Called when TreeView is in DrawNode mode, it handles selected node display w/ or without Focus.
        /// </summary>
        private void lbxServiceType_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Rectangle rect = e.Bounds;
            // Widening by one pixel on each side covers the gap the default node bounds leave, so
            // the highlight reaches the edges.
            rect.Inflate(1, 0);
            //This handels when an item is not selected
            if (!e.Node.IsSelected)
            {
                using (SolidBrush backbrush = new SolidBrush(e.Node.TreeView.BackColor))
                {
                    e.Graphics.FillRectangle(backbrush, rect);
                }
                // NoPrefix makes an ampersand in a node's text draw as itself rather than as a
                // mnemonic underline.
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont, rect, e.Node.TreeView.ForeColor, TextFormatFlags.NoPrefix);

            }
            //this handels when the item is selected and the treeview has focus.
            else if (e.Node.IsSelected && e.Node.TreeView.Focused)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont, rect, SystemColors.HighlightText, TextFormatFlags.NoPrefix);
            }
            //this handels when the item is selected and the control doesn't have focus.
            else if (e.Node.IsSelected && !e.Node.TreeView.Focused)
            {
                // A selected node in an unfocused tree is drawn light gray with black text, so the
                // selection stays visible after focus moves away.
                e.Graphics.FillRectangle(Brushes.LightGray, rect);
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont, rect, Color.Black, TextFormatFlags.NoPrefix);
            }
        }

        /// <summary>
        /// Sets the answer for the questions that need to be displayed when past the start date. This is needed in case a 
        /// visit other question was not saved on the visit.
        /// </summary>
        private void SetInitialQuestionAnswers()
        {
            // Only questions active on the Visit date are considered, so a change to the date can
            // change which keys are recorded.
            List<Mibemex.DataAccess.Provided.Questions.clsOtherQuestionsData> activeQuestions = Mibemex.DataAccess.Provided.Questions.clsOtherQuestions.GetOtherQuestionsByDate(Visit.VisitDate);

            if (activeQuestions.Any())
            {
                foreach (Mibemex.DataAccess.Provided.Questions.clsOtherQuestionsData question in activeQuestions)
                {
                    // A question is matched on both its number and its type ID. The same number
                    // can exist under different question types.
                    clsVisitOtherQuestionsData visitOtherQuestion = Visit.OtherQuestion.Where(a => a.QuestionNumber == question.Number && a.QuestionTypeID == question.QuestionTypeId).FirstOrDefault();
                    if (visitOtherQuestion != null)
                    {
                        // The key combines "ctrlPatient.", the question type's prefix and the
                        // question number. An answer saved on the Visit is recorded through its
                        // Continue value.
                        frm_Main.AddToChangedItems("ctrlPatient." + otherQuestionType[question.QuestionTypeId] + question.Number.ToString(), visitOtherQuestion.Continue.ToString());
                    }
                    else
                    {
                        // When no answer is saved on the Visit, a question whose Continue is null
                        // is recorded as "False". A question that has a Continue value is recorded
                        // as an empty string.
                        frm_Main.AddToChangedItems("ctrlPatient." + otherQuestionType[question.QuestionTypeId] + question.Number.ToString(), question.Continue == null ? false.ToString() : "");
                    }
                }
            }
        }

        private void cboFeeSchedule_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            /* Calling this funtion will set up the combo box to draw all of the displayed items. 
             * This in turn will trigger this event when they are drawn. The initially calling of 
             * this event there is no way to check the Index so it will return -1. When subsequent 
             * calls to this function happen the Index is a Zero based Index for an item. This is 
             * used to retrieve the matching item in the DataSource and check to see if there is 
             * Data assigned or not. If there is Data assigned to the item 
             * a tooltip will be displayed with the text of the item.*/
            clsComboBoxDrawing.ComboBoxWithDisplayMember_DrawItem(sender, e);
            ComboBox cbo = (ComboBox)sender;

            // If the ToolTip was already shown, hide it.
            if (e.Index != -1)
            {
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    // Check if the itemheight and controlheight are big enough to display the ToolTip in the e.Bounds given, 
                    // otherwise it's likely to dissappear (or not even be shown at all) due to the way ToolTips work.
                    if (cbo.DroppedDown)
                    {
                        // The tooltip is shown only when the item lies fully inside the visible
                        // drop-down area. For an item outside it, the tooltip would appear off the
                        // list or not at all.
                        if (e.Bounds.Bottom <= cbo.DropDownHeight + cbo.ItemHeight)
                        {
                            if (e.Bounds.Top >= 0)
                            {
                                // GetType is called on the cell value. An item without data holds
                                // DBNull, so the tooltip is then skipped.
                                Type obj = ((DataRowView)cbo.Items[e.Index]).Row["Data"].GetType();

                                if (obj != null && obj != typeof(DBNull))
                                {
                                    string ToolTipText = cbo.GetItemText(cbo.Items[e.Index]);
                                    _tooltip.Show(ToolTipText, cbo, e.Bounds.Right, e.Bounds.Bottom);
                                    // The method returns straight after showing the tooltip, so
                                    // the Hide call below does not immediately undo it.
                                    return;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                    _tooltip.Hide(cbo);
                }
                else
                {
                    _tooltip.Hide(cbo);

                }
            }
        }


        /// <summary>
        /// Adds the given patient to the patientLookup. If they are already present with exactly the same PatientID, 
        /// this function will replace the data in the patientLookup.
        /// </summary>
        /// <param name="Pat">the patient data we are checking to add to the library</param>
        public void AddToPatientLookup(clsPatientData Pat)
        {
            // The lookup key is the trimmed ID, but replacement needs the stored ID to equal the
            // untrimmed new ID exactly. For example, once "A1" is stored, adding "A1 " maps to the
            // same key but does not replace it.
            string PatID = Pat.PatientID.Trim();
            if (!patientLookup.ContainsKey(PatID))
            {
                // A clone is stored, so later edits to the caller's object do not change the
                // lookup.
                patientLookup[PatID] = Pat.Clone();
            }
            else if (patientLookup[PatID].PatientID == Pat.PatientID)
            {
                patientLookup[PatID] = Pat.Clone();
            }
        }

        /// <summary>
        /// Called by the management ctrl after the patient table has been updated so that the ctrlPatient
        /// can reassign the datasource to the one from the management ctrl. 
        /// </summary>
        /// <param name="Patients">the patients from the management ctrl.</param>
        private void ResetPatientLookup(IEnumerable<clsPatientData> Patients)
        {
            // A new dictionary replaces the old one rather than clearing it, so no stale entries
            // carry over.
            patientLookup = new Dictionary<string, clsPatientData>();
            // Patients are added shortest ID first. Among IDs that trim to the same key, the
            // shortest one is therefore kept, as in "A1" winning over "A1 ".
            foreach (clsPatientData patData in Patients.OrderBy(o => o.PatientID.Length).ToList())
            {
                AddToPatientLookup(patData);
            }

            // Max over nullable dates returns null when the sequence is empty or every
            // RevisionDate is null.
            DateTime? max = Patients.Select(o => (DateTime?)o.RevisionDate).Max();
            PatientRevision = max;
        }
        #endregion

        #region Temporary Reload
        /// <summary>
        /// DoWork runs on a worker thread. Each reload is skipped while the management form is
        /// already reloading the same data or an office change is in progress, which keeps two
        /// loads from running at once.
        /// </summary>
        private void bwPatientReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement.
            if (!frmManagement.isReloadingPatients && !isOfficeChange)
            {
                bool ForceReload = false;

                if (e.Argument != null)
                {
                    // The optional argument must be a bool. Without one, the reload is not forced.
                    ForceReload = (bool)e.Argument;
                }

                GetPatientData(false, ForceReload);
            }
        }
        private void bwAttendingProviderReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement
            if (!frmManagement.isReloadingAPs && !isOfficeChange)
            {
                ReloadAttendingProviders();
            }
        }

        private void bwRequestingProviderReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement
            if (!frmManagement.isReloadingRPs && !isOfficeChange)
            {
                ReloadRequestingProviders();
            }
        }

        private void bwFeeScheduleReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement
            if (!frmManagement.isReloadingFeeSchedules && !isOfficeChange)
            {
                ReloadFeeSchedules();
            }
        }

        private void bwPayorReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement.
            if (!frmManagement.isReloadingPayors && !isOfficeChange)
            {
                ReloadPayors();
            }
        }

        private void bwResidentReload_DoWork(object sender, DoWorkEventArgs e)
        {
            //We don't need to update this if it is already being updated by the frmManagement
            if (!frmManagement.isReloadingResidents && !isOfficeChange)
            {
                ReloadResidents();
            }
        }

        private void bwUserReload_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!isOfficeChange)
            {
                ReloadUsers();
            }
        }

        private void bwAuditPrepReload_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!isOfficeChange)
            {
                ReloadAuditPrep();
            }
        }
        #endregion

        #region Data Source Size Fixes

        private bool ShouldAlterSource(int Total, int CountChanged)
        {
            // A change is large enough to alter the source when either pair of thresholds is met:
            // the normal total with the normal change count, or the large total with the large
            // change count.
            return ((Total >= DATA_SOURCE_TOTAL_THRESHOLD) && (CountChanged >= DATA_SOURCE_CHANGE_THRESHOLD))
                || ((Total >= LARGE_DATA_SOURCE_TOTAL_THRESHOLD) && (CountChanged >= LARGE_DATA_SOURCE_CHANGE_THRESHOLD));
        }
        #endregion

        #region Event Handlers
        #region ReportViewer
        /// <summary>
        /// Tells the control that it is the ReportViewer and it should disable potentially destructive controls.
        /// </summary>
        /// <param name="ReportViewerEnabled">Should the Report Viewer be set.</param>
        public void HandleReportViewer(bool ReportViewerEnabled)
        {
            // Report-viewer mode disables patient lookup, audit prep, import and service type
            // selection. Re-enabling them again follows the same flag.
            isReportViewer = ReportViewerEnabled;
            txtPatientID.Enabled = !ReportViewerEnabled;
            bttnPatientID.Enabled = !ReportViewerEnabled;
            bttnAuditPrep.Enabled = !ReportViewerEnabled;
            bttnAuditPrepImport.Enabled = !ReportViewerEnabled;
            lbxServiceType.Enabled = !ReportViewerEnabled;
            dgrAuditPrep.Enabled = !ReportViewerEnabled;
        }

        public void EnableInteliNote()
        {
            bttnAttachDocumentation.Enabled = true;
        }
        private void tlpPanel6_MouseMove(object sender, MouseEventArgs e)
        {
            Control childAtPoint = tlpPanel6.GetChildAtPoint(e.Location);
            if (childAtPoint != null)
            {
                // The help text is shown only while the pointer is over a disabled documentation
                // button. An enabled button gets no message.
                if (!childAtPoint.Enabled && childAtPoint.Name == "bttnAttachDocumentation")
                {
                    frm_Main.SetHelpText("License for InteliNote® required.");
                }
            }
        }
        #endregion

        private void GetProviderReauditPeriod()
        {
            // When the list is empty or the Visit has no attending provider, the frm_Main periods
            // are left unchanged.
            if (lbxReauditProviders.Items.Count > 0)
            {
                if (!string.IsNullOrEmpty(Visit.AttendingProviderID))
                {
                    if (lbxReauditProviders.DataSource != null)
                    {
                        DataTable reauditData = (DataTable)lbxReauditProviders.DataSource;
                        // Single quotes are doubled for the DataTable.Select expression, so an ID
                        // such as O'Brien becomes O''Brien and does not break the filter.
                        DataRow providerRow = reauditData.Select("ProviderID='" + Visit.AttendingProviderID.Replace("'", "''") + "'").FirstOrDefault();
                        if (providerRow != null)
                        {
                            int days = Mibemex.DataConversion.ToInteger(providerRow["Days"]);
                            int months = Mibemex.DataConversion.ToInteger(providerRow["Months"]);
                            // Negative periods are clamped to zero before they reach frm_Main.
                            if (days < 0) { days = 0; }
                            if (months < 0) { months = 0; }
                            frm_Main.ReauditDays = days;
                            frm_Main.ReauditMonths = months;
                        }
                        else
                        {
                            // An attending provider with no row in the reaudit list resets both
                            // periods to zero.
                            frm_Main.ReauditDays = 0;
                            frm_Main.ReauditMonths = 0;
                        }
                    }
                    else
                    {
                        frm_Main.ReauditDays = 0;
                        frm_Main.ReauditMonths = 0;
                    }
                }
            }
        }

        #region Visit Date Events
        private void dtpVisitDate_ValueChanged(object sender, EventArgs e)
        {
            // While the arrow keys or the calendar drop-down are changing the date, handling is
            // deferred. KeyUp or CloseUp then applies it once.
            if (isDateChange)
            {
                //Set that a date change is needed, it will be handled when the DropDown value reads false to know it has closed.
                needsDateChange = true;
            }
            else
            {
                if (CheckIsFutureVisitDate() == false)
                {
                    HandleDateChange();
                }
                else
                {
                    // For a future date this returns before the calculator's VisitDate is updated,
                    // so the calculator keeps the previous date.
                    return;
                }
            }
            // On the deferred path, the calculator date is updated now, even though
            // HandleDateChange runs later.
            CodeCalculator.VisitDate = dtpVisitDate.Value;
        }

        private void dtpVisitDate_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key ends the deferred state. A pending date change is applied here.
            isDateChange = false;
            if (needsDateChange) //Make the date change
                HandleDateChange();
        }
        private void dtpVisitDate_KeyDown(object sender, KeyEventArgs e)
        {
            //used to handle if the user is using the up down arrow to change a date directly
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                isDateChange = true;
            }
        }
        private void dtpVisitDate_DropDown(object sender, EventArgs e)
        {
            //When dropped down the user could potentially be changing the date by selecting dates on the month calendar
            isDateChange = true;
        }
        private void dtpVisitDate_CloseUp(object sender, EventArgs e)
        {
            //CloseUp will fire from any time the calendar is closed, it is sued to detect the change in date.
            isDateChange = false;
            if (needsDateChange)
            {
                // The CloseUp path calls HandleDateChange whatever CheckIsFutureVisitDate returns.
                CheckIsFutureVisitDate();
                HandleDateChange();
            }
        }

        private void lnkUpdate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(Mibemex.SystemOpener.StartInfo("http://updates.example/update"));
        }

        /// <summary>
        /// If the visit date is after the current date the message stating that there is no services for that date will be hidden as their won't ever be since it is after the security date.
        /// </summary>
        private void SetNoServiceMessage(bool isVisible)
        {
            if (dtpVisitDate.Value.Date > DateTime.Today)
            {
                // For a date after today, the link's visibility is left as it was and the
                // isVisible argument is ignored.
                this.lnkUpdate.Visible = this.lnkUpdate.Visible;
            }
            else
            {
                this.lnkUpdate.Visible = isVisible;
            }
            // The past-date label always follows the link's visibility.
            lblSelectPastDate.Visible = lnkUpdate.Visible;
        }
        #endregion

        #region Gender Events
        /// <summary>
        /// Called before the control is shown, after it is determine the Selected Visit in frmBilling.
        /// </summary>
        private void CheckPatientGender()
        {
            string gender = Visit.Patient?.Gender;
            if (gender != null)
            {
                // Only the first letter counts, without regard to case. An empty gender string
                // yields '\0' and falls to Unknown.
                switch (gender.ToLower().FirstOrDefault())
                {
                    case 'm': { rbtnMale.Checked = true; break; }
                    case 'f': { rbtnFemale.Checked = true; break; }
                    case 'o': { rbtnOther.Checked = true; break; }
                    case 'u':
                    default: { rbtnUnknown.Checked = true; break; }
                }
            }
            else
            {
                rbtnUnknown.Checked = true;
            }
            
        }
        #endregion

        #region OtherQuestionCode
        void tabcPatientTabs_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The lock keeps the draw handler and any code toggling SuspendTabDraw from
            // interleaving. While drawing is suspended, tabs are not owner-drawn.
            lock (TabDrawLock)
            {
                if (!SuspendTabDraw)
                {
                    clsTabControlDrawing.DrawTabControl(QuestionTabHighlightCondition, sender, e);
                }
            }
        }

        //For all of the Question Tab Items that have already had questions reset this should return true, so that that particular tab gets a red outline around it.
        bool QuestionTabHighlightCondition(TabPage page)
        {
            try
            {
                QuestionTab tab = page as QuestionTab;
                // Only QuestionTab pages whose type ID is in QuestionsReset get highlighted. All
                // other pages return false.
                if (tab != null && QuestionsReset.ContainsKey(tab.QuestionTypeID))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Any failure while checking a tab is treated as no highlight, so drawing the tab
                // strip carries on.
                return false;
            }
            
        }
        
        /// <summary>
        /// Selects the QuestionTab with the given ID in the Patient tab.
        /// </summary>
        /// <param name="id">the unique ID of the Question Tab</param>
        public void SelectQuestionTab(int id)
        {
            TabPage tab;
            // Nothing happens when the lookup is not built yet or the ID is unknown.
            if (frm_Main.OtherQuestionTabLookup != null && frm_Main.OtherQuestionTabLookup.TryGetValue(id, out tab))
            {
                this.tabcPatientTabs.SelectedTab = tab;
            }
        }
        #endregion

        /// <summary>
        /// Checks the state of the 2022 and greater Primary Care Exception Check Box and then if it is checked and 
        /// has fulfilled the question requirements it will fo the correct assignment of modifier GC or GE based on the input
        /// from the user.
        /// <para>Called during: Fee Schedule & Modifiers</para>
        /// </summary>
        /// <param name="isOffice2022GC">Does the tab have a Modifier assignment of 'GC' or not.</param>
        /// <returns>Does there Visit meet the requirements for 'Primary Care Exception'</returns>
        public bool Check2022PrimaryCareExceptionConditionMet(out bool isOffice2022GC)
        {
            isOffice2022GC = false;
            // Only a checked teaching-physician box with a visit year of 2022 or later is
            // evaluated. Everything else returns false with isOffice2022GC false.
            if (cbxTeachingPhysician.Checked && VisitDate.Year >= 2022)
            {
                if (OtherQuestionTabLookup.TryGetValue((int)Mibemex.enumOtherQuestions.TeachingPhysician, out TabPage tab))
                {
                    if (tab is QuestionTab qTab && qTab.Validator != null)
                    {
                        switch (qTab.Validator.ValidationString)
                        {
                            // A "GC" validation sets the out flag but reports the exception as not
                            // met.
                            case "GC":
                                isOffice2022GC = true;
                                return false;
                            // A "GE" validation reports the exception as met.
                            case "GE":
                                isOffice2022GC = false;
                                return true;
                            default:
                                {
                                    // Otherwise the result comes from answer 3, where a null
                                    // (unanswered) or false answer means not met.
                                    bool? hasCompletedAccommodation = qTab.GetAnswer(PRIMARY_CARE_TP_QUESTION);
                                    return hasCompletedAccommodation == true;
                                }
                        }
                    }
                }
            }
            return false;
        }
        private void cbxSharedVisit_Click(object sender, MouseEventArgs e)
        {
            if (cbxSharedVisit.Checked)
            {
                if (OtherQuestionTabLookup.TryGetValue(23, out TabPage tab))
                {
                    // The tab is selected only when it is currently among the shown pages. Tabs in
                    // the lookup may be hidden.
                    if (tabcPatientTabs.TabPages.Contains(tab))
                    {
                        tabcPatientTabs.SelectedTab = tab;
                    }
                }
            }
        }
        private void cbxSplitVisit_Click(object sender, MouseEventArgs e)
        {
            if (cbxSplitVisit.Checked)
            {
                // As with the shared visit box, a tab that is not shown is not selected.
                if (OtherQuestionTabLookup.TryGetValue(40, out TabPage tab) && tabcPatientTabs.TabPages.Contains(tab))
                {
                    this.tabcPatientTabs.SelectedTab = tab;
                }
            }

        }
        /// <summary>
        /// used by the frmMain to determin if the 'Patient' tab has a new tab we are showing that pertains to a current question response. 
        /// This allows the frmMain to modify the actions that will carry out when repsonsesing to the question.
        /// </summary>
        public bool HasQuestionTab(TabPage tab)
        {
            // This is a membership test on the pages shown now, not on the whole lookup.
            return tabcPatientTabs.TabPages.Contains(tab);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Only the designer's component container is disposed here. The base call then
                // disposes the child controls.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
