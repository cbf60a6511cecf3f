/*
 * Edits one audit-prep visit on a Windows form: the patient, found by ID in a shared lookup owned
 * by the main form; the attending and requesting providers, payor and fee schedule; the visit
 * date; the RVU place of service; procedure rows with diagnoses; and RTF notes. Office lists are
 * data tables on the main form, bound to combo boxes, with each combo's Tag holding an ID-to-row
 * dictionary. The Set...Information methods select by ID and reload from the server, with retries,
 * when an ID is missing. Code autocomplete sources are rebuilt from the main form's provided lists
 * whenever the visit day changes. Load must run first, because it creates the record, binds the
 * lists and builds the procedure controls. Save serializes the rows to gzipped XML, saves the
 * document and any new patient, stores the record, then starts a fresh one.
 */
using Mibemex;
using Mibemex.Business.Management;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.Audit_Prep;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Cydario.End;
using Cydario.Properties;
using Mibemex_Document_Editor;
using frm = Mibemex_Document_Editor.frmEditor;

namespace Cydario.Audit_Prep
{
    /// <summary>
    /// Audit-prep screen: one visit's patient, providers, payor, fee schedule, visit date,
    /// procedures with diagnoses and formatted notes, stored as a single audit-prep record on Save.
    /// It is also the iPatient and iLockable host for the documentation editor and the management
    /// dialog.
    /// </summary>
    public class frmAuditPrep : Form, iPatient, iLockable
    {
        /// <summary>
        /// Key of the placeholder row in the provider, payor and fee schedule lists. Picking it
        /// opens management for that area instead of selecting a value.
        /// </summary>
        private const string FIND_NEW_MANAGEMENT_ITEM = " - - - - - - - ADD NEW MANAGEMENT ITEM - - - - - - - ";

        /// <summary>
        /// Holds the attached-document IDs that AuditedDocumentID, SavedVisitsAuditedDocumentID and
        /// setDocument read and write. It is created in Load, so those members cannot be used
        /// before the form has loaded.
        /// </summary>
        public clsAuditPrepXML xml_AuditPrep;
        /// <summary>
        /// Source of the shared office tables, provided code lists, preferences, patient lookup and
        /// timers. It is set in the constructor and nulled at the very end of FormClosed, so
        /// nothing may read through it after the form has closed.
        /// </summary>
        private frmMain frm_Main;
        /// <summary>
        /// Created in Load. Save shows and closes it around its work, which is one reason Save
        /// depends on Load having run.
        /// </summary>
        private clsLoadingImage cls_LoadingImage;
        /// <summary>
        /// This form only takes this list from shared storage in the constructor and returns it in
        /// FormClosed. No other member reads or changes it.
        /// </summary>
        private List<InteliNoteUnsetEventArgs> lstInteliNoteUnsetVisit;

        /// <summary>
        /// Null until AddEMProcedure assigns the E/M control. Save reads the E/M row through this
        /// field, so Save relies on Load having built the procedure controls.
        /// </summary>
        private ctrlEndDxEM ProviderEM = null;
        
        /// <summary>
        /// Document editor state, created in Load. Save calls its Save to get the audited document,
        /// and setDocument and the AuditedDocument property share its AuditedDocument reference.
        /// </summary>
        private clsDocumentEditorXML inteliNote;
        /// <summary>
        /// Backing field of cls_VisitAuditPrepData. Load assigns it directly and Save reads it
        /// directly where the property setter's cleanup and control refresh must not run.
        /// </summary>
        private clsVisitAuditPrepData _cls_VisitAuditPrepData = null;
        public IEnumerable<clsPatientData> PatientData = null;
        /// <summary>
        /// These three hold the newest RevisionDate seen for each list. They are passed back as
        /// LastTimestamp so each reload only fetches rows changed since then. Null means nothing
        /// has been loaded yet.
        /// </summary>
        private DateTime? payorRevision = null;
        private DateTime? RPRevision = null;
        private DateTime? fsRevision = null;
        /// <summary>
        /// Set only inside SetPatientInformation. While true, GetPatientDataFromLookup returns at
        /// once, and the attending-provider and payor handlers skip the automatic fee-schedule
        /// pick.
        /// </summary>
        private bool _isLoading = false;
        /// <summary>
        /// Set once in Load from the user's permission. It decides whether the name, gender and DOB
        /// controls are enabled, and whether Save can be enabled for a patient not yet known to the
        /// office.
        /// </summary>
        private bool CanEditPatient = false;
        /// <summary>
        /// Upper bound on the reload-and-retry recursion in the Set...Information methods. Once it
        /// is reached, the lookup gives up and leaves the selection unchanged.
        /// </summary>
        private int RetryLimit = 10;
        /// <summary>
        /// These public autocomplete lists and lookups are rebuilt by ReloadEM, ReloadProcedures
        /// and ReloadDiagnoses. ClearProvidedData empties and nulls them when the form closes.
        /// </summary>
        public AutoCompleteStringCollection EMProcedureSource = new AutoCompleteStringCollection();
        public AutoCompleteStringCollection ProcedureDataSource = new AutoCompleteStringCollection();
        /// <summary>
        /// Maps each procedure code to its description. It is rebuilt in ReloadProcedures, where
        /// Add throws if the same code appears twice among the procedures in effect on the visit
        /// date.
        /// </summary>
        public Dictionary<string, string> ProcedureDictionary = new Dictionary<string, string>();
        public AutoCompleteStringCollection DiagnosisDataSource = new AutoCompleteStringCollection();
        public event EventHandler DiagnosisSourceUpdated;
        /// <summary>
        /// Keys are the upper-case display text, the prefix up to and including the first '/', and
        /// the bare upper-case code. Each maps to the provided diagnosis data.
        /// </summary>
        public Dictionary<string, Mibemex.DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData> DiagnosisLookup = new Dictionary<string, Mibemex.DataAccess.Provided.DiagnosisCodes.clsDiagnosisCodesData>();
        /// <summary>
        /// Uses the same three kinds of key as DiagnosisLookup, built from the in-range procedures
        /// in code order, and maps each to the provided procedure data.
        /// </summary>
        public Dictionary<string, Mibemex.DataAccess.Provided.Procedures.clsProceduresData> ProcedureLookup = new Dictionary<string, Mibemex.DataAccess.Provided.Procedures.clsProceduresData>();
        /// <summary>
        /// Explains why Save is disabled. Load creates it with no initial delay,
        /// txtPatientID_TextChanged replaces its text with the current reason, and
        /// frmAuditPrep_MouseMove shows it on hover.
        /// </summary>
        private ToolTip DisabledToolTip;
        /// <summary>
        /// E/M procedure row control, created in AddEMProcedure. HandleAuditPrepChange and
        /// FormClosed clear its add-ons, diagnoses and modifiers.
        /// </summary>
        private ctrlEndDxEM ctrl_AuditPrepDxEM;
        /// <summary>
        /// First of the other-procedure rows. Save reads this row when it is not blank, plus every
        /// row returned by its GetProceduresAfterThis.
        /// </summary>
        private ctrlEndDxProc ProviderOtherProcRoot;
        /// <summary>
        /// Nullable picker: null means no DOB is shown. SetPatientInformation writes
        /// DateTime.MinValue for a patient with no DOB, and dtpDOB_ValueChanged stores both cases
        /// as an empty string.
        /// </summary>
        private NullableDateTimePicker dtpDOB;
        private RadioButton rbtnOther;
        private RadioButton rbtnUnknown;
        /// <summary>
        /// Patient data access, created in Load. Save uses it to check whether the visit's patient
        /// exists for the office and to store a new one.
        /// </summary>
        private Mibemex.DataAccess.Office.Patient.Patient cls_Patient = null;
        /// <summary>
        /// True only while txtPatientID_TextChanged runs. While set, SetPatientInformation leaves
        /// the ID box alone, and the name, DOB and gender handlers do not raise onPatientChange.
        /// </summary>
        private bool patDataChangedFromID_TextChanged = false;
        /// <summary>
        /// Set in FormClosed before the combos are unbound. From then on, the four combo
        /// SelectedIndexChanged handlers return at once instead of writing into a record that no
        /// longer exists.
        /// </summary>
        private bool isUnload = false;
        private TableLayoutPanel tlpGender;
        /// <summary>
        /// Set around an editor-driven provider change so cboAttendingProvider_SelectedIndexChanged
        /// does not send the list back to the editor that caused it.
        /// </summary>
        private bool providerChangedByInteliNote = false;
        private bool _locked = false;
        /// <summary>
        /// Lets frmAuditPrep_MouseMove show the disabled-Save tip once per hover. It resets when
        /// the pointer leaves the button, and when Save is enabled again.
        /// </summary>
        private bool toolTipShown = false;
        /// <summary>
        /// isDateChange is true while the visit-date drop-down is open or an arrow key is held.
        /// needsDateChange records that a change arrived meanwhile, so the costly reload runs once
        /// when the user finishes.
        /// </summary>
        private bool isDateChange = false;
        private bool needsDateChange = false;
        /// <summary>
        /// Raised by HandleVisitDateChange with the new DateTime as sender and null event args.
        /// </summary>
        public event EventHandler onVisitDateChange;
        /// <summary>
        /// Raised with a null sender after Save and in FormClosed. While the documentation editor
        /// is open, its HandleAuditPrepChanged is subscribed.
        /// </summary>
        public event EventHandler onAuditPrepChange;
        /// <summary>
        /// Raw text of the ID box, with no trimming. The lookup and the Save checks trim it
        /// themselves.
        /// </summary>
        public string PatientID { get { return txtPatientID.Text; } }
        /// <summary>
        /// Returns the picker's full value, including time of day. The ReloadEM, ReloadProcedures
        /// and ReloadDiagnoses filters compare BeginDate and EndDate against this full value.
        /// </summary>
        public DateTime VisitDate { get {
                var newDate = dtpVisitDate.Value;
                return dtpVisitDate.Value; } }
        public string FirstName { get { return txtFirstName.Text; } }
        public string LastName { get { return txtLastName.Text; } }
        public DateTime DOB { get {
                // With no DOB entered this returns the current time, not a sentinel. Handlers that
                // format it as yyyy-MM-dd therefore send today's date for a blank DOB.
                if(dtpDOB.Value.HasValue)
                {
                    return dtpDOB.Value.Value;
                }

                return DateTime.Now;
            } }
        /// <summary>
        /// Set from the checked gender radio's caption. It is kept separately from the Gender on
        /// the record's patient, which the same handler also updates when a patient exists.
        /// </summary>
        public string Gender { get; set; }
        public string AttendingProviderID { get { return cboAttendingProvider.SelectedValue != null ? cboAttendingProvider.SelectedValue.ToString() : ""; } }
        public string RequestingProviderID { get { return cboRequestingProvider.SelectedValue != null ? cboRequestingProvider.SelectedValue.ToString() : ""; } }
        /// <summary>
        /// A null ID on the XML object reads as "" so callers can compare without null checks.
        /// </summary>
        public string AuditedDocumentID { get { return xml_AuditPrep.auditedDocumentID == null ? "" : xml_AuditPrep.auditedDocumentID; } set { xml_AuditPrep.auditedDocumentID = value; } }
        public string SavedVisitsAuditedDocumentID { get { return xml_AuditPrep.SavedVisitsAuditedDocumentID == null ? "" : xml_AuditPrep.SavedVisitsAuditedDocumentID; } set { xml_AuditPrep.SavedVisitsAuditedDocumentID = value; } }
        public clsAuditedDocumentData AuditedDocument { get { return inteliNote.AuditedDocument; } }
        /// <summary>
        /// Reads and writes go straight to the main form, so assigning here changes the main form's
        /// selected office.
        /// </summary>
        public clsOfficesData SelectedOffice
        {
            get { return frm_Main.SelectedOffice; }
            set { frm_Main.SelectedOffice = value; }
        }
        public iLoginUser SelectedUser
        {
            get { return frm_Main.SelectedUser; }
            set { frm_Main.SelectedUser = value; }
        }

        /// <summary>
        /// Only builds the controls and takes the shared editor list. The visit record, the office
        /// list bindings and the procedure controls are created later, in Load.
        /// </summary>
        public frmAuditPrep(frmMain MainForm)
        {
            InitializeComponent();
            // ShowAlways lets the Help tip appear even when this form is not the active window.
            var helpToolTip = new ToolTip();
            helpToolTip.ShowAlways = true;
            helpToolTip.SetToolTip(bttnHelpAuditPrep, "Help");
            this.frm_Main = MainForm;
            // The shared list is taken and removed here, and handed back in
            // frmAuditPrep_FormClosed. Only one open screen owns it at a time.
            this.lstInteliNoteUnsetVisit = MibemexVariables.GetData<List<InteliNoteUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
            MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
        }

        /// <summary>
        /// Binding a combo can raise its SelectedIndexChanged handler, which writes into the visit
        /// record, so Load creates that record before calling this.
        /// </summary>
        public void LoadOfficeData()
        {
            loadAttendingProviders();
            loadFeeSchedules();
            loadRequestingProviders();
            loadPayors();
        }

        public void AddTextToNotes(string line)
        {
            // Line breaks are stripped only for the duplicate test, while the original text with
            // its breaks is appended. Text already in the notes is never added twice.
            var newLine = line.Replace("\r", "").Replace("\n", "");

            // Example: "Pain\r\n" is tested as "Pain". If "Pain" already appears anywhere in the
            // notes, even inside "Painful", nothing is appended.
            if(rtbNotes.Text.Contains(newLine) == false)
            {
                rtbNotes.AppendText(line);
            }
        }

        /// <summary>
        /// Macros go through AddTextToNotes, so the same duplicate test applies to them.
        /// </summary>
        public void AddMacroToVisit(string textToAdd)
        {
            AddTextToNotes(textToAdd);
        }

        public void SetNoteMacros(List<clsNoteMacrosData> Macros)
        {
            // Macro names are shown one per line, sorted by name. The visit keeps its own copy of
            // the list so the caller's list can change without affecting it.
            var checkObj = String.Join("\r\n", Macros.OrderBy(o => o.MacroName).Select(o => o.MacroName).ToArray());
            this.rtxNoteMacros.Text = checkObj;
            // Listeners receive the caller's list as sender, before the visit record takes its own
            // copy.
            if (onNoteMacroUpdate != null)
            {
                this.onNoteMacroUpdate(Macros, new EventArgs());
            }
            // Macros must not be null, because both the OrderBy above and this copy enumerate it.
            cls_VisitAuditPrepData.NoteMacros = new List<clsNoteMacrosData>(Macros);
        }

        public void AddMacrosToVisit(List<clsNoteMacrosData> macros)
        {
            SetNoteMacros(macros);
        }

        public string getNotes()
        {
            return this.rtbNotes.Text;
        }

        /// <summary>
        /// Returns a new list, so callers can change it without altering the visit record.
        /// </summary>
        public List<clsNoteMacrosData> getNoteMacros()
        {
            return new List<clsNoteMacrosData>(cls_VisitAuditPrepData.NoteMacros);
        }

        /// <summary>
        /// noteText is not used here. Notes are reset separately in HandleAuditPrepChange.
        /// </summary>
        public void setNoteMacros(List<clsNoteMacrosData> macros, string noteText)
        {
            SetNoteMacros(macros);
        }

        /// <summary>
        /// auditPrepCalledFromPatientScreen is not read in this method.
        /// </summary>
        public void setDocument(clsAuditedDocumentData Document, bool auditPrepCalledFromPatientScreen)
        {
            // A null document detaches any attachment: the text box, the stored ID and the
            // editor's reference are all cleared.
            if(Document == null)
            {
                txtDocument.Text = "";
                xml_AuditPrep.auditedDocumentID = "";
                this.inteliNote.AuditedDocument = null;
                return;
            }
            txtDocument.Text = Document.doc.DocumentName;
            // The attached document is tied to the current audit prep ID so it is saved against
            // this visit.
            Document.doc.VisitID = xml_AuditPrep.auditPrepID;
            xml_AuditPrep.auditedDocumentID = Document.doc.DocumentID;
            // The document is kept both on the XML object and in the editor state. Save, however,
            // takes the stored document only from inteliNote.Save.
            xml_AuditPrep.AuditedDocument = Document.doc;
            this.inteliNote.AuditedDocument = Document;
        }

        public void setVisitDate(DateTime newDate)
        {
            // A value different from the current one raises dtpVisitDate_ValueChanged. A new day
            // then reloads the code lists, unless a picker interaction is in progress, in which
            // case the reload is deferred.
            this.dtpVisitDate.Value = newDate;
        }

        //Office Data Setup
        public void SetPatientList(IEnumerable<clsPatientData> ManagementPatientList)
        {
            // The iPatient list setters forward management's lists to the main form's patient
            // control, which owns the tables this form binds to.
            frm_Main.ctrl_Patient.SetPatientList(ManagementPatientList);
        }

        public void SetAttendingProviderList(IEnumerable<clsAttendingProviderData> ManagementAPList)
        {
            frm_Main.ctrl_Patient.SetAttendingProviderList(ManagementAPList);
            // Only the attending-provider setter also notifies onProviderListUpdate listeners,
            // passing the shared table and the combo's current text.
            if (onProviderListUpdate != null)
            {
                Tuple<DataTable, string> Parameters = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                this.onProviderListUpdate(Parameters, new EventArgs());
            }
        }
        
        public void SetRequestingProviderList(IEnumerable<clsProvidersRequestingData> ManagementRPList)
        {
            frm_Main.ctrl_Patient.SetRequestingProviderList(ManagementRPList);
        }

        public void SetResidentList(IEnumerable<clsResidentsData> ManagementResidentList)
        {
            frm_Main.ctrl_Patient.SetResidentList(ManagementResidentList);
        }

        public void SetFeeScheduleList(IEnumerable<clsFeeScheduleWithoutXMLData> ManagementFSList)
        {
            frm_Main.ctrl_Patient.SetFeeScheduleList(ManagementFSList);
        }

        public void SetPayorList(IEnumerable<clsPayorsData> ManagementPayorList)
        {
            frm_Main.ctrl_Patient.SetPayorList(ManagementPayorList);
        }

        public void SetRiskElementList(IEnumerable<clsRiskElementsData> ManagementRiskList)
        {
            frm_Main.ctrl_Patient.SetRiskElementList(ManagementRiskList);
        }

        /// <summary>
        /// A fixed string that lets iPatient callers tell this host apart from other screens.
        /// </summary>
        public string getIPatientType()
        {
            return "frmAuditPrep";
        }

        /// <summary>
        /// Refreshes the display name from the editor's current document. With none attached, the
        /// box keeps its current text.
        /// </summary>
        public void UpdateDocumentName()
        {
            if(AuditedDocument != null)
            {
                txtDocument.Text = AuditedDocument.doc.DocumentName;
            }
        }

        /// <summary>
        /// This form only ever clears it, in Load and after Save.
        /// </summary>
        public bool isDirtyDocument { get; set; }


        //Office Data Loading
        private void LoadProvidedData()
        {
            // Layout of the procedure panel is suspended while all three code sources rebuild, so
            // the controls redraw once instead of after each list.
            ControlFreezer.Suspend(pnlDxProcContainer);
            // The three reloads filter by VisitDate, so they must run after the picker holds the
            // date they should use.
            ReloadEM();
            ReloadProcedures();
            ReloadDiagnoses();
            ControlFreezer.Resume(pnlDxProcContainer);
        }

        /// <summary>
        /// Only for form close. The collections are nulled afterwards, so any Reload call or
        /// data-source use after this point would fail.
        /// </summary>
        private void ClearProvidedData()
        {
            ProcedureLookup.Clear();
            DiagnosisLookup.Clear();

            EMProcedureSource.Clear();
            ProcedureDataSource.Clear();
            DiagnosisDataSource.Clear();
            ProcedureDictionary.Clear();

            ProcedureLookup = null; //no need to keep this around after the form is closed 
            DiagnosisLookup = null; //no need to keep this around after the form is closed 

            EMProcedureSource = null; //no need to keep this around after the form is closed 
            ProcedureDataSource = null; //no need to keep this around after the form is closed 
            DiagnosisDataSource = null; //no need to keep this around after the form is closed 
            ProcedureDictionary = null; //no need to keep this around after the form is closed 
        }

        private void ReloadEM()
        {

            // With no provided CPT list, the E/M source is left as it was.
            if (this.frm_Main.ProvidedCPT != null)
            {
                // Keeps one entry per code among the codes in effect on the visit date (BeginDate
                // <= date <= EndDate), taking the first when a code has several date ranges. The
                // result is sorted by code.
                var codes = frm_Main.ProvidedCPT
                            .Where(o => o.BeginDate <= this.VisitDate && o.EndDate >= this.VisitDate)
                            .GroupBy(o => o.Code)
                            .Select(o => o.First())
                            .OrderBy(o => o.Code)
                            .Select(o => o.Code).ToArray();
                EMProcedureSource.Clear();
                // The leading empty entry lets the E/M code be left blank.
                EMProcedureSource.Add("");
                EMProcedureSource.AddRange(codes);
                // The null-conditional calls let this run during Load, before AddEMProcedure has
                // created the control.
                this.ctrl_AuditPrepDxEM?.UpdateAddonSource();
                this.ctrl_AuditPrepDxEM?.refreshDataSources(true);
            }
        }

