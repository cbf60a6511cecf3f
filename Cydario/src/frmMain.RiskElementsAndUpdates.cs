/*
 * Records patient and document edits as audit-trail rows, keeps the cached list of office risk
 * elements in step with stored data, and handles lock, menu, toolbar and decision-type events for
 * the main form. The audit methods each build a PrimaryIds document holding one row (UID,
 * OfficeID, displayedName, RevisionDate) plus an AffectedIDs table. They pass these to
 * AuditTrail.SaveManagementAuditTrail and, on failure, drain its exception stack into the error
 * log. Risk elements are filled by a full load (LoadOfficeRiskElements), by merging a supplied
 * list (SetRiskElementList) or by an incremental reload (ReloadUserRiskElements), all sharing
 * OfficeRiskElements and RERevision. Update and changelog checks run on background threads and add
 * menu items back on the UI thread through Invoke.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Cydario.Help;
using Mibemex.Dialog;
using Mibemex;
using Mibemex.Business.Management;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.Versioning;
using Mibemex.UIControls;
using Cydario.Decision;
using Cydario.End;
using Cydario.Licensing;
using Cydario.Patient;
using Cydario.Properties;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using Mibemex.DataAccess.Downloader;

namespace Cydario
{
    public partial class frmMain : Form, iLockable
    {
        #region Mibemex & Variables

        /// <summary>
        /// A null oldPatient takes the creation branch (event 4) and saves a single row labelled
        /// "Patient" with an empty affected table. Otherwise the edit branch (event 3) saves one
        /// row per change reported by clsManagement, and returns without saving anything when there
        /// are no changes. Both branches set patientReloadNeeded and dataChangedAction and push
        /// newPatient into the patient lookup before the save is attempted, so these happen even if
        /// the save fails.
        /// </summary>
        private void LogPatientChangeInVisit(clsPatientData oldPatient, clsPatientData newPatient)
        {
            int eventID;
            if (oldPatient == null)
            {
                eventID = 4;
                XElement xRow = new XElement("row");
                xRow.Add(new XElement("UID", newPatient.PatientID));
                xRow.Add(new XElement("OfficeID", newPatient.OfficeID));
                // The displayed name takes the form "LastName, FirstName", built from the new
                // patient in both branches.
                xRow.Add(new XElement("displayedName", newPatient.LastName + ", " + newPatient.FirstName));
                xRow.Add(new XElement("RevisionDate", newPatient.RevisionDate.ToString()));
                // This PrimaryIds/table/row shape, with UID and RevisionDate children, is the same
                // shape that ReloadUserRiskElements reads back out of audit rows.
                XDocument xPrimaries = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
                xPrimaries.Element("PrimaryIds").Element("table").Add(xRow);
                XDocument xAffected = XDocument.Parse("<table />");

                List<AuditTrailData> rows = new List<AuditTrailData>();
                AuditTrail auditTrail = new AuditTrail();
                // The created row's affected table stays empty; only the edit branch asks
                // getAffectedIDs to fill it.
                var row = AuditTrail.CreateAuditTrailRow("Patient", eventID, 2, 2, xPrimaries);
                row.AffectedIDs = xAffected;
                rows.Add(row);
                patientReloadNeeded = true;
                dataChangedAction = "Created";
                ctrl_Patient.AddToPatientLookup(newPatient);
                if (!auditTrail.SaveManagementAuditTrail(rows, SelectedUser))
                {
                    while (auditTrail.Exceptions.Count > 0)
                    {
                        frmError.logException(auditTrail.Exceptions.Pop());
                    }
                }
            }
            else
            {
                eventID = 3;
                // getChanges returns nothing here and reports its results through
                // clsManagement.lstChanges, so the list is read straight after the call.
                clsManagement.getChanges(oldPatient, newPatient);
                List<string> changes = clsManagement.lstChanges;
                // With no differences, the method returns before any audit row, reload flag or
                // lookup update is produced.
                if (changes.Count == 0) return;

                XElement xRow = new XElement("row");
                xRow.Add(new XElement("UID", newPatient.PatientID));
                xRow.Add(new XElement("OfficeID", newPatient.OfficeID));
                xRow.Add(new XElement("displayedName", newPatient.LastName + ", " + newPatient.FirstName));
                xRow.Add(new XElement("RevisionDate", newPatient.RevisionDate.ToString()));
                XDocument xPrimaries = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
                AuditTrail auditTrail = new AuditTrail();
                XDocument xAffected = XDocument.Parse("<table />");
                // getAffectedIDs fills xAffected in place through the ref parameter, using the new
                // patient and the value 2.
                auditTrail.getAffectedIDs(newPatient, 2, ref xAffected);
                xPrimaries.Element("PrimaryIds").Element("table").Add(xRow);

                List<AuditTrailData> rows = new List<AuditTrailData>();

                if (changes != null && changes.Count > 0)
                {
                    foreach (var change in changes)
                    {
                        // Each change string becomes its own audit row, and every row shares the
                        // same xPrimaries and xAffected document objects. For example, three
                        // changes yield three rows pointing at one primaries document.
                        var row = AuditTrail.CreateAuditTrailRow(change, eventID, 2, 2, xPrimaries);
                        row.AffectedIDs = xAffected;
                        rows.Add(row);
                    }
                    patientReloadNeeded = true;
                    dataChangedAction = "Edited";
                    ctrl_Patient.AddToPatientLookup(newPatient);
                }
                // On failure, every queued exception is popped and logged until the stack is
                // empty. On success, the row list is cleared and the method returns.
                if (!auditTrail.SaveManagementAuditTrail(rows, SelectedUser))
                {
                    while (auditTrail.Exceptions.Count > 0)
                    {
                        frmError.logException(auditTrail.Exceptions.Pop());
                    }
                }
                else
                {
                    rows.Clear();
                    return;
                }
            }
        }

        public void firePatientDataChanged()
        {

        }

        /// <summary>
        /// Writes at most one "Audited Document" row while hasLoggedDocument is false, and does
        /// nothing for a null document. Revision decides the event: revision 1 gives 4 and revision
        /// 2 or higher gives 3. The linked visit, when it can be found, goes into the affected
        /// table. The flag is set only after a successful save, so a failed save lets the next call
        /// try again.
        /// </summary>
        public void LogAuditedDocumentChange(clsDocumentsData AuditedDocument)
        {
            if (hasLoggedDocument) return;
            if (AuditedDocument == null) return;
            AuditTrail auditTrail = new AuditTrail();
            List<AuditTrailData> rows = new List<AuditTrailData>();
            XDocument xPrimaries = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XDocument xAffected = XDocument.Parse("<table />");
            int eventGroupID = 18;
            int eventID = AuditedDocument.Revision > 1 ? 3 : 4;
            XElement xRow = new XElement("row");
            xRow.Add(new XElement("UID", AuditedDocument.DocumentID));
            xRow.Add(new XElement("OfficeID", AuditedDocument.OfficeID));
            xRow.Add(new XElement("displayedName", AuditedDocument.DocumentName));
            xRow.Add(new XElement("RevisionDate", AuditedDocument.RevisionDate));
            xPrimaries.Element("PrimaryIds").Element("table").Add(xRow);

            // A null or empty VisitID skips the visit lookup entirely and leaves the affected
            // table as an empty <table />.
            if (AuditedDocument.VisitID != null && AuditedDocument.VisitID != "")
            {
                XElement xVisitRow = new XElement("row");
                VisitMaster visit = new VisitMaster();
                clsVisitMasterData Visit = visit.GetVisitMaster(AuditedDocument.VisitID, AuditedDocument.OfficeID);

                if (Visit != null)
                {
                    // The visit row is built from parallel name and value arrays, giving visitID,
                    // SecondaryID and revision child elements.
                    xVisitRow = Mibemex.DataConversion.ToXElement("row",
                    new string[] { "visitID", "SecondaryID", "revision" },
                    new object[] { Visit.VisitID, Visit.VisitSecondaryID.ToString(), Visit.Revision.ToString() });

                    xAffected.Element("table").Add(xVisitRow);
                }
            }

            var row = AuditTrail.CreateAuditTrailRow(
                "Audited Document", eventID, 2, eventGroupID, xPrimaries);
            row.AffectedIDs = xAffected;

            rows.Add(row);

            if (!auditTrail.SaveManagementAuditTrail(rows, SelectedUser))
            {
                while (auditTrail.Exceptions.Count > 0)
                {
                    frmError.logException(auditTrail.Exceptions.Pop());
                }
            }
            else
            {
                hasLoggedDocument = true;
            }
        }

        public int ReauditMonths { get;set; }

        public int ReauditDays { get; set; }

        private void Redacted_Click(object sender, EventArgs e)
        {
            ShowUnlock(sender, e);
        }

        /// <summary>
        /// Returns the unlock dialog's result. OK clears Locked, unlocks the patient control and
        /// restarts the idle timer. Abort sets aborting and closes the form. Any other result
        /// leaves the form locked.
        /// </summary>
        private DialogResult ShowUnlock(object sender, EventArgs e)
        {
            DialogResult result;
            using (frmUnlock unlock = new frmUnlock(SelectedUser))
            {
                result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                    ctrl_Patient.Unlock(sender, e);
                    IdleTimer.Start();
                }
                else if (result == DialogResult.Abort)
                {
                    aborting = true;
                    Close();
                }
            }
            return result;
        }

        public event EventHandler onUnlock;

        /// <summary>
        /// Locking only sets Locked. Unlocking happens through ShowUnlock and the dialog it shows.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
        }

        #endregion Mibemex & Variables

        #region Object Management

        private void rtxtNotes_Leave(object sender, EventArgs e)
        {
            // Passes a hash of the trimmed notes text rather than the text itself, so edits that
            // only add or remove leading or trailing whitespace produce the same value.
            frm_Main.handleElementChange(null, "frmMain.Notes", "Notes", 3, ((Control)sender).Text.Trim().GetHashCode());
        }

        /// <summary>
        /// The license check runs at most once: the flag is cleared whether or not the check ran.
        /// </summary>
        public void ShowInteliNoteCountdown()
        {
            if (shouldShowInteliNoteCountdown)
            {
                cls_Activation.VerifyEditorLicenseInformation(true, true, this);
            }
            shouldShowInteliNoteCountdown = false;
        }

        private void connectionInformationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (frmConnectionInformation connection_information = new frmConnectionInformation())
            {
                connection_information.ShowDialog(this);
            }
        }

        /// <summary>
        /// Merges an incoming list into OfficeRiskElements in three passes. First it drops cached
        /// elements whose ID is absent from the list, then it replaces or appends one entry per
        /// incoming element, and finally it sets RERevision to the newest incoming RevisionDate, or
        /// null for an empty list. The input is enumerated several times, so it must yield the same
        /// items on every pass.
        /// </summary>
        public void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList)
        {
            // A set of incoming IDs gives fast membership checks; duplicate IDs in the input
            // collapse to one.
            var OfficeRiskIds = new HashSet<string>(ManagementRiskList.ToList().Select(m => m.RiskElementID));
            List<Decision.CombinedRiskElement> removal = new List<Decision.CombinedRiskElement>();
            foreach (var risk in OfficeRiskElements)
            {
                if (!OfficeRiskIds.Contains(risk.ElementID))
                {
                    removal.Add(risk);
                }
            }
            // Removals are collected first and applied here, so the list is not changed while the
            // loop above enumerates it.
            foreach (var risk in removal)
            {
                OfficeRiskElements.Remove(risk);
            }
            foreach (var risk in ManagementRiskList)
            {
                // Matching is by ElementID; if the cache somehow held two entries with the same
                // ID, only the first would be replaced.
                Decision.CombinedRiskElement match = OfficeRiskElements.FirstOrDefault(r => r.ElementID == risk.RiskElementID);
                Decision.CombinedRiskElement CombinedRisk = new Decision.CombinedRiskElement
                {
                    ElementID = risk.RiskElementID,
                    CategoryID = risk.RiskCategoryID,
                    LevelID = risk.RiskLevelID,
                    RevisionDate = risk.RevisionDate,
                    Description = risk.RiskDescription
                };
                if (match != null)
                {
                    if (match != CombinedRisk)
                    {
                        var index = OfficeRiskElements.IndexOf(match);
                        OfficeRiskElements[index] = CombinedRisk;
                    }
                }
                else
                {
                    OfficeRiskElements.Add(CombinedRisk);
                }
            }
            // Example: incoming revision dates of 09:00, 11:30 and 10:15 leave RERevision at
            // 11:30.
            if (ManagementRiskList.Count() > 0)
            {
                RERevision = ManagementRiskList.Select(r => r.RevisionDate).Max();
            }
            else
            {
                RERevision = null;
            }

        }

        /// <summary>
        /// Rebuilds the cache from scratch for one office. A null office clears the cache and
        /// returns at once. Otherwise the method resets RERevision, fetches every element, stores
        /// the raw list under "OfficeRiskElements" in the shared variables, and rebuilds the cached
        /// entries while tracking the newest revision date.
        /// </summary>
        private void LoadOfficeRiskElements(string OfficeID)
        {
            if (OfficeID == null)
            {
                OfficeRiskElements.Clear();
                return;
            }
            RERevision = null;
            IEnumerable<clsRiskElementsData> OfficeRiskList = clsRiskElements.GetRiskElements(OfficeID);
            OfficeRiskElements.Clear();
            MibemexVariables.SetData("OfficeRiskElements", OfficeRiskList);
            foreach(var result in OfficeRiskList)
            {
                Decision.CombinedRiskElement oRisk = new Decision.CombinedRiskElement
                {
                    CategoryID = result.RiskCategoryID,
                    ElementID = result.RiskElementID,
                    LevelID = result.RiskLevelID,
                    Description = result.RiskDescription,
                    RevisionDate = result.RevisionDate
                };
                OfficeRiskElements.Add(oRisk);
                // Starting from null, the first element always sets RERevision, and later ones
                // only raise it. For example, 10:00, 12:00 and 11:00 end at 12:00.
                if (RERevision == null || result.RevisionDate > RERevision) RERevision = result.RevisionDate;
            }
        }

        /// <summary>
        /// Skips the reload while the management form is reloading risks itself. Because
        /// ReloadUserRiskElements rethrows, a failure surfaces as the worker's completion error.
        /// </summary>
        private void bwRiskElementReload_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!frmManagement.isReloadingRisks)
            {
                ReloadUserRiskElements();
            }
        }

        private void viewLogFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The log file is looked up in the program's data directory; if it is missing, the
            // user gets a message instead of a failed launch.
            string logFile = MibemexVariables.MibemexDirectory + @"\mibemex.log";
            if (File.Exists(logFile))
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo()
                {
                    FileName = logFile,
                    Verb = "Open"
                };
                Process.Start(SystemOpener.StartInfo(processStartInfo.FileName));
            }
            else
            {
                MessageBox.Show(this, "The Mibemex log file could not be found.", "Log File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Works in two phases against the current visit's office. If the cache is not empty, it
        /// reads audit rows of risk-element updates from the last hour, keeps the newest revision
        /// per element ID, and removes cached elements older than that. It then fetches elements
        /// relative to RERevision, replaces or appends each one, and advances RERevision. The
        /// elapsed time is written to the console, and any exception is logged and rethrown.
        /// </summary>
        private void ReloadUserRiskElements()
        {
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                AuditTrail auditTrail = new AuditTrail();

                // Maps element ID to the newest revision seen in the audit rows. For example, rows
                // for one ID at 10:05 and 10:20 leave 10:20.
                Dictionary<string, DateTime> events = new Dictionary<string, DateTime>();
                if (OfficeRiskElements.Count > 0)
                {
                    // The one-hour window is measured from DateTime.UtcNow, while the stored
                    // revision dates are compared as they are.
                    var auditTrails = auditTrail.GetAuditTrails(new List<string> { Visit.OfficeID }, "", (int)AuditTrail.OperationTypeParameters.UPDATE, (int)AuditTrail.TableNameParameters.RiskElements,
                        DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null);
                    foreach (AuditTrailData row in auditTrails)
                    {
                        // Each audit row's PrimaryIds/table may hold several row elements, and
                        // each contributes its UID and RevisionDate.
                        XElement ids = row.PrimaryIds.Element("PrimaryIds").Element("table");
                        foreach (XNode x in ids.Nodes())
                        {
                            XElement element = x as XElement;
                            var elementId = element.Element("UID").Value;
                            DateTime revisionDate = DataConversion.ToDateTime(element.Element("RevisionDate").Value);
                            if (!events.ContainsKey(elementId))
                            {
                                events.Add(elementId, revisionDate);
                            }
                            else if (revisionDate > events[elementId])
                            {
                                events[elementId] = revisionDate;
                            }
                        }
                    }

                    if (events.Count > 0)
                    {
                        List<Decision.CombinedRiskElement> removal = new List<Decision.CombinedRiskElement>();
                        foreach (var risk in OfficeRiskElements)
                        {
                            // Removes a cached element when an audit row from the last hour shows
                            // a newer revision than the cached one. Both sides drop their
                            // milliseconds first, so 10:00:00.750 cached against 10:00:00.200
                            // audited counts as equal, and the element is kept.
                            if (risk != null && events.ContainsKey(risk.ElementID) && risk.RevisionDate.AddMilliseconds(-risk.RevisionDate.Millisecond) < events[risk.ElementID].AddMilliseconds(-events[risk.ElementID].Millisecond))
                            {
                                removal.Add(risk);
                            }
                        }
                        foreach (var element in removal)
                        {
                            OfficeRiskElements.Remove(element);
                        }
                    }
                }

                // RERevision from the last load or merge is passed as the second argument, so this
                // fetch is tied to the newest revision already cached.
                IEnumerable<clsRiskElementsData> OfficeRiskList = clsRiskElements.GetRiskElements(Visit.OfficeID, RERevision);

                if (OfficeRiskElements != null)
                {

                    foreach (var result in OfficeRiskList)
                    {
                        Decision.CombinedRiskElement match = OfficeRiskElements.FirstOrDefault(r => r.ElementID == result.RiskElementID);
                        Decision.CombinedRiskElement okdRisk = new Decision.CombinedRiskElement
                        {
                            ElementID = result.RiskElementID,
                            CategoryID = result.RiskCategoryID,
                            LevelID = result.RiskLevelID,
                            RevisionDate = result.RevisionDate,
                            Description = result.RiskDescription
                        };
                        // A replaced entry keeps its position in the list; a new element is
                        // appended at the end.
                        if (match != null)
                        {
                            var index = OfficeRiskElements.IndexOf(match);
                            OfficeRiskElements[index] = okdRisk;
                        }
                        else
                        {
                            OfficeRiskElements.Add(okdRisk);
                        }
                        if (RERevision == null || result.RevisionDate > RERevision) RERevision = result.RevisionDate;
                    }
                }
                
                stopwatch.Stop();
                Console.WriteLine("Reload Risk Elements: " + stopwatch.ElapsedMilliseconds.ToString() + "ms");
            }
            catch (Exception e)
            {
                frmError.logException(e);
                // A bare throw keeps the original stack trace for the caller after the error has
                // been logged.
                throw;
            }
        }

        /// <summary>
        /// Unless init is true or no user is selected, the sync menu is shown and merging allowed
        /// only when the form is not in report-viewer mode, the user has the checked permission,
        /// and ProductID is not "1". With init true, canMerge keeps its previous value. Every
        /// container child that implements iReportViewer is then told the current mode, and the
        /// separator shows only if merge or export is available.
        /// </summary>
        private void HandleReportViewer(bool init = false)
        {
            if (!init && SelectedUser != null)
            {
                bool hasPermission = SelectedUser.HasPermission("bb3b3958328d4a90bf04aa9ac08c64d0");
                if (!isReportViewer && hasPermission && MibemexVariables.GetData<string>("ProductID") != "1")
                {
                    this.syncOfficeToolStripMenuItem.Visible = true;
                    this.canMerge = true;
                }
                else
                {
                    this.syncOfficeToolStripMenuItem.Visible = false;
                    this.canMerge = false;
                }
            }
            foreach (Control ctrl in this.frm_Container.Controls)
            {
                if (ctrl is iReportViewer iRep)
                {
                    iRep.HandleReportViewer(this.isReportViewer);
                }
            }
            this.OfficeToolSeparator.Visible = this.canMerge || this.canExport;
        }

        private void ShowInteliNoteMenu()
        {
            mnui_InteliNote.Enabled = true;
        }

        /// <summary>
        /// Acts only when the visit has a Final. It switches DecisionTypeID between the two types
        /// only when it currently holds the other one, and flags the change as an override.
        /// Selecting the type already set changes nothing, but an open decision panel is still
        /// hidden.
        /// </summary>
        private void rbtnDecisionSelection_CheckedChanged(object sender, EventArgs e)
        {
            if (Visit?.Final != null)
            {
                if (rbtnAMA.Checked)
                {
                    if (this.Visit.Final.DecisionTypeID == (int)DecisionType.Marshfield)
                    {
                        this.Visit.Final.DecisionTypeID = (int)DecisionType.AMA;
                        DecisionController.FlagOverride();
                    }
                }
                else if (rbtnMarshfield.Checked)
                {
                    if (this.Visit.Final.DecisionTypeID == (int)DecisionType.AMA)
                    {
                        this.Visit.Final.DecisionTypeID = (int)DecisionType.Marshfield;
                        DecisionController.FlagOverride();
                    }
                }
                if (this.DecisionPanelShown == true) this.DecisionPanelShown = false;
            }
        }

        private void ShowDecisionSwitchHelpText()
        {
            // DecisionPanelShown is nullable; the help text appears only once it holds true or
            // false.
            if (this.DecisionPanelShown != null)
            {
                SetHelpText("Click the Decision button to show or hide the decision type options.");
            }
        }

        private void bttnDecision_MouseEnter(object sender, EventArgs e)
        {
            ShowDecisionSwitchHelpText();
        }

        private void tsmiChangePassword_Click(object sender, EventArgs e)
        {
            // Only a SelectedUser of type clsUsersData can open the password dialog; otherwise the
            // click does nothing.
            if (SelectedUser is clsUsersData user)
            {
                using (Mibemex.DataAccess.User_Login.frmChangeUserPassword change = new Mibemex.DataAccess.User_Login.frmChangeUserPassword(user))
                {
                    change.ShowDialog(this);
                }
            }
        }

        public void RaiseProvidedCheckFlag()
        {
            // The flag is set under ProvidedCheckLock so it is not written at the same time as
            // other code holding that lock.
            lock (ProvidedCheckLock)
            {
                ShouldCheckProvided = true;
            }
        }

        /// <summary>
        /// Runs the update check on a background thread, so a slow check does not freeze the form
        /// and the thread does not keep the process alive on exit. When an update is found, a
        /// maroon menu item is created. It is added to the menu and given its click handler through
        /// Invoke, because menu controls may only be changed on the UI thread.
        /// </summary>
        private void CheckProvidedUpdate()
        {
            ThreadStart threadStart = new ThreadStart(() =>
            {
                clsProvidedUpdater updater = new clsProvidedUpdater();
                updater.CheckForUpdate();
                if (updater.UpdateAvailable)
                {
                    ToolStripMenuItem UpdateItem = new ToolStripMenuItem("Provided Update Available");
                    UpdateItem.BackColor = Color.Maroon;
                    UpdateItem.ForeColor = Color.White;
                    this.Invoke((MethodInvoker)delegate
                    {
                        this.menuStrip1.Items.Add(UpdateItem);
                        UpdateItem.Click += checkForUpdatesToolStripMenuItem_Click;
                        // runs on UI thread
                    });
                }
            });
            Thread thread = new Thread(threadStart);
            thread.IsBackground = true;
            thread.Start();
        }

        public void HandleWhatsNewVisibility()
        {
            // Same pattern as CheckProvidedUpdate: ShouldShowNotice runs off the UI thread, and
            // only the menu change is marshalled back through Invoke.
            ThreadStart threadStart = new ThreadStart(() =>
            {
                if (clsChangelog.ShouldShowNotice())
                {
                    ToolStripMenuItem changelog = new ToolStripMenuItem("What's New In Mibemex?");
                    this.Invoke((MethodInvoker)delegate
                    {
                        this.menuStrip1.Items.Add(changelog);
                        changelog.Click += tsmiChangelog_Click;
                        // runs on UI thread
                    });
                }
            });
            Thread thread = new Thread(threadStart);
            thread.IsBackground = true;
            thread.Start();
        }

        private void tsmiChangelog_Click(object sender, EventArgs e)
        {
            // The dialog opens only when the changelog returns a non-empty list; null or empty
            // shows nothing.
            var entries = new clsChangelog(cls_LoadingImage, this).GetPastChanges();
            if (entries != null && entries.Count > 0)
            {
                using (frmViewChangelog changelog = new frmViewChangelog(entries))
                {
                    changelog.ShowDialog(this);
                }
            }
        }

        #endregion Object Management

        #region Text Box Getter/Setters

        /// <summary>
        /// Each of the four editing buttons focuses the notes box first and then runs its clipboard
        /// command against that box.
        /// </summary>
        private void bttnCut_Click(object sender, EventArgs e)
        {
            rtxtNotes.Focus();
            rtxtNotes.Cut();
        }

        private void bttnCopy_Click(object sender, EventArgs e)
        {
            rtxtNotes.Focus();
            rtxtNotes.Copy();
        }

        private void bttnPaste_Click(object sender, EventArgs e)
        {
            rtxtNotes.Focus();
            rtxtNotes.CustomPaste();
        }

        private void bttnPasteText_Click(object sender, EventArgs e)
        {
            rtxtNotes.Focus();
            rtxtNotes.PasteText();
        }

        private void bttnCut_MouseEnter(object sender, EventArgs e)
        {
            // Hovering any of the four editing buttons shows help under a key named after its
            // command.
            getEZhelp("Cut");
        }

        private void bttnCopy_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Copy");
        }

        private void bttnPaste_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("Paste");
        }

        private void bttnPasteText_MouseEnter(object sender, EventArgs e)
        {
            getEZhelp("PasteText");
        }

        #endregion

        #region Decision Setup

        public byte[] GetDecisionLevels()
        {
            // Delegates to the container, which supplies the decision levels as a byte array.
            return this.frm_Container.GetDecisionLevels();
        }

        public void SetVariance()
        {
            // Only the first ctrlEnd in the container is updated; if none is present, nothing
            // happens.
            var end = frm_Container.Controls.OfType<ctrlEnd>().FirstOrDefault();
            if (end != null)
            {
                end.SetVariance();
            }
        }

        #endregion Decision panel and buttons

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base Form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
