/*
 * Implements the patient and visit screen as a WinForms user control that works against the main
 * form: the constructor subscribes to the main form's visit, office, user, preference and data
 * events and creates a set of background reload workers. The visit itself is never held here; it
 * is read and written through the main form. After each save, frm_Main_SaveComplete disposes of
 * the audit prep that was used, deletes audited documents that the saved visit no longer points
 * to, applies any pending point removals queued in shared variables, and then logs whichever
 * documents are flagged dirty. finishRemovePointsFromDoc removes the matching points both from
 * storage and from the in-memory pages, and reports whether it removed anything. This report is
 * what sets the dirty flag that LogDocuments reads afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Mibemex.Business.DocumentEditor;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;

namespace Cydario.Patient
{
    public partial class ctrlPatient : UserControl, iPatient, iLockable, iReportViewer
    {
        private clsPatientXML xml_Patient;

        /// <summary>
        /// A const string is copied into every assembly that reads it at compile time, so if this
        /// text changes, those callers must be rebuilt to see the new value.
        /// </summary>
        public const string NEW_MANAGEMENT_ITEM_ID = " - - - - - - - ADD NEW MANAGEMENT ITEM - - - - - - - ";

        /// <summary>
        /// The setter also shows or hides lblFutureDateAllowed, so the label always matches the
        /// flag; writing _AllowFutureDates directly would leave the label out of step.
        /// </summary>
        public bool AllowFutureDates { get { return _AllowFutureDates; } set { _AllowFutureDates = value; lblFutureDateAllowed.Visible = value; } }
        private bool _AllowFutureDates;

        public event EventHandler onVisitDateChange;

        private Dictionary<int, String> otherQuestionType = new Dictionary<int, string>(); /// stores the otherQuestionType values while updating the visit.
        private bool isChangingQuestions = false;
        /// <summary>
        /// The varible that stores the visibility of this control. Unwritten documents depend 
        /// on wether this control is visible or not to save and load a document.
        /// </summary>
        private bool bool_IsVisible = false;
        /// <summary>
        /// The tooltip that displays the helpful information for the user to display. Thiss
        /// tooltip resides on the help button.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();

        /// <summary>
        /// This is the object that manages handles the file saved and notification of logic change to this control.
        /// </summary>
        public clsDocumentEditorInterface cls_DocumentEditorInterface;
        /// <summary>
        /// A validation variable that determines wether or not this control's data is valid enough to
        /// save. If false, then the validation dialog will appear upon the user's request to validate this
        /// control. 
        /// </summary>
        private bool bool_IsConsultValid = false;
        /// <summary>
        /// This is a reference to the main form that controls and manages this control. The main form houses
        /// this control and passes new objects and this control is linked upon each change of the main form.
        /// </summary>
        private frmMain frm_Main;

        /// <summary>
        /// The Revision number associated with the latest revision of the patient data acquired during the last reload.
        /// </summary>
        private DateTime? PatientRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the attending provider data acquired during the last reload.
        /// </summary>
        private DateTime? APRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the payor data acquired during the last reload.
        /// </summary>
        private DateTime? payorRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the user data acquired during the last reload.
        /// </summary>
        private DateTime? userRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the requesting provider data acquired during the last reload.
        /// </summary>
        private DateTime? RPRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the fee schedule data acquired during the last reload.
        /// </summary>
        private DateTime? fsRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the resident data acquired during the last reload.
        /// </summary>
        private DateTime? ResidentRevision;
        /// <summary>
        /// The Revision number associated with the latest revision of the audit prep data acquired during the last reload.
        /// </summary>
        private DateTime? AuditPrepRevision;
        
        private bool hasArchivedAP = false;
        private bool hasArchivedRP = false;
        private bool hasArchivedRes = false;
        private bool hasArchivedFS = false;

        /// <summary>
        /// Signals to the AttendingProvider Reload backgroundworker that it needs to reload.
        /// </summary>
        private bool ReloadSettingAP = false;
        /// <summary>
        /// Signals to the Payor Reload backgroundworker that it needs to reload.
        /// </summary>
        private bool ReloadSettingPayor = false;
        private bool isReportViewer = false;
        /// <summary>
        /// The constructor creates each of these workers and wires only a DoWork handler to it. No
        /// completion, progress or cancellation handling is attached here, so any results must be
        /// handed back by the DoWork handlers themselves.
        /// </summary>
        private BackgroundWorker bwPatientReload,
            bwAttendingProviderReload,
            bwRequestingProviderReload,
            bwFeeScheduleReload,
            bwPayorReload,
            bwResidentReload,
            bwUserReload,
            bwAuditPrepReload;

        /// <summary>
        /// Backing field for SelectedAuditPrep; assign through the property so the previous audit
        /// prep gets its RunCleanup call.
        /// </summary>
        private Mibemex.DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData _SelectedAuditPrep;

        private string _savedVisitsAuditedDocumentID;

        private bool isSetElsewhere = false;

        public bool VisitDateChangedOnLoad;

        /// <summary>
        /// Declares the Win32 HideCaret function, which hides the text caret in the window whose
        /// handle is passed in; being static, it needs no instance of this control.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern long HideCaret(IntPtr hwnd);

        /// <summary>
        /// The internal variable holds the patient data that is grabbed from the database provider.
        /// </summary>
        private IEnumerable<clsPatientData> PatientData;

        public Dictionary<string, clsPatientData> patientLookup = new Dictionary<string, clsPatientData>();

        private bool _isLoading;
        private bool patDataChangedFromID_TextChanged;
        private bool isOfficeChange;
        private Dictionary<int, TreeNode> NodesDict;
        private const int TP_AUTO_QUESTION_NUMBER = 4;
        private List<QuestionTab> OtherQuestionTabs;
        private System.Windows.Forms.ComboBox cboAdditionalProvider;
        private string OldSplitSharedModifier;
        private System.Windows.Forms.ComboBox cboResident;
        private DateTime oldDate;
        private Dictionary<string, TabPage> lstPatientTabs;
        private Task ApplyPointsTask;
        private CancellationTokenSource PointsCancellationToken;
        private int RetryLimit = 10;

        /// <summary>
        /// This property has no state of its own and only forwards to the main form, so it depends
        /// on frm_Main, which the constructor sets.
        /// </summary>
        private Mibemex.clsLoadingImage cls_LoadingImage { get { return frm_Main.cls_LoadingImage; } }

        /// <summary>
        /// The visit is owned by the main form, and this property only forwards to it. The getter
        /// returns null when frm_Main is null because of the ?. operator, but the setter
        /// dereferences frm_Main without that guard.
        /// </summary>
        public clsVisitMasterData Visit
        {
            get
            {
                return frm_Main?.Visit;
            }
            set { frm_Main.Visit = value; }
        }

        /// <summary>
        /// The empty default makes the string.IsNullOrEmpty checks in frm_Main_SaveComplete skip
        /// their deletion until a real document ID is stored.
        /// </summary>
        private string oldAuditedDocumentID = "";

        /// <summary>
        /// After a save, frm_Main_SaveComplete compares this ID with the audited document of the
        /// current visit's child or parent visit, and deletes the stored document if the two
        /// differ.
        /// </summary>
        private string otherVisitSavedDocumentID = "";

#pragma warning disable 0169
        #region "Form Methods"

        /// <summary>
        /// The main form must not be null, because every subscription below dereferences it.
        /// Through these subscriptions the main form's events hold references to this control,
        /// which keeps the control reachable for as long as the form exists, unless the handlers
        /// are removed.
        /// </summary>
        public ctrlPatient(frmMain _Main)
        {
            // Runs first so that bttnHelpPatientScreen exists before the tooltip is attached to it
            // on the lines below.
            InitializeComponent();
            this.frm_Main = _Main;
            // With ShowAlways set, the tooltip appears even when the form that contains this
            // control is not the active window.
            this._tooltip.ShowAlways = true;
            this._tooltip.SetToolTip(this.bttnHelpPatientScreen, "Help");
            this.frm_Main.OnVisitChange += new frmMain.VisitChange(this.HandleVisitChanged);
            this.frm_Main.OnOfficeChange += new frmMain.OfficeChange(this.handleOfficeChanged);
            this.frm_Main.PreferencePropertyChanged += new PropertyChangedEventHandler(this.frm_Main_PreferencePropertyChanged);
            this.frm_Main.OfficePropertyChanged += new PropertyChangedEventHandler(this.frm_Main_OfficePropertyChanged);
            this.frm_Main.VisitPropertyChanged += new PropertyChangedEventHandler(this.frm_Main_VisitPropertyChanged);
            this.frm_Main.OnDataChanged += new Mibemex.DataAccess.Office.DataChangeEvent(this.frm_Main_OnDataChanged);
            this.frm_Main.OnUserDataChanged += new frmMain.UserDataChange(this.frm_Main_OnUserDataChanged);
            this.frm_Main.OnUserChange += new frmMain.UserChange(this.handleUserChanged);
            this.frm_Main.SaveComplete += frm_Main_SaveComplete;
            // Each reload worker is only created and wired here; nothing in the constructor starts
            // any of them.
            this.bwPatientReload = new BackgroundWorker();
            this.bwPatientReload.DoWork += new DoWorkEventHandler(this.bwPatientReload_DoWork);
            this.bwAttendingProviderReload = new System.ComponentModel.BackgroundWorker();
            this.bwAttendingProviderReload.DoWork += new DoWorkEventHandler(this.bwAttendingProviderReload_DoWork);
            this.bwRequestingProviderReload = new System.ComponentModel.BackgroundWorker();
            this.bwRequestingProviderReload.DoWork += new DoWorkEventHandler(this.bwRequestingProviderReload_DoWork);

            this.bwFeeScheduleReload = new System.ComponentModel.BackgroundWorker();
            this.bwFeeScheduleReload.DoWork += new DoWorkEventHandler(this.bwFeeScheduleReload_DoWork);

            this.bwPayorReload = new System.ComponentModel.BackgroundWorker();
            this.bwPayorReload.DoWork += new DoWorkEventHandler(this.bwPayorReload_DoWork);
            this.bwResidentReload = new System.ComponentModel.BackgroundWorker();
            this.bwResidentReload.DoWork += new DoWorkEventHandler(this.bwResidentReload_DoWork);
            this.bwUserReload = new BackgroundWorker();
            this.bwUserReload.DoWork += new DoWorkEventHandler(this.bwUserReload_DoWork);
            this.bwAuditPrepReload = new BackgroundWorker();
            bwAuditPrepReload.DoWork += new DoWorkEventHandler(this.bwAuditPrepReload_DoWork);
        }

        /// <summary>
        /// The setter is private, so only this class can replace the selection. Any assignment,
        /// including null or the same object again, first calls RunCleanup on the current value.
        /// </summary>
        public Mibemex.DataAccess.Office.VisitAuditPrep.clsVisitAuditPrepData SelectedAuditPrep
        {
            get
            {
                return _SelectedAuditPrep;
            }
            private set
            {
                if(_SelectedAuditPrep != null)
                {
                    _SelectedAuditPrep.RunCleanup();
                }

                _SelectedAuditPrep = value;
            }
        }

        /// <summary>
        /// Runs after the main form reports a finished save. It deletes the audit prep that was
        /// used and its grid row, logs that it was used, and deletes audited documents that were
        /// replaced. It then applies the point removals queued for a save and logs any dirty
        /// documents.
        /// </summary>
        private void frm_Main_SaveComplete(object sender, EventArgs e)
        {
            if (SelectedAuditPrep != null)
            {
                var data = new Mibemex.DataAccess.Office.VisitAuditPrep.VisitAuditPrep();
                // Deletes the audit prep record from the data store before its grid row is
                // touched, so the record is gone even if the grid has no row for it.
                data.DeleteVisitAuditPrep(SelectedAuditPrep.VisitAuditPrepID);
                // The grid's Tag is expected to be a Dictionary<string, DataRow> keyed by audit
                // prep ID; a Tag of any other type makes this cast throw InvalidCastException.
                Dictionary<string, DataRow> tag = (Dictionary<string, DataRow>)dgrAuditPrep.Tag;
                if (tag.ContainsKey(SelectedAuditPrep.VisitAuditPrepID))
                {
                    // DataRow.Delete marks the row as deleted in its DataTable, and detaches it
                    // outright if it was added and never accepted. The dictionary entry is then
                    // removed so the ID no longer maps to that row.
                    tag[SelectedAuditPrep.VisitAuditPrepID].Delete();
                    tag.Remove(SelectedAuditPrep.VisitAuditPrepID);
                }
                // The sender is expected to be the saved visit. If it is of any other type, the
                // usage log entry is skipped, although the audit prep record has already been
                // deleted above.
                clsVisitMasterData savedVisit = sender as clsVisitMasterData;
                if (savedVisit != null)
                {
                    Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.LogUsedAuditPrep(SelectedAuditPrep, frm_Main.SelectedUser, savedVisit.VisitSecondaryID);
                }
                // Clearing the property runs RunCleanup on the audit prep that was just used.
                SelectedAuditPrep = null;
            }
            if (!string.IsNullOrEmpty(SavedVisitsAuditedDocumentID))
            {
                // Deletes the previously saved audited document only when the visit now points to
                // a different one. For example, a saved ID of A and a current ID of B deletes A,
                // while A and A deletes nothing.
                if (SavedVisitsAuditedDocumentID != Visit.AuditedDocumentID)
                {
                    var doc = new Mibemex.DataAccess.Office.Documents.Document();
                    doc.DeleteAuditedDocument(SavedVisitsAuditedDocumentID);
                }
            }
            if (!string.IsNullOrEmpty(otherVisitSavedDocumentID))
            {
                // The child visit's document ID is used when it exists; otherwise the parent
                // visit's ID is used. If both are null, the comparison is null against a non-empty
                // ID, which counts as different, so the stored document is deleted.
                if ((Visit.ChildVisit?.AuditedDocumentID ?? Visit.ParentVisit?.AuditedDocumentID) != otherVisitSavedDocumentID)
                {
                    var doc = new Mibemex.DataAccess.Office.Documents.Document();
                    doc.DeleteAuditedDocument(otherVisitSavedDocumentID);
                }
            }
            // The list is shared through MibemexVariables under this key. It is taken once per
            // save, and then removed below so a later save or document load does not apply the
            // same removals again.
            List<InteliNoteUnsetEventArgs> ElementsToUnset = Mibemex.MibemexVariables.GetData<List<InteliNoteUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
            if (ElementsToUnset != null)
            {
                // A false result means at least one point was found and removed from the audited
                // document. The document is then marked dirty so that LogDocuments records the
                // changed version.
                bool result = finishRemovePointsFromDoc(ElementsToUnset);
                Mibemex.MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                if (!result)
                {
                    isDirtyDocument = true;
                }
            }
            // Runs last so that the logged documents already reflect the point removals applied
            // just above.
            LogDocuments(Visit);
        }

        /// <summary>
        /// Logs the visit's own audited document when isDirtyDocument is set, and the parent and
        /// child documents when isOtherVisitDocumentDirty is set. Before each log call, it copies
        /// the owning visit's VisitID onto the document so the entry is tied to that visit. It does
        /// not reset either flag, and a null visit logs nothing.
        /// </summary>
        private void LogDocuments(clsVisitMasterData Visit)
        {
            if (Visit != null)
            {
                if (isDirtyDocument && Visit.AuditedDocument != null)
                {
                    Visit.AuditedDocument.VisitID = Visit.VisitID;
                    Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.LogDocument(Visit.AuditedDocument, SelectedUser);
                }
                if (isOtherVisitDocumentDirty)
                {
                    if (Visit.ParentVisit != null && Visit.ParentVisit.AuditedDocument != null)
                    {
                        Visit.ParentVisit.AuditedDocument.VisitID = Visit.ParentVisit.VisitID;
                        Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.LogDocument(Visit.ParentVisit.AuditedDocument, SelectedUser);
                    }
                    if (Visit.ChildVisit != null && Visit.ChildVisit.AuditedDocument != null)
                    {
                        Visit.ChildVisit.AuditedDocument.VisitID = Visit.ChildVisit.VisitID;
                        Mibemex.DataAccess.Office.Audit_Trail.AuditTrail.LogDocument(Visit.ChildVisit.AuditedDocument, SelectedUser);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the audited document's points that match each queued element, removing them both
        /// through clsPoints.DeleteNote and from the page's Points list. It returns true only if no
        /// item matched any point. For example, one item that matches two points gives false, and
        /// items that match nothing give true.
        /// </summary>
        private bool finishRemovePointsFromDoc(List<InteliNoteUnsetEventArgs> Elements)
        {
            bool result = true;
            foreach (var item in Elements)
            {
                bool SearchResult = true;
                // An ordinal containing a plus sign makes the whole item be skipped; it deletes
                // nothing and leaves the result unchanged.
                if (item.Ordinal.Contains("+"))
                {
                    continue;
                }
                int intOrdinal = Mibemex.DataConversion.ToInteger(item.Ordinal);
                // When the visit has no audited document, nothing is searched and SearchResult
                // stays true for this item.
                if (Visit.AuditedDocument != null)
                {
                    var doc = Visit.AuditedDocument;
                    if (doc != null)
                    {
                        List<Tuple<clsPointsData, clsPagesData>> itemsToDelete = new List<Tuple<clsPointsData, clsPagesData>>();
                        // bmf elements are matched only by element type and OtherGUID; their
                        // ordinal and category are ignored.
                        if (item.ElementTypeID == (int)Enums.ElementTypes.bmf)
                        {
                            itemsToDelete = doc.Pages.
                                SelectMany(page => page.Points, (page, p) => new { pg = page, p }).
                                Where(a =>
                                    a.p.ElementTypeID == item.ElementTypeID &&
                                    a.p.OtherGUID == item.OtherGUID
                                )
                                .Select(a =>
                                    new Tuple<clsPointsData, clsPagesData>(a.p, a.pg))
                                .ToList();
                        }
                        else
                        {
                            // Other elements are matched on element ID, type and category, and on
                            // every ordinal at or above the given one. For example, ordinal 3
                            // removes the points with ordinals 3, 4, 5 and so on for that element.
                            // For tp elements, a CategoryID of -1 matches any category.
                            itemsToDelete = doc.Pages.
                                SelectMany(page => page.Points, (page, p) => new { pg = page, p }).
                                Where(a =>
                                    a.p.ElementID.ToString() == item.ElementID &&
                                    a.p.ElementTypeID == item.ElementTypeID &&
                                    ((a.p.ElementCategoryID == item.CategoryID) ||
                                        (item.CategoryID == -1 && item.ElementTypeID == (int)Enums.ElementTypes.tp)) &&
                                    a.p.Ordinal >= intOrdinal)
                                .Select(a =>
                                    new Tuple<clsPointsData, clsPagesData>(a.p, a.pg))
                                .ToList();
                        }
                        // Finding anything to delete counts as a change, so this item makes the
                        // overall result false.
                        if (itemsToDelete.Any())
                        {
                            SearchResult = false;
                        }
                        // The matches were copied with ToList before this loop, so removing points
                        // from page.Points here does not change a sequence that is still being
                        // enumerated.
                        foreach (var toDelete in itemsToDelete)
                        {
                            new clsPoints().DeleteNote(toDelete.Item1.PointID);
                            // Looks up the page that the point was taken from, and skips the
                            // in-memory removal if that page is no longer in the document's list.
                            var page = doc.Pages.IndexOf(toDelete.Item2);
                            if (page > -1)
                            {
                                doc.Pages[page].Points.Remove(toDelete.Item1);
                            }
                        }
                    }
                }
                result &= SearchResult;
            }
            return result;
        }

        /// <summary>
        /// Removes from the visit the note macros whose NoteMacroID appears in the given list, then
        /// hands the updated list to the main form. Matching is by ID, so the visit's own instance
        /// is the one removed, and IDs that are not on the visit are ignored. Dictionary.Add throws
        /// ArgumentException if the visit holds two macros with the same ID.
        /// </summary>
        private void RemoveNoteMacros(List<clsNoteMacrosData> NoteMacros)
        {
            Dictionary<string, clsNoteMacrosData> macroDict = new Dictionary<string, clsNoteMacrosData>();

            for (int i = 0; i < Visit.NoteMacros.Count; i++)
            {
                var macro = Visit.NoteMacros[i];
                macroDict.Add(macro.NoteMacroID, macro);
            }
            for (int i = 0; i < NoteMacros.Count; i++)
            {
                if (macroDict.ContainsKey(NoteMacros[i].NoteMacroID))
                {
                    Visit.NoteMacros.Remove(macroDict[NoteMacros[i].NoteMacroID]);
                }
            }
            // Pushes the reduced list to the main form even when nothing was removed.
            frm_Main.SetNoteMacros(Visit.NoteMacros);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabControl tabcPatientTabs;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.GroupBox gboxRVU;
        private System.Windows.Forms.RadioButton rbtnNonFacility;
        private System.Windows.Forms.RadioButton rbtnFacility;
        private System.Windows.Forms.ComboBox cboFeeSchedule;
        private System.Windows.Forms.ComboBox cboPayor;
        private System.Windows.Forms.Label lblFeeSchedule;
        private System.Windows.Forms.Label lblPayor;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button bttnPreferences;
        private System.Windows.Forms.ListBox lbxReauditProviders;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button bttnAuditPrep;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox cboReviewer;
        private System.Windows.Forms.ComboBox cboRequestingProvider;
        private System.Windows.Forms.DateTimePicker dtpVisitDate;
        private System.Windows.Forms.ComboBox cboAttendingProvider;
        private System.Windows.Forms.Label lblReviewer;
        private System.Windows.Forms.Label lblVisitDate;
        private System.Windows.Forms.Label lblRequestingProvider;
        private System.Windows.Forms.Label lblAttendingProvider;
        private System.Windows.Forms.Label lblVisitInformation;
        private System.Windows.Forms.Label lblServiceType;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.GroupBox gboxPatientStatus;
        private System.Windows.Forms.RadioButton rbtnEstablished;
        private System.Windows.Forms.RadioButton rbtnNew;
        public System.Windows.Forms.Button bttnPatientID;
        private System.Windows.Forms.GroupBox gboxPatientGender;
        private System.Windows.Forms.RadioButton rbtnFemale;
        private System.Windows.Forms.RadioButton rbtnMale;
        private System.Windows.Forms.TextBox txtLastName;
        private System.Windows.Forms.Label lblLastName;
        private System.Windows.Forms.Label lblDOB;
        private System.Windows.Forms.TextBox txtFirstName;
        private System.Windows.Forms.Label lblFirstName;
        private System.Windows.Forms.TextBox txtPatientID;
        private System.Windows.Forms.CheckBox cbxTeachingPhysician;
        private System.Windows.Forms.CheckBox cbxSharedVisit;
        private System.Windows.Forms.CheckBox cbxSplitVisit;
        private System.Windows.Forms.Button bttnAuditPrepImport;
        private System.Windows.Forms.Label lblRequired;
        private System.Windows.Forms.Button bttnLoadSickVisit;
        private System.Windows.Forms.Button bttnHelpPatientScreen;
        private System.Windows.Forms.Button bttnAttachDocumentation;
        private System.Windows.Forms.TreeView lbxServiceType;
        private System.Windows.Forms.TableLayoutPanel tlpVisitInformation;
        private System.Windows.Forms.TableLayoutPanel tplCtrlPatient;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tlpTopLabel;
        private System.Windows.Forms.TableLayoutPanel tlpLeftSide;
        private System.Windows.Forms.TableLayoutPanel tlpPanel5;
        private System.Windows.Forms.TableLayoutPanel tlpPanel3;
        private System.Windows.Forms.TableLayoutPanel tlpPanel4;
        private System.Windows.Forms.TableLayoutPanel tlpPanel2;
        private System.Windows.Forms.TableLayoutPanel tlpPanel6;
        private System.Windows.Forms.TextBox txtDocument;
        private NullableDateTimePicker dtpDOB;
        private System.Windows.Forms.LinkLabel lnkUpdate;
        private System.Windows.Forms.RadioButton rbtnOther;
        private System.Windows.Forms.RadioButton rbtnUnknown;
        private System.Windows.Forms.TableLayoutPanel tlpGender;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblSelectPastDate;
        private System.Windows.Forms.Label lblFutureDateAllowed;
        private DataTable dt_AuditPrep;
        /// <summary>
        /// Its Tag is read in frm_Main_SaveComplete as a map from audit prep ID to DataRow, so
        /// whatever fills this grid has to store the Tag in that shape.
        /// </summary>
        public System.Windows.Forms.DataGridView dgrAuditPrep;
        public DataTable dt_AttendingProviders, dt_RequestingProviders, dt_Payors;
        private DataTable dt_Users, dt_Residents;

        /// <summary>
        /// A private flag of this control; its value is not read or written in the methods shown
        /// here.
        /// </summary>
        private bool providerChangedByInteliNote = false;

        /// <summary>
        /// LogDocuments reads this flag to decide whether to log the parent and child visits'
        /// audited documents as well.
        /// </summary>
        private bool isOtherVisitDocumentDirty = false;

        private bool isDateReset = false;
        private bool SuspendTabDraw = false;

        private Dictionary<int, String> QuestionsReset = new Dictionary<int, string>();
        private object TabDrawLock = new object();
        private bool ShownQuestionReset = false;

        private const int DATA_SOURCE_TOTAL_THRESHOLD = 300;
        private const int DATA_SOURCE_CHANGE_THRESHOLD = 50;

        private const int LARGE_DATA_SOURCE_TOTAL_THRESHOLD = 600;
        private const int LARGE_DATA_SOURCE_CHANGE_THRESHOLD = 10;

        private bool isDateChange;
        private bool needsDateChange;

        private readonly DateTime ConsultChangeDate = new DateTime(2010, 1, 1);
        private readonly DateTime TeachingChangeDate = new DateTime(2019, 1, 1);
        private const int PRIMARY_CARE_TP_QUESTION = 3;
#pragma warning restore 0169
        #endregion
    }
}