        private void ReloadProcedures()
        {
            // When provided procedures are null, all three procedure structures keep their
            // previous contents.
            if (this.frm_Main.ProvidedProcedures != null)
            {
                ProcedureDataSource.Clear();
                ProcedureLookup.Clear();
                ProcedureDictionary.Clear();

                List<string> lstProc = new List<string>();
                // Only procedures in effect on the visit date are offered, so changing the date
                // rebuilds this list (see HandleVisitDateChange).
                var orderedProvProc = frm_Main.ProvidedProcedures.Where(o => o.BeginDate <= this.VisitDate && o.EndDate >= this.VisitDate).OrderBy(o => o.Code);
                // The lookup is keyed by description-first or code-first text to match how entries
                // are displayed. Keys are upper-case forms, while the autocomplete list holds the
                // default-case forms.
                if (frm_Main._IsProcDescription)
                {
                    foreach (var item in orderedProvProc)
                    {
                        //iterate the code to get the description         
                        ProcedureDictionary.Add(item.Code, item.Data.Description);
                        var tmp = item.DescriptionFirstUpper;
                        // index is one past the first '/', or 0 when there is none. For "ABC/DEF"
                        // index is 4, and the prefix "ABC/" is also mapped to this procedure.
                        int index = tmp.IndexOf('/') +1;
                        // Add throws if two in-range procedures produce the same upper-case
                        // description-first text.
                        ProcedureLookup.Add(tmp, item.Data);
                        lstProc.Add(item.DescriptionFirstDefault);

                        if (index > 0)
                        {
                            tmp = tmp.Substring(0, index);
                            // The prefix key is shared, so the first procedure in code order keeps
                            // it and later ones with the same prefix are skipped.
                            if (ProcedureLookup.ContainsKey(tmp) == false)
                            {
                                ProcedureLookup.Add(tmp, item.Data);
                            }
                        }
                    }
                }
                else
                {
                    // Code-first mode repeats the same keying with the code-first texts, so here
                    // the prefix key is the code text up to its first '/'.
                    foreach (var item in orderedProvProc)
                    {
                        //iterate the code to get the description         
                        ProcedureDictionary.Add(item.Code, item.Data.Description);
                        var tmp = item.CodeFirstUpper;
                        int index = tmp.IndexOf('/') + 1;
                        ProcedureLookup.Add(tmp, item.Data);
                        lstProc.Add(item.CodeFirstDefault);

                        if (index > 0)
                        {
                            tmp = tmp.Substring(0, index);
                            if (ProcedureLookup.ContainsKey(tmp) == false)
                            {
                                ProcedureLookup.Add(tmp, item.Data);
                            }
                        }
                    }
                }

                // A procedure typed as its code alone is found too, as on the End screen.
                orderedProvProc.Where(o => !ProcedureLookup.ContainsKey(o.Code.ToUpper())).ToList().ForEach(o => ProcedureLookup.Add(o.Code.ToUpper(), o.Data));
                // The autocomplete list is filled in a single call after the loop, so it holds the
                // default-case texts in code order.
                ProcedureDataSource.AddRange(lstProc.ToArray());
            }
        }




        private void ReloadDiagnoses()
        {

            // With no provided diagnoses, nothing is cleared and DiagnosisSourceUpdated is not
            // raised.
            if (this.frm_Main.ProvidedDiagnoses != null)
            {
                DiagnosisDataSource.Clear();
                DiagnosisLookup.Clear();

                List<string> lstDx = new List<string>();


                // Diagnoses are also filtered by isValid, so invalid codes are never offered even
                // when in date range.
                var filteredDx = frm_Main.ProvidedDiagnoses.Where(d => d.BeginDate <= this.VisitDate && d.EndDate >= this.VisitDate && d.isValid);

                // Unlike procedures, diagnoses are not sorted here. Entries follow the provided
                // list's own order, and so does which diagnosis keeps a shared prefix key.
                if (frm_Main.IsDxDescription)
                {
                    foreach (var item in filteredDx)
                    {
                        //iterate the code to get the description  
                        var tmp = item.DescriptionFirstUpper;
                        int index = tmp.IndexOf('/') + 1;
                        lstDx.Add(item.DescriptionFirstDefault);
                        // Same keying as procedures: the full upper-case text must be unique, and
                        // a text ending at '/' is added as a prefix key only once, first in source
                        // order.
                        DiagnosisLookup.Add(item.DescriptionFirstUpper, item.Data);


                        if (index > 0)
                        {
                            tmp = tmp.Substring(0, index);
                            if (DiagnosisLookup.ContainsKey(tmp) == false)
                            {
                                DiagnosisLookup.Add(tmp, item.Data);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var item in filteredDx)
                    {
                        //iterate the code to get the description
                        var tmp = item.CodeFirstUpper;
                        int index = tmp.IndexOf('/') + 1;
                        lstDx.Add(item.CodeFirstDefault);
                        DiagnosisLookup.Add(item.CodeFirstUpper, item.Data);

                        if (index > 0)
                        {
                            tmp = tmp.Substring(0, index);
                            if (DiagnosisLookup.ContainsKey(tmp) == false)
                            {
                                DiagnosisLookup.Add(tmp, item.Data);
                            }
                        }
                    }
                }

                // A diagnosis typed as its code alone is found too, as on the End screen.
                filteredDx.Where(o => !DiagnosisLookup.ContainsKey(o.Code.ToUpper())).ToList().ForEach(o => DiagnosisLookup.Add(o.Code.ToUpper(), o.Data));
                // The source is refilled before the event below fires, so subscribers see the
                // complete new list.
                DiagnosisDataSource.AddRange(lstDx.ToArray());
                // Procedure controls subscribe to this event to pick up the rebuilt diagnosis
                // source. It fires only when provided diagnoses exist.
                DiagnosisSourceUpdated?.Invoke(this, new EventArgs());
            }
        }




        
        /// <summary>
        /// The style buttons call this with false before toggling the font, then set their colors
        /// again from the resulting selection font.
        /// </summary>
        private void HighlightScreenButton(Button _bttn, bool _IsNavigation)
        {

            // Navigation use only clears the shared component label and leaves the button
            // unchanged.
            if (_IsNavigation == true)
            {
                // Reads the Label stored under "ComponentLabel" in shared storage.
                MibemexVariables.GetData<Label>("ComponentLabel").Text = "";
                return;
            }

            // Toggles the button between highlighted (white on midnight blue) and plain.
            if (_bttn.UseVisualStyleBackColor == true)
            {
                _bttn.ForeColor = Color.White;
                _bttn.BackColor = Color.MidnightBlue;
            }
            else
            {
                _bttn.ForeColor = Color.Black;
                _bttn.FlatAppearance.BorderColor = Color.Navy;
                _bttn.UseVisualStyleBackColor = true;
            }
        }

        /// <summary>
        /// Save builds the procedure and diagnosis XML, saves the attached document, stores a new
        /// patient before the audit prep, then replaces the in-memory record with a fresh one for
        /// the next visit.
        /// </summary>
        private void bttnSave_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);
            // The shared editor list is cleared on save, so elements queued for unsetting are
            // dropped once the visit is stored.
            MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");

            // Notes are stored as RTF so formatting survives. Only plain text is compared
            // elsewhere.
            cls_VisitAuditPrepData.Notes = this.rtbNotes.Rtf;

            // Procedures and diagnoses go into two separate documents, each with a single <table>
            // root. Both are gzipped into the record further down.
            XDocument xml_Procedure = new XDocument();
            var XTable_Procedure = new XElement("table");

            XDocument xml_Diagnosis = new XDocument();
            var XTable_Diagnosis = new XElement("table");

            //update Audit Prep - Create XML STRINGS 
            List<clsVisitProceduresData> lst_Procedure = new List<clsVisitProceduresData>();

            // The E/M row is always first. The other-procedure root is included only when it is
            // not blank, followed by every procedure chained after it.
            lst_Procedure.Add(ProviderEM.Data);
            if (!ProviderOtherProcRoot.Data.IsBlank())
            {
                lst_Procedure.Add(ProviderOtherProcRoot.Data);
            }

            List<clsVisitProceduresData> otherVisitProcedureData = ProviderOtherProcRoot.GetProceduresAfterThis();
            lst_Procedure.AddRange(otherVisitProcedureData);


            // Procedure XML comes from each row's ToXElement. Only the diagnosis rows are built by
            // hand in this loop.
            foreach (clsVisitProceduresData cls_Procedure in lst_Procedure)
            {
                XElement xele_Procedure;
                XElement xele_Diagnosis;
                string diagnosis;
                string procedure;

                // A negative ordinal marks an add-on row. It gets the label "<ADDON>" instead of a
                // code and description.
                if (cls_Procedure.Ordinal < 0)
                {
                    procedure = "<ADDON>";
                }
                else
                {
                    // An empty code yields an empty label instead of a lone space.
                    procedure = ((cls_Procedure.Code == "") ? "" : cls_Procedure.Code + " " + cls_Procedure.Description);
                }

                //update Ordinal because DataConversions adds one
                int Ordinal = ((cls_Procedure.Ordinal >= 0) ? (cls_Procedure.Ordinal - 1) : cls_Procedure.Ordinal);
                xele_Procedure = cls_Procedure.ToXElement();

                if (cls_Procedure.HasDiagnosis)
                {
                    foreach (var diagRow in cls_Procedure.Diagnoses)
                    {
                        // The diagnosis text order follows the user's CodeFirstDX preference. Each
                        // diagnosis row points to its procedure through the adjusted ordinal.
                        diagnosis = frm_Main.Preferences.CodeFirstDX ? (diagRow.DiagnosisCode + " " + diagRow.DiagnosisDescription) : (diagRow.DiagnosisDescription + " " + diagRow.DiagnosisCode);
                        // Each diagnosis becomes its own row, so a procedure with three diagnoses
                        // yields three rows that share one Ordinal.
                        XTable_Diagnosis.Add(new XElement("row"
                                                            , new XAttribute("Ordinal", Ordinal)
                                                            , new XAttribute("DiagnosisCode", diagnosis)
                                                         ));
                    }
                }
                XTable_Procedure.Add(xele_Procedure);
            }

            xml_Procedure.Add(XTable_Procedure);
            xml_Diagnosis.Add(XTable_Diagnosis);

            //Create Document
            var auditedDocument = inteliNote.Save();
            // The record's document fields come only from this result, not from xml_AuditPrep. An
            // attachment made through setDocument is stored only if the editor's Save returns it.
            if(auditedDocument != null)
            {
                cls_VisitAuditPrepData.AuditedDocument = auditedDocument.doc;
                cls_VisitAuditPrepData.AuditedDocumentID = auditedDocument.doc.DocumentID;
            }
            else
            {
                //this was overwriting the document if saving a visit after clicking "Save As"
                cls_VisitAuditPrepData.AuditedDocument = null;
                cls_VisitAuditPrepData.AuditedDocumentID = null;
            }

            //Create Strings from XML Doccuments
            cls_VisitAuditPrepData.Procedures = DataConversion.StringToGZip(xml_Procedure.ToString());
            cls_VisitAuditPrepData.Diagnosis = DataConversion.StringToGZip(xml_Diagnosis.ToString());

            //Save Audit Prep
            var progAudPrep = new Mibemex.DataAccess.Office.VisitAuditPrep.VisitAuditPrep();

            // Every save is written as revision 1 with a fresh timestamp.
            cls_VisitAuditPrepData.Revision = 1;
            cls_VisitAuditPrepData.RevisionDate = AuditTrail.GetTimeStamp(false);
            
            // OfficePatient stays null when the record has no patient, and then neither patient
            // audit call below runs.
            clsPatientData OfficePatient = null;
            if (_cls_VisitAuditPrepData.Patient != null)
            {
                // Checks whether the patient already exists for this office. A patient not found
                // is saved first, recorded in the audit trail as created (old patient null), and
                // added to the shared lookup, so the visit never points at a patient that was not
                // stored.
                OfficePatient = cls_Patient.GetPatient(_cls_VisitAuditPrepData.OfficeID, _cls_VisitAuditPrepData.PatientID);

                if (OfficePatient == null)
                {
                    cls_Patient.SavePatient(_cls_VisitAuditPrepData.Patient);
                    HandlePatientChangeBySave(OfficePatient, _cls_VisitAuditPrepData.Patient);
                    // The lookup key is the trimmed ID, which is how GetPatientDataFromLookup and
                    // SetPatientInformation test membership.
                    patientLookup[_cls_VisitAuditPrepData.PatientID.Trim()] = _cls_VisitAuditPrepData.Patient;
                }
            }

            progAudPrep.SaveAuditPrep(cls_VisitAuditPrepData);

            // For an existing patient, changed fields are audited only after the audit prep is
            // saved. HandlePatientChangeBySave returns early when nothing changed.
            if (_cls_VisitAuditPrepData.Patient != null && OfficePatient != null)
            {
                HandlePatientChangeBySave(OfficePatient, _cls_VisitAuditPrepData.Patient);
            }
            
            //allow new Audit Prep
            cls_VisitAuditPrepData = new clsVisitAuditPrepData(SelectedOffice, SelectedUser, dtpVisitDate.Value);
            if (onAuditPrepChange != null)
            {
                this.onAuditPrepChange(null, e);
            }
            // Listeners are told the current prep changed (sender is null), and the document is
            // marked clean.
            isDirtyDocument = false;
            this.cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Ignored while locked. Otherwise it opens management on the Patient tab, with this form
        /// as its patient host.
        /// </summary>
        private void bttnPatientID_Click(object sender, EventArgs e)
        {
            if (Locked == true)
            {
                return;
            }
            ShowManagement("Patient", true);
            return;
        }

        /// <summary>
        /// The setter always cleans up the previous record before replacing it, then pushes the new
        /// record into the controls. Assign the backing field directly to skip both steps.
        /// </summary>
        private clsVisitAuditPrepData cls_VisitAuditPrepData
        {
            get
            {
                return _cls_VisitAuditPrepData;
            }
            set
            {
                if (_cls_VisitAuditPrepData != null)
                {
                    _cls_VisitAuditPrepData.RunCleanup();
                }
                _cls_VisitAuditPrepData = value;
                HandleAuditPrepChange(value);
            }
        }

        private void HandleAuditPrepChange(clsVisitAuditPrepData Data)
        {
            // Null happens on form close. Controls are left untouched then.
            if(Data == null)
            {
                return;
            }
            // Patient fields are filled first. With a null patient they are blanked and the status
            // radios show New.
            SetPatientInformation(Data.Patient);
            // Any status other than exactly "Established", including null, selects New.
            if (Data.Status == "Established")
            {
                rbtnEstablished.Checked = true;
            }
            else
            {
                rbtnNew.Checked = true;
            }

            // Both radios are set explicitly, since only the non-facility one has a CheckedChanged
            // handler.
            rbtnFacility.Checked = Data.RVUFacility;
            rbtnNonFacility.Checked = !Data.RVUFacility;

            // Procedure, add-on, diagnosis and modifier controls are cleared before the new
            // record's lookups run, so no rows carry over from the previous visit.
            ProviderOtherProcRoot.Clear();
            ctrl_AuditPrepDxEM.ClearAddons();

            ctrl_AuditPrepDxEM.ClearDiagnosis();
            ctrl_AuditPrepDxEM.ClearModifiers();


            // Tries starts at 0 so each lookup may reload its list from the server if the ID is
            // not yet cached.
            SetAttendingProviderInformation(Data.AttendingProvider, 0);
            SetRequestingProviderInformation(Data.RequestingProvider, 0);
            SetPayorInformation(Data.Payor, 0);
            SetFeeScheduleInformation(Data.Feeschedule, 0);
            
            // Replaces the macro display with the new record's macro list.
            this.setNoteMacros(Data.NoteMacros, Data.Notes);
            
            // A new blank E/M row (ordinal -1, fresh GUID key) replaces the old one.
            clsVisitProceduresData cls_procedure = new clsVisitProceduresData(true, -1, Guid.NewGuid().ToString("N"), false);
            // Assigning Data replaces the content of the E/M row control.
            ctrl_AuditPrepDxEM.Data = cls_procedure;
            // Passing null clears the attachment text, the stored document ID and the editor's
            // document left over from the previous visit.
            setDocument(null, false);
            rtbNotes.Text = "";
            // After the text is cleared, the notes font is reset to the saved preference and the
            // font labels are refreshed to match.
            frm_Main.Preferences.LoadFont(rtbNotes);
            SetFontText();
        }
        
        //OfficeData Properties
        private DataTable dt_AttendingProviders { get { return this.frm_Main.ctrl_Patient.dt_AttendingProviders; } }
        /// <summary>
        /// These properties read the tables from the main form on every access, so the merges and
        /// deletions done here change the main form's shared tables.
        /// </summary>
        private DataTable dt_RequestingProviders { get { return this.frm_Main.ctrl_Patient.dt_RequestingProviders; } }
        private DataTable dt_Payors { get { return this.frm_Main.ctrl_Patient.dt_Payors; } }
        private DataTable dt_FeeSchedules { get { return this.frm_Main.dt_FeeSchedules; } }
        /// <summary>
        /// Code in this form always indexes it by trimmed patient ID.
        /// </summary>
        private Dictionary<string, clsPatientData> patientLookup { get { return this.frm_Main.ctrl_Patient.patientLookup; } }

        //Setting Office Data to controls in the form
        public void SetPatientInformation(clsPatientData PatientRow)
        {
            // While _isLoading is true, TextChanged lookups and automatic fee-schedule selection
            // are suppressed. This keeps a programmatic fill from re-entering the lookup.
            _isLoading = true;
            // The record's patient is replaced first, so the TextChanged handlers raised below
            // write into this new object.
            cls_VisitAuditPrepData.Patient = PatientRow;

            var PatientID = "";
            var FirstName = ""; var LastName = "";
            // DateTime.MinValue stands for "no DOB". dtpDOB_ValueChanged stores it as an empty
            // string.
            DateTime DOB = DateTime.MinValue;


            if (PatientRow != null)
            {
                _cls_VisitAuditPrepData.PatientID = PatientRow.PatientID;

                PatientID = PatientRow.PatientID;
                FirstName = cls_VisitAuditPrepData.Patient.FirstName;
                LastName = cls_VisitAuditPrepData.Patient.LastName;
                if (string.IsNullOrEmpty(cls_VisitAuditPrepData.Patient.DOB) == false)
                {
                    DOB = DataConversion.ToDateTime(cls_VisitAuditPrepData.Patient.DOB);
                }
                else
                {
                    DOB = DateTime.MinValue;
                }
            }

            // While the user is typing an ID, the box is not rewritten, which would move the caret
            // and trigger TextChanged again.
            if (patDataChangedFromID_TextChanged == false)
            {
                txtPatientID.Text = PatientID;
            }
            txtFirstName.Text = FirstName;
            txtLastName.Text = LastName;
            // The gender radios follow the patient that was just placed on the record.
            CheckPatientGender();
            // Setting the picker raises dtpDOB_ValueChanged, which writes the value back to the
            // patient as a short date string, or "" for MinValue.
            dtpDOB.Value = DOB;

            // Status is derived from the shared lookup. Only patients already known to the office
            // count as Established.
            if (PatientRow != null && patientLookup.ContainsKey(PatientRow.PatientID.Trim()))
            {
                rbtnEstablished.Checked = true;
                rbtnNew.Checked = false;
            }
            else
            {
                // New is checked before Established is cleared, so the status stored is "New".
                rbtnNew.Checked = true;
                rbtnEstablished.Checked = false;
            }
            _isLoading = false;
        }

        public void SetPatientInformation(DataGridViewRow PatientRow)
        {
            // The grid row must have a "Data" cell holding a clsPatientData.
            var patRow = (clsPatientData)PatientRow.Cells["Data"].Value;

            SetPatientInformation(patRow);

            // Grids without a Status column are treated as lists of established patients.
            var hasColumn = PatientRow.DataGridView.Columns.Contains("Status");
            if (hasColumn == true)
            {
                var isEstablished = DataConversion.ToBoolean(PatientRow.Cells["Status"].Value);
                // The record's Status is set after SetPatientInformation has set the radios, and
                // the radios are not updated to match it.
                cls_VisitAuditPrepData.Status = isEstablished ? "Established" : "New";
            }
            else
            {
                cls_VisitAuditPrepData.Status = "Established";
            }
        }
        
        private IEnumerable<clsAttendingProviderData> RunLoadAttendingProviders(DateTime? LastTimestamp)
        {
            var tAttending = new AttendingProvider();
            var AttendingData = tAttending.GetAttendingProviders(SelectedOffice.OfficeID, LastTimestamp);
            return AttendingData;
        }

        /// <summary>
        /// Also called on each attending retry. It rebinds the combo and rebuilds the Tag
        /// dictionary from scratch, unlike the incremental merges done for the other lists.
        /// </summary>
        public void loadAttendingProviders()
        {
            cboAttendingProvider.ValueMember = "Data";
            cboAttendingProvider.DisplayMember = "Name";
            // The Tag dictionary, ProviderID to row view, is built from the bound items. Setting
            // the DataSource first is required so Items is populated. Duplicate ProviderIDs would
            // make Add throw.
            cboAttendingProvider.DataSource = dt_AttendingProviders;

            Dictionary<string, DataRowView> lookup = new Dictionary<string, DataRowView>();
            foreach (DataRowView row in cboAttendingProvider.Items)
            {
                // Every bound row, including the placeholder, must hold a string ProviderID. The
                // cast throws on DBNull.
                lookup.Add((string)row["ProviderID"], row);
            }

            cboAttendingProvider.Tag = lookup;
        }

        public void SetAttendingProviderInformation(clsAttendingProviderData ProviderRow, int Tries = 0)
        {
            var ProviderID = "";
            // At the retry limit the ID becomes "", which matches only a row whose ProviderID is
            // empty.
            if (ProviderRow != null && Tries < RetryLimit)
            {
                ProviderID = ProviderRow.ProviderID;
            }

            Dictionary<string, DataRowView> lookup = (Dictionary<string, DataRowView>)cboAttendingProvider.Tag;
            DataRowView foundRow = null;
            // The Tag must already hold the dictionary from loadAttendingProviders. It is rebuilt
            // on each retry by reloading the bound list.
            if (lookup.ContainsKey(ProviderID))
            {
                foundRow = lookup[ProviderID];
            }

            if (foundRow == null)
            {
                if (Tries < RetryLimit)
                {
                    loadAttendingProviders();
                    // The lookup is retried after rebinding, at most RetryLimit times, then it
                    // stops without changing the selection.
                    SetAttendingProviderInformation(ProviderRow, Tries + 1);
                }
                return;
            }


            // Setting SelectedItem raises cboAttendingProvider_SelectedIndexChanged when the index
            // changes. That handler updates the record and may pick the provider's fee schedule.
            cboAttendingProvider.SelectedItem = foundRow;

            // Listeners get the provider table and the selected name even when the index did not
            // change.
            if (onProviderListUpdate != null)
            {
                Tuple<DataTable, string> Parameters = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                this.onProviderListUpdate(Parameters, new EventArgs());
            }
        }

        public void SetAttendingProviderInformation(DataGridViewRow ProviderRow)
        {
            // The grid row's Data cell must hold a clsAttendingProviderData, or the cast throws. A
            // null cell becomes the no-provider path.
            SetAttendingProviderInformation((clsAttendingProviderData)ProviderRow.Cells["Data"].Value);
        }
        

        private IEnumerable<clsProvidersRequestingData> RunLoadRequestingProviders(DateTime? LastTimestamp)
        {
            // Unlike the other fetches, this one uses the visit record's OfficeID rather than the
            // selected office.
            return new ProvidersRequesting().GetProviderRequesting(cls_VisitAuditPrepData.OfficeID, LastTimestamp);
        }

        public void ReloadRequestingProviders()
        {
            // Incremental fetch: only providers revised after RPRevision are returned and merged
            // into the shared table.
            var rr = RunLoadRequestingProviders(RPRevision);
            var lookup = (Dictionary<string, DataRowView>)cboRequestingProvider.Tag;

            // Nothing is merged until loadRequestingProviders has set the Tag.
            if (lookup == null)
            {
                return;
            }
            foreach (clsProvidersRequestingData o in rr)
            {
                DataRow newrow = null;
                if (lookup.ContainsKey(o.ProviderID))
                {
                    // An existing row is updated in place. A new row is appended and its view
                    // registered, so the Tag stays in step with the table.
                    newrow = lookup[o.ProviderID].Row;
                }
                else
                {
                    newrow = dt_RequestingProviders.NewRow();
                }
                newrow["ProviderID"] = o.ProviderID;
                // The display text is "Last, First #ID". For example, LastName "A", FirstName "B"
                // and ProviderID "7" give "A, B #7".
                newrow["Name"] = o.LastName + ", " + o.FirstName + " #" + o.ProviderID;
                // The Data column holds the fetched object itself, which becomes the combo's
                // SelectedValue because ValueMember is Data.
                newrow["Data"] = o;

                if (!lookup.ContainsKey(o.ProviderID))
                {
                    dt_RequestingProviders.Rows.Add(newrow);
                    // This takes the view at the last index, relying on the default view listing
                    // rows in the order they were added.
                    var newRowView = dt_RequestingProviders.DefaultView[dt_RequestingProviders.Rows.Count - 1];
                    lookup.Add(o.ProviderID, newRowView);
                }

                // RPRevision moves forward to the newest RevisionDate seen.
                if (RPRevision == null)
                {
                    RPRevision = o.RevisionDate;
                }
                else if (o.RevisionDate > RPRevision)
                {
                    RPRevision = o.RevisionDate;
                }
            }

            //revision check
            var progAuditTrail = new AuditTrail();
            var plPrimary = new List<Tuple<string, DateTime>>();
            // This reads the last hour of audit trail entries for this office in the category
            // passed here. Each entry lists primary IDs with their revision dates.
            var primaryData = progAuditTrail.GetAuditTrails(new List<string> { SelectedOffice.OfficeID }, "", (int)AuditTrail.OperationTypeParameters.UPDATE, (int)AuditTrail.TableNameParameters.ProvidersRequesting, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null);

            foreach (AuditTrailData atdRow in primaryData)
            {
                // Each audit entry's PrimaryIds XML is read as PrimaryIds/table. Every child there
                // holds a UID and a RevisionDate element.
                foreach (var primaryRow in atdRow.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                {
                    var UID = ((primaryRow as XElement).Element("UID")).Value;
                    var dateTime = DataConversion.ToDateTime((primaryRow as XElement).Element("RevisionDate").Value);
                    plPrimary.Add(new Tuple<string, DateTime>(UID, dateTime));
                }
            }

            var drDeletions = new List<DataRow>();

            // Rows whose IDs appear in that audit trail with a newer revision are
            // removed from the table and the Tag. Deletions are collected first because rows
            // cannot be removed while the collection is being enumerated.
            if (plPrimary.Count > 0)
            {
                foreach (DataRow drRow in dt_RequestingProviders.Rows)
                {
                    //This cast used to throw exceptions whenever it got an object of type DBNull. I have converted these to nulls to
                    //avoid having to do exception handling, but any later code that uses this object will have to be aware of that risk
                    var rowData = drRow["Data"].GetType() != typeof(DBNull) ? (clsProvidersRequestingData)drRow["Data"] : null;

                    //If the new data has a revision date, check if this row is on the list of updated rows in the 
                    //revision data
                    if (rowData?.RevisionDate != null)
                    {
                        // Both times are cut to whole seconds before comparing. For example,
                        // 10:15:30.7 becomes 10:15:30, so values differing only in sub-second
                        // parts compare equal and the row is kept.
                        if (plPrimary.Exists(del => del.Item1 == rowData.ProviderID && del.Item2.AddTicks(-del.Item2.Ticks % TimeSpan.TicksPerSecond) > rowData.RevisionDate.AddTicks(-rowData.RevisionDate.Ticks % TimeSpan.TicksPerSecond)))
                        {
                            // The Tag entry is removed at once, while the row itself is removed
                            // only after the scan over the table ends.
                            drDeletions.Add(drRow);
                            ((Dictionary<string, DataRowView>)cboRequestingProvider.Tag).Remove(rowData.ProviderID);
                        }
                    }
                }

                //iterate trhough the delete rows, then remove them permanantly
                foreach (var drDelRow in drDeletions)
                {
                    dt_RequestingProviders.Rows.Remove(drDelRow);
                }
            }
        }


        /// <summary>
        /// Same binding as the attending list. ReloadRequestingProviders later merges into the Tag
        /// dictionary built here.
        /// </summary>
        public void loadRequestingProviders()
        {
            cboRequestingProvider.ValueMember = "Data";
            cboRequestingProvider.DisplayMember = "Name";
            cboRequestingProvider.DataSource = dt_RequestingProviders;

            Dictionary<string, DataRowView> lookup = new Dictionary<string, DataRowView>();
            foreach (DataRowView row in cboRequestingProvider.Items)
            {
                lookup.Add((string)row["ProviderID"], row);
            }

            cboRequestingProvider.Tag = lookup;
        }


        

        
        public void SetRequestingProviderInformation(clsProvidersRequestingData ProviderRow, int Tries = 0)
        {
            var ProviderID = "";
            if (ProviderRow != null)
            {
                ProviderID = ProviderRow.ProviderID;
            }

            // Unlike the attending list, this lookup scans the combo items directly, so it works
            // even if the Tag has not been rebuilt.
            var oRow = cboRequestingProvider.Items.Cast<DataRowView>().Where(o => o["ProviderID"].ToString() == ProviderID);
            if (oRow.Any() == false)
            {
                if (Tries < RetryLimit)
                {
                    // Each retry merges newer rows from the server before searching again, at most
                    // RetryLimit times.
                    ReloadRequestingProviders();
                    SetRequestingProviderInformation(ProviderRow, Tries + 1);
                }
                return;
            }

            // When several rows share the ID, the first one in combo order is selected.
            cboRequestingProvider.SelectedItem = oRow.First();
        }

        public void SetRequestingProviderInformation(DataGridViewRow ProviderRow)
        {
            var provRow = (clsProvidersRequestingData)ProviderRow.Cells["Data"].Value;
            SetRequestingProviderInformation(provRow);
        }
        

        private IEnumerable<clsFeeScheduleWithoutXMLData> RunLoadFeeSchedules(DateTime? LastTimestamp)
        {
            return new FeeSchedules().GetFeeSchedulesWithoutXML(SelectedOffice.OfficeID, LastTimestamp);
        }
        

        public void ReloadFeeSchedules()
        {
            // Merges by FeeScheduleID into the main form's table and moves fsRevision forward to
            // the newest RevisionDate returned.
            var rr = RunLoadFeeSchedules(fsRevision);
            var lookup = (Dictionary<string, DataRowView>)cboFeeSchedule.Tag;

            // A null result from the fetch or a missing Tag skips the merge. Fee schedules have no
            // audit-trail removal pass.
            if (lookup != null && rr != null)
            {
                foreach (clsFeeScheduleWithoutXMLData o in rr)
                {
                    DataRow newrow = null;
                    if (lookup.ContainsKey(o.FeeScheduleID))
                    {
                        newrow = lookup[o.FeeScheduleID].Row;
                    }
                    else
                    {
                        newrow = dt_FeeSchedules.NewRow();
                    }
                    newrow["FeeScheduleID"] = o.FeeScheduleID;
                    newrow["Name"] = o.FeeScheduleName;
                    newrow["Data"] = o;

                    if (!lookup.ContainsKey(o.FeeScheduleID))
                    {
                        dt_FeeSchedules.Rows.Add(newrow);
                        var newRowView = dt_FeeSchedules.DefaultView[dt_FeeSchedules.Rows.Count - 1];
                        lookup.Add(o.FeeScheduleID, newRowView);
                    }

                    if (fsRevision == null)
                    {
                        fsRevision = o.RevisionDate;
                    }
                    else if (o.RevisionDate > fsRevision)
                    {
                        fsRevision = o.RevisionDate;
                    }
                }
            }
        }

        private void loadFeeSchedules()
        {
            cboFeeSchedule.DisplayMember = "Name";
            cboFeeSchedule.ValueMember = "Data";
            cboFeeSchedule.DataSource = dt_FeeSchedules;

            Dictionary<string, DataRowView> lookup = new Dictionary<string, DataRowView>();
            foreach (DataRowView row in cboFeeSchedule.Items)
            {
                // Every bound row must hold a string FeeScheduleID, or the cast throws.
                lookup.Add((string)row["FeeScheduleID"], row);
            }

            cboFeeSchedule.Tag = lookup;
        }

        public void SetFeeScheduleInformation(string FeeScheduleID, int Tries = 0)
        {
            // Null, or more than RetryLimit tries, falls back to "", which matches only a row with
            // an empty FeeScheduleID.
            if (FeeScheduleID == null || Tries > RetryLimit)
            {
                FeeScheduleID = "";
            }

            // IDs are compared as text, and DBNull.ToString() is "", so a row with a DBNull ID
            // also matches the "" fallback.
            var oRow = cboFeeSchedule.Items.Cast<DataRowView>().Where(o => o["FeeScheduleID"].ToString() == FeeScheduleID);
            if (oRow.Any() == false)
            {
                if (Tries < RetryLimit)
                {
                    // Each retry merges newer schedules before searching again. Example: an ID
                    // added on the server after fsRevision shows up in the first merge and is
                    // selected on the call with Tries 1.
                    ReloadFeeSchedules();
                    SetFeeScheduleInformation(FeeScheduleID, Tries+1);
                }
                return;
            }

            cboFeeSchedule.SelectedItem = oRow.First();
        }

        public void SetFeeScheduleInformation(clsFeeScheduleWithoutXMLData FeeScheduleRow, int Tries = 0)
        {
            var FeeScheduleID = "";
            if (FeeScheduleRow != null && Tries < RetryLimit)
            {
                FeeScheduleID = FeeScheduleRow.FeeScheduleID;
            }
            // Tries is not passed on, so the string overload starts its own count at 0.
            SetFeeScheduleInformation(FeeScheduleID);
        }

        /// <summary>
        /// Same as the overload above, for the full fee-schedule type. Only its FeeScheduleID is
        /// used.
        /// </summary>
        public void SetFeeScheduleInformation(clsFeeScheduleData FeeScheduleRow, int Tries = 0)
        {
            var FeeScheduleID = "";
            if (FeeScheduleRow != null && Tries < RetryLimit)
            {
                FeeScheduleID = FeeScheduleRow.FeeScheduleID;
            }
            SetFeeScheduleInformation(FeeScheduleID);
        }
        

        private IEnumerable<clsPayorsData> RunLoadPayors(DateTime? LastTimestamp)
        {
            return new Payors().GetPayors(SelectedOffice.OfficeID, LastTimestamp);
        }

        public void ReloadPayors()
        {
            // Payor rows merge by PayorID in the same way as requesting providers, with
            // payorRevision tracking the newest RevisionDate.
            var rr = RunLoadPayors(payorRevision);
            var lookup = (Dictionary<string, DataRowView>)cboPayor.Tag;

            if (lookup == null)
            {
                return;
            }
            foreach (clsPayorsData o in rr)
            {
                DataRow newrow = null;
                if (lookup.ContainsKey(o.PayorID))
                {
                    newrow = lookup[o.PayorID].Row;
                }
                else
                {
                    newrow = dt_Payors.NewRow();
                }
                newrow["PayorID"] = o.PayorID;
                newrow["Name"] = o.PayorName;
                // A null default fee schedule is stored as "" so the column always holds a string.
                newrow["DefaultFeeSchedule"] = o.DefaultFeeScheduleID == null ? "" : o.DefaultFeeScheduleID;
                newrow["Data"] = o;

                if (!lookup.ContainsKey(o.PayorID))
                {
                    dt_Payors.Rows.Add(newrow);
                    var newRowView = dt_Payors.DefaultView[dt_Payors.Rows.Count - 1];
                    lookup.Add(o.PayorID, newRowView);
                }
                
                if (payorRevision == null)
                {
                    payorRevision = o.RevisionDate;
                }
                else if (o.RevisionDate > payorRevision)
                {
                    payorRevision = o.RevisionDate;
                }
                
            }

            //revision check
            var progAuditTrail = new AuditTrail();
            var plPrimary = new List<Tuple<string, DateTime>>();
            var OfficeID = new List<string>();
            OfficeID.Add(SelectedOffice.OfficeID);
            // Same removal pass as requesting providers, for the payor category of the audit
            // trail.
            var primaryData = progAuditTrail.GetAuditTrails(OfficeID, "", (int)AuditTrail.OperationTypeParameters.UPDATE, (int)AuditTrail.TableNameParameters.Payors, DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, null);

            foreach (AuditTrailData atdRow in primaryData)
            {
                foreach (var primaryRow in atdRow.PrimaryIds.Element("PrimaryIds").Element("table").Nodes())
                {
                    var UID = ((primaryRow as XElement).Element("UID")).Value;
                    var dateTime = DataConversion.ToDateTime((primaryRow as XElement).Element("RevisionDate").Value);
                    plPrimary.Add(new Tuple<string, DateTime>(UID, dateTime));
                }
            }

            var drDeletions = new List<DataRow>();

            if (plPrimary.Count > 0)
            {
                foreach (DataRow drRow in dt_Payors.Rows)
                {
                    //This cast used to throw exceptions whenever it got an object of type DBNull. I have converted these to nulls to
                    //avoid having to do exception handling, but any later code that uses this object will have to be aware of that risk
                    var rowData = drRow["Data"].GetType() != typeof(DBNull) ? (clsPayorsData)drRow["Data"] : null;

                    //If the new data has a revision date, check if this row is on the list of updated rows in the 
                    //revision data
                    if (rowData?.RevisionDate != null)
                    {
                        // Same whole-second test as for requesting providers. Example: an audit
                        // time of 10:15:31.2 against a row revision of 10:15:30.9 compares
                        // 10:15:31 > 10:15:30, so the payor row is removed.
                        if (plPrimary.Exists(del => del.Item1 == rowData.PayorID && del.Item2.AddTicks(-del.Item2.Ticks % TimeSpan.TicksPerSecond) > rowData.RevisionDate.AddTicks(-rowData.RevisionDate.Ticks % TimeSpan.TicksPerSecond)))
                        {
                            drDeletions.Add(drRow);
                            ((Dictionary<string, DataRowView>)cboPayor.Tag).Remove(rowData.PayorID);
                        }
                    }
                }

                //iterate trhough the delete rows, then remove them permanantly
                foreach (var drDelRow in drDeletions)
                {
                    dt_Payors.Rows.Remove(drDelRow);
                }
            }
        }


        public void loadPayors()
        {
            cboPayor.ValueMember = "Data";
            cboPayor.DisplayMember = "Name";
            cboPayor.DataSource = dt_Payors;

            Dictionary<string, DataRowView> lookup = new Dictionary<string, DataRowView>();
            foreach (DataRowView row in cboPayor.Items)
            {
                lookup.Add((string)row["PayorID"], row);
            }

            cboPayor.Tag = lookup;
        }


        
        /// <summary>
        /// When the limit is reached, the ID becomes "", which matches a row whose PayorID is empty
        /// or DBNull.
        /// </summary>
        public void SetPayorInformation(clsPayorsData ProviderRow, int Tries = 0)
        {
            var PayorID = "";
            if (ProviderRow != null && Tries < RetryLimit)
            {
                PayorID = ProviderRow.PayorID;
            }

            var oRow = cboPayor.Items.Cast<DataRowView>().Where(o => o["PayorID"].ToString() == PayorID);
            if (oRow.Any() == false)
            {
                if (Tries < RetryLimit)
                {
                    ReloadPayors();
                    SetPayorInformation(ProviderRow, Tries + 1);
                }
                return;
            }

            // Selecting raises cboPayor_SelectedIndexChanged, which may also select the payor's
            // default fee schedule when none is set yet.
            cboPayor.SelectedItem = oRow.First();
        }
        

        /// <summary>
        /// The four DropDown handlers intentionally do nothing. New items come only from the
        /// placeholder row.
        /// </summary>
        private void cboAttendingProvider_DropDown(object sender, EventArgs e)
        {
            //no one should be adding a new management item from the attending provider drop down
            return;
        }

        private void cboRequestingProvider_DropDown(object sender, EventArgs e)
        {
            //this should not be a relevant drop down to make this call from
            return;
        }

        private void cboFeeSchedule_DropDown(object sender, EventArgs e)
        {
            //this should not be a relevant drop down to make this call from
            return;
        }

        private void cboPayor_DropDown(object sender, EventArgs e)
        {
            //this should not be a relevant drop down to make this call from
            return;
        }

        #region Button Functions

        /// <summary>
        /// The order matters: the record exists before the lists are bound, the code sources before
        /// the procedure controls, and the record's fields are filled last from the bound combos.
        /// </summary>
        private void frmAuditPrep_Load(object sender, EventArgs e)
        {
            cls_LoadingImage = new clsLoadingImage(this);
            cls_LoadingImage.ShowWorkingImage(false);

            // The form locks when the main form locks. The handler is removed in FormClosed.
            frm_Main.onLock += this.Lock;
            xml_AuditPrep = new clsAuditPrepXML();
            // The backing field is assigned directly, so HandleAuditPrepChange does not run before
            // the procedure controls exist.
            _cls_VisitAuditPrepData = new clsVisitAuditPrepData(SelectedOffice, SelectedUser, DateTime.Now);

            // Office lists must be bound, which builds their Tag lookups, before any
            // Set...Information call uses them.
            LoadOfficeData();
            cls_Patient = new Mibemex.DataAccess.Office.Patient.Patient();
            inteliNote = new clsDocumentEditorXML();

            // The stopwatches only time each phase and print it to the console. The last figure
            // printed covers the rest of Load.
            var loadStopwatch = new System.Diagnostics.Stopwatch();
            long _time = 0;
            loadStopwatch.Restart();
            // The provided code sources must be built before the E/M and procedure controls are
            // created, because those controls read them.
            LoadProvidedData();
            AddEMProcedure();
            loadStopwatch.Stop();
            _time = loadStopwatch.ElapsedMilliseconds;
            Console.WriteLine("load EMProcedure: {0}", _time);
            loadStopwatch.Restart();
            AddProcedure(false);
            loadStopwatch.Stop();
            _time = loadStopwatch.ElapsedMilliseconds;
            Console.WriteLine("load Other Procedures: {0}", _time);
            loadStopwatch.Restart();

            // Clearing the DOB raises dtpDOB_ValueChanged, which returns at once because the
            // record has no patient yet.
            dtpDOB.Value = null;
            
            // Only users with this permission may edit patient details or create new patients (see
            // txtPatientID_TextChanged).
            CanEditPatient = SelectedUser.HasPermission("c586d1a3787c4fdc9cd342ed6534f67b");
            txtLastName.Enabled = CanEditPatient;
            txtFirstName.Enabled = CanEditPatient;
            rbtnMale.Enabled = CanEditPatient;
            rbtnFemale.Enabled = CanEditPatient;
            rbtnOther.Enabled = CanEditPatient;
            rbtnUnknown.Enabled = CanEditPatient;
            dtpDOB.Enabled = CanEditPatient;

            // The place-of-service radios start from the office default. rbtnNonFacility's handler
            // copies each change into the record.
            rbtnFacility.Checked = SelectedOffice.RVUFacility;
            rbtnNonFacility.Checked = !SelectedOffice.RVUFacility;

            rtbNotes.IsSpellingAutoEnabled = true;

            #region ToolTips
            ToolTip AuditPrepToolTip = new ToolTip();
            AuditPrepToolTip.SetToolTip(bttnBold, "Bold (Ctrl+B)");
            AuditPrepToolTip.SetToolTip(bttnItalic, "Italic (Ctrl+I)");
            AuditPrepToolTip.SetToolTip(bttnUnderline, "Underline (Ctrl+U)");
            AuditPrepToolTip.SetToolTip(bttnStrikeout, "Strikeout (Ctrl+K)");
            AuditPrepToolTip.SetToolTip(bttnLeftJustify, "Align Left (Ctrl+L)");
            AuditPrepToolTip.SetToolTip(bttnCenterJustify, "Align Center (Ctrl+E)");
            AuditPrepToolTip.SetToolTip(bttnRightJustify, "Align Right (Ctrl+R)");
            AuditPrepToolTip.SetToolTip(bttnCut, "Cut (Ctrl+X)");
            AuditPrepToolTip.SetToolTip(bttnCopy, "Copy (Ctrl+C)");
            AuditPrepToolTip.SetToolTip(bttnPaste, "Paste (Ctrl+V)");
            AuditPrepToolTip.SetToolTip(bttnPasteText, "Paste Text Only (Ctrl+Shift+V)");
            AuditPrepToolTip.SetToolTip(bttnFont, "Font…");
            AuditPrepToolTip.SetToolTip(bttnFontColor, "Font Color…");
            AuditPrepToolTip.SetToolTip(bttnSpell, "Spell Check…");
            AuditPrepToolTip.SetToolTip(bttnAttachDocumentation, "Attach Documentation");
            #endregion

            frm_Main.Preferences.LoadFont(rtbNotes);
            SetFontText();
            // The color swatch starts at the notes' current selection color.
            picFontColor.BackColor = rtbNotes.SelectionColor;

            dtpDOB.Value = null;
            loadStopwatch.Stop();
            _time = loadStopwatch.ElapsedMilliseconds;

            // The documentation button and the attached-document display are shown only when the
            // editor is enabled globally.
            var isEnabled = MibemexVariables.GetData<bool>("IsEditorEnabled");
            bttnAttachDocumentation.Visible = isEnabled;
            txtDocument.Visible = isEnabled;
            label1.Visible = isEnabled;

            //hotfix for AttendingProvider cannot be null.
            // The attending provider is the one chosen (the combo's value is the provider's data).
            cls_VisitAuditPrepData.AttendingProviderID = (cboAttendingProvider.SelectedValue as clsAttendingProviderData)?.ProviderID;
            cls_VisitAuditPrepData.FeeScheduleID = null;
            // Notes start as the macro display's text. Save later replaces them with the notes
            // RTF.
            cls_VisitAuditPrepData.Notes = rtxNoteMacros.Text;
            cls_VisitAuditPrepData.PatientID = null;
            cls_VisitAuditPrepData.PayorID = null;
            cls_VisitAuditPrepData.RequestingProviderID = null;
            // A fresh visit starts as a New patient with no patient, payor, fee schedule or
            // requesting provider.
            cls_VisitAuditPrepData.Status = "New";

            cls_VisitAuditPrepData.OfficeID = SelectedOffice.OfficeID;
            // The record takes the picker's value here, although the record itself was created
            // with DateTime.Now.
            cls_VisitAuditPrepData.VisitDate = VisitDate;
            cls_VisitAuditPrepData.RVUFacility = SelectedOffice.RVUFacility;
            cls_VisitAuditPrepData.AuditedDocumentID = null;
            cls_VisitAuditPrepData.SetUser(SelectedUser);
            Console.WriteLine("the rest: {0}", _time);
            isDirtyDocument = false;
            DisabledToolTip = new ToolTip();
            DisabledToolTip.InitialDelay = 0;
            DisabledToolTip.ShowAlways = false;
            DisabledToolTip.SetToolTip(bttnSave, "A Patient ID is required to save.");
            // Save stays disabled until a patient ID is entered. The tooltip explains why, and
            // frmAuditPrep_MouseMove shows it.
            bttnSave.Enabled = false;

            this.cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Shows or hides the overlay from the current Locked value, then forwards the event with
        /// its original sender to onLock listeners.
        /// </summary>
        private void frm_Main_onLock(object sender, EventArgs e)
        {
            // The overlay panel covers the form while locked, and unlocking sends it behind the
            // controls.
            if (Locked)
            {
                Redacted.BringToFront();
                Redacted.Focus();
            }
            else
            {
                Redacted.SendToBack();
                this.Focus();
            }
            if (this.onLock != null)
            {
                this.onLock(sender, e);
            }
        }

        /// <summary>
        /// The timers only write elapsed milliseconds to the console and do not affect behavior.
        /// </summary>
        private void AddEMProcedure()
        {
            var EMStopwatch = new System.Diagnostics.Stopwatch();
            EMStopwatch.Start();
            {
                // The E/M row starts empty with ordinal -1, and its key is a new GUID in the
                // 32-digit "N" format without hyphens.
                clsVisitProceduresData cls_procedure = new clsVisitProceduresData(true, -1, Guid.NewGuid().ToString("N"), false);


                // The other-procedure root and the E/M control both dock to the top of the
                // container. Both are subscribed to DiagnosisSourceUpdated and unsubscribed in
                // FormClosing.
                ProviderOtherProcRoot = new ctrlEndDxProc(this.frm_Main, null, true, null, null, this);

                ctrl_AuditPrepDxEM = new ctrlEndDxEM(this.frm_Main, null, true, this);
                this.DiagnosisSourceUpdated += ProviderOtherProcRoot.DiagnosisSourceUpdated;
                this.DiagnosisSourceUpdated += ctrl_AuditPrepDxEM.DiagnosisSourceUpdated;

                // Controls docked to the top are laid out from the last one added, so adding the
                // root first and the E/M control second places the E/M row above the other
                // procedures.
                ProviderOtherProcRoot.Dock = DockStyle.Top;
                ctrl_AuditPrepDxEM.Dock = DockStyle.Top;
                ctrl_AuditPrepDxEM.Data = cls_procedure;
            }
            EMStopwatch.Stop();
            {
                long _time = EMStopwatch.ElapsedMilliseconds;
                Console.WriteLine("making ctrlEndDXEM: {0}", _time);
            }
            EMStopwatch.Restart();
            // Modifiers are not shown in the panel for this E/M row.
            ctrl_AuditPrepDxEM.shouldAddModifiersToPanel = false;
            EMStopwatch.Stop();
            {
                long _time = EMStopwatch.ElapsedMilliseconds;
                Console.WriteLine("setting values for it: {0}", _time);
            }
            EMStopwatch.Restart();
            EMStopwatch.Stop();
            {
                long _time = EMStopwatch.ElapsedMilliseconds;
                Console.WriteLine("adding procedure: {0}", _time);
            }
            EMStopwatch.Restart();
            // ProviderEM and ctrl_AuditPrepDxEM refer to the same control. Save reads its Data
            // through ProviderEM.
            ProviderEM = ctrl_AuditPrepDxEM;

            pnlDxProcContainer.Controls.Add(ProviderOtherProcRoot);
            pnlDxProcContainer.Controls.Add(ctrl_AuditPrepDxEM);
            EMStopwatch.Stop();
            {
                long _time = EMStopwatch.ElapsedMilliseconds;
                Console.WriteLine("adding to controls: {0}", _time);
            }
        }

        private void AddProcedure(bool _IsPrimary)
        {

        }


        /// <summary>
        /// Looks up the trimmed ID. It puts either a clone of the known patient or a new blank
        /// patient on the record, then pushes that patient into the controls.
        /// </summary>
        private void GetPatientDataFromLookup(bool _IsLoading)
        {
            // Programmatic fills set _isLoading, so no lookup happens while controls are being
            // populated.
            if (_IsLoading) return;
            clsPatientData oPatient;
            var PatientID = this.PatientID;
            var FirstName = "";
            var LastName = "";
            DateTime? DOB = null;
            var isKnownPatient = false;

            //check lookup for PatientID            
            var patID = PatientID.Trim();
            if (patientLookup.Keys.Contains(patID))
            {
                // A clone is used so edits on this screen do not change the shared cached patient
                // until it is saved.
                oPatient = patientLookup[patID].Clone();
                FirstName = oPatient.FirstName;
                LastName = oPatient.LastName;
                DOB = DataConversion.ToDateTime(oPatient.DOB);
                isKnownPatient = true;
                cls_VisitAuditPrepData.Status = "Established";
                cls_VisitAuditPrepData.PatientID = oPatient.PatientID;
                cls_VisitAuditPrepData.Patient = oPatient;
            }
            else
            {
                FirstName = "";
                LastName = "";
                DOB = null;
                isKnownPatient = false;
                cls_VisitAuditPrepData.Status = "New";
                cls_VisitAuditPrepData.PatientID = PatientID;
                // An unknown ID starts a new patient record for this office with gender Unknown
                // and no DOB. Save stores it through SavePatient.
                cls_VisitAuditPrepData.Patient = new clsPatientData() { 
                    PatientID = PatientID,
                    FirstName = FirstName,
                    LastName = LastName,
                    Gender = "Unknown",
                    DOB = null,
                    OfficeID = this.SelectedOffice.OfficeID,
                    Revision = 1,
                    RevisionDate = AuditTrail.GetTimeStamp(false)
                };
            }

            SetPatientInformation(cls_VisitAuditPrepData.Patient);

            // SetPatientInformation has already set the radios from the shared lookup. They are
            // applied again only if they disagree with what this lookup found.
            if (rbtnEstablished.Checked != isKnownPatient)
            {
                rbtnNew.Checked = !isKnownPatient;
                rbtnEstablished.Checked = isKnownPatient;
            }
        }

        /// <summary>
        /// Sender is a clsPatientData snapshot built from the current boxes, with DOB formatted
        /// yyyy-MM-dd.
        /// </summary>
        public event EventHandler onPatientChange;
        /// <summary>
        /// Sender is a Tuple holding the attending providers table and the combo's current text.
        /// </summary>
        public event EventHandler onProviderListUpdate;
        /// <summary>
        /// Sender is the macro list passed to SetNoteMacros.
        /// </summary>
        public event EventHandler onNoteMacroUpdate;

        private void txtPatientID_TextChanged(object sender, EventArgs e)
        {
            // The flag is set before the lookup and cleared afterwards, so the nested handlers
            // skip their onPatientChange notifications and only this handler sends one.
            patDataChangedFromID_TextChanged = true;
            // _isLoading is passed in, so an ID change made by SetPatientInformation itself skips
            // the lookup.
            GetPatientDataFromLookup(_isLoading);

            if (onPatientChange != null)
            {
                var pat = new clsPatientData();
                pat.PatientID = this.txtPatientID.Text;
                pat.OfficeID = this.cls_VisitAuditPrepData.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                this.onPatientChange(pat, e);
            }
            patDataChangedFromID_TextChanged = false;

            // An empty or whitespace-only ID always disables Save.
            if (this.txtPatientID.Text.Trim().Length == 0)
            {
                bttnSave.Enabled = false;
                DisabledToolTip.RemoveAll();
                DisabledToolTip.SetToolTip(bttnSave, "A Patient ID is required to save.");
                return;
            }

            // Old tips are removed before a new one is set, so at most one reason is registered
            // for the Save button.
            DisabledToolTip.RemoveAll();
            // Users without patient-edit permission can save only for patients already known to
            // the office.
            if(CanEditPatient == false && cls_VisitAuditPrepData.Patient.isNewPatient == true)
            {
                bttnSave.Enabled = false;
                DisabledToolTip.SetToolTip(bttnSave, "You do not have permission to create new patients.");
                return;
            }
            else if (bttnSave.Enabled == false)
            {
                // Enabling Save resets toolTipShown, so the tip can appear again the next time
                // Save is disabled.
                toolTipShown = false;
                bttnSave.Enabled = true;
            }
        }

        private void bttnCancel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gives the same result as Ctrl+B. A failed style change is caught and reported, then the
        /// button colors follow the actual selection font.
        /// </summary>
        private void bttnBold_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);

            try
            {
                var fonstPreStyle = rtbNotes.SelectionFont.Style;
                // XOR toggles just this style bit and keeps the others. The Font constructor
                // throws when the family does not support the style, or when SelectionFont is null
                // for a mixed selection, and the catch reports it.
                rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Bold);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            rtbNotes.Focus();

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Bold)
            {
                bttnBold.BackColor = Color.Navy;
                bttnBold.ForeColor = Color.White;
            }
            else
            {
                bttnBold.ForeColor = Control.DefaultForeColor;
                bttnBold.BackColor = Control.DefaultBackColor;
                bttnBold.UseVisualStyleBackColor = true;
            }
        }

        /// <summary>
        /// Same as bold, but with the Italic bit.
        /// </summary>
        private void bttnItalic_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);

            try
            {
                var fonstPreStyle = rtbNotes.SelectionFont.Style;
                rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Italic);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            rtbNotes.Focus();

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Italic)
            {
                bttnItalic.BackColor = Color.Navy;
                bttnItalic.ForeColor = Color.White;
            }
            else
            {
                bttnItalic.ForeColor = Control.DefaultForeColor;
                bttnItalic.BackColor = Control.DefaultBackColor;
                bttnItalic.UseVisualStyleBackColor = true;
            }
        }

        private void bttnUnderline_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);

            try
            {
                var fonstPreStyle = rtbNotes.SelectionFont.Style;
                rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Underline);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            rtbNotes.Focus();

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Underline)
            {
                bttnUnderline.BackColor = Color.Navy;
                bttnUnderline.ForeColor = Color.White;
            }
            else
            {
                bttnUnderline.ForeColor = Control.DefaultForeColor;
                bttnUnderline.BackColor = Control.DefaultBackColor;
                bttnUnderline.UseVisualStyleBackColor = true;
            }
        }

        /// <summary>
        /// Strikeout also swaps the button image between the white and black versions to suit the
        /// highlighted or plain background.
        /// </summary>
        private void bttnStrikeout_Click(object sender, EventArgs e)
        {
            HighlightScreenButton((Button)sender, false);

            try
            {
                var fonstPreStyle = rtbNotes.SelectionFont.Style;
                rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Strikeout);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. This option is not available for this font.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            rtbNotes.Focus();

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Strikeout)
            {
                bttnStrikeout.BackColor = Color.Navy;
                bttnStrikeout.ForeColor = Color.White;
                bttnStrikeout.Image = Properties.Resources.StrikeWhite;
            }
            else
            {
                bttnStrikeout.ForeColor = Control.DefaultForeColor;
                bttnStrikeout.BackColor = Control.DefaultBackColor;
                bttnStrikeout.UseVisualStyleBackColor = true;
                bttnStrikeout.Image = Properties.Resources.StrikeBlack;
            }
        }

        /// <summary>
        /// The three alignment buttons act as a group: the chosen one turns navy with a white icon,
        /// and the other two return to default colors and black icons.
        /// </summary>
        private void bttnLeftJustify_Click(object sender, EventArgs e)
        {
            bttnLeftJustify.BackColor = Color.Navy;
            bttnLeftJustify.Image = Properties.Resources.LeftWhite;

            bttnCenterJustify.BackColor = Control.DefaultBackColor;
            bttnCenterJustify.UseVisualStyleBackColor = true;
            bttnCenterJustify.Image = Properties.Resources.CenterBlack;

            bttnRightJustify.BackColor = Control.DefaultBackColor;
            bttnRightJustify.UseVisualStyleBackColor = true;
            bttnRightJustify.Image = Properties.Resources.RightBlack;

            rtbNotes.SelectionAlignment = HorizontalAlignment.Left;
            rtbNotes.Focus();
        }

        private void bttnCenterJustify_Click(object sender, EventArgs e)
        {
            bttnCenterJustify.BackColor = Color.Navy;
            bttnCenterJustify.Image = Properties.Resources.CenterWhite;

            bttnLeftJustify.BackColor = Control.DefaultBackColor;
            bttnLeftJustify.UseVisualStyleBackColor = true;
            bttnLeftJustify.Image = Properties.Resources.LeftBlack;

            bttnRightJustify.BackColor = Control.DefaultBackColor;
            bttnRightJustify.UseVisualStyleBackColor = true;
            bttnRightJustify.Image = Properties.Resources.RightBlack;

            rtbNotes.SelectionAlignment = HorizontalAlignment.Center;
            rtbNotes.Focus();
        }

        private void bttnRightJustify_Click(object sender, EventArgs e)
        {
            bttnRightJustify.BackColor = Color.Navy;
            bttnRightJustify.Image = Properties.Resources.RightWhite;

            bttnLeftJustify.BackColor = Control.DefaultBackColor;
            bttnLeftJustify.UseVisualStyleBackColor = true;
            bttnLeftJustify.Image = Properties.Resources.LeftBlack;

            bttnCenterJustify.BackColor = Control.DefaultBackColor;
            bttnCenterJustify.UseVisualStyleBackColor = true;
            bttnCenterJustify.Image = Properties.Resources.CenterBlack;

            rtbNotes.SelectionAlignment = HorizontalAlignment.Right;
            rtbNotes.Focus();
        }

        private void bttnFont_Click(object sender, EventArgs e)
        {
            FontSelect();
        }

        private void FontSelect()
        {
            // The dialog opens on the selection's current font.
            fntDialogAuditPrep.Font = rtbNotes.SelectionFont;

            //verifies that the selected font is compatible
            try
            {
                // The dialog reopens after each failure until a compatible font is chosen or the
                // dialog is cancelled. The chosen font also becomes the saved default.
                if (fntDialogAuditPrep.ShowDialog() == DialogResult.OK)
                {
                    rtbNotes.SelectionFont = fntDialogAuditPrep.Font;
                    frm_Main.Preferences.SaveFont(fntDialogAuditPrep.Font);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(this, "Font not changed. Please choose a different font.", "Incompatible Font Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FontSelect();
            }

            rtbNotes.Focus();
            // Refreshes the font labels and toolbar buttons after the change.
            NoteMacroButtonFunctions();
        }

        private void bttnFontColor_Click(object sender, EventArgs e)
        {
            clrAuditPrepDlg.Color = rtbNotes.SelectionColor;

            if (clrAuditPrepDlg.ShowDialog(this) == DialogResult.OK)
            {
                rtbNotes.SelectionColor = clrAuditPrepDlg.Color;
            }
            rtbNotes.Focus();
            NoteMacroButtonFunctions();
        }

        public void InteliNotePatientChange(object sender, EventArgs e)
        {
            // The editor passes the patient ID string as sender. Setting the text runs the normal
            // TextChanged lookup.
            txtPatientID.Text = (string)sender;
        }
        public void InteliNoteProviderIndexChange(object sender, EventArgs e)
        {
            providerChangedByInteliNote = true;
            // On a drop-down-list combo, setting Text selects the item whose display text matches,
            // which raises the selection handler while the flag is set.
            cboAttendingProvider.Text = (string)sender;
            providerChangedByInteliNote = false;
        }

        /// <summary>
        /// _isUpdatingVisit is passed to management unchanged.
        /// </summary>
        private void ShowManagement(string tabName, bool _isUpdatingVisit = true)
        {
            
            // The management dialog is modal and disposed on exit. Its event handlers are detached
            // before disposal.
            using (var frmManagement = new frmManagement(tabName, SelectedOffice, SelectedUser, this, null, null, this, frm_Main.PollTimer, frm_Main.IdleTimer, _isUpdatingVisit))
            {
                frmManagement.onDataChange += frm_Management_onDataChange;
                frmManagement.onUnlock += this.Unlock;
                // ShowDialog blocks until management closes. Data changes made meanwhile are
                // passed on through frm_Management_onDataChange.
                var DialogResult = frmManagement.ShowDialog(this);
                // Abort from management exits the whole application.
                if (DialogResult == System.Windows.Forms.DialogResult.Abort)
                {
                    frm_Main.aborting = true;
                    Application.Exit();
                }
                else
                {
                    // When management leaves a combo on a row with no Data (such as the
                    // placeholder), the selection goes back to the first item. That prevents the
                    // placeholder from reopening management.
                    if (cboAttendingProvider.SelectedValue is System.DBNull &&
                        cboAttendingProvider.SelectedIndex > 0)
                    {
                        cboAttendingProvider.SelectedIndex = 0;
                    }
                    if (cboRequestingProvider.SelectedValue is System.DBNull &&
                        cboRequestingProvider.SelectedIndex > 0)
                    {
                        cboRequestingProvider.SelectedIndex = 0;
                    }
                    if (cboFeeSchedule.SelectedValue is System.DBNull &&
                        cboFeeSchedule.SelectedIndex > 0)
                    {
                        cboFeeSchedule.SelectedIndex = 0;
                    }
                    if (cboPayor.SelectedValue is System.DBNull &&
                        cboPayor.SelectedIndex > 0)
                    {
                        cboPayor.SelectedIndex = 0;
                    }
                }

                frmManagement.onDataChange -= frm_Management_onDataChange;
                frmManagement.onUnlock -= this.Unlock;
            }
        }

        private void bttnNoteMacros_Click(object sender, EventArgs e)
        {
            if (Locked == true)
            {
                return;
            }
            ShowManagement("Note Macros");
        }

        private void rtbNotes_MouseUp(object sender, MouseEventArgs e)
        {
            NoteMacroButtonFunctions();
        }

        private void rtbNotes_KeyUp(object sender, KeyEventArgs e)
        {
            NoteMacroButtonFunctions();
            if (e.KeyCode == Keys.Space)
            {
                // Spell-check underlining is repainted at word boundaries.
                rtbNotes.CustomPaint();
            }
        }

        /// <summary>
        /// Syncs the toolbar to the caret: the font labels, style buttons, color swatch and
        /// alignment buttons all reflect the current selection.
        /// </summary>
        private void NoteMacroButtonFunctions()
        {
            SetFontText();

            // SelectionFont is null when the selection spans mixed fonts, so style buttons are
            // disabled then.
            if (rtbNotes.SelectionFont != null)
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

            picFontColor.BackColor = rtbNotes.SelectionColor;

            //center, justify, and right button
            if (rtbNotes.SelectionAlignment == HorizontalAlignment.Right)
            {
                bttnRightJustify.BackColor = Color.Navy;
                bttnRightJustify.Image = Properties.Resources.RightWhite;

                bttnLeftJustify.BackColor = Control.DefaultBackColor;
                bttnLeftJustify.UseVisualStyleBackColor = true;
                bttnLeftJustify.Image = Properties.Resources.LeftBlack;

                bttnCenterJustify.BackColor = Control.DefaultBackColor;
                bttnCenterJustify.UseVisualStyleBackColor = true;
                bttnCenterJustify.Image = Properties.Resources.CenterBlack;
            }
            else if (rtbNotes.SelectionAlignment == HorizontalAlignment.Center)
            {
                bttnCenterJustify.BackColor = Color.Navy;
                bttnCenterJustify.Image = Properties.Resources.CenterWhite;

                bttnLeftJustify.BackColor = Control.DefaultBackColor;
                bttnLeftJustify.UseVisualStyleBackColor = true;
                bttnLeftJustify.Image = Properties.Resources.LeftBlack;

                bttnRightJustify.BackColor = Control.DefaultBackColor;
                bttnRightJustify.UseVisualStyleBackColor = true;
                bttnRightJustify.Image = Properties.Resources.RightBlack;
            }
            else
            {
                // Any alignment other than Right or Center highlights the left button.
                bttnLeftJustify.BackColor = Color.Navy;
                bttnLeftJustify.Image = Properties.Resources.LeftWhite;

                bttnCenterJustify.BackColor = Control.DefaultBackColor;
                bttnCenterJustify.UseVisualStyleBackColor = true;
                bttnCenterJustify.Image = Properties.Resources.CenterBlack;

                bttnRightJustify.BackColor = Control.DefaultBackColor;
                bttnRightJustify.UseVisualStyleBackColor = true;
                bttnRightJustify.Image = Properties.Resources.RightBlack;
            }

            //bold, italic, underline and strikeout button functions
            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Bold)
            {
                bttnBold.BackColor = Color.Navy;
                bttnBold.ForeColor = Color.White;
            }
            else
            {
                bttnBold.ForeColor = Control.DefaultForeColor;
                bttnBold.BackColor = Control.DefaultBackColor;
                bttnBold.UseVisualStyleBackColor = true;
            }

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Italic)
            {
                bttnItalic.BackColor = Color.Navy;
                bttnItalic.ForeColor = Color.White;
            }
            else
            {
                bttnItalic.ForeColor = Control.DefaultForeColor;
                bttnItalic.BackColor = Control.DefaultBackColor;
                bttnItalic.UseVisualStyleBackColor = true;
            }

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Underline)
            {
                bttnUnderline.BackColor = Color.Navy;
                bttnUnderline.ForeColor = Color.White;
            }
            else
            {
                bttnUnderline.ForeColor = Control.DefaultForeColor;
                bttnUnderline.BackColor = Control.DefaultBackColor;
                bttnUnderline.UseVisualStyleBackColor = true;
            }

            if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Strikeout)
            {
                bttnStrikeout.BackColor = Color.Navy;
                bttnStrikeout.ForeColor = Color.White;
                bttnStrikeout.Image = Properties.Resources.StrikeWhite;
            }
            else
            {
                bttnStrikeout.ForeColor = Control.DefaultForeColor;
                bttnStrikeout.BackColor = Control.DefaultBackColor;
                bttnStrikeout.UseVisualStyleBackColor = true;
                bttnStrikeout.Image = Properties.Resources.StrikeBlack;
            }
        }

        /// <summary>
        /// Blank labels mean the selection spans more than one font.
        /// </summary>
        private void SetFontText()
        {
            if (rtbNotes.SelectionFont != null)
            {
                lblFontName.Text = rtbNotes.SelectionFont.Name;
                // Size is shown in points.
                var size = rtbNotes.SelectionFont.SizeInPoints;
                lblShowFontSize.Text = size.ToString();
            }
            else
            {
                lblFontName.Text = "";
                lblShowFontSize.Text = "";
            }
        }

        private void bttnSpell_Click(object sender, EventArgs e)
        {
            this.rtbNotes.Focus();
            // Opens the spelling library's check-all window through its shared wrapper instance.
            NHunspellComponent.Spelling.NHunspellWrapper.Instance.ShowCheckAllWindow();
        }

        private void rtbNotes_KeyDown(object sender, KeyEventArgs e)
        {
            // Only plain Ctrl shortcuts are handled. Ctrl+Shift combinations fall through.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.B:
                        if (rtbNotes.SelectionFont != null)
                        {
                            var fonstPreStyle = rtbNotes.SelectionFont.Style;
                            rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Bold);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtbNotes.Focus();

                        if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Bold)
                        {
                            bttnBold.BackColor = Color.Navy;
                            bttnBold.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnBold.ForeColor = Control.DefaultForeColor;
                            bttnBold.BackColor = Control.DefaultBackColor;
                            bttnBold.UseVisualStyleBackColor = true;
                        }
                        break;

                    case Keys.I:
                        try
                        {
                            var fonstPreStyle = rtbNotes.SelectionFont.Style;
                            rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Italic);
                            // The keystroke is suppressed even when the style change fails, so it
                            // never reaches the text box.
                            e.SuppressKeyPress = true;
                        }
                        catch (Exception)
                        {
                            e.SuppressKeyPress = true;
                        }
                        rtbNotes.Focus();

                        if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Italic)
                        {
                            bttnItalic.BackColor = Color.Navy;
                            bttnItalic.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnItalic.ForeColor = Control.DefaultForeColor;
                            bttnItalic.BackColor = Control.DefaultBackColor;
                            bttnItalic.UseVisualStyleBackColor = true;
                        }
                        break;

                    case Keys.U:
                        if (rtbNotes.SelectionFont != null)
                        {
                            var fonstPreStyle = rtbNotes.SelectionFont.Style;
                            rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Underline);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtbNotes.Focus();

                        if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Underline)
                        {
                            bttnUnderline.BackColor = Color.Navy;
                            bttnUnderline.ForeColor = Color.White;
                        }
                        else
                        {
                            bttnUnderline.ForeColor = Control.DefaultForeColor;
                            bttnUnderline.BackColor = Control.DefaultBackColor;
                            bttnUnderline.UseVisualStyleBackColor = true;
                        }
                        break;

                    case Keys.K:
                        if (rtbNotes.SelectionFont != null)
                        {
                            var fonstPreStyle = rtbNotes.SelectionFont.Style;
                            rtbNotes.SelectionFont = new Font(rtbNotes.SelectionFont, fonstPreStyle ^ FontStyle.Strikeout);
                        }
                        else
                        {
                            MessageBox.Show(this, "Font not changed. Only 1 font may be selected at a time.", "Invalid Font Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        rtbNotes.Focus();

                        if (rtbNotes.SelectionFont != null && rtbNotes.SelectionFont.Strikeout)
                        {
                            bttnStrikeout.BackColor = Color.Navy;
                            bttnStrikeout.ForeColor = Color.White;
                            bttnStrikeout.Image = Properties.Resources.StrikeWhite;
                        }
                        else
                        {
                            bttnStrikeout.ForeColor = Control.DefaultForeColor;
                            bttnStrikeout.BackColor = Control.DefaultBackColor;
                            bttnStrikeout.UseVisualStyleBackColor = true;
                            bttnStrikeout.Image = Properties.Resources.StrikeBlack;
                        }
                        break;

                    // Ctrl+E, L and R mirror the three alignment buttons.
                    case Keys.E:
                        bttnCenterJustify.BackColor = Color.Navy;
                        bttnCenterJustify.Image = Properties.Resources.CenterWhite;

                        bttnLeftJustify.BackColor = Control.DefaultBackColor;
                        bttnLeftJustify.UseVisualStyleBackColor = true;
                        bttnLeftJustify.Image = Properties.Resources.LeftBlack;

                        bttnRightJustify.BackColor = Control.DefaultBackColor;
                        bttnRightJustify.UseVisualStyleBackColor = true;
                        bttnRightJustify.Image = Properties.Resources.RightBlack;

                        rtbNotes.SelectionAlignment = HorizontalAlignment.Center;
                        rtbNotes.Focus();
                        break;

                    case Keys.L:
                        bttnLeftJustify.BackColor = Color.Navy;
                        bttnLeftJustify.Image = Properties.Resources.LeftWhite;

                        bttnCenterJustify.BackColor = Control.DefaultBackColor;
                        bttnCenterJustify.UseVisualStyleBackColor = true;
                        bttnCenterJustify.Image = Properties.Resources.CenterBlack;

                        bttnRightJustify.BackColor = Control.DefaultBackColor;
                        bttnRightJustify.UseVisualStyleBackColor = true;
                        bttnRightJustify.Image = Properties.Resources.RightBlack;

                        rtbNotes.SelectionAlignment = HorizontalAlignment.Left;
                        rtbNotes.Focus();
                        break;

                    case Keys.R:
                        bttnRightJustify.BackColor = Color.Navy;
                        bttnRightJustify.Image = Properties.Resources.RightWhite;

                        bttnLeftJustify.BackColor = Control.DefaultBackColor;
                        bttnLeftJustify.UseVisualStyleBackColor = true;
                        bttnLeftJustify.Image = Properties.Resources.LeftBlack;

                        bttnCenterJustify.BackColor = Control.DefaultBackColor;
                        bttnCenterJustify.UseVisualStyleBackColor = true;
                        bttnCenterJustify.Image = Properties.Resources.CenterBlack;

                        rtbNotes.SelectionAlignment = HorizontalAlignment.Right;
                        rtbNotes.Focus();
                        break;
                }
            }
        }

        /// <summary>
        /// All owner-drawn combos share the same drawing and measuring helpers.
        /// </summary>
        private void allComboBoxes_DrawItem(object sender, DrawItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_DrawItem(sender, e);
        }

        private void allComboBoxes_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            clsComboBoxDrawing.ComboBox_MeasureItem(sender, e);
        }

        #endregion

        private void bttnHelpAuditPrep_Click(object sender, EventArgs e)
        {
            // The help button and F1 open the same page.
            frmHelp.ShowHelp("Patient_Screen.htm");
        }

        private void frmAuditPrep_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                frmHelp.ShowHelp("Patient_Screen.htm");
            }
        }

        private void frmAuditPrep_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The editor element list is returned to shared storage for the next screen.
            MibemexVariables.SetData("ElementsToUnsetOnSaveVisitOrLoadDocument", this.lstInteliNoteUnsetVisit);
            this.lstInteliNoteUnsetVisit = null;

            // Open editors are told before the record is cleared.
            if (onAuditPrepChange != null)
            {
                this.onAuditPrepChange(null, e);
            }


            // Setting null runs RunCleanup on the current record, and HandleAuditPrepChange
            // returns without touching controls. isUnload is set next, so the combo handlers
            // ignore the index changes caused by clearing.
            this.cls_VisitAuditPrepData = null;
            isUnload = true;
            ctrl_AuditPrepDxEM.ClearAddons();
            ctrl_AuditPrepDxEM.ClearDiagnosis();
            ctrl_AuditPrepDxEM.ClearModifiers();
            ProviderOtherProcRoot.Clear();

            ClearProvidedData();

            // clear combo sources after data table cleared out
            cboAttendingProvider.DataSource = null;
            cboRequestingProvider.DataSource = null;
            cboFeeSchedule.DataSource = null;
            cboPayor.DataSource = null;
            cboReviewer.DataSource = null;

            // The main form reference is dropped last, because the steps above still read through
            // it.
            frm_Main.onLock -= this.Lock;
            this.frm_Main = null;
        }

        /// <summary>
        /// Ignored while locked and during teardown. Otherwise it copies the selection into the
        /// record, handling no item, the placeholder row and a real provider in turn.
        /// </summary>
        private void cboAttendingProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            if (isUnload == true)
            {
                return;
            }
            // No selected item clears both attending-provider fields.
            if (cboAttendingProvider.SelectedItem == null)
            {
                Console.WriteLine("Null");
                cls_VisitAuditPrepData.AttendingProvider = null;
                cls_VisitAuditPrepData.AttendingProviderID = null;
            }
            else if (cboAttendingProvider.SelectedValue is System.DBNull)
            {
                Console.WriteLine("DBNull");
                cls_VisitAuditPrepData.AttendingProvider = null;
                cls_VisitAuditPrepData.AttendingProviderID = null;
                // A DBNull value with the placeholder key opens management for this area.
                if ((string)((DataRowView)cboAttendingProvider.SelectedItem)["ProviderID"] == FIND_NEW_MANAGEMENT_ITEM)
                {
                    // While management is reloading lists, the placeholder is not acted on and the
                    // selection is reset to the first item.
                    if (Mibemex.Business.Management.frmManagement.isReloadingAny == true)
                    {
                        this.cboAttendingProvider.SelectedIndex = 0;
                        return;
                    }
                    ShowManagement("Attending Provider");
                }
            }
            else
            {
                Console.WriteLine("OldProviderID: {0}", cls_VisitAuditPrepData.AttendingProviderID);
                cls_VisitAuditPrepData.AttendingProvider = (clsAttendingProviderData)cboAttendingProvider.SelectedValue;
                cls_VisitAuditPrepData.AttendingProviderID = cls_VisitAuditPrepData.AttendingProvider.ProviderID;
                //only if there is no existing value automatically set based on changing the attending provider
                if (cls_VisitAuditPrepData.AttendingProvider.FeeScheduleID != null && cls_VisitAuditPrepData.Feeschedule == null && _isLoading == false)
                {
                    // Example: if a payor's default schedule has already set the fee schedule,
                    // choosing a provider leaves that schedule in place.
                    SetFeeScheduleInformation(cls_VisitAuditPrepData.AttendingProvider.FeeScheduleID, 0);
                }
                Console.WriteLine("ProviderID: {0}", cls_VisitAuditPrepData.AttendingProviderID);

            }
            // Listeners are told after every handled change, including the placeholder path,
            // unless the change came from the editor.
            if (onProviderListUpdate != null && providerChangedByInteliNote == false)
            {
                Tuple<DataTable, string> Parameters = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                this.onProviderListUpdate(Parameters, new EventArgs());
            }
        }
        
        /// <summary>
        /// Opens the editor modelessly, with this form as patient host and locker, and wires
        /// patient, provider, lock and abort events in both directions.
        /// </summary>
        private void bttnAttachDocumentation_Click(object sender, EventArgs e)
        {
            frm_Main.ShowInteliNoteCountdown();
            frm idoc = new frm(patient: this, Locker: this, psdPollTimer: frm_Main.PollTimer, psdIdleTimer: frm_Main.IdleTimer, showInteliNoteCursors: frm_Main.Preferences.ShowInteliNoteCursors);
            idoc.onPatientChange += InteliNotePatientChange;
            idoc.onProviderListUpdate += InteliNoteProviderIndexChange;
            idoc.onUnlock += Unlock;
            // Unlocking either form unlocks the other. All of this wiring is removed in
            // frm_Editor_FormClosed.
            onUnlock += idoc.Unlock;
            idoc.onAbort += AbortMibemex;
            // The editor is told when the visit is saved or the form closes.
            onAuditPrepChange += idoc.HandleAuditPrepChanged;
            // Current onProviderListUpdate subscribers receive the provider list once, before the
            // editor is shown.
            if (onProviderListUpdate != null)
            {
                Tuple<DataTable, string> Parameters = new Tuple<DataTable, string>(dt_AttendingProviders, cboAttendingProvider.Text);
                this.onProviderListUpdate(Parameters, new EventArgs());
            }
            idoc.Show(this);
            // FormClosed is attached after Show. Its handler removes every subscription made here
            // and disposes the editor.
            idoc.FormClosed += frm_Editor_FormClosed;

        }

        private void frm_Editor_FormClosed(object sender, FormClosedEventArgs e)
        {
            frm idoc = sender as frm;
            if (idoc != null)
            {
                onAuditPrepChange -= idoc.HandleAuditPrepChanged;
                idoc.onPatientChange -= InteliNotePatientChange;
                idoc.onProviderListUpdate -= InteliNoteProviderIndexChange;
                onUnlock -= idoc.Unlock;
                idoc.onUnlock -= Unlock;
                idoc.onAbort -= AbortMibemex;
                idoc.FormClosed -= frm_Editor_FormClosed;
                // The editor is disposed here because Show does not dispose it when its owner
                // keeps running.
                idoc.Dispose();
            }
            sender = null;
        }

        private void txtFirstName_TextChanged(object sender, EventArgs e)
        {
            // Names cannot be typed before a patient exists, so the box is cleared. This handler
            // runs again with empty text and stops here.
            if (cls_VisitAuditPrepData.Patient == null)
            {
                txtFirstName.Text = "";
                return;
            }
            // The name is written into the record's patient object, which for a known patient is a
            // clone of the lookup entry, not the entry itself.
            cls_VisitAuditPrepData.Patient.FirstName = txtFirstName.Text;
            if (onPatientChange != null && patDataChangedFromID_TextChanged == false)
            {
                var pat = new clsPatientData();
                pat.PatientID = this.txtPatientID.Text.Trim();
                pat.OfficeID = this.cls_VisitAuditPrepData.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                this.onPatientChange(pat, e);
            }
        }

        /// <summary>
        /// Same rules as the first name: blank without a patient, and no notification during an ID
        /// lookup.
        /// </summary>
        private void txtLastName_TextChanged(object sender, EventArgs e)
        {
            if (cls_VisitAuditPrepData.Patient == null)
            {
                txtLastName.Text = "";
                return;
            }

            cls_VisitAuditPrepData.Patient.LastName = txtLastName.Text;
            if (onPatientChange != null && patDataChangedFromID_TextChanged == false)
            {
                var pat = new clsPatientData();
                pat.PatientID = this.txtPatientID.Text.Trim();
                pat.OfficeID = this.cls_VisitAuditPrepData.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                this.onPatientChange(pat, e);
            }
        }

        private void dtpDOB_ValueChanged(object sender, EventArgs e)
        {
            if (cls_VisitAuditPrepData.Patient == null)
            {
                return;
            }
            // A missing value or DateTime.MinValue is stored as "". Other values are stored as the
            // short date string for the current culture.
            cls_VisitAuditPrepData.Patient.DOB = dtpDOB.Value.HasValue ? 
                                                    dtpDOB.Value.Value == DateTime.MinValue ? "" : dtpDOB.Value.Value.ToShortDateString() 
                                            : "";
            if (onPatientChange != null && patDataChangedFromID_TextChanged == false)
            {
                var pat = new clsPatientData();
                pat.PatientID = this.txtPatientID.Text.Trim();
                pat.OfficeID = this.cls_VisitAuditPrepData.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                this.onPatientChange(pat, e);
            }
        }

        private void HandleVisitDateChange()
        {
            // Changes made while picking are deferred. KeyUp or CloseUp replays them once.
            if (this.isDateChange)
            {
                this.needsDateChange = true;
                return;
            }

            bool isNewDate = false;
            // Only a change of calendar day reloads the code lists. A time-only change just
            // updates the stored value.
            if (cls_VisitAuditPrepData.VisitDate.Date != dtpVisitDate.Value.Date)
            {
                isNewDate = true;
            }
            // The stored value changes even for a time-only edit. Example: 10:00 to 14:00 on the
            // same day stores 14:00 but skips LoadProvidedData.
            cls_VisitAuditPrepData.VisitDate = dtpVisitDate.Value;
            if (onVisitDateChange != null)
            {
                // Listeners get the new DateTime as sender and null event args.
                this.onVisitDateChange?.Invoke(dtpVisitDate.Value, null);
            }
            
            if (isNewDate)
            {
                LoadProvidedData();
            }
            dtpVisitDate.Invalidate();
        }

        private void rbtnGender_CheckedChanged(object sender, EventArgs e)
        {
            var rb = (RadioButton)sender;
            // CheckedChanged also fires for the radio being cleared. Only the newly checked one is
            // handled.
            if (!rb.Checked) { return; }

            // Gender is stored as the radio's caption, which CheckPatientGender maps back by its
            // first letter.
            this.Gender = rb.Text;
            // With no patient yet, only the form's Gender property changes.
            if (cls_VisitAuditPrepData.Patient != null)
                cls_VisitAuditPrepData.Patient.Gender = Gender;
            if (onPatientChange != null && patDataChangedFromID_TextChanged == false)
            {
                var pat = new clsPatientData();
                pat.PatientID = this.txtPatientID.Text.Trim();
                pat.OfficeID = this.cls_VisitAuditPrepData.OfficeID;
                pat.FirstName = txtFirstName.Text;
                pat.LastName = txtLastName.Text;
                pat.Gender = Gender;
                pat.DOB = DOB.ToString("yyyy-MM-dd");
                this.onPatientChange(pat, e);
            }
        }

        /// <summary>
        /// This screen has no visit master or service type. These iPatient members always return
        /// null and ignore assignment.
        /// </summary>
        public clsVisitMasterData Visit 
        { 
            get 
            {
                return null; 
            } 
            set { } 
        }

        public Mibemex.DataAccess.Provided.ServiceTypes.clsServiceTypesData Service
        { 
            get { return null; } 
            set { } 
        }

        /// <summary>
        /// Accepted and ignored: the body is empty.
        /// </summary>
        public void SetResidentInformation(clsResidentsData ProviderRow, int Tries = 0)
        {
        }

        /// <summary>
        /// Locks on the lookup dictionary object while the main form's patient control adds the
        /// row.
        /// </summary>
        public void AddPatient(clsPatientData PatientRow)
        {
            lock (patientLookup)
            {
                frm_Main.ctrl_Patient.AddToPatientLookup(PatientRow);
            }
        }

        /// <summary>
        /// Works like the attending handler, but the placeholder path returns early and nothing is
        /// sent to onProviderListUpdate.
        /// </summary>
        private void cboRequestingProvider_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            if (isUnload == true)
            {
                return;
            }
            if (cboRequestingProvider.SelectedItem == null)
            {
                Console.WriteLine("Null");
                cls_VisitAuditPrepData.RequestingProvider = null;
                cls_VisitAuditPrepData.RequestingProviderID = null;
            }
            else if (cboRequestingProvider.SelectedValue is System.DBNull)
            {
                Console.WriteLine("DBNull");
                cls_VisitAuditPrepData.RequestingProvider = null;
                cls_VisitAuditPrepData.RequestingProviderID = null;
                if ((string)((DataRowView)cboRequestingProvider.SelectedItem)["ProviderID"] == FIND_NEW_MANAGEMENT_ITEM)
                {
                    if (Mibemex.Business.Management.frmManagement.isReloadingAny == true)
                    {
                        this.cboRequestingProvider.SelectedIndex = 0;
                        return;
                    }
                    ShowManagement("Requesting Provider");
                    return;
                }
            }
            else
            {
                Console.WriteLine("OldProviderID: {0}", cls_VisitAuditPrepData.RequestingProviderID);
                cls_VisitAuditPrepData.RequestingProvider = (clsProvidersRequestingData)cboRequestingProvider.SelectedValue;
                cls_VisitAuditPrepData.RequestingProviderID = cls_VisitAuditPrepData.RequestingProvider.ProviderID;
                Console.WriteLine("ProviderID: {0}", cls_VisitAuditPrepData.RequestingProviderID);

            }
        }

        /// <summary>
        /// Mirrors the attending handler for payors. A real payor can also trigger its default fee
        /// schedule.
        /// </summary>
        private void cboPayor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            if (isUnload == true)
            {
                return;
            }
            if (cboPayor.SelectedItem == null)
            {
                Console.WriteLine("Null");
                cls_VisitAuditPrepData.Payor = null;
                cls_VisitAuditPrepData.PayorID = null;
            }
            else if (cboPayor.SelectedValue is System.DBNull)
            {
                Console.WriteLine("DBNull");
                cls_VisitAuditPrepData.Payor = null;
                cls_VisitAuditPrepData.PayorID = null;
                if ((string)((DataRowView)cboPayor.SelectedItem)["PayorID"] == FIND_NEW_MANAGEMENT_ITEM)
                {
                    if (Mibemex.Business.Management.frmManagement.isReloadingAny == true)
                    {
                        this.cboPayor.SelectedIndex = 0;
                        return;
                    }
                    ShowManagement("Payor");
                    return;
                }
            }
            else
            {
                Console.WriteLine("OldPayorID: {0}", cls_VisitAuditPrepData.PayorID);
                cls_VisitAuditPrepData.Payor = (clsPayorsData)cboPayor.SelectedValue;
                cls_VisitAuditPrepData.PayorID = cls_VisitAuditPrepData.Payor.PayorID;
                //only if there is no existing value automatically set based on changing the payor
                if (cls_VisitAuditPrepData.Payor.DefaultFeeScheduleID != null && cls_VisitAuditPrepData.Feeschedule == null && _isLoading == false)
                {
                    // The auto-selection sets Feeschedule through
                    // cboFeeSchedule_SelectedIndexChanged, so a later provider or payor change
                    // will not replace it.
                    SetFeeScheduleInformation(cls_VisitAuditPrepData.Payor.DefaultFeeScheduleID, 0);
                }
                Console.WriteLine("PayorID: {0}", cls_VisitAuditPrepData.PayorID);

            }
        }

        /// <summary>
        /// Stores both the schedule object and its ID. The placeholder row opens the Fee Schedule
        /// area of management.
        /// </summary>
        private void cboFeeSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Locked)
            {
                return;
            }
            if (isUnload == true)
            {
                return;
            }
            if (cboFeeSchedule.SelectedItem == null)
            {
                Console.WriteLine("Null");
                cls_VisitAuditPrepData.Feeschedule = null;
                cls_VisitAuditPrepData.FeeScheduleID = null;
            }
            else if (cboFeeSchedule.SelectedValue is System.DBNull)
            {
                Console.WriteLine("DBNull");
                cls_VisitAuditPrepData.Feeschedule = null;
                cls_VisitAuditPrepData.FeeScheduleID = null;
                if ((string)((DataRowView)cboFeeSchedule.SelectedItem)["FeeScheduleID"] == FIND_NEW_MANAGEMENT_ITEM)
                {
                    if (Mibemex.Business.Management.frmManagement.isReloadingAny == true)
                    {
                        this.cboFeeSchedule.SelectedIndex = 0;
                        return;
                    }
                    ShowManagement("Fee Schedule");
                    return;
                }
            }
            else
            {
                Console.WriteLine("OldFeeScheduleID: {0}", cls_VisitAuditPrepData.FeeScheduleID);
                cls_VisitAuditPrepData.FeeScheduleID = ((clsFeeScheduleWithoutXMLData)cboFeeSchedule.SelectedValue).FeeScheduleID;
                cls_VisitAuditPrepData.Feeschedule = (clsFeeScheduleWithoutXMLData)cboFeeSchedule.SelectedValue;
                Console.WriteLine("FeeScheduleID: {0}", cls_VisitAuditPrepData.FeeScheduleID);

            }
        }

        private void rbtnEstablished_CheckedChanged(object sender, EventArgs e)
        {
            // Only the Established radio has a handler, and it fires for both check and uncheck,
            // so status is read from the New radio.
            cls_VisitAuditPrepData.Status = rbtnNew.Checked ? "New" : "Established";
        }

        private void cboReviewer_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void rbtnNonFacility_CheckedChanged(object sender, EventArgs e)
        {
            // Only the non-facility radio has a handler. It fires on both changes, and the value
            // is read from the facility radio.
            cls_VisitAuditPrepData.RVUFacility = rbtnFacility.Checked;
        }

        private void txtPatientID_Leave(object sender, EventArgs e)
        {
            // Leaving the ID box blank while a new patient is pending discards that patient and
            // resets the fields.
            if (cls_VisitAuditPrepData.Patient != null && cls_VisitAuditPrepData.Patient.isNewPatient == true && txtPatientID.Text.Trim() == "")
            {
                this.txtPatientID.Text = "";
                this.txtFirstName.Text = "";
                this.txtLastName.Text = "";
                this.dtpDOB.Value = null;

                rbtnUnknown.Checked = true;
                rbtnEstablished.Checked = false;
                rbtnNew.Checked = true;

                cls_VisitAuditPrepData.Patient = null;
                cls_VisitAuditPrepData.PatientID = null;
            }


        }

        /// <summary>
        /// Clicking the overlay or its label asks for re-authentication. OK unlocks, Abort ends the
        /// form, and any other result leaves it locked.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock frmUnlock = new frmUnlock(SelectedUser))
            {
                var Result = frmUnlock.ShowDialog(this);
                // Abort from the unlock dialog closes this form with Abort.
                if (Result == System.Windows.Forms.DialogResult.OK)
                {
                    Locked = false;
                }
                else if (Result == System.Windows.Forms.DialogResult.Abort)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                }
            }
        }

        public bool Locked 
        {
            get
            {
                return _locked;
            }
            set
            {
                // Lock and Unlock may arrive from the main form or the editor, and Unlock also
                // notifies onUnlock listeners.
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
                        this.onUnlock(this, new EventArgs());
                }
            }
        }
        public event EventHandler onUnlock;
        /// <summary>
        /// Lock raises onLock with this form as sender. Unlock raises onUnlock through the Locked
        /// setter instead.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            this.Locked = true;
            if (onLock != null)
            {
                this.onLock(this, e);
            }
        }
        public event EventHandler onLock;
        public void Unlock(object sender, EventArgs e)
        {
            this.Locked = false;
        }

        /// <summary>
        /// Marks the main form as aborting before exiting, the same steps ShowManagement takes on
        /// Abort.
        /// </summary>
        public void AbortMibemex(object sender, EventArgs e)
        {
            frm_Main.aborting = true;
            Application.Exit();
        }
        
        /// <summary>
        /// oldPatient null means a new patient and writes one "create" row. Otherwise getChanges
        /// fills the shared lstChanges with changed columns, and one "edit" row is written per
        /// column. With no changes, nothing is written.
        /// </summary>
        private void HandlePatientChangeBySave(clsPatientData oldPatient, clsPatientData newPatient)
        {
            List<AuditTrailData> lstAuditTrailRow = new List<AuditTrailData>();
            var auditFactory = new AuditTrail();
            
            // For a created patient, doc stays an empty <table />. For an edit, getAffectedIDs
            // fills it.
            XDocument doc = XDocument.Parse("<table />");
            XDocument primaryIdDoc = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            var xRow = new XElement("row");

            int actionId = 0;
            if (oldPatient != null)
            {
                actionId = 3; /*edit*/
                // lstChanges is a shared static list. It must be read right after getChanges,
                // before any other comparison overwrites it.
                Mibemex.Business.Management.clsManagement.getChanges(oldPatient, newPatient, 2, null);

                var lstChanges = Mibemex.Business.Management.clsManagement.lstChanges;
                if (lstChanges.Count == 0)
                {
                    return;
                }

                // The primary-ID row carries the patient ID as UID, the office, a "Last, First"
                // display name and the revision date as a string.
                xRow.Add(new XElement("UID", newPatient.PatientID));
                xRow.Add(new XElement("OfficeID", newPatient.OfficeID));
                xRow.Add(new XElement("displayedName", newPatient.LastName + ", " + newPatient.FirstName));
                xRow.Add(new XElement("RevisionDate", newPatient.RevisionDate.ToString()));
                auditFactory.getAffectedIDs(newPatient, 2, ref doc);                
                primaryIdDoc.Element("PrimaryIds").Element("table").Add(xRow);

                if (lstChanges != null && lstChanges.Count > 0)
                {
                    foreach (string columnName in lstChanges)
                    {
                        // One audit row per changed column, each sharing the same primary-ID and
                        // affected-ID document objects.
                        var auditPatient = AuditTrail.CreateAuditTrailRow(columnName, actionId, 2, 2, primaryIdDoc);
                        auditPatient.AffectedIDs = doc;
                        lstAuditTrailRow.Add(auditPatient);
                    }
                }
            }
            else
            {
                actionId = 4; /*create*/
                xRow.Add(new XElement("UID", newPatient.PatientID));
                xRow.Add(new XElement("OfficeID", newPatient.OfficeID));
                xRow.Add(new XElement("displayedName", newPatient.LastName + ", " + newPatient.FirstName));
                xRow.Add(new XElement("RevisionDate", newPatient.RevisionDate.ToString()));
                primaryIdDoc.Element("PrimaryIds").Element("table").Add(xRow);

                // A creation is a single audit row recorded under the name "Patient".
                var auditPatient = AuditTrail.CreateAuditTrailRow("Patient", actionId, 2, 2, primaryIdDoc);
                auditPatient.AffectedIDs = doc;
                lstAuditTrailRow.Add(auditPatient);
            }

            // The shared lookup and data-change listeners are updated only when there is something
            // to audit.
            if (lstAuditTrailRow.Count > 0)
            {
                frm_Main.ctrl_Patient.AddToPatientLookup(newPatient);
                // Listeners get "Created" for action 4 and "Edited" otherwise, with Area "Patient"
                // and a null sender.
                OnDataChanged(null, new Mibemex.DataAccess.Office.DataChangeEventArg() { Action = actionId == 4 ? "Created" : "Edited", Area = "Patient" });
            }

            //doesnt respect the same rules as handleCreate, handleEdit so it does not go to those methods, can be confusing to troubleshoot. 
            if (auditFactory.SaveManagementAuditTrail(lstAuditTrailRow, SelectedUser))
            {

                lstAuditTrailRow.Clear();
                return;
            }
            // When the audit trail fails to save, each queued exception is logged and removed.
            while (auditFactory.Exceptions.Count > 0)
            {
                Mibemex.Dialog.frmError.logException(auditFactory.Exceptions.Pop());
            }

        }

        /// <summary>
        /// Re-raises management's change as a new argument object with the same area and action and
        /// a null sender.
        /// </summary>
        private void frm_Management_onDataChange(object sender, Mibemex.DataAccess.Office.DataChangeEventArg e)
        {
            OnDataChanged(null, new Mibemex.DataAccess.Office.DataChangeEventArg { Area = e.Area, Action = e.Action });
        }
        /// <summary>
        /// Initialized with an empty delegate, so it can be invoked without a null check.
        /// </summary>
        public event Mibemex.DataAccess.Office.DataChangeEvent OnDataChanged = delegate { };


        private void frmAuditPrep_MouseMove(object sender, MouseEventArgs e)
        {
            // A disabled button gets no mouse events, so the form detects the pointer over Save
            // and shows the reason once per visit.
            if (bttnSave.Enabled == false && Locked == false)
            {
                // GetChildAtPoint finds only direct children of the form, which is where bttnSave
                // sits. clickBlocker also sends its mouse moves here, and it sits at the form's
                // origin, so its coordinates match.
                var controlOverSaveButton = this.GetChildAtPoint(e.Location);
                if (controlOverSaveButton?.Name == bttnSave.Name)
                {

                    if (toolTipShown == false)
                    {
                        var savedSaveTip = DisabledToolTip.GetToolTip(controlOverSaveButton);
                        // The tip appears 60 pixels right of and 30 pixels below the button's
                        // top-left corner.
                        DisabledToolTip.Show(savedSaveTip, bttnSave, 60, 30);
                        toolTipShown = true;
                    }
                }
                else
                {
                    DisabledToolTip.Hide(bttnSave);
                    toolTipShown = false;
                }
            }
        }

        private void dtpVisitDate_ValueChanged(object sender, EventArgs e)
        {
            // While picking is in progress, the change is only recorded and HandleVisitDateChange
            // runs later.
            if (this.isDateChange == true)
            {
                this.needsDateChange = true;
                return;
            }
            HandleVisitDateChange();
        }

        private void dtpVisitDate_KeyUp(object sender, KeyEventArgs e)
        {
            this.isDateChange = false;
            if (this.needsDateChange == true)
            {
                HandleVisitDateChange();
                return;
            }
        }

        private void dtpVisitDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Holding Up or Down steps through dates. The reload waits until the key is released.
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                this.isDateChange = true;
            }
        }

        private void dtpVisitDate_DropDown(object sender, EventArgs e)
        {
            this.isDateChange = true;
        }

        private void dtpVisitDate_CloseUp(object sender, EventArgs e)
        {
            this.isDateChange = false;
            if (this.needsDateChange == true)
            {
                HandleVisitDateChange();
                return;
            }
        }

        /// <summary>
        /// Example: "FEMALE" lowers to "female", and 'f' checks Female. An empty string yields
        /// '\0', which falls to the default and checks Unknown, while only a null patient or null
        /// gender reaches the null case.
        /// </summary>
        private void CheckPatientGender()
        {
            // Matching uses the first letter, case-insensitive: m, f, o, u. A null or unrecognised
            // value selects Unknown.
            switch (cls_VisitAuditPrepData.Patient?.Gender?.ToLower()?.FirstOrDefault())
            {
                case null:
                    this.rbtnUnknown.Checked = true;
                    break;
                case 'm':
                    this.rbtnMale.Checked = true;
                    break;
                case 'f':
                    this.rbtnFemale.Checked = true;
                    break;
                case 'o':
                    this.rbtnOther.Checked = true;
                    break;
                case 'u':
                default:
                    this.rbtnUnknown.Checked = true;
                    break;
            }
        }
        private void frmAuditPrep_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DisabledToolTip != null)
            {
                // Deactivating the tooltip keeps it from appearing while the form closes.
                this.DisabledToolTip.Active = false;
            }
            // This detaches the handlers added in AddEMProcedure, so the form does not keep the
            // child controls referenced.
            this.DiagnosisSourceUpdated -= ProviderOtherProcRoot.DiagnosisSourceUpdated;
            this.DiagnosisSourceUpdated -= ctrl_AuditPrepDxEM.DiagnosisSourceUpdated;
        }

        /// <summary>
        /// Each clipboard button focuses the notes first, then acts on them. The two paste buttons
        /// use the notes box's own paste methods.
        /// </summary>
        private void bttnCut_Click(object sender, EventArgs e)
        {
            rtbNotes.Focus();
            rtbNotes.Cut();
        }

        private void bttnCopy_Click(object sender, EventArgs e)
        {
            rtbNotes.Focus();
            rtbNotes.Copy();
        }

        private void bttnPaste_Click(object sender, EventArgs e)
        {
            rtbNotes.Focus();
            rtbNotes.CustomPaste();
        }

        private void bttnPasteText_Click(object sender, EventArgs e)
        {
            rtbNotes.Focus();
            rtbNotes.PasteText();
        }

        /// <summary>
        /// Disposes the designer's components container, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        private IContainer components;






        private Button bttnItalic;


        private Button bttnBold;
        private Button bttnUnderline;
        private Button bttnSave;
        private Button bttnCancel;
        private Panel pnlDxProc;
        private Panel panel6;
        private Panel pnlProviderInformation;
        private Button bttnNoteMacros;
        private Panel pnlPatientInformation;
        private GroupBox gboxPatientStatus;
        private RadioButton rbtnEstablished;
        private RadioButton rbtnNew;
        private Button bttnPatientID;
        private GroupBox gboxPatientGender;
        private RadioButton rbtnFemale;
        private RadioButton rbtnMale;
        private TextBox txtLastName;
        private Label lblLastName;
        private Label lblDOB;
        private TextBox txtFirstName;
        private Label lblFirstName;
        private TextBox txtPatientID;
        private ComboBox cboReviewer;
        private ComboBox cboRequestingProvider;
        private DateTimePicker dtpVisitDate;
        private ComboBox cboAttendingProvider;
        private Label lblReviewer;
        private Label lblVisitDate;
        private Label lblRequestingProvider;
        private Label lblAttendingProvider;
        private ComboBox cboPayor;
        private Label lblPayor;
        private ComboBox cboFeeSchedule;
        private Label lblFeeSchedule;
        private Panel pnlDxProcContainer;

        private GroupBox gboxRVU;
        private RadioButton rbtnNonFacility;
        private RadioButton rbtnFacility;
        private Button bttnStrikeout;

        private ToolTip toolTipAuditPrep;
        private Button bttnFontColor;
        private ColorDialog clrAuditPrepDlg;
        private Button bttnLeftJustify;
        private Button bttnCenterJustify;
        private Button bttnRightJustify;
        private Button bttnFont;
        private FontDialog fntDialogAuditPrep;
        private Button bttnSpell;
        private NHunspellComponent.Spelling.SpellingWorker spellchkAuditPrep;
        private Mibemex.UIControls.NoImageRichTextBox rtbNotes;
        private Label lblFont;
        private Label lblFontName;
        private Label lblFontSize;
        private Label lblShowFontSize;
        private Label lblFontColor;
        private PictureBox picFontColor;
        private Label lvlRequired;
        private Button bttnHelpAuditPrep;
        private RichTextBox rtxNoteMacros;
        private Button bttnAttachDocumentation;
        private Label label1;
        private TextBox txtDocument;
        /// <summary>
        /// Full-form panel holding the unlock label. Locked brings it to the front to cover every
        /// control and sends it to the back when unlocked.
        /// </summary>
        private Panel Redacted;
        private Label lblUnlock;
        /// <summary>
        /// Panel added just before the overlay. It holds label1 and passes its mouse moves to
        /// frmAuditPrep_MouseMove.
        /// </summary>
        private Panel clickBlocker;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;

        /// <summary>
        /// Designer layout: creates and positions the controls and attaches every event handler the
        /// form uses, including the visit-date picker's deferral events and the form's Load and
        /// close handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmAuditPrep));
            bttnItalic = new Button();
            bttnBold = new Button();
            bttnUnderline = new Button();
            bttnSave = new Button();
            bttnCancel = new Button();
            pnlDxProc = new Panel();
            pnlDxProcContainer = new Panel();
            panel6 = new Panel();
            lvlRequired = new Label();
            gboxRVU = new GroupBox();
            rbtnNonFacility = new RadioButton();
            rbtnFacility = new RadioButton();
            cboFeeSchedule = new ComboBox();
            lblFeeSchedule = new Label();
            cboPayor = new ComboBox();
            lblPayor = new Label();
            pnlProviderInformation = new Panel();
            cboReviewer = new ComboBox();
            cboRequestingProvider = new ComboBox();
            dtpVisitDate = new DateTimePicker();
            cboAttendingProvider = new ComboBox();
            lblReviewer = new Label();
            lblVisitDate = new Label();
            lblRequestingProvider = new Label();
            lblAttendingProvider = new Label();
            bttnNoteMacros = new Button();
            pnlPatientInformation = new Panel();
            dtpDOB = new Mibemex.UIControls.NullableDateTimePicker();
            gboxPatientStatus = new GroupBox();
            rbtnEstablished = new RadioButton();
            rbtnNew = new RadioButton();
            bttnPatientID = new Button();
            gboxPatientGender = new GroupBox();

            tlpGender = new TableLayoutPanel();
            rbtnFemale = new RadioButton();
            rbtnMale = new RadioButton();
            rbtnOther = new RadioButton();
            rbtnUnknown = new RadioButton();

            txtLastName = new TextBox();
            lblLastName = new Label();
            lblDOB = new Label();
            txtFirstName = new TextBox();
            lblFirstName = new Label();
            txtPatientID = new TextBox();
            bttnStrikeout = new Button();
            toolTipAuditPrep = new ToolTip(components);
            bttnFontColor = new Button();
            clrAuditPrepDlg = new ColorDialog();
            bttnLeftJustify = new Button();
            bttnCenterJustify = new Button();
            bttnRightJustify = new Button();
            bttnFont = new Button();
            fntDialogAuditPrep = new FontDialog();
            bttnSpell = new Button();
            spellchkAuditPrep = new NHunspellComponent.Spelling.SpellingWorker();
            rtbNotes = new Mibemex.UIControls.NoImageRichTextBox();
            lblFont = new Label();
            lblFontName = new Label();
            lblFontSize = new Label();
            lblShowFontSize = new Label();
            lblFontColor = new Label();
            picFontColor = new PictureBox();
            bttnHelpAuditPrep = new Button();
            rtxNoteMacros = new RichTextBox();
            bttnAttachDocumentation = new Button();
            label1 = new Label();
            txtDocument = new TextBox();
            Redacted = new Panel();
            lblUnlock = new Label();
            clickBlocker = new Panel();
            radioButton1 = new RadioButton();
            radioButton2 = new RadioButton();
            radioButton3 = new RadioButton();
            radioButton4 = new RadioButton();
            bttnCut = new Button();
            bttnCopy = new Button();
            bttnPaste = new Button();
            bttnPasteText = new Button();
            pnlDxProc.SuspendLayout();
            panel6.SuspendLayout();
            gboxRVU.SuspendLayout();
            pnlProviderInformation.SuspendLayout();
            pnlPatientInformation.SuspendLayout();
            gboxPatientStatus.SuspendLayout();
            gboxPatientGender.SuspendLayout();
            tlpGender.SuspendLayout();
            ((ISupportInitialize)picFontColor).BeginInit();
            Redacted.SuspendLayout();
            clickBlocker.SuspendLayout();

            SuspendLayout();
            // 
            // bttnItalic
            // 
            bttnItalic.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnItalic.Location = new Point(72, 420);
            bttnItalic.Name = "bttnItalic";
            bttnItalic.Size = new Size(30, 26);
            bttnItalic.TabIndex = 6;
            bttnItalic.Text = "/";
            bttnItalic.UseVisualStyleBackColor = true;
            bttnItalic.Click += bttnItalic_Click;
            // 
            // bttnBold
            // 
            bttnBold.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnBold.Location = new Point(43, 420);
            bttnBold.Name = "bttnBold";
            bttnBold.Size = new Size(30, 26);
            bttnBold.TabIndex = 5;
            bttnBold.Text = "B";
            bttnBold.UseVisualStyleBackColor = true;
            bttnBold.Click += bttnBold_Click;
            // 
            // bttnUnderline
            // 
            bttnUnderline.Font = new Font("Microsoft Sans Serif", 8.25F, (FontStyle)(FontStyle.Bold | FontStyle.Underline), GraphicsUnit.Point, 0);
            bttnUnderline.Location = new Point(101, 420);
            bttnUnderline.Name = "bttnUnderline";
            bttnUnderline.Size = new Size(30, 26);
            bttnUnderline.TabIndex = 7;
            bttnUnderline.Text = "U";
            bttnUnderline.UseVisualStyleBackColor = true;
            bttnUnderline.Click += bttnUnderline_Click;
            // 
            // bttnSave
            // 
            bttnSave.BackColor = Color.WhiteSmoke;
            bttnSave.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSave.ForeColor = Color.Maroon;
            bttnSave.Location = new Point(739, 554);
            bttnSave.Name = "bttnSave";
            bttnSave.Size = new Size(110, 28);
            bttnSave.TabIndex = 31;
            bttnSave.Text = "Save";
            bttnSave.UseVisualStyleBackColor = false;
            bttnSave.Click += bttnSave_Click;
            // 
            // bttnCancel
            // 
            bttnCancel.BackColor = Color.WhiteSmoke;
            bttnCancel.DialogResult = DialogResult.Cancel;
            bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnCancel.ForeColor = Color.Maroon;
            bttnCancel.Location = new Point(855, 554);
            bttnCancel.Name = "bttnCancel";
            bttnCancel.Size = new Size(110, 28);
            bttnCancel.TabIndex = 32;
            bttnCancel.Text = "Close";
            bttnCancel.UseVisualStyleBackColor = false;
            bttnCancel.Click += bttnCancel_Click;
            // 
            // pnlDxProc
            // 
            pnlDxProc.AutoScroll = true;
            pnlDxProc.BackColor = Color.Silver;
            pnlDxProc.BorderStyle = BorderStyle.Fixed3D;
            pnlDxProc.Controls.Add(pnlDxProcContainer);
            pnlDxProc.Location = new Point(526, 25);
            pnlDxProc.Margin = new Padding(3, 1, 3, 3);
            pnlDxProc.Name = "pnlDxProc";
            pnlDxProc.Size = new Size(439, 523);
            pnlDxProc.TabIndex = 24;
            // 
            // pnlDxProcContainer
            // 
            pnlDxProcContainer.AutoScroll = true;
            pnlDxProcContainer.AutoSize = true;
            pnlDxProcContainer.Dock = DockStyle.Top;
            pnlDxProcContainer.Location = new Point(0, 0);
            pnlDxProcContainer.Name = "pnlDxProcContainer";
            pnlDxProcContainer.Size = new Size(435, 0);
            pnlDxProcContainer.TabIndex = 0;
            // 
            // panel6
            // 
            panel6.BackColor = Color.Silver;
            panel6.BorderStyle = BorderStyle.Fixed3D;
            panel6.Controls.Add(lvlRequired);
            panel6.Controls.Add(gboxRVU);
            panel6.Controls.Add(cboFeeSchedule);
            panel6.Controls.Add(lblFeeSchedule);
            panel6.Controls.Add(cboPayor);
            panel6.Controls.Add(lblPayor);
            panel6.Location = new Point(12, 305);
            panel6.Name = "panel6";
            panel6.Size = new Size(499, 111);
            panel6.TabIndex = 2;
            // 
            // lvlRequired
            // 
            lvlRequired.AutoSize = true;
            lvlRequired.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lvlRequired.ForeColor = Color.Navy;
            lvlRequired.Location = new Point(380, 79);
            lvlRequired.Name = "lvlRequired";
            lvlRequired.Size = new Size(104, 13);
            lvlRequired.TabIndex = 6;
            lvlRequired.Text = "* Required Fields";
            // 
            // gboxRVU
            // 
            gboxRVU.Controls.Add(rbtnNonFacility);
            gboxRVU.Controls.Add(rbtnFacility);
            gboxRVU.FlatStyle = FlatStyle.Popup;
            gboxRVU.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gboxRVU.ForeColor = Color.Navy;
            gboxRVU.Location = new Point(255, 8);
            gboxRVU.Name = "gboxRVU";
            gboxRVU.Size = new Size(231, 54);
            gboxRVU.TabIndex = 5;
            gboxRVU.TabStop = false;
            gboxRVU.Text = "RVU - Place of Service";
            // 
            // rbtnNonFacility
            // 
            rbtnNonFacility.AutoSize = true;
            rbtnNonFacility.Checked = true;
            rbtnNonFacility.Location = new Point(17, 24);
            rbtnNonFacility.Name = "rbtnNonFacility";
            rbtnNonFacility.Size = new Size(100, 19);
            rbtnNonFacility.TabIndex = 16;
            rbtnNonFacility.TabStop = true;
            rbtnNonFacility.Text = "Non Facility";
            rbtnNonFacility.UseVisualStyleBackColor = true;
            rbtnNonFacility.CheckedChanged += rbtnNonFacility_CheckedChanged;
            // 
            // rbtnFacility
            // 
            rbtnFacility.AutoSize = true;
            rbtnFacility.Location = new Point(132, 24);
            rbtnFacility.Name = "rbtnFacility";
            rbtnFacility.Size = new Size(70, 19);
            rbtnFacility.TabIndex = 17;
            rbtnFacility.Text = "Facility";
            rbtnFacility.UseVisualStyleBackColor = true;
            // 
            // cboFeeSchedule
            // 
            cboFeeSchedule.DrawMode = DrawMode.OwnerDrawVariable;
            cboFeeSchedule.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFeeSchedule.FormattingEnabled = true;
            cboFeeSchedule.Location = new Point(7, 71);
            cboFeeSchedule.Name = "cboFeeSchedule";
            cboFeeSchedule.Size = new Size(233, 21);
            cboFeeSchedule.TabIndex = 4;
            cboFeeSchedule.DrawItem += allComboBoxes_DrawItem;
            cboFeeSchedule.DropDown += cboFeeSchedule_DropDown;
            cboFeeSchedule.MeasureItem += allComboBoxes_MeasureItem;
            cboFeeSchedule.SelectedIndexChanged += cboFeeSchedule_SelectedIndexChanged;
            // 
            // lblFeeSchedule
            // 
            lblFeeSchedule.AutoSize = true;
            lblFeeSchedule.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFeeSchedule.ForeColor = Color.Navy;
            lblFeeSchedule.Location = new Point(7, 55);
            lblFeeSchedule.Name = "lblFeeSchedule";
            lblFeeSchedule.Size = new Size(85, 13);
            lblFeeSchedule.TabIndex = 3;
            lblFeeSchedule.Text = "Fee Schedule";
            // 
            // cboPayor
            // 
            cboPayor.DrawMode = DrawMode.OwnerDrawVariable;
            cboPayor.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPayor.FormattingEnabled = true;
            cboPayor.Location = new Point(7, 24);
            cboPayor.Name = "cboPayor";
            cboPayor.Size = new Size(233, 21);
            cboPayor.TabIndex = 2;
            cboPayor.DrawItem += allComboBoxes_DrawItem;
            cboPayor.DropDown += cboPayor_DropDown;
            cboPayor.MeasureItem += allComboBoxes_MeasureItem;
            cboPayor.SelectedIndexChanged += cboPayor_SelectedIndexChanged;
            // 
            // lblPayor
            // 
            lblPayor.AutoSize = true;
            lblPayor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblPayor.ForeColor = Color.Navy;
            lblPayor.Location = new Point(7, 8);
            lblPayor.Name = "lblPayor";
            lblPayor.Size = new Size(39, 13);
            lblPayor.TabIndex = 1;
            lblPayor.Text = "Payor";
            // 
            // pnlProviderInformation
            // 
            pnlProviderInformation.BackColor = Color.Silver;
            pnlProviderInformation.BorderStyle = BorderStyle.Fixed3D;
            pnlProviderInformation.Controls.Add(cboReviewer);
            pnlProviderInformation.Controls.Add(cboRequestingProvider);
            pnlProviderInformation.Controls.Add(dtpVisitDate);
            pnlProviderInformation.Controls.Add(cboAttendingProvider);
            pnlProviderInformation.Controls.Add(lblReviewer);
            pnlProviderInformation.Controls.Add(lblVisitDate);
            pnlProviderInformation.Controls.Add(lblRequestingProvider);
            pnlProviderInformation.Controls.Add(lblAttendingProvider);
            pnlProviderInformation.Location = new Point(12, 173);
            pnlProviderInformation.Name = "pnlProviderInformation";
            pnlProviderInformation.Size = new Size(499, 121);
            pnlProviderInformation.TabIndex = 1;
            // 
            // cboReviewer
            // 
            cboReviewer.DrawMode = DrawMode.OwnerDrawVariable;
            cboReviewer.DropDownStyle = ComboBoxStyle.DropDownList;
            cboReviewer.FormattingEnabled = true;
            cboReviewer.Location = new Point(256, 81);
            cboReviewer.Name = "cboReviewer";
            cboReviewer.Size = new Size(233, 21);
            cboReviewer.TabIndex = 8;
            cboReviewer.Visible = false;
            cboReviewer.DrawItem += allComboBoxes_DrawItem;
            cboReviewer.MeasureItem += allComboBoxes_MeasureItem;
            cboReviewer.SelectedIndexChanged += cboReviewer_SelectedIndexChanged;
            // 
            // cboRequestingProvider
            // 
            cboRequestingProvider.DrawMode = DrawMode.OwnerDrawVariable;
            cboRequestingProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRequestingProvider.FormattingEnabled = true;
            cboRequestingProvider.Location = new Point(6, 81);
            cboRequestingProvider.Name = "cboRequestingProvider";
            cboRequestingProvider.Size = new Size(233, 21);
            cboRequestingProvider.TabIndex = 4;
            cboRequestingProvider.DrawItem += allComboBoxes_DrawItem;
            cboRequestingProvider.DropDown += cboRequestingProvider_DropDown;
            cboRequestingProvider.MeasureItem += allComboBoxes_MeasureItem;
            cboRequestingProvider.SelectedIndexChanged += cboRequestingProvider_SelectedIndexChanged;
            // 
            // dtpVisitDate
            // 
            dtpVisitDate.Location = new Point(256, 30);
            dtpVisitDate.MinDate = new DateTime(1996, 1, 1, 0, 0, 0, 0);
            dtpVisitDate.Name = "dtpVisitDate";
            dtpVisitDate.Size = new Size(233, 20);
            dtpVisitDate.TabIndex = 6;
            dtpVisitDate.CloseUp += dtpVisitDate_CloseUp;
            dtpVisitDate.ValueChanged += dtpVisitDate_ValueChanged;
            dtpVisitDate.DropDown += dtpVisitDate_DropDown;
            dtpVisitDate.KeyDown += dtpVisitDate_KeyDown;
            dtpVisitDate.KeyUp += dtpVisitDate_KeyUp;
            // 
            // cboAttendingProvider
            // 
            cboAttendingProvider.DrawMode = DrawMode.OwnerDrawVariable;
            cboAttendingProvider.DropDownStyle = ComboBoxStyle.DropDownList;
            cboAttendingProvider.FormattingEnabled = true;
            cboAttendingProvider.Location = new Point(6, 30);
            cboAttendingProvider.Name = "cboAttendingProvider";
            cboAttendingProvider.Size = new Size(233, 21);
            cboAttendingProvider.TabIndex = 2;
            cboAttendingProvider.DrawItem += allComboBoxes_DrawItem;
            cboAttendingProvider.DropDown += cboAttendingProvider_DropDown;
            cboAttendingProvider.MeasureItem += allComboBoxes_MeasureItem;
            cboAttendingProvider.SelectedIndexChanged += cboAttendingProvider_SelectedIndexChanged;
            // 
            // lblReviewer
            // 
            lblReviewer.AutoSize = true;
            lblReviewer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblReviewer.ForeColor = Color.Navy;
            lblReviewer.Location = new Point(256, 64);
            lblReviewer.Name = "lblReviewer";
            lblReviewer.Size = new Size(60, 13);
            lblReviewer.TabIndex = 7;
            lblReviewer.Text = "Reviewer";
            lblReviewer.Visible = false;
            // 
            // lblVisitDate
            // 
            lblVisitDate.AutoSize = true;
            lblVisitDate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblVisitDate.ForeColor = Color.Navy;
            lblVisitDate.Location = new Point(256, 14);
            lblVisitDate.Name = "lblVisitDate";
            lblVisitDate.Size = new Size(62, 13);
            lblVisitDate.TabIndex = 5;
            lblVisitDate.Text = "Visit Date";
            // 
            // lblRequestingProvider
            // 
            lblRequestingProvider.AutoSize = true;
            lblRequestingProvider.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRequestingProvider.ForeColor = Color.Navy;
            lblRequestingProvider.Location = new Point(7, 62);
            lblRequestingProvider.Name = "lblRequestingProvider";
            lblRequestingProvider.Size = new Size(122, 13);
            lblRequestingProvider.TabIndex = 3;
            lblRequestingProvider.Text = "Requesting Provider";
            // 
            // lblAttendingProvider
            // 
            lblAttendingProvider.AutoSize = true;
            lblAttendingProvider.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblAttendingProvider.ForeColor = Color.Navy;
            lblAttendingProvider.Location = new Point(7, 14);
            lblAttendingProvider.Name = "lblAttendingProvider";
            lblAttendingProvider.Size = new Size(112, 13);
            lblAttendingProvider.TabIndex = 1;
            lblAttendingProvider.Text = "Attending Provider";
            // 
            // bttnNoteMacros
            // 
            bttnNoteMacros.FlatAppearance.BorderColor = Color.Navy;
            bttnNoteMacros.FlatAppearance.BorderSize = 2;
            bttnNoteMacros.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnNoteMacros.ForeColor = Color.Maroon;
            bttnNoteMacros.Location = new Point(426, 419);
            bttnNoteMacros.Name = "bttnNoteMacros";
            bttnNoteMacros.Size = new Size(85, 26);
            bttnNoteMacros.TabIndex = 3;
            bttnNoteMacros.Text = "Note Macros";
            bttnNoteMacros.UseCompatibleTextRendering = true;
            bttnNoteMacros.UseVisualStyleBackColor = true;
            bttnNoteMacros.Click += bttnNoteMacros_Click;
            // 
            // pnlPatientInformation
            // 
            pnlPatientInformation.BackColor = Color.Silver;
            pnlPatientInformation.BorderStyle = BorderStyle.Fixed3D;
            pnlPatientInformation.Controls.Add(dtpDOB);
            pnlPatientInformation.Controls.Add(gboxPatientStatus);
            pnlPatientInformation.Controls.Add(bttnPatientID);
            pnlPatientInformation.Controls.Add(gboxPatientGender);
            pnlPatientInformation.Controls.Add(txtLastName);
            pnlPatientInformation.Controls.Add(lblLastName);
            pnlPatientInformation.Controls.Add(lblDOB);
            pnlPatientInformation.Controls.Add(txtFirstName);
            pnlPatientInformation.Controls.Add(lblFirstName);
            pnlPatientInformation.Controls.Add(txtPatientID);
            pnlPatientInformation.Location = new Point(11, 24);
            pnlPatientInformation.Name = "pnlPatientInformation";
            pnlPatientInformation.Size = new Size(499, 138);
            pnlPatientInformation.TabIndex = 0;
            // 
            // dtpDOB
            // 
            dtpDOB.Location = new Point(377, 36);
            dtpDOB.MaxDate = DateTime.Today.Add(new TimeSpan(23, 59, 59));
            dtpDOB.MinDate = new DateTime(1880, 1, 1, 0, 0, 0, 0);
            dtpDOB.MinimumSize = new Size(104, 23);
            dtpDOB.Name = "dtpDOB";
            dtpDOB.ReadOnly = false;
            dtpDOB.Size = new Size(114, 24);
            dtpDOB.TabIndex = 8;
            dtpDOB.Value = new DateTime?(new DateTime(0L));
            dtpDOB.ValueChanged += dtpDOB_ValueChanged;
            // 
            // gboxPatientStatus
            // 
            gboxPatientStatus.Controls.Add(rbtnEstablished);
            gboxPatientStatus.Controls.Add(rbtnNew);
            gboxPatientStatus.FlatStyle = FlatStyle.Popup;
            gboxPatientStatus.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gboxPatientStatus.ForeColor = Color.Navy;
            gboxPatientStatus.Location = new Point(7, 62);
            gboxPatientStatus.Name = "gboxPatientStatus";
            gboxPatientStatus.Size = new Size(232, 69);
            gboxPatientStatus.TabIndex = 9;
            gboxPatientStatus.TabStop = false;
            gboxPatientStatus.Text = "Patient Status";
            // 
            // rbtnEstablished
            // 
            rbtnEstablished.AutoSize = true;
            rbtnEstablished.Location = new Point(119, 29);
            rbtnEstablished.Name = "rbtnEstablished";
            rbtnEstablished.Size = new Size(100, 19);
            rbtnEstablished.TabIndex = 2;
            rbtnEstablished.Text = "Established";
            rbtnEstablished.UseVisualStyleBackColor = true;
            rbtnEstablished.CheckedChanged += rbtnEstablished_CheckedChanged;
            // 
            // rbtnNew
            // 
            rbtnNew.AutoSize = true;
            rbtnNew.Checked = true;
            rbtnNew.Location = new Point(27, 29);
            rbtnNew.Name = "rbtnNew";
            rbtnNew.Size = new Size(53, 19);
            rbtnNew.TabIndex = 1;
            rbtnNew.TabStop = true;
            rbtnNew.Text = "New";
            rbtnNew.UseVisualStyleBackColor = true;
            // 
            // bttnPatientID
            // 
            bttnPatientID.Cursor = Cursors.Hand;
            bttnPatientID.FlatStyle = FlatStyle.Flat;
            bttnPatientID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnPatientID.Location = new Point(7, 13);
            bttnPatientID.Name = "bttnPatientID";
            bttnPatientID.Size = new Size(90, 22);
            bttnPatientID.TabIndex = 1;
            bttnPatientID.Text = "* Patient ID…";
            bttnPatientID.UseVisualStyleBackColor = true;
            bttnPatientID.Click += bttnPatientID_Click;
            // 
            // gboxPatientGender
            // 
            gboxPatientGender.Controls.Add(tlpGender);
            gboxPatientGender.FlatStyle = FlatStyle.Popup;
            gboxPatientGender.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            gboxPatientGender.ForeColor = Color.Navy;
            gboxPatientGender.Location = new Point(254, 62);
            gboxPatientGender.Name = "gboxPatientGender";
            gboxPatientGender.Size = new Size(234, 69);
            gboxPatientGender.TabIndex = 10;
            gboxPatientGender.TabStop = false;
            gboxPatientGender.Text = "Patient Gender";
            // 
            // tlpGender
            // 
            tlpGender.ColumnCount = 2;
            tlpGender.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpGender.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tlpGender.Controls.Add(rbtnFemale, 1, 0);
            tlpGender.Controls.Add(rbtnMale, 0, 0);
            tlpGender.Controls.Add(rbtnOther, 0, 1);
            tlpGender.Controls.Add(rbtnUnknown, 1, 1);
            tlpGender.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpGender.Location = new System.Drawing.Point(3, 17);
            tlpGender.Margin = new Padding(0);
            tlpGender.Name = "tlpGender";
            tlpGender.RowCount = 2;
            tlpGender.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpGender.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tlpGender.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tlpGender.Size = new System.Drawing.Size(228, 49);
            tlpGender.TabIndex = 21;
            // 
            // rbtnFemale
            // 
            rbtnFemale.AutoSize = true;
            rbtnFemale.Location = new Point(117, 3);
            rbtnFemale.Name = "rbtnFemale";
            rbtnFemale.Padding = new Padding(10, 0, 0, 0);
            rbtnFemale.Size = new Size(83, 18);
            rbtnFemale.TabIndex = 2;
            rbtnFemale.Text = "Female";
            rbtnFemale.UseVisualStyleBackColor = true;
            rbtnFemale.CheckedChanged += rbtnGender_CheckedChanged;
            // 
            // rbtnMale
            // 
            rbtnMale.AutoSize = true;
            rbtnMale.Location = new Point(3, 3);
            rbtnMale.Name = "rbtnMale";
            rbtnMale.Padding = new Padding(20, 0, 0, 0);
            rbtnMale.Size = new Size(77, 18);
            rbtnMale.TabIndex = 1;
            rbtnMale.Tag = "";
            rbtnMale.Text = "Male";
            rbtnMale.UseVisualStyleBackColor = true;
            rbtnMale.CheckedChanged += rbtnGender_CheckedChanged;
            // 
            // rbtnOther
            // 
            rbtnOther.AutoSize = true;
            rbtnOther.Location = new Point(3, 27);
            rbtnOther.Name = "rbtnOther";
            rbtnOther.Padding = new Padding(20,0,0,0);
            rbtnOther.Size = new Size(80, 19);
            rbtnOther.TabIndex = 3;
            rbtnOther.Text = "Other";
            rbtnOther.UseVisualStyleBackColor = true;
            rbtnOther.CheckedChanged += rbtnGender_CheckedChanged;
            // 
            // rbtnUnknown
            // 
            rbtnUnknown.AutoSize = true;
            rbtnUnknown.Checked = true;
            rbtnUnknown.Location = new Point(117, 27);
            rbtnUnknown.Name = "rbtnUnknown";
            rbtnUnknown.Padding = new Padding(10, 0, 0, 0);
            rbtnUnknown.Size = new Size(94, 19);
            rbtnUnknown.TabIndex = 4;
            rbtnUnknown.TabStop = true;
            rbtnUnknown.Text = "Unknown";
            rbtnUnknown.UseVisualStyleBackColor = true;
            rbtnUnknown.CheckedChanged += rbtnGender_CheckedChanged;
            // 
            // txtLastName
            // 
            txtLastName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtLastName.Location = new Point(120, 36);
            txtLastName.MaxLength = 50;
            txtLastName.Name = "txtLastName";
            txtLastName.Size = new Size(121, 20);
            txtLastName.TabIndex = 5;
            txtLastName.TextChanged += txtLastName_TextChanged;
            // 
            // lblLastName
            // 
            lblLastName.AutoSize = true;
            lblLastName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblLastName.ForeColor = Color.Navy;
            lblLastName.Location = new Point(123, 20);
            lblLastName.Name = "lblLastName";
            lblLastName.Size = new Size(67, 13);
            lblLastName.TabIndex = 3;
            lblLastName.Text = "Last Name";
            // 
            // lblDOB
            // 
            lblDOB.AutoSize = true;
            lblDOB.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblDOB.ForeColor = Color.Navy;
            lblDOB.Location = new Point(387, 20);
            lblDOB.Name = "lblDOB";
            lblDOB.Size = new Size(45, 13);
            lblDOB.TabIndex = 7;
            lblDOB.Text = "D.O.B.";
            // 
            // txtFirstName
            // 
            txtFirstName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtFirstName.Location = new Point(253, 36);
            txtFirstName.MaxLength = 50;
            txtFirstName.Name = "txtFirstName";
            txtFirstName.Size = new Size(119, 20);
            txtFirstName.TabIndex = 6;
            txtFirstName.TextChanged += txtFirstName_TextChanged;
            // 
            // lblFirstName
            // 
            lblFirstName.AutoSize = true;
            lblFirstName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFirstName.ForeColor = Color.Navy;
            lblFirstName.Location = new Point(256, 20);
            lblFirstName.Name = "lblFirstName";
            lblFirstName.Size = new Size(67, 13);
            lblFirstName.TabIndex = 4;
            lblFirstName.Text = "First Name";
            // 
            // txtPatientID
            // 
            txtPatientID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtPatientID.Location = new Point(6, 36);
            txtPatientID.MaxLength = 255;
            txtPatientID.Name = "txtPatientID";
            txtPatientID.Size = new Size(108, 20);
            txtPatientID.TabIndex = 2;
            txtPatientID.TextChanged += txtPatientID_TextChanged;
            txtPatientID.Leave += txtPatientID_Leave;
            // 
            // bttnStrikeout
            // 
            bttnStrikeout.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Strikeout, GraphicsUnit.Point, 0);
            bttnStrikeout.Image = Properties.Resources.StrikeBlack;
            bttnStrikeout.Location = new Point(130, 420);
            bttnStrikeout.Name = "bttnStrikeout";
            bttnStrikeout.Size = new Size(30, 26);
            bttnStrikeout.TabIndex = 8;
            bttnStrikeout.UseVisualStyleBackColor = true;
            bttnStrikeout.Click += bttnStrikeout_Click;
            // 
            // bttnFontColor
            // 
            bttnFontColor.Image = (Image)resources.GetObject("bttnFontColor.Image");
            bttnFontColor.Location = new Point(279, 420);
            bttnFontColor.Name = "bttnFontColor";
            bttnFontColor.Size = new Size(30, 26);
            bttnFontColor.TabIndex = 13;
            bttnFontColor.UseVisualStyleBackColor = true;
            bttnFontColor.Click += bttnFontColor_Click;
            // 
            // bttnLeftJustify
            // 
            bttnLeftJustify.BackColor = Color.Navy;
            bttnLeftJustify.Image = Properties.Resources.LeftWhite;
            bttnLeftJustify.Location = new Point(160, 420);
            bttnLeftJustify.Name = "bttnLeftJustify";
            bttnLeftJustify.Size = new Size(30, 26);
            bttnLeftJustify.TabIndex = 9;
            bttnLeftJustify.UseVisualStyleBackColor = false;
            bttnLeftJustify.Click += bttnLeftJustify_Click;
            // 
            // bttnCenterJustify
            // 
            bttnCenterJustify.Image = Properties.Resources.CenterBlack;
            bttnCenterJustify.Location = new Point(189, 420);
            bttnCenterJustify.Name = "bttnCenterJustify";
            bttnCenterJustify.Size = new Size(30, 26);
            bttnCenterJustify.TabIndex = 10;
            bttnCenterJustify.UseVisualStyleBackColor = true;
            bttnCenterJustify.Click += bttnCenterJustify_Click;
            // 
            // bttnRightJustify
            // 
            bttnRightJustify.Image = Properties.Resources.RightBlack;
            bttnRightJustify.Location = new Point(219, 420);
            bttnRightJustify.Name = "bttnRightJustify";
            bttnRightJustify.Size = new Size(30, 26);
            bttnRightJustify.TabIndex = 11;
            bttnRightJustify.UseVisualStyleBackColor = true;
            bttnRightJustify.Click += bttnRightJustify_Click;
            // 
            // bttnFont
            // 
            bttnFont.Font = new Font("Times New Roman", 11.25F, (FontStyle)(FontStyle.Bold | FontStyle.Italic), GraphicsUnit.Point, 0);
            bttnFont.Location = new Point(249, 420);
            bttnFont.Name = "bttnFont";
            bttnFont.Size = new Size(30, 26);
            bttnFont.TabIndex = 12;
            bttnFont.Text = "A";
            bttnFont.UseVisualStyleBackColor = true;
            bttnFont.Click += bttnFont_Click;
            // 
            // bttnSpell
            // 
            bttnSpell.Image = Properties.Resources.SpellChk;
            bttnSpell.Location = new Point(11, 420);
            bttnSpell.Name = "bttnSpell";
            bttnSpell.Size = new Size(32, 26);
            bttnSpell.TabIndex = 4;
            bttnSpell.UseVisualStyleBackColor = true;
            bttnSpell.Click += bttnSpell_Click;
            // 
            // spellchkAuditPrep
            // 
            spellchkAuditPrep.Editor = rtbNotes;
            // 
            // rtbNotes
            // 
            rtbNotes.IsPassWordProtected = false;
            rtbNotes.IsSpellingAutoEnabled = true;
            rtbNotes.IsSpellingEnabled = true;
            rtbNotes.Location = new Point(12, 450);
            rtbNotes.Name = "rtbNotes";
            rtbNotes.Size = new Size(294, 97);
            rtbNotes.TabIndex = 18;
            rtbNotes.Text = "";
            rtbNotes.UnderlinedSections = (Dictionary<int, int>)resources.GetObject("rtbNotes.UnderlinedSections");
            rtbNotes.KeyDown += rtbNotes_KeyDown;
            rtbNotes.KeyUp += rtbNotes_KeyUp;
            rtbNotes.MouseUp += rtbNotes_MouseUp;
            // 
            // lblFont
            // 
            lblFont.AutoSize = true;
            lblFont.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFont.ForeColor = Color.Navy;
            lblFont.Location = new Point(13, 550);
            lblFont.Name = "lblFont";
            lblFont.Size = new Size(36, 13);
            lblFont.TabIndex = 19;
            lblFont.Text = "Font:";
            // 
            // lblFontName
            // 
            lblFontName.AutoSize = true;
            lblFontName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFontName.Location = new Point(44, 550);
            lblFontName.Name = "lblFontName";
            lblFontName.Size = new Size(64, 13);
            lblFontName.TabIndex = 21;
            lblFontName.Text = "FontName";
            // 
            // lblFontSize
            // 
            lblFontSize.AutoSize = true;
            lblFontSize.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFontSize.ForeColor = Color.Navy;
            lblFontSize.Location = new Point(13, 563);
            lblFontSize.Name = "lblFontSize";
            lblFontSize.Size = new Size(35, 13);
            lblFontSize.TabIndex = 20;
            lblFontSize.Text = "Size:";
            // 
            // lblShowFontSize
            // 
            lblShowFontSize.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblShowFontSize.Location = new Point(44, 563);
            lblShowFontSize.Name = "lblShowFontSize";
            lblShowFontSize.Size = new Size(39, 13);
            lblShowFontSize.TabIndex = 22;
            lblShowFontSize.Text = "0";
            // 
            // lblFontColor
            // 
            lblFontColor.AutoSize = true;
            lblFontColor.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblFontColor.ForeColor = Color.Navy;
            lblFontColor.Location = new Point(90, 563);
            lblFontColor.Name = "lblFontColor";
            lblFontColor.Size = new Size(40, 13);
            lblFontColor.TabIndex = 23;
            lblFontColor.Text = "Color:";
            // 
            // picFontColor
            // 
            picFontColor.BorderStyle = BorderStyle.FixedSingle;
            picFontColor.Location = new Point(132, 564);
            picFontColor.Name = "picFontColor";
            picFontColor.Size = new Size(11, 11);
            picFontColor.TabIndex = 38;
            picFontColor.TabStop = false;
            // 
            // bttnHelpAuditPrep
            // 
            bttnHelpAuditPrep.AutoSize = true;
            bttnHelpAuditPrep.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            bttnHelpAuditPrep.FlatAppearance.BorderColor = SystemColors.Control;
            bttnHelpAuditPrep.FlatAppearance.BorderSize = 0;
            bttnHelpAuditPrep.FlatAppearance.MouseDownBackColor = Color.Transparent;
            bttnHelpAuditPrep.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            bttnHelpAuditPrep.FlatStyle = FlatStyle.Flat;
            bttnHelpAuditPrep.Image = Properties.Resources.paper_icon;
            bttnHelpAuditPrep.Location = new Point(943, -1);
            bttnHelpAuditPrep.MaximumSize = new Size(22, 22);
            bttnHelpAuditPrep.MinimumSize = new Size(22, 22);
            bttnHelpAuditPrep.Name = "bttnHelpAuditPrep";
            bttnHelpAuditPrep.Size = new Size(22, 22);
            bttnHelpAuditPrep.TabIndex = 39;
            bttnHelpAuditPrep.TabStop = false;
            bttnHelpAuditPrep.UseVisualStyleBackColor = true;
            bttnHelpAuditPrep.Click += bttnHelpAuditPrep_Click;
            // 
            // rtxNoteMacros
            // 
            rtxNoteMacros.BackColor = SystemColors.Control;
            rtxNoteMacros.Location = new Point(306, 450);
            rtxNoteMacros.Name = "rtxNoteMacros";
            rtxNoteMacros.ReadOnly = true;
            rtxNoteMacros.Size = new Size(205, 95);
            rtxNoteMacros.TabIndex = 40;
            rtxNoteMacros.Text = "";
            // 
            // bttnAttachDocumentation
            // 
            bttnAttachDocumentation.Anchor = AnchorStyles.Top;
            bttnAttachDocumentation.FlatAppearance.BorderColor = Color.Navy;
            bttnAttachDocumentation.FlatAppearance.BorderSize = 2;
            bttnAttachDocumentation.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnAttachDocumentation.ForeColor = Color.Maroon;
            bttnAttachDocumentation.Location = new Point(563, 554);
            bttnAttachDocumentation.Margin = new Padding(3, 0, 3, 3);
            bttnAttachDocumentation.Name = "bttnAttachDocumentation";
            bttnAttachDocumentation.Size = new Size(170, 28);
            bttnAttachDocumentation.TabIndex = 100;
            bttnAttachDocumentation.Text = "Documentation";
            bttnAttachDocumentation.UseCompatibleTextRendering = true;
            bttnAttachDocumentation.UseVisualStyleBackColor = true;
            bttnAttachDocumentation.Visible = false;
            bttnAttachDocumentation.Click += bttnAttachDocumentation_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.ForeColor = Color.Navy;
            label1.Location = new Point(270, 550);
            label1.Name = "label1";
            label1.Size = new Size(123, 13);
            label1.TabIndex = 7;
            label1.Text = "Attached Document:";
            // 
            // txtDocument
            // 
            txtDocument.BackColor = Color.White;
            txtDocument.Enabled = false;
            txtDocument.Location = new Point(273, 566);
            txtDocument.Name = "txtDocument";
            txtDocument.Size = new Size(237, 20);
            txtDocument.TabIndex = 101;
            // 
            // Redacted
            // 
            Redacted.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Redacted.BackColor = Color.LightGray;
            Redacted.Controls.Add(lblUnlock);
            Redacted.Location = new Point(0, 0);
            Redacted.Name = "Redacted";
            Redacted.Size = new Size(981, 598);
            Redacted.TabIndex = 102;
            Redacted.Click += Redacted_Click;
            // 
            // lblUnlock
            // 
            lblUnlock.Anchor = AnchorStyles.None;
            lblUnlock.AutoSize = true;
            lblUnlock.Font = new Font("Microsoft Sans Serif", 50F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblUnlock.Location = new Point(254, 261);
            lblUnlock.Name = "lblUnlock";
            lblUnlock.Size = new Size(473, 76);
            lblUnlock.TabIndex = 0;
            lblUnlock.Text = "Click to Unlock";
            lblUnlock.Click += Redacted_Click;
            // 
            // clickBlocker
            // 
            clickBlocker.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            clickBlocker.BackColor = SystemColors.Control;
            clickBlocker.Controls.Add(label1);
            clickBlocker.Location = new Point(0, 0);
            clickBlocker.Name = "clickBlocker";
            clickBlocker.Size = new Size(1264, 768);
            clickBlocker.TabIndex = 103;
            clickBlocker.MouseMove += frmAuditPrep_MouseMove;
            // 
            // radioButton1
            // 
            radioButton1.Location = new Point(0, 0);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(104, 24);
            radioButton1.TabIndex = 0;
            // 
            // radioButton2
            // 
            radioButton2.Location = new Point(0, 0);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(104, 24);
            radioButton2.TabIndex = 0;
            // 
            // radioButton3
            // 
            radioButton3.Location = new Point(0, 0);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(104, 24);
            radioButton3.TabIndex = 0;
            // 
            // radioButton4
            // 
            radioButton4.Location = new Point(0, 0);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new Size(104, 24);
            radioButton4.TabIndex = 0;
            // 
            // bttnCut
            // 
            bttnCut.Image = Properties.Resources.Cut;
            bttnCut.Location = new Point(310, 420);
            bttnCut.Name = "bttnCut";
            bttnCut.Size = new Size(28, 26);
            bttnCut.TabIndex = 14;
            bttnCut.UseVisualStyleBackColor = true;
            bttnCut.Click += bttnCut_Click;
            // 
            // bttnCopy
            // 
            bttnCopy.Image = Properties.Resources.Copy;
            bttnCopy.Location = new Point(338, 420);
            bttnCopy.Name = "bttnCopy";
            bttnCopy.Size = new Size(28, 26);
            bttnCopy.TabIndex = 15;
            bttnCopy.UseVisualStyleBackColor = true;
            bttnCopy.Click += bttnCopy_Click;
            // 
            // bttnPaste
            // 
            bttnPaste.Image = Properties.Resources.Paste;
            bttnPaste.Location = new Point(366, 420);
            bttnPaste.Name = "bttnPaste";
            bttnPaste.Size = new Size(28, 26);
            bttnPaste.TabIndex = 16;
            bttnPaste.UseVisualStyleBackColor = true;
            bttnPaste.Click += bttnPaste_Click;
            // 
            // bttnPasteText
            // 
            bttnPasteText.Image = Properties.Resources.PasteText;
            bttnPasteText.Location = new Point(394, 420);
            bttnPasteText.Name = "bttnPasteText";
            bttnPasteText.Size = new Size(28, 26);
            bttnPasteText.TabIndex = 17;
            bttnPasteText.UseVisualStyleBackColor = true;
            bttnPasteText.Click += bttnPasteText_Click;
            // 
            // frmAuditPrep
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(977, 594);
            Controls.Add(bttnPasteText);
            Controls.Add(bttnPaste);
            Controls.Add(bttnCopy);
            Controls.Add(bttnCut);
            Controls.Add(txtDocument);
            Controls.Add(bttnAttachDocumentation);
            Controls.Add(rtxNoteMacros);
            Controls.Add(bttnHelpAuditPrep);
            Controls.Add(picFontColor);
            Controls.Add(lblFontColor);
            Controls.Add(lblShowFontSize);
            Controls.Add(lblFontSize);
            Controls.Add(lblFontName);
            Controls.Add(lblFont);
            Controls.Add(rtbNotes);
            Controls.Add(bttnSpell);
            Controls.Add(bttnFont);
            Controls.Add(bttnRightJustify);
            Controls.Add(bttnCenterJustify);
            Controls.Add(bttnLeftJustify);
            Controls.Add(bttnFontColor);
            Controls.Add(bttnStrikeout);
            Controls.Add(bttnItalic);
            Controls.Add(bttnBold);
            Controls.Add(bttnUnderline);
            Controls.Add(bttnSave);
            Controls.Add(bttnCancel);
            Controls.Add(pnlDxProc);
            Controls.Add(panel6);
            Controls.Add(pnlProviderInformation);
            Controls.Add(pnlPatientInformation);
            Controls.Add(bttnNoteMacros);
            Controls.Add(clickBlocker);
            Controls.Add(Redacted);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MaximizeBox = false;
            Name = "frmAuditPrep";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Audit Prep";
            FormClosing += frmAuditPrep_FormClosing;
            FormClosed += frmAuditPrep_FormClosed;
            Load += frmAuditPrep_Load;
            KeyDown += frmAuditPrep_KeyDown;
            MouseMove += frmAuditPrep_MouseMove;

            pnlDxProc.ResumeLayout(false);
            pnlDxProc.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            gboxRVU.ResumeLayout(false);
            gboxRVU.PerformLayout();
            pnlProviderInformation.ResumeLayout(false);
            pnlProviderInformation.PerformLayout();
            pnlPatientInformation.ResumeLayout(false);
            pnlPatientInformation.PerformLayout();
            gboxPatientStatus.ResumeLayout(false);
            gboxPatientStatus.PerformLayout();
            gboxPatientGender.ResumeLayout(false);
            tlpGender.ResumeLayout(false);
            tlpGender.PerformLayout();
            ((ISupportInitialize)picFontColor).EndInit();
            Redacted.ResumeLayout(false);
            Redacted.PerformLayout();
            clickBlocker.ResumeLayout(false);
            clickBlocker.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion


        /// <summary>
        /// Clipboard buttons, created and wired in InitializeComponent.
        /// </summary>
        private Button bttnCut;
        private Button bttnCopy;
        private Button bttnPaste;
        private Button bttnPasteText;
    }
}
