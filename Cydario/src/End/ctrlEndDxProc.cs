/*
 * Provides one row in a chain of additional-procedure editors: a procedure code with units, a
 * single-procedure flag, modifiers and attached diagnoses. All of it is mirrored into a
 * clsVisitProceduresData object, which is registered with the main form's visit unless an
 * audit-prep form is supplied. Rows link forward through NextControl: typing in the procedure box,
 * or agreeing with the provider, appends a blank row, and several methods walk that chain.
 * Procedure and diagnosis text is matched against lookup tables from either the main form or the
 * audit-prep form. Modifier or unit edits and leaving the procedure box recompute fee and RVU and
 * raise OnFeeChange, while assigning Data rebuilds the display and records baseline audit values.
 */
#define DMI3_0
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Business.End;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.DataAccess.Provided.Procedures;
using Mibemex.UIControls;
using Cydario.Audit_Prep;

namespace Cydario.End
{
    public class ctrlEndDxProc : UserControl, iEndDxProc
    {
        #region variables
        /// <summary>
        /// Remembers the handler most recently passed to the OnFeeChange add accessor, so Clear can
        /// detach it. Each add overwrites it, so only the last subscriber is remembered.
        /// </summary>
        FeeChange feeEvent;
        /// <summary>
        /// Last handler added through DxAgree_Click, kept so Clear can remove it from
        /// _DxAgree_Click.
        /// </summary>
        CheckStateChange DxAgreeEvent;
        /// <summary>
        /// Last handler added through ProcAgree_Click, kept so Clear can remove it from _ProcAgree.
        /// </summary>
        CheckStateChange ProcAgreeEvent;
        /// <summary>
        /// Last handler added through SingleProcedure_Change, kept so Clear can remove it from
        /// _SingleProcedure_Change.
        /// </summary>
        CheckStateChange SPChangeEvent;
        /// <summary>
        /// Occurs when [text change].
        /// </summary>
        public event TextChange Text_Change;
        /// <summary>
        /// Occurs when [modifier added].
        /// </summary>
        public event ModifierAdd ModifierAdded;
        /// <summary>
        /// Occurs when [modifier removed].
        /// </summary>
        public event ModifierRemove ModifierRemoved;

        /// <summary>
        /// Backing multicast delegate for OnFeeChange. SetFeesAndRVUs raises it, and AddNew
        /// subscribes the whole combined delegate to the next row, so every row in a chain reports
        /// to the same listeners.
        /// </summary>
        private event FeeChange _OnFeeChange;
        /// <summary>
        /// Occurs when [fee change].
        /// </summary>
        public event FeeChange OnFeeChange
        {
            // Besides combining the handler, the accessor records it in feeEvent. Because AddNew
            // passes a combined delegate, the next row's feeEvent holds that whole delegate.
            add
            {
                _OnFeeChange += value;
                feeEvent = value;
            }
            remove
            {
                _OnFeeChange -= value;
            }
        }
        /// <summary>
        /// Backing delegate for DxAgree_Click, raised from the "Same" diagnosis button and
        /// forwarded to new rows by AddNew.
        /// </summary>
        private event CheckStateChange _DxAgree_Click;
        /// <summary>
        /// Occurs when [dx agree click].
        /// </summary>
        public event CheckStateChange DxAgree_Click
        {
            // Records the handler in DxAgreeEvent as well as combining it, for removal in Clear.
            add
            {
                _DxAgree_Click += value;
                DxAgreeEvent = value;
            }
            remove
            {
                _DxAgree_Click -= value;
            }
        }
        /// <summary>
        /// Occurs when [proc agree click].
        /// </summary>
        public event CheckStateChange _ProcAgree;
        /// <summary>
        /// Occurs when [proc agree click].
        /// </summary>
        public event CheckStateChange ProcAgree_Click
        {
            // Records the handler in ProcAgreeEvent as well as combining it into _ProcAgree, for
            // removal in Clear.
            add
            {
                _ProcAgree += value;
                ProcAgreeEvent = value;
            }
            remove
            {
                _ProcAgree -= value;
            }
        }
        /// <summary>
        /// Occurs when [single procedure change].
        /// </summary>
        public event CheckStateChange _SingleProcedure_Change;
        /// <summary>
        /// Occurs when [single procedure change].
        /// </summary>
        public event CheckStateChange SingleProcedure_Change
        {
            // Records the handler in SPChangeEvent as well as combining it into
            // _SingleProcedure_Change, for removal in Clear.
            add
            {
                _SingleProcedure_Change += value;
                SPChangeEvent = value;
            }
            remove
            {
                _SingleProcedure_Change -= value;
            }
        }

        /// <summary>
        /// Main form that supplies the visit, preferences, modifier list, fee data, lookup tables
        /// and audit logging. Nearly every member dereferences it directly, so it has to be
        /// non-null even when logging is off.
        /// </summary>
        private frmMain frm_Main;
        /// <summary>
        /// The frm audit prep
        /// </summary>
        private frmAuditPrep frm_AuditPrep;
        /// <summary>
        /// End screen that stores per-ordinal single-procedure state and the procedure display
        /// order. It may be null; IsProcDescription and GetSingleProcedureState then fall back to
        /// main-form preferences.
        /// </summary>
        private ctrlEnd ctrl_End;
        /// <summary>
        /// Backing value of ProcedureOrdinal. Assign through the property so the ordinal label
        /// stays in step.
        /// </summary>
        private int int_Ordinal;
        /// <summary>
        /// Next row in the chain. Rows form a singly linked list, and the chain-walking methods
        /// follow this field until it is null.
        /// </summary>
        private ctrlEndDxProc NextControl;
        /// <summary>
        /// Backing value of Provider. The setter also switches the agree buttons and the row
        /// caption.
        /// </summary>
        private bool bool_IsProvider;
        /// <summary>
        /// The initial modifiers
        /// </summary>
        public List<string> lstInitialModifiers;
        /// <summary>
        /// The initial diagnoses
        /// </summary>
        public List<clsVisitDiagnosisData> lstInitialDiagnoses;

        /// <summary>
        /// The ShouldLog flag.
        /// </summary>
        private bool ShouldLog;

        /// <summary>
        /// Set when modifier data changed while the user was working in the combo. The deferred
        /// rebind runs on Return, on closing the drop-down, or on the next selection handled after
        /// a close.
        /// </summary>
        private bool needsRefresh;

        /// <summary>
        /// The lst audit trail data
        /// </summary>
        public List<AuditTrailData> lstAuditTrailData;

        /// <summary>
        /// The changes
        /// </summary>
        public Dictionary<string, clsChanges> Changes;

        /// <summary>
        /// The additions
        /// </summary>
        public Dictionary<string, AuditTrailData> Additions;

        /// <summary>
        /// Created in the Load handler, or lazily by SetFeesAndRVUs if fees are needed first.
        /// </summary>
        private Mibemex.DataAccess.Office.OfficeDatabase cls_OfficeDatabase;
        /// <summary>
        /// Fee-schedule access used by SetFeesAndRVUs when the main form has no cached fee list.
        /// Created on Load or lazily.
        /// </summary>
        private Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules feeschedules;
        /// <summary>
        /// Set by DropDownClosed and cleared at the end of every SelectedIndexChanged. As a result,
        /// only an index change handled while this is set adds a modifier.
        /// </summary>
        private bool bool_IsDropDownClosed;
        /// <summary>
        /// Selected index captured when the drop-down opens. On close it shows whether the user
        /// picked a different item.
        /// </summary>
        private int cboModifierInitialIndex;
        #endregion

        #region constructor/destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ctrlEndDxProc" /> class.
        /// </summary>
        /// <param name="MainForm">The main form.</param>
        /// <param name="EndScreen">The end screen.</param>
        /// <param name="isProvider">if set to <c>true</c> [is provider].</param>
        /// <param name="Previous">The previous.</param>
        /// <param name="SrcData">The source data.</param>
        /// <param name="auditPrep">The audit preparatory.</param>
        public ctrlEndDxProc(frmMain MainForm, ctrlEnd EndScreen, bool isProvider = true, ctrlEndDxProc Previous = null, clsVisitProceduresData SrcData = null, frmAuditPrep auditPrep = null)
        {
            // Must run first, because every later step touches designer-created controls such as
            // the ordinal label, buttons and panels.
            InitializeComponent();
            // Mono's ComboBox raises no KeyUp: Return reaches the modifier box as a key press.
            cboModifier.KeyPress += (s, e) => { if (e.KeyChar == '\r') cboModifier_KeyUp(s, new KeyEventArgs(Keys.Return)); };
            // These references are stored before anything reads them; GetSingleProcedureState and
            // the Data setter below both use frm_Main and ctrl_End.
            frm_Main = MainForm;
            ctrl_End = EndScreen;
            frm_AuditPrep = auditPrep;

            // Main-form notifications and audit logging are enabled together. A row built without
            // both a main form and an end screen, such as in audit prep, neither listens nor logs.
            if (MainForm != null && EndScreen != null)
            {
                frm_Main.VisitPropertyChanged += new PropertyChangedEventHandler(frm_Main_VisitPropertyChanged);
                frm_Main.PreferencePropertyChanged += new PropertyChangedEventHandler(frm_Main_PreferencePropertyChanged);
                frm_Main.OnDataChanged += frm_Main_OnDataChanged;
                ShouldLog = true;
            }
            else
            {
                ShouldLog = false;
            }

            // Setting Provider here fixes the caption and agree-button visibility before Data is
            // loaded. The Data setter later reassigns it from Data.Provider.
            Provider = isProvider;
            // Create separate lists of changes for unsaved to the ctrlEnd for this item
            lstAuditTrailData = new List<AuditTrailData>();
            Changes = new Dictionary<string, clsChanges>();
            Additions = new Dictionary<string, AuditTrailData>();
            NextControl = null;
            // The three audit collections above have to exist before Data is assigned, because the
            // Data setter clears them. A row with no source data copies provider and visit id from
            // the previous row and takes the next ordinal, or becomes ordinal 1 with an empty
            // visit id.
            if (SrcData == null)
            {
                if (Previous != null)
                {
                    // The ordinal is set before the data object is built because
                    // GetSingleProcedureState, evaluated as a constructor argument, looks up state
                    // for ProcedureOrdinal.
                    ProcedureOrdinal = Previous.ProcedureOrdinal + 1;
                    Data = new clsVisitProceduresData(Previous.Provider,
                        Previous.ProcedureOrdinal + 1, Previous.Data.VisitID, 
                        GetSingleProcedureState());
                }
                else
                {
                    ProcedureOrdinal = 1;
                    Data = new clsVisitProceduresData(isProvider, 1, "", GetSingleProcedureState());
                }
            }
            else
            {
                // Existing data keeps its own ordinal; the control takes the ordinal from it
                // rather than from Previous.
                ProcedureOrdinal = SrcData.Ordinal;
                Data = SrcData;
            }
            // Outside audit prep the procedure is registered with the main form's visit. The
            // finalizer removes it again.
            if (frm_AuditPrep == null)
            {
                Visit.AddReplaceProcedure(Data);
            }

            // Records the starting code as the baseline for this row's code element. For ordinal 2
            // on the provider side the key is "ctrlEnd.Procedures.2ProviderProcedure2Code", the
            // same key SetTrimmedProcedure later logs against.
            AddToChangedItems("ctrlEnd.Procedures." + int_Ordinal.ToString() +
                (bool_IsProvider ? "Provider" : "Reviewer") +
                "Procedure" + ProcedureOrdinal.ToString() + "Code", SrcData == null ? "" : SrcData.Code);

            // The baselines for the modifier and diagnosis change logs start empty.
            // AddModifiersToLog and AddDiagnosesToLog compare the current state against them.
            lstInitialModifiers = new List<string>();
            lstInitialDiagnoses = new List<clsVisitDiagnosisData>();
        }

        /// <summary>
        /// Gets the single procedure state.
        /// </summary>
        /// <returns></returns>
        private bool GetSingleProcedureState()
        {
            // Asks the end screen for a stored flag for this ordinal. The result is null when
            // there is no end screen or nothing has been stored.
            bool? singleProcedure = ctrl_End?.GetSingleProcedureState(ProcedureOrdinal);
            bool returnValue = singleProcedure ?? frm_Main.Preferences.SingleProcedure;
            // When nothing was stored, the preference default is saved back to the end screen, so
            // later reads for the same ordinal return the same value even if the preference
            // changes.
            if (singleProcedure == null)
            {
                ctrl_End?.SetSingleProcedureState(ProcedureOrdinal, returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Handles the OnDataChanged event of the frm_Main control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Mibemex.DataAccess.Office.DataChangeEventArg"/> instance containing the event data.</param>
        private void frm_Main_OnDataChanged(object sender, Mibemex.DataAccess.Office.DataChangeEventArg e)
        {
            // Only modifier-related refreshes matter here. Rebinding is immediate when the combo
            // is closed and empty; otherwise it is deferred so the user's typing or open list is
            // not replaced.
            if (e.Area == "Modifier" || e.Area == "Sync" || e.Area == "Timer")
            {
                if (!cboModifier.DroppedDown && cboModifier.Text.Trim() == "")
                {
                    refreshDataSources();
                }
                else
                {
                    needsRefresh = true;
                }
            }
        }

        /// <summary>
        /// Gets the procedures after this.
        /// </summary>
        /// <returns></returns>
        public List<clsVisitProceduresData> GetProceduresAfterThis()
        {
            // Walks every row after this one and renumbers each row's Data.Ordinal to follow this
            // row's ordinal, so the returned list is numbered contiguously.
            List<clsVisitProceduresData> Results = new List<clsVisitProceduresData>();
            ctrlEndDxProc cur = this;
            int i = 1;
            int realCount = 0;
            while (cur.NextControl != null)
            {

                // A row counts as real when it has a code or at least one diagnosis. realCount
                // tracks the length of the list up to the last real row.
                if (cur.NextControl.Data.Code != "" || cur.NextControl.Data.Diagnoses.Any())
                {
                    realCount = Results.Count + 1;
                }
                cur.NextControl.Data.Ordinal = this.int_Ordinal + i;
                Results.Add(cur.NextControl.Data);
                cur = cur.NextControl;
                i++;
            }

            // Drops only trailing empty rows; empty rows between real ones are kept. For rows A,
            // empty, B, empty: realCount ends at 3, R is 1, and one item is removed from index 3.
            int R = Results.Count - realCount;
            if (R > 0)
            {
                Results.RemoveRange(realCount, R);
            }

            return Results;
        }

        /// <summary>
        /// Gets the changes after this.
        /// </summary>
        /// <returns></returns>
        public List<AuditTrailData> GetChangesAfterThis()
        {
            // Collects the pending audit entries of every later row. Like GetProceduresAfterThis,
            // it renumbers each later row's ordinal as a side effect.
            List<AuditTrailData> Results = new List<AuditTrailData>();
            ctrlEndDxProc cur = this;
            int i = 1;
            while (cur.NextControl != null)
            {
                cur.NextControl.Data.Ordinal = this.int_Ordinal + i;
                Results.AddRange(cur.NextControl.lstAuditTrailData);
                cur = cur.NextControl;
                i++;
            }

            return Results;
        }

        /// <summary>
        /// Refreshes the data sources.
        /// </summary>
        /// <param name="isDateChange">if set to <c>true</c> [is date change].</param>
        public void refreshDataSources(bool isDateChange = false)
        {
            // Rebinding replaces the list and clears the pending flag. Callers run it only when
            // the combo is idle or just after a modifier was handled.
            cboModifier.DataSource = frm_Main.Modifiers;
            needsRefresh = false;
        }

        /// <summary>
        /// Handles the VisitPropertyChanged event of the frm_Main control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void frm_Main_VisitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fee schedule, conversion factor and facility changes all feed AddFeeAndRVU, so each
            // one recomputes fee and RVU. A visit-date change only rebinds the modifier list and
            // writes the elapsed time to the console.
            switch (e.PropertyName)
            {
                case "VisitMaster.VisitFinal.FeeSchedule":
                    {
                        SetFeesAndRVUs();
                    }
                    break;
                case "VisitMaster.VisitDate":
                    {
                        Stopwatch s = new Stopwatch();
                        s.Start();
                        refreshDataSources(true);
                        s.Stop();
                        long eslapsed = s.ElapsedMilliseconds;
                        Console.WriteLine("changing ctrlEndDx.VisitDate:{0}", eslapsed);
                    }
                    break;
                case "VisitMaster.FeeConversionFactor":
                    {
                        SetFeesAndRVUs();
                    }
                    break;
                case "VisitMaster.RVUFacility":
                    {
                        SetFeesAndRVUs();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the PreferencePropertyChanged event of the frm_Main control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void frm_Main_PreferencePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacts to preference changes by redrawing code/description order or recomputing
            // fees.
            switch (e.PropertyName)
            {
                case "Preferences.CodeFirstDX":
                    {

                        // The cast assumes every child of pnlDiagnoses is a ctrlEndDiagnosis,
                        // which LoadDiagnoses and AddDiagnosis maintain.
                        foreach (Control c in pnlDiagnoses.Controls)
                        {
                            ((ctrlEndDiagnosis)c).IsDescription = frm_Main.Preferences.CodeFirstDX;
                        }
                        txtDiagnosis.AutoCompleteCustomSource = DiagnosisDataSource;
                        // Re-evaluates the cue banner, which switches to the no-data message when
                        // the visit is past the last diagnosis date.
                        DiagnosisSourceUpdated(this, new EventArgs());
                    }
                    break;
                case "Preferences.CodeFirstProc":
                    {
                        // Rewrites the procedure text in the newly chosen order. Text that is an
                        // exact lookup key is taken from the lookup. Otherwise the stored code and
                        // description are reused when the dictionary knows the code, and the raw
                        // text becomes the code when it does not.
                        if (!ProcedureLookup.ContainsKey(txtProcedure.Text.ToUpper()))
                        {
                            if (ProcedureDictionary.ContainsKey(Data.Code))
                            {
                                string code = Data.Code;
                                string description = Data.Description;
                                if (IsProcDescription)
                                {
                                    txtProcedure.Text = (description + " " + code).Trim();
                                }
                                else
                                {
                                    txtProcedure.Text = (code + " " + description).Trim();
                                }
                            }
                            else
                            {
                                Data.Code = txtProcedure.Text;
                                Data.Description = "";
                            }
                        }
                        else
                        {
                            clsProceduresData proc = ProcedureLookup[txtProcedure.Text.ToUpper()];
                            Data.Code = proc.Code;
                            Data.Description = proc.Description;
                            if (IsProcDescription)
                            {
                                txtProcedure.Text = proc.DescriptionFirstDisplay;
                            }
                            else
                            {
                                txtProcedure.Text = proc.CodeFirstDisplay;
                            }

                        }
                        txtProcedure.AutoCompleteCustomSource = ProcedureDataSource;
                    }
                    break;
                case "Preferences.DefaultConversionFactor":
                    {
                        SetFeesAndRVUs();
                    }
                    break;
                case "Preferences.RVUType":
                    {
                        SetFeesAndRVUs();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the maximum diagnosis date.
        /// </summary>
        /// <value>
        /// The maximum diagnosis date.
        /// </value>
        private DateTime? MaxDiagnosisDate
        {
            get
            {
                return frm_Main.MaxDiagnosisDate;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is past dx date.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is past dx date; otherwise, <c>false</c>.
        /// </value>
        private bool IsPastDxDate
        {
            get
            {
                // True only when a latest diagnosis date is known, the visit date (the audit-prep
                // form's when present, else the visit's) is after it, and the visit date is not in
                // the future. The future check compares dates only, ignoring time of day.
                return ((MaxDiagnosisDate != null) && ((frm_AuditPrep?.VisitDate ?? Visit.VisitDate) > (DateTime)MaxDiagnosisDate) && ((frm_AuditPrep?.VisitDate ?? Visit.VisitDate).Date <= DateTime.Today));
            }
        }
        #endregion

        #region Structure
        /// <summary>
        /// Gets or sets the procedure ordinal.
        /// </summary>
        /// <value>
        /// The procedure ordinal.
        /// </value>
        public int ProcedureOrdinal
        {
            // The ordinal identifies the row in audit element ids and seeds the next row's ordinal
            // in AddNew.
            get
            {
                return int_Ordinal;
            }
            set
            {
                int_Ordinal = value;
                lblOrdinalNumber.Text = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is em code.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is em code; otherwise, <c>false</c>.
        /// </value>
        public bool IsEMCode
        {
            // This row is never an E/M code: the getter returns false and the setter ignores its
            // value.
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Cydario.End.ctrlEndDxProc"/> is provider.
        /// </summary>
        /// <value>
        /// <c>true</c> if provider; otherwise, <c>false</c>.
        /// </value>
        public bool Provider
        {
            get
            {
                return bool_IsProvider;
            }
            // Reviewer rows show the "Same as Provider" and "Same" buttons that copy the
            // provider's entries; provider rows hide them.
            set
            {
                if (!value)
                {
                    bttnProcAgree.Visible = true;
                    bttnDxAgree.Visible = true;
                    lblProcedureName.Text = "Reviewer Additional Code";
                }
                else
                {
                    bttnProcAgree.Visible = false;
                    bttnDxAgree.Visible = false;
                    lblProcedureName.Text = "Provider Additional Code";
                }
                bool_IsProvider = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is proc description.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is proc description; otherwise, <c>false</c>.
        /// </value>
        public bool IsProcDescription
        {
            // True means description first, code last. The end screen's setting wins when there is
            // one; otherwise the CodeFirstProc preference is used directly.
            get
            {
                if (ctrl_End != null)
                {
                    return ctrl_End.IsProcDescription;
                }
                else
                {
                    return frm_Main.Preferences.CodeFirstProc;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dx description.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dx description; otherwise, <c>false</c>.
        /// </value>
        public bool IsDxDescription
        {
            get
            {
                // Read from the main form. LoadDiagnoses and AddDiagnosis copy it into each
                // diagnosis control.
                return frm_Main.IsDxDescription;
            }
        }

        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public string Code
        {
            get
            {
                return this.Data.Code;
            }
            // Storing the code rebuilds the procedure text, which SetTrimmedProcedure re-parses.
            // That parse can replace both Data.Code and Data.Description, for example with the raw
            // text when the code is not in ProcedureDictionary.
            set
            {
                this.Data.Code = value;
                this.Procedure = IsProcDescription ? this.Data.Description + " " + this.Data.Code : this.Data.Code + " " + this.Data.Description;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return this.Data.Description;
            }
            // Like Code, this rebuilds the text from Data and re-parses it, so the stored
            // description can be normalised or cleared by SetTrimmedProcedure.
            set
            {
                this.Data.Description = value;
                this.Procedure = IsProcDescription ? this.Data.Description + " " + this.Data.Code : this.Data.Code + " " + this.Data.Description;
            }
        }

        /// <summary>
        /// Gets or sets the procedure.
        /// </summary>
        /// <value>
        /// The procedure.
        /// </value>
        public string Procedure
        {
            get
            {
                return txtProcedure.Text;
            }
            // A null value clears the box and parses the empty text, which also empties Data.Code
            // and Data.Description. Any other value is parsed directly, and the box is rewritten
            // only when the value resolves through the lookup or dictionary.
            set
            {
                Console.WriteLine(value);
                if (value == null)
                {
                    txtProcedure.Text = "";
                    SetTrimmedProcedure();
                }
                else
                {
                    SetTrimmedProcedure(value);
                }
            }
        }

        /// <summary>
        /// Per-unit fee from the last fee calculation. It is mirrored into Data.dblFee whenever
        /// Data exists.
        /// </summary>
        double _Fee;

        /// <summary>
        /// Gets or sets the fee.
        /// </summary>
        /// <value>
        /// The fee.
        /// </value>
        public double Fee
        {
            get
            {
                return _Fee;
            }
            // Mirrors the value into Data so that saved procedure data carries the same fee.
            set
            {
                _Fee = value;
                if (Data != null)
                {
                    Data.dblFee = value;
                }
            }
        }

        /// <summary>
        /// RVU from the last calculation. Which RVU column it holds depends on the RVUType
        /// preference.
        /// </summary>
        double _RVU;

        /// <summary>
        /// Gets or sets the RVU.
        /// </summary>
        /// <value>
        /// The RVU.
        /// </value>
        public double RVU
        {
            get
            {
                return _RVU;
            }
            set
            {
                _RVU = value;
                if (Data != null)
                {
                    Data.dblRVU = value;
                }
            }
        }

        /// <summary>
        /// Starts at 1, matching the minimum and initial value of nudUnits.
        /// </summary>
        int _Units = 1;

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public int Units
        {
            get
            {
                return _Units;
            }
            // The spinner is updated first. Its range is 1 to 99999, so a value outside that range
            // throws before any field changes. An actual change raises nudUnits_ValueChanged,
            // which recomputes fees unless Data is being loaded.
            set
            {
                nudUnits.Value = value;
                _Units = value;
                if (Data != null)
                {
                    Data.Units = value;
                }
            }
        }

        /// <summary>
        /// Backing flag for SingleProcedure. The checkbox and Data are kept in step with it.
        /// </summary>
        bool _SingleProcedure;

        /// <summary>
        /// Gets or sets a value indicating whether [single procedure].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [single procedure]; otherwise, <c>false</c>.
        /// </value>
        public bool SingleProcedure
        {
            get
            {
                return _SingleProcedure;
            }
            set
            {
                // The event fires only on a real change and not while the main form is loading.
                // Setting the checkbox here re-enters the setter through CheckedChanged, but the
                // equality check stops a second event.
                if (_SingleProcedure != value)
                {
                    _SingleProcedure = value;
                    cbxSingleProcedure.Checked = value;
                    if (!frm_Main.isLoading)
                    {
                        _SingleProcedure_Change?.Invoke(this, new EventArgs());
                    }
                }
                // Data is updated even when the value is unchanged, so a freshly assigned Data
                // object picks up the flag.
                if (Data != null)
                {
                    Data.SingleProcedure = value;
                }
            }
        }

        /// <summary>
        /// Gets the modifiers.
        /// </summary>
        /// <value>
        /// The modifiers.
        /// </value>
        public string[] Modifiers
        {
            get
            {
                // Returns null, not an empty array, when no modifiers are shown; callers test for
                // null. The cast assumes every panel child is a ctrlEndModifier.
                if (pnlModifiers.Controls.Count > 0)
                {
                    return pnlModifiers.Controls.Cast<ctrlEndModifier>().Select(o => o.Modifier).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the diagnosis codes.
        /// </summary>
        /// <value>
        /// The diagnosis codes.
        /// </value>
        public string[] DiagnosisCodes
        {
            get
            {
                // Null when no diagnoses are shown. The values are the diagnosis controls' display
                // text, not necessarily bare codes.
                if (pnlDiagnoses.Controls.Count > 0)
                {
                    return pnlDiagnoses.Controls.Cast<ctrlEndDiagnosis>().Select(p => p.Text).ToArray();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="_Title">The title.</param>
        public void SetTitle(string _Title)
        {
        }
        #endregion

        #region Modifiers
        /// <summary>
        /// Handles the Modifier Remove event of the ctrl_EndModifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventargs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ctrl_EndModifier_Remove_Click(object sender, EventArgs eventargs)
        {
            // The sender is a child of the modifier control, so its parent is the modifier row
            // being removed.
            Control p = ((Control)sender).Parent;
            ctrlEndModifier o = (ctrlEndModifier)p;
            pnlModifiers.Controls.Remove(p);
            // The modifier is taken out of the data as well as the panel. Fees are then
            // recomputed, because modifiers take part in the fee lookup.
            Data.RemoveModifier(o.Modifier);
            if (ModifierRemoved != null)
            {
                ModifierRemoved();
            }
            o.Dispose();
            SetFeesAndRVUs();
        }

        /// <summary>
        /// Handles the KeyUp event of the cboModifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void cboModifier_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Return adds whatever text is in the combo, typed or selected, and clears it. A
            // refresh deferred while the user was typing runs only after that.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (cboModifier.Text != "")
                    {
                        AddModifier(cboModifier.Text);

                        if (ModifierAdded != null)
                        {
                            ModifierAdded();
                        }
                        cboModifier.SelectedItem = null;
                        cboModifier.Text = "";
                    }
                    if (needsRefresh)
                    {
                        refreshDataSources();
                    }
                    break;
            }
        }
        /// <summary>
        /// Loads the modifiers.
        /// </summary>
        /// <param name="_Modifier">The modifier.</param>
        public void LoadModifiers(List<string> _Modifier)
        {
            // Modifiers currently shown are removed from Data first, then the panel is emptied.
            // The new strings only get controls here; they are not added to Data.
            pnlModifiers.SuspendLayout();
            Data.RemoveModifiers(pnlModifiers.Controls.OfType<ctrlEndModifier>().Select(o => o.Modifier));
            ClearModifiers();

            // Null or empty input leaves the panel empty and returns without recomputing fees.
            if (_Modifier == null || _Modifier.Count == 0)
            {
                pnlModifiers.ResumeLayout();
                return;
            }
            List<ctrlEndModifier> controls = new List<ctrlEndModifier>();
            foreach (string MOD in _Modifier)
            {
                // Empty strings are skipped, so they never get a row in the panel.
                if (MOD != "")
                {
                    ctrlEndModifier ctrl_Mod = new ctrlEndModifier(ctrl_EndModifier_Remove_Click);
                    ctrl_Mod.Modifier = MOD;
                    ctrl_Mod.Description = MOD;
                    ctrl_Mod.Dock = DockStyle.Bottom;
                    controls.Add(ctrl_Mod);
                }
            }

            pnlModifiers.Controls.AddRange(controls.ToArray());
            // While the Data setter is running, the fee calculation is skipped here.
            if (!isSetData)
            {
                SetFeesAndRVUs();
            }
            pnlModifiers.ResumeLayout();

        }

        /// <summary>
        /// Adds the modifier.
        /// </summary>
        /// <param name="_Modifier">The modifier.</param>
        /// <param name="addToPanel">if set to <c>true</c> [add to panel].</param>
        public void AddModifier(string _Modifier, bool addToPanel = true)
        {
            // Null or empty input is ignored entirely. With addToPanel false, only the data gets
            // the modifier, for when a matching row is already shown.
            if (String.IsNullOrEmpty(_Modifier))
            {
                return;
            }
            if (addToPanel)
            {
                ctrlEndModifier ctrl_Mod = new ctrlEndModifier(ctrl_EndModifier_Remove_Click);
                ctrl_Mod.Modifier = _Modifier;
                ctrl_Mod.Description = _Modifier;
                ctrl_Mod.Dock = DockStyle.Bottom;
                pnlModifiers.Controls.Add(ctrl_Mod);
            }
            Data.AddModifier(_Modifier, true);
            SetFeesAndRVUs();
        }

        /// <summary>
        /// Adds the modifiers.
        /// </summary>
        /// <param name="mods">The mods.</param>
        /// <param name="addToPanel">if set to <c>true</c> [add to panel].</param>
        public void AddModifiers(IEnumerable<string> mods, bool addToPanel = true)
        {
            // The sequence is enumerated several times (count, loop, and Data.AddModifiers), so it
            // has to be re-enumerable and give the same items each time.
            int c = mods.Count();
            if (c > 0)
            {
                if (addToPanel)
                {
                    List<Control> controls = new List<Control>(c);
                    foreach (string MOD in mods)
                    {
                        if (!String.IsNullOrEmpty(MOD))
                        {
                            ctrlEndModifier ctrl_Mod = new ctrlEndModifier(ctrl_EndModifier_Remove_Click);
                            ctrl_Mod.Modifier = MOD;
                            ctrl_Mod.Description = MOD;
                            ctrl_Mod.Dock = DockStyle.Bottom;
                            controls.Add(ctrl_Mod);
                        }
                    }
                    // With addToPanel set, Data receives the whole sequence, empty strings
                    // included, but only when at least one non-empty modifier produced a control.
                    if (controls.Count > 0)
                    {
                        pnlModifiers.Controls.AddRange(controls.ToArray());
                        Data.AddModifiers(mods, true);
                    }
                }
                else
                {
                    Data.AddModifiers(mods, true);
                }
                SetFeesAndRVUs();
            }
        }

        /// <summary>
        /// Clears the modifiers.
        /// </summary>
        public void ClearModifiers()
        {
            // Runs backwards because disposing a child control also removes it from its parent's
            // collection, which shifts the later indexes. The final Clear removes anything left.
            for (int i = pnlModifiers.Controls.Count - 1; i >= 0; i--)
            {
                var mod = pnlModifiers.Controls[i] as ctrlEndModifier;
                if (mod != null)
                {
                    mod.Dispose();
                }
                else
                {
                    pnlModifiers.Controls[i].Dispose();
                }
            }
            pnlModifiers.Controls.Clear();
        }
        #endregion

        #region Diagnosis

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public clsVisitProceduresData Data
        {
            get
            {
                return _Data;
            }
            // isSetData brackets the rebuild so that LoadModifiers and nudUnits_ValueChanged skip
            // fee recalculation while the new data is loaded.
            set
            {
                isSetData = true;
                _Data = value;
                handleDataChange(value);
                isSetData = false;
            }
        }

        /// <summary>
        /// Loads the diagnoses.
        /// </summary>
        /// <param name="lstVisitDiagnoses">The LST visit diagnoses.</param>
        public void LoadDiagnoses(List<clsVisitDiagnosisData> lstVisitDiagnoses)
        {
            // Layout is suspended so that rebuilding the panel causes one layout pass instead of
            // one per diagnosis.
            pnlDiagnoses.SuspendLayout();
            // Load Diagnoses into pnlDiagnoses (maintain list of controls)
            // Create a control for each diagnoses
            List<ctrlEndDiagnosis> controls = new List<ctrlEndDiagnosis>();
            ClearDiagnosis();
            // Passing Data.Diagnoses itself, as handleDataChange does, keeps the same list. Any
            // other list replaces the data's list before renumbering.
            if (!object.ReferenceEquals(lstVisitDiagnoses, Data.Diagnoses))
            {
                Data.Diagnoses = lstVisitDiagnoses;
            }
            int ordinal = 1;
            // Sorts by the existing ordinal, then by code, and renumbers from 1. For example,
            // (3,B), (1,C), (1,A) become A=1, C=2, B=3. This changes the ordinals of the data
            // objects themselves.
            foreach (clsVisitDiagnosisData Dat in lstVisitDiagnoses.OrderBy(o => o.DiagnosisOrdinal).ThenBy(o => o.DiagnosisCode))
            {
                Dat.DiagnosisOrdinal = ordinal;
                ctrlEndDiagnosis Dx = new ctrlEndDiagnosis(frm_Main, bool_IsProvider, Data, ShouldLog,
                    ctrl_EndDiagnosis_Remove_Click,
                    new UpClick(ctrl_EndDiagnosis_Up_Click),
                    new DownClick(ctrl_EndDiagnosis_Down_Click));
                Dx.IsDescription = IsDxDescription;
                Dx.Data = Dat;
                Dx.DefaultValue = "True";
                Dx.Dock = DockStyle.Bottom;
                controls.Add(Dx);
                ordinal++;
            }
            pnlDiagnoses.Controls.AddRange(controls.ToArray());
            pnlDiagnoses.ResumeLayout();
        }

        /// <summary>
        /// Handles the data change.
        /// </summary>
        /// <param name="value">The value.</param>
        private void handleDataChange(clsVisitProceduresData value)
        {
            // reset all of the Audit Trail entries
            lstAuditTrailData.Clear();
            // Pending audit entries belonged to the previous data object, so they are discarded
            // before the new one is shown.
            Changes.Clear();
            Additions.Clear();

            // Clear all input
            txtDiagnosis.Text = "";
            cboModifier.Text = "";
            // Setting the spinner and checkbox raises their change handlers. Because isSetData is
            // set, units skips the fee recalculation, though it still logs. Units must be within 1
            // to 99999.
            nudUnits.Value = value.Units;
            cbxSingleProcedure.Checked = value.SingleProcedure;

            // Records the loaded units as the baseline for this row's units element.
            AddToChangedItems("ctrlEnd.Procedures." + value.Ordinal.ToString() +
                (bool_IsProvider ? "Provider" : "Reviewer") +
                "Procedure" + value.Ordinal.ToString() + "Units", value.Units);
            // This key has no Provider or Reviewer part, matching the key that
            // cbxSingleProcedure_CheckedChanged logs.
            AddToChangedItems("ctrlEnd.Procedures." + value.Ordinal.ToString() +
                "Procedure" + value.Ordinal.ToString() + "SingleProcedure", value.SingleProcedure);

            // Diagnoses and modifiers are rebuilt before the procedure text, so the controls
            // reflect the new data when the text is parsed.
            LoadDiagnoses(value.Diagnoses);
            LoadModifiers(value.lstModifiers);
            // Both parts are shown only when both are present; otherwise the box holds just the
            // code.
            if (value.Description != "" && value.Code != "")
            {
                txtProcedure.Text = IsProcDescription ? value.Description + " " + value.Code : value.Code + " " + value.Description;
            }
            else
            {
                txtProcedure.Text = value.Code;
            }

            AddToChangedItems("ctrlEnd.Procedures." + value.Ordinal.ToString() +
                (bool_IsProvider ? "Provider" : "Reviewer") +
                "Procedure" + value.Ordinal.ToString() + "Code", value.Code);
            // May not have originally called TextChanged, so always do this.
            SetTrimmedProcedure();
            // When the main form reports swapped split visits, no baselines are recorded for
            // individual diagnoses and modifiers.
            if (frm_Main.hasSwappedSplitVisits == false)
            {
                foreach (clsVisitDiagnosisData Diag in Data.Diagnoses)
                {
                    AddToChangedItems("ctrlEnd.Procedures." + Data.Ordinal.ToString() +
                            (Data.Provider ? "Provider" : "Reviewer") +
                            "Diagnosis" + Diag.DiagnosisCode, "True");
                }

                foreach (string Mod in Data.lstModifiers)
                {
                    AddToChangedItems("ctrlEnd.Procedures." + Data.Ordinal.ToString() +
                            (Data.Provider ? "Provider" : "Reviewer") +
                            "Modifier" + Mod, "True");
                }

            }
            // Assigned last, so the element ids recorded above use the provider flag as it stood
            // before this data was loaded.
            Provider = value.Provider;
        }
        #endregion

        #region Diagnosis/Procedure
        /// <summary>
        /// Handles the KeyUp event of the txtDiagnosis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void txtDiagnosis_KeyUp(object sender, KeyEventArgs e)
        {
            #region Enterkey
            // Only Return acts; other keys just edit the text and use the autocomplete list.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    {
                        // The lookup key is the trimmed, upper-cased text. A free-text code, by
                        // contrast, keeps its original case.
                        string txt = txtDiagnosis.Text.ToUpper().Trim();
                        if (DiagnosisLookup.ContainsKey(txt))
                        {
                            AddDiagnosis(DiagnosisLookup[txt]);
                            txtDiagnosis.Text = "";
                        }
                        else
                        {
                            // Text not found in the lookup becomes a diagnosis with that code, no
                            // description and version -1. Blank text adds nothing.
                            string code = txtDiagnosis.Text.Trim();
                            if (code == "")
                            {
                                txtDiagnosis.Text = "";
                                return;
                            }
                            clsVisitDiagnosisData Diag = new clsVisitDiagnosisData()
                            {
                                DiagnosisCode = code,
                                DiagnosisDescription = "",
                                Ordinal = _Data.Ordinal,
                                DiagnosisOrdinal = _Data.Diagnoses.Count + 1,
                                ProcedureCode = _Data.Code,
                                Provider = _Data.Provider,
                                Version = -1,
                                VisitID = _Data.VisitID,
                            };
                            AddDiagnosis(Diag);
                            txtDiagnosis.Text = "";
                        }
                    }
                    break;
                default:
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Adds the diagnosis.
        /// </summary>
        /// <param name="Dat">The dat.</param>
        private void AddDiagnosis(clsVisitDiagnosisData Dat)
        {
            #region controlAdding
            // The control is added to the panel before the diagnosis is added to Data. Callers
            // compute DiagnosisOrdinal as the count before that addition plus one.
            ctrlEndDiagnosis Dx = new ctrlEndDiagnosis(frm_Main, bool_IsProvider, Data, ShouldLog,
                ctrl_EndDiagnosis_Remove_Click,
                new UpClick(ctrl_EndDiagnosis_Up_Click),
                new DownClick(ctrl_EndDiagnosis_Down_Click));
            Dx.IsDescription = IsDxDescription;
            Dx.Data = Dat;
            Dx.Dock = DockStyle.Bottom;
            pnlDiagnoses.Controls.Add(Dx);
            Data.AddDiagnosis(Dat);
            #endregion
        }
        /// <summary>
        /// Adds the diagnosis.
        /// </summary>
        /// <param name="_Diagnosis">The diagnosis.</param>
        public void AddDiagnosis(clsDiagnosisCodesData _Diagnosis)
        {
            // Builds visit-level diagnosis data from a code-table entry, keeping its description
            // and version, and attaches it to this row's procedure, provider and visit.
            clsVisitDiagnosisData Dat = new clsVisitDiagnosisData()
            {
                DiagnosisCode = _Diagnosis.Code,
                DiagnosisDescription = _Diagnosis.Description,
                Ordinal = _Data.Ordinal,
                DiagnosisOrdinal = this.Data.Diagnoses.Count + 1,
                ProcedureCode = this.Data.Code,
                Provider = this.Data.Provider,
                Version = _Diagnosis.Version,
                VisitID = this.Data.VisitID
            };
            AddDiagnosis(Dat);
        }
        /// <summary>
        /// Clears the diagnosis.
        /// </summary>
        public void ClearDiagnosis()
        {
            // Disposes backwards for the same reason as ClearModifiers: a disposed child leaves
            // the collection, which shifts later indexes.
            for (int i = pnlDiagnoses.Controls.Count - 1; i >= 0; i--)
            {
                var Diagnosis = pnlDiagnoses.Controls[i] as ctrlEndDiagnosis;
                if (Diagnosis != null)
                {
                    Diagnosis.Dispose();
                }
                else
                {
                    pnlDiagnoses.Controls[i].Dispose();
                }
            }
            pnlDiagnoses.Controls.Clear();

        }

        /// <summary>
        /// Handles the Remove event of the ctrl_EndDiagnosis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventargs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ctrl_EndDiagnosis_Remove_Click(object sender, EventArgs eventargs)
        {
            // The sender is a button inside the diagnosis control, so its parent is the control
            // whose diagnosis is removed.
            Control p = ((Control)sender).Parent;
            ctrlEndDiagnosis o = (ctrlEndDiagnosis)p;

            Data.RemoveDiagnosis(o.Data);
            pnlDiagnoses.Controls.Remove(p);
            o.Dispose();
            // Focus goes back to the entry box so the user can type the next code straight away.
            txtDiagnosis.Focus();
        }

        /// <summary>
        /// Handles the Up event of the ctrl_EndDiagnosis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventargs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ctrl_EndDiagnosis_Up_Click(object sender, EventArgs eventargs)
        {
            Control p = ((Control)sender).Parent;
            ctrlEndDiagnosis c = (ctrlEndDiagnosis)p;
            clsVisitDiagnosisData onlydiagnosis = c.Data;

            // Position comes from the data list, not the panel. The first entry cannot move up,
            // and a diagnosis missing from the list is ignored.
            if (Data.Diagnoses.Contains(onlydiagnosis))
            {
                int index = Data.Diagnoses.IndexOf(onlydiagnosis);
                int prev = index - 1;
                if (prev < 0)
                {
                    return;
                }

                clsVisitDiagnosisData otherDiagnosis = Data.Diagnoses.ElementAt(prev);
                if (otherDiagnosis != null)
                {
                    // Finds the panel control that shows the previous diagnosis, by reference
                    // equality on its Data.
                    ctrlEndDiagnosis drugUp = pnlDiagnoses.Controls.Cast<Control>().Where(o => o is ctrlEndDiagnosis && ((ctrlEndDiagnosis)o).Data == otherDiagnosis).Select(o => (ctrlEndDiagnosis)o).FirstOrDefault();

                    // The swap call takes both references by ref. The controls are then reassigned
                    // from whatever those variables hold after it returns.
                    Data.SwapDiagnosis(ref onlydiagnosis, ref otherDiagnosis, prev, index);
                    if (drugUp != null)
                    {
                        // Exchanges the two controls' positions in the panel so the display order
                        // follows the data order.
                        int thisIndex = pnlDiagnoses.Controls.GetChildIndex(p);
                        pnlDiagnoses.Controls.SetChildIndex(p, pnlDiagnoses.Controls.GetChildIndex(drugUp));
                        pnlDiagnoses.Controls.SetChildIndex(drugUp, thisIndex);

                        drugUp.Data = otherDiagnosis;
                        c.Data = onlydiagnosis;
                        pnlDiagnoses.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Down event of the ctrl_EndDiagnosis control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventargs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ctrl_EndDiagnosis_Down_Click(object sender, EventArgs eventargs)
        {
            // Same as moving up, but with roles reversed: otherDiagnosis is the clicked item and
            // onlydiagnosis is the one below it.
            Control p = ((Control)sender).Parent;
            ctrlEndDiagnosis c = (ctrlEndDiagnosis)p;
            clsVisitDiagnosisData otherDiagnosis = c.Data;

            if (Data.Diagnoses.Contains(otherDiagnosis))
            {
                int index = Data.Diagnoses.IndexOf(otherDiagnosis);
                int nextIndex = index + 1;

                // The last entry cannot move down. With 3 diagnoses, index 2 gives nextIndex 3,
                // which is more than 2, so nothing happens.
                if (nextIndex > Data.Diagnoses.Count() - 1)
                {
                    return;
                }

                clsVisitDiagnosisData onlydiagnosis = Data.Diagnoses.ElementAt(nextIndex);
                if (onlydiagnosis != null)
                {
                    ctrlEndDiagnosis drugDown = pnlDiagnoses.Controls.Cast<Control>().Where(o => o is ctrlEndDiagnosis && ((ctrlEndDiagnosis)o).Data == onlydiagnosis).Select(o => (ctrlEndDiagnosis)o).FirstOrDefault();

                    Data.SwapDiagnosis(ref onlydiagnosis, ref otherDiagnosis, index, nextIndex);
                    if (drugDown != null)
                    {
                        int thisIndex = pnlDiagnoses.Controls.GetChildIndex(p);
                        pnlDiagnoses.Controls.SetChildIndex(p, pnlDiagnoses.Controls.GetChildIndex(drugDown));
                        pnlDiagnoses.Controls.SetChildIndex(drugDown, thisIndex);

                        drugDown.Data = onlydiagnosis;
                        c.Data = otherDiagnosis;
                        pnlDiagnoses.Refresh();
                    }
                }
            }

        }
        #endregion

        #region Events
        /// <summary>
        /// Handles the Load event of the ctrlEndProc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ctrlEndProc_Load(object sender, EventArgs e)
        {
            // The data-access helpers are created before LoadCombos, which binds the modifier list
            // and sets cue banners.
            feeschedules = new Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules();
            cls_OfficeDatabase = new Mibemex.DataAccess.Office.OfficeDatabase();
            LoadCombos();
        }

        /// <summary>
        /// Handles the TextChanged event of the txtProcedure control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtProcedure_TextChanged(object sender, EventArgs e)
        {
            // Only forwards the text change; parsing waits until the box loses focus.
            if (Text_Change != null)
            {
                Text_Change(sender, e);
            }
        }

        /// <summary>
        /// Handles the Click event of the bttnProcAgree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bttnProcAgree_Click(object sender, EventArgs e)
        {
            // Listeners run first, so whatever they copy into this row is present before the
            // checks below.
            if (_ProcAgree != null)
            {
                _ProcAgree(this, e);
            }
            // A row with a procedure or modifiers that is last in the chain gets a blank row
            // appended, so there is always an empty row to fill next.
            if (txtProcedure.Text != "" || this.Modifiers != null)
            {
                if (NextControl == null)
                {
                    AddNew();
                }
            }
            SetFeesAndRVUs();
        }

        /// <summary>
        /// Handles the Click event of the bttnDxAgree control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bttnDxAgree_CheckedChanged(object sender, EventArgs e)
        {
            if (_DxAgree_Click != null)
            {
                _DxAgree_Click(this, e);
            }
        }

        /// <summary>
        /// Handles the DropDownClosed event of the cboModifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cboModifier_DropDownClosed(object sender, EventArgs e)
        {
            // Marks that the list just closed, so the selection handler treats the next index
            // change as a deliberate pick.
            bool_IsDropDownClosed = true;
            if (needsRefresh)
            {
                // The deferred refresh runs here only when the selection is unchanged or empty. If
                // a new item was picked, the selection handler adds it and then runs the refresh
                // itself.
                if (cboModifier.SelectedIndex == cboModifierInitialIndex || cboModifier.SelectedIndex == -1)
                {
                    refreshDataSources();
                }
            }
        }

        /// <summary>
        /// Handles the DropDown event of the cboModifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cboModifier_DropDown(object sender, EventArgs e)
        {
            bool_IsDropDownClosed = false;
            cboModifierInitialIndex = cboModifier.SelectedIndex;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the cboModifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void cboModifierSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only an index change handled while the flag is set adds a modifier. Other changes,
            // such as clearing SelectedItem below, find the flag cleared.
            if (bool_IsDropDownClosed)
            {
                if (cboModifier.Text != "")
                {
                    AddModifier(cboModifier.Text);

                    if (ModifierAdded != null)
                    {
                        ModifierAdded();
                    }
                    cboModifier.SelectedItem = null;
                    cboModifier.Text = "";
                }
                if (needsRefresh)
                {
                    refreshDataSources();
                }
            }
            // Cleared every time, so one drop-down close allows at most one addition.
            bool_IsDropDownClosed = false;
        }

        /// <summary>
        /// Handles the Validating event of the txtProcedure control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void txtProcedure_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Handles the KeyUp event of the txtProcedure control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void txtProcedure_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key released in the last row's procedure box appends a blank row. This keeps an
            // empty row at the end of the chain.
            if (NextControl == null)
            {
                AddNew();
            }
        }
        #endregion

        #region Assisting Functions
        /// <summary>
        /// void LoadCombos
        /// - Load comboboxes
        /// - Run on load of this control.
        /// </summary>
        public void LoadCombos()
        {
            // Both boxes suggest and auto-complete from custom lists chosen by the mode:
            // audit-prep lists when an audit-prep form is present, main-form or end-screen lists
            // otherwise.
            txtProcedure.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtDiagnosis.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            txtProcedure.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtDiagnosis.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtProcedure.AutoCompleteCustomSource = ProcedureDataSource;
            txtDiagnosis.AutoCompleteCustomSource = DiagnosisDataSource;

            // A private binding context keeps this combo's current item separate from other
            // controls bound to the same modifier list. Without it, selecting in one row would
            // move the selection in every row.
            cboModifier.BindingContext = new BindingContext();
            cboModifier.DataSource = frm_Main.Modifiers;

            // 0x1501 is the same cue-banner message as in SetDxMessage; it shows a placeholder
            // while the procedure list is still empty.
            if (ProcedureDataSource == null || ProcedureDataSource.Count == 0)
            {
                SendMessage(txtProcedure.Handle, 0x1501, 1, "Populating autocomplete list...");
            }

            // With no diagnosis list, the banner says loading, unless the visit is past the last
            // diagnosis date; then it reports that there is no data.
            if (frm_Main.Diagnoses == null || frm_Main.Diagnoses.Count == 0)
            {
                if (IsPastDxDate)
                    SetDiagnosisMessage(Loading: false, NoData: true);
                else
                    SetDiagnosisMessage(Loading: true);
            }
        }

        /// <summary>
        /// Adds the next procedure control after this one.
        /// </summary>
        /// <param name="Dat">The dat.</param>
        /// <returns></returns>
        public ctrlEndDxProc AddNew(clsVisitProceduresData Dat = null)
        {
            // The new row copies this row's provider side and takes ordinal plus one and this
            // row's visit id, or uses Dat when given. It receives this row's combined event
            // delegates, so the same listeners hear every row.
            NextControl = new ctrlEndDxProc(frm_Main, ctrl_End, bool_IsProvider, this, Dat, this.frm_AuditPrep);
            NextControl.OnFeeChange += this._OnFeeChange;
            NextControl.DxAgree_Click += this._DxAgree_Click;
            NextControl.ProcAgree_Click += this._ProcAgree;
            NextControl.SingleProcedure_Change += this._SingleProcedure_Change;
            // Requires a parent. Docked controls are laid out in reverse z-order, so putting the
            // new row at index 0 places it below the rows docked before it.
            this.Parent.Controls.Add(NextControl);
            NextControl.Dock = DockStyle.Top;
            this.Parent.Controls.SetChildIndex(NextControl, 0);
            return NextControl;
        }

        /// <summary>
        /// Clears this control and all following procedure controls.
        /// </summary>
        public void Clear()
        {
            pnlModifiers.SuspendLayout();
            pnlDiagnoses.SuspendLayout();
            // Later rows are cleared recursively from the end of the chain backwards, then removed
            // from the parent and disposed, leaving this row as the last one.
            if (NextControl != null)
            {
                NextControl.Clear();
                this.Parent.Controls.Remove(NextControl);
                NextControl.Dispose();
                NextControl = null;
            }
            ClearModifiers();
            ClearDiagnosis();
            // The initializer reads Ordinal and Provider from the old Data, because the property
            // is replaced only after the initializer completes. The assignment then runs
            // handleDataChange, which reloads both panels and records baselines.
            Data = new clsVisitProceduresData()
            {
                Code = "",
                modifier = string.Empty,
                Description = "",
                Diagnoses = new List<clsVisitDiagnosisData>(),
                dblFee = 0,
                Ordinal = Data.Ordinal,
                Provider = Data.Provider,
                dblRVU = 0,
                VisitID = null,
                Units = 1,
                SingleProcedure = frm_Main.Preferences.SingleProcedure
            };
            txtDiagnosis.Text = "";
            txtProcedure.Text = "";
            // With an empty code this sets fee and RVU to zero and raises OnFeeChange, so
            // listeners can drop this row's amounts.
            SetFeesAndRVUs();
            // Rows after the first detach from the main form and drop the remembered handlers,
            // since they are about to be removed. The first row stays subscribed and stays in use.
            if (ProcedureOrdinal > 1)
            {
                frm_Main.VisitPropertyChanged -= new PropertyChangedEventHandler(frm_Main_VisitPropertyChanged);
                frm_Main.PreferencePropertyChanged -= new PropertyChangedEventHandler(frm_Main_PreferencePropertyChanged);
                frm_Main.OnDataChanged -= frm_Main_OnDataChanged;
                _OnFeeChange -= feeEvent;
                _DxAgree_Click -= DxAgreeEvent;
                _ProcAgree -= ProcAgreeEvent;
                _SingleProcedure_Change -= SPChangeEvent;
            }
            pnlModifiers.ResumeLayout();
            pnlDiagnoses.ResumeLayout();
        }

        /// <summary>
        /// Sets the fee and RVU from a fee schedule entry.
        /// </summary>
        /// <param name="Base">The fee schedule entry.</param>
        /// <param name="RVUType">Type of the RVU.</param>
        private void AddFeeAndRVU(clsFeeSchedulesDataData Base, int RVUType)
        {
            // With no fee-schedule entry, fee and RVU are zero.
            if (Base == null)
            {
                Fee = 0.00;
                RVU = 0.00;
                return;
            }
            // The conversion factor is a percentage. For a factor of 150 and a non-facility fee of
            // 80, the fee is 80 × 1.5 = 120.
            double conversionFactor = Visit.FeeConversionFactor / 100.0;
            if (Visit.RVUFacility)
            {
                Fee = Base.FacilityFee * conversionFactor;
            }
            else
            {
                Fee = Base.NonFacilityFee * conversionFactor;
            }
            // Any RVUType other than work, practice expense and malpractice is total. Practice
            // expense and total follow the facility setting.
            switch (RVUType)
            {
                case (int)enumRVU.WorkRVU:
                    RVU = Base.WorkRVU;
                    break;
                case (int)enumRVU.PracticeExpense:
                    RVU = Visit.RVUFacility ? Base.FacilityPERVU : Base.NonFacilityPERVU;
                    break;
                case (int)enumRVU.Malpractice:
                    RVU = Base.MalpracticeRVU;
                    break;
                default:
                    RVU = Visit.RVUFacility ? Base.FacilityTotalRVU : Base.NonFacilityTotalRVU;
                    break;
            }
        }

        /// <summary>
        /// Sets the fees and RVUs.
        /// </summary>
        private void SetFeesAndRVUs()
        {
            // Old values are captured first so the change event can report both sides.
            double oldFee = Fee;
            double oldRVU = RVU;
            int oldUnits = Units;
            // Units always comes from the spinner, so the event carries the value currently shown.
            Units = (int)nudUnits.Value;
            string code = Data.Code;
            // With no code there is nothing to look up; fee and RVU become zero.
            if (!String.IsNullOrEmpty(code))
            {
                List<string> lstProcedures = new List<string>();
                lstProcedures.Add(code);
                if (feeschedules == null)
                {
                    feeschedules = new Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules();
                }
                if (cls_OfficeDatabase == null)
                {
                    cls_OfficeDatabase = new Mibemex.DataAccess.Office.OfficeDatabase();
                }
                List<string> lstModifiers = new List<string>();
                // The empty modifier is always included, so base entries without a modifier can
                // match alongside entries for the row's modifiers.
                lstModifiers.Add("");
                if (this.Modifiers != null)
                {
                    lstModifiers.AddRange(this.Modifiers);
                }
                // Source order: a cached list filtered to this code and modifiers; else a query
                // for the visit's fee schedule when it has an id; else the main form's fee
                // schedule unfiltered.
                List<clsFeeSchedulesDataData> fees = frm_Main.FeeSchedule;
                if (frm_Main.CachedFees != null)
                {
                    fees = frm_Main.CachedFees.Where(o => lstModifiers.Contains(o.Modifier) && lstProcedures.Contains(o.Code)).ToList();
                }
                else if (!String.IsNullOrEmpty(Visit.Final.FeeScheduleID))
                {
                    fees = feeschedules.getFeesAndRVUs(lstProcedures.ToArray(), lstModifiers.ToArray(), Visit.Final.FeeScheduleID);
                }
                if (fees != null && fees.Any())
                {
                    int rvuType = frm_Main.Preferences.RVUType;
                    clsFeeSchedulesDataData match = null;
                    // The first entry whose code matches, ignoring case, wins. It is replaced only
                    // while it has an empty modifier and a later entry's modifier is non-null.
                    // Entries X/"" then X/"26" give the "26" row; X/"26" then X/"" keep the "26"
                    // row.
                    foreach (clsFeeSchedulesDataData fee in fees)
                    {
                        if (fee.Code.ToUpper() == code.ToUpper())
                        {
                            if (match == null)
                            {
                                match = fee;
                            }
                            else if (String.IsNullOrEmpty(match.Modifier) && fee.Modifier != null)
                            {
                                match = fee;
                            }
                        }
                    }
                    // When entries exist but none match the code, fee and RVU keep their previous
                    // values.
                    if (match != null)
                    {
                        AddFeeAndRVU(match, rvuType);
                    }
                }
                else
                {
                    Fee = 0.00;
                    RVU = 0.00;
                }
            }
            else
            {
                Fee = 0.00;
                RVU = 0.00;
            }
            // Raised after every recalculation, even when nothing changed, with old and new fee,
            // RVU and units.
            if (_OnFeeChange != null)
            {
                _OnFeeChange(this, new FeeChangeEventArgs()
                {
                    OldFee = oldFee,
                    NewFee = Fee,
                    OldRVU = oldRVU,
                    NewRVU = RVU,
                    isEM = false,
                    isProvider = Provider,
                    OldUnits = oldUnits,
                    NewUnits = Units
                });
            }
        }
        #endregion

        private void txtProcedure_Leave(object sender, EventArgs e)
        {
            // Parsing runs first so the fee lookup uses the code resolved from the final text.
            SetTrimmedProcedure();
            SetFeesAndRVUs();
        }
        /// <summary>
        /// Sets the trimmed procedure.
        /// </summary>
        /// <param name="_Procedure">The procedure.</param>
        private void SetTrimmedProcedure(string _Procedure = null)
        {
            string procedure;
            // Without an argument, the text currently in the box is parsed.
            if (_Procedure == null)
            {
                procedure = txtProcedure.Text;
            }
            else
            {
                procedure = _Procedure;
            }
            // An exact lookup key, compared in upper case with spaces kept, takes the lookup's
            // code, description and display text. Anything else is split into words.
            if (!ProcedureLookup.ContainsKey(procedure.ToUpper()))
            {
                if (procedure.Trim() == "")
                {
                    Data.Code = "";
                    Data.Description = "";
                    txtProcedure.Text = "";
                }
                else
                {
                    // Code-first text takes the first word as code; description-first text takes
                    // the last. For code-first "a100 knee exam", the code is "A100" and the
                    // description "knee exam".
                    var splitString = procedure.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int count = splitString.Count();
                    if (count > 0)
                    {
                        string code;
                        string description = "";

                        if (IsProcDescription)
                        {
                            for (int i = 0; i < count - 1; i++)
                            {
                                description = description + splitString[i] + " ";
                            }
                            code = splitString[count - 1].ToUpper();
                        }
                        else
                        {
                            code = splitString[0].ToUpper();
                            for (int i = 1; i < count; i++)
                            {
                                description = description + splitString[i] + " ";
                            }
                        }
                        // The split code is only accepted when the procedure dictionary knows it.
                        // Otherwise the raw procedure text is stored as the code, with no
                        // description.
                        if (ProcedureDictionary.ContainsKey(code))
                        {
                            // The code is known, so the data and the text are normalised, for
                            // example to "A100 knee exam" in code-first order.
                            Data.Code = code;
                            description = description.Trim();
                            Data.Description = description;

                            if (IsProcDescription)
                            {
                                txtProcedure.Text = (description + " " + code).Trim();
                            }
                            else
                            {
                                txtProcedure.Text = (code + " " + description).Trim();
                            }
                        }
                        else
                        {
                            // An unknown code keeps the whole untrimmed text as the code, and the
                            // box is left as typed.
                            Data.Code = procedure;
                            Data.Description = "";
                        }
                    }
                    else
                    {
                        Data.Code = txtProcedure.Text;
                        Data.Description = "";
                    }
                }
            }
            else
            {
                string key = procedure.ToUpper();
                Data.Code = ProcedureLookup[key].Code;
                Data.Description = ProcedureLookup[key].Description;
                if (IsProcDescription)
                {
                    txtProcedure.Text = ProcedureLookup[key].DescriptionFirstDisplay;
                }
                else
                {
                    txtProcedure.Text = ProcedureLookup[key].CodeFirstDisplay;
                }
            }
            // Logs the resolved code against the same element id recorded as baseline in the
            // constructor and handleDataChange. The value sent is the code's hash.
            handleElementChange(null, "ctrlEnd.Procedures." + int_Ordinal.ToString() + (bool_IsProvider ? "Provider" : "Reviewer") + "Procedure" + ProcedureOrdinal.ToString() + "Code", "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + ProcedureOrdinal.ToString() + " Code", 3, Data.Code.GetHashCode());
        }

        /// <summary>
        /// Reloads the modifiers.
        /// </summary>
        public void ReloadModifiers()
        {
        }

        /// <summary>
        /// Loads the fees and RV us.
        /// </summary>
        public void LoadFeesAndRVUs()
        {
            // Values are zeroed first so the change event reports old amounts of zero. The
            // recursion reaches every later row.
            Fee = 0.00;
            RVU = 0.00;
            SetFeesAndRVUs();
            if (NextControl != null)
            {
                NextControl.LoadFeesAndRVUs();
            }
        }

        /// <summary>
        /// Logs the modifiers and diagnoses.
        /// </summary>
        public void LogModifiersAndDiagnoses()
        {
            // Logs this row, then runs both logging passes on each later row. Each later row's own
            // LogModifiersAndDiagnoses also walks the rows after it.
            AddModifiersToLog();
            AddDiagnosesToLog();
            for (ctrlEndDxProc Proc = NextControl; Proc != null; Proc = Proc.NextControl)
            {
                Proc.LogModifiersAndDiagnoses();
                Proc.AddDiagnosesToLog();
            }
        }
        /// <summary>
        /// Adds the modifiers to log.
        /// </summary>
        public void AddModifiersToLog()
        {
            // Works on copies and removes one occurrence per match. Mods2 ends as current minus
            // initial (added) and Mods1 as initial minus current (removed). Initial 25, 59 with
            // current 59, 76 gives added 76 and removed 25.
            List<string> Mods2 = this.Modifiers != null ? Modifiers.ToList() : new List<string>();
            List<string> Mods1 = lstInitialModifiers.ToList();
            foreach (string s in Mods2)
            {
                Mods1.Remove(s);
            }
            foreach (string s in lstInitialModifiers)
            {
                Mods2.Remove(s);
            }
            // Added modifiers are logged with one action code and "True"; blank entries are
            // skipped.
            foreach (string Mod in Mods2)
            {
                if (Mod.Trim() != "")
                {
                    handleElementChange(null, "ctrlEnd.Procedures." + Data.Ordinal.ToString() + (Data.Provider ? "Provider" : "Reviewer") + "Modifier" + Mod, "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + int_Ordinal.ToString() + " - Modifier " + Mod, 9, "True".GetHashCode());

                }
            }
            // Removed modifiers are logged with a different action code and "False".
            foreach (string Mod in Mods1)
            {
                if (Mod.Trim() != "")
                {
                    handleElementChange(null, "ctrlEnd.Procedures." + Data.Ordinal.ToString() + (Data.Provider ? "Provider" : "Reviewer") + "Modifier" + Mod, "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + int_Ordinal.ToString() + " - Modifier " + Mod, 10, "False".GetHashCode());
                }
            }
        }
        /// <summary>
        /// Adds the diagnoses to log.
        /// </summary>
        public void AddDiagnosesToLog()
        {
            // Same difference as for modifiers, matched by diagnosis code on a copy of the data's
            // list. When Find returns null, Remove does nothing.
            List<clsVisitDiagnosisData> Ddiags1 = this.Data.CopyDiagnosisList(false);
            List<clsVisitDiagnosisData> Ddiags2 = lstInitialDiagnoses.ToList();
            foreach (var dx in Ddiags1)
            {
                Ddiags2.Remove(Ddiags2.Find(d => d.DiagnosisCode == dx.DiagnosisCode));
            }

            foreach (var dx in this.lstInitialDiagnoses)
            {
                Ddiags1.Remove(Ddiags1.Find(d => d.DiagnosisCode == dx.DiagnosisCode));
            }


            // Diagnoses present now but not in the baseline are logged as added ("True"), those
            // only in the baseline as removed ("False").
            foreach (clsVisitDiagnosisData diag in Ddiags1)
            {
                handleElementChange(null, "ctrlEnd.Procedures." + Data.Ordinal.ToString() + (Data.Provider ? "Provider" : "Reviewer") + "Diagnosis" + diag.DiagnosisCode, "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + int_Ordinal.ToString() + " - Diagnosis " + diag.DiagnosisCode, 9, "True".GetHashCode());
            }
            foreach (clsVisitDiagnosisData diag in Ddiags2)
            {
                handleElementChange(null, "ctrlEnd.Procedures." + Data.Ordinal.ToString() + (Data.Provider ? "Provider" : "Reviewer") + "Diagnosis" + diag.DiagnosisCode, "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + int_Ordinal.ToString() + " - Diagnosis " + diag.DiagnosisCode, 10, "False".GetHashCode());
            }
        }

        /// <summary>
        /// Clears the initial modifiers and diagnoses.
        /// </summary>
        public void ClearInitialModifiersAndDiagnoses()
        {
            // Empties the baselines of this row and every later row, so the next log compares
            // against an empty state.
            lstInitialModifiers.Clear();
            lstInitialDiagnoses.Clear();
            for (ctrlEndDxProc p = NextControl; p != null; p = p.NextControl)
            {
                p.lstInitialModifiers.Clear();
                p.lstInitialDiagnoses.Clear();
            }
        }

        #region AUDIT_TRAIL
        #region Audit_Trail_Functions

        /// <summary>
        /// Adds to changed items.
        /// </summary>
        /// <param name="ElementID">The element identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="Changes">The changes.</param>
        private void AddToChangedItems(string ElementID, object value, Dictionary<string, clsChanges> Changes = null)
        {
            // Logging happens only when ShouldLog is set, that is, when the row was built with
            // both a main form and an end screen.
            if (ShouldLog)
            {
                frm_Main.AddToChangedItems(ElementID, value, Changes);
            }
        }

        /// <summary>
        /// Handles the element change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ElementID">The element identifier.</param>
        /// <param name="ElementName">Name of the element.</param>
        /// <param name="ActionID">The action identifier.</param>
        /// <param name="newVal">The new value.</param>
        /// <param name="lstAuditTrailData">The LST audit trail data.</param>
        /// <param name="Changes">The changes.</param>
        /// <param name="Additions">The additions.</param>
        /// <param name="Area">The area.</param>
        /// <param name="PrimaryIDs">The primary i ds.</param>
        private void handleElementChange(Control sender, string ElementID, string ElementName, int ActionID, int newVal, List<AuditTrailData> lstAuditTrailData = null, Dictionary<string, clsChanges> Changes = null, Dictionary<string, AuditTrailData> Additions = null, int Area = 1, XDocument PrimaryIDs = null)
        {
            // Forwards to the main form with the same ShouldLog guard. Callers here pass only id,
            // name, action and the hash of the new value.
            if (ShouldLog)
            {
                frm_Main.handleElementChange(sender, ElementID, ElementName, ActionID, newVal, lstAuditTrailData, Changes, Additions, Area, PrimaryIDs, false);
            }
        }
        #endregion
        #endregion


        private void nudUnits_ValueChanged(object sender, EventArgs e)
        {
            // Fees and checkbox visibility are skipped while Data is being loaded. The checkbox is
            // shown only for more than one unit: 2 shows it, 1 hides it.
            if (!isSetData)
            {
                SetFeesAndRVUs();
                cbxSingleProcedure.Visible = nudUnits.Value > 1;
            }
            // The change is logged even during a data load, using the units already stored in
            // Data.
            handleElementChange(null, "ctrlEnd.Procedures." + int_Ordinal.ToString() + (bool_IsProvider ? "Provider" : "Reviewer") + "Procedure" + ProcedureOrdinal.ToString() + "Units", "End - " + (bool_IsProvider ? "Provider" : "Reviewer") + " Other Procedure " + ProcedureOrdinal.ToString() + " Units", 3, Data.Units.GetHashCode());
        }

        private void cbxSingleProcedure_CheckedChanged(object sender, EventArgs e)
        {
            // Routes through the property, so Data and listeners stay in step. The key logged here
            // matches the baseline key without a provider part.
            SingleProcedure = cbxSingleProcedure.Checked;
            handleElementChange(null, "ctrlEnd.Procedures." + int_Ordinal.ToString() + "Procedure" + ProcedureOrdinal.ToString() + "SingleProcedure", "End - Other Procedure " + ProcedureOrdinal.ToString() + " Single Procedure", 3, Data.SingleProcedure.GetHashCode());
        }

        private void cbxSingleProcedure_MouseEnter(object sender, EventArgs e)
        {
            // Asks the main form for the help entry on single procedures while the mouse is over
            // the checkbox.
            frm_Main.getEZhelp("SingleProcedure");
        }

        private void ctrlEndDxProc_VisibleChanged(object sender, EventArgs e)
        {
            // Reapplies the units rule when the row becomes visible, since visibility set while
            // hidden may not match the current units.
            if (this.Visible)
            {
                cbxSingleProcedure.Visible = Units > 1;
            }
        }

        #region Audit Trail Synchronization

        /// <summary>
        /// Diagnoses the source updated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public void DiagnosisSourceUpdated(object sender, EventArgs e)
        {
            // Reports no data when the visit is past the last diagnosis date. The parameterless
            // overload it calls on the next row does not pass the message further along.
            if (MaxDiagnosisDate != null)
            {
                if (IsPastDxDate)
                {
                    SetDiagnosisMessage(Loading: false, NoData: true);
                    NextControl?.DiagnosisSourceUpdated();
                }
            }
        }

        /// <summary>
        /// Diagnoses the source updated.
        /// </summary>
        public void DiagnosisSourceUpdated()
        {
            // Sets the no-data banner on this row without checking dates.
            SetDiagnosisMessage(Loading: false, NoData: true);
        }

        /// <summary>
        /// Sets the diagnosis message.
        /// </summary>
        /// <param name="Loading">if set to <c>true</c> [loading].</param>
        /// <param name="NoData">if set to <c>true</c> [no data].</param>
        private void SetDiagnosisMessage(bool Loading = false, bool NoData = false)
        {
            // Loading takes precedence over no-data; with both false the banner is left unchanged.
            if (Loading)
            {
                SetDxMessage("Populating autocomplete list...");
            }
            else if (NoData)
            {
                SetDxMessage("No Data. Check For Updates");
            }
        }

        /// <summary>
        /// Sets the dx message.
        /// </summary>
        /// <param name="text">The text.</param>
        private void SetDxMessage(string text)
        {
            // Sets the diagnosis box's cue banner, the placeholder shown while it is empty.
            // Reading Handle creates the window if it does not exist yet.
            const int EM_SETCUEBANNER = 0x1501;
            SendMessage(txtDiagnosis.Handle, EM_SETCUEBANNER, 1, text);
        }
        #endregion
        /// <summary>
        /// Counterpart of the constructor's registration: outside audit prep it removes this row's
        /// data from the visit's procedure list if it is still there.
        /// </summary>
        ~ctrlEndDxProc()
        {
            if (frm_AuditPrep == null)
            {
                if (Visit != null)
                {
                    if (Visit.Procedures != null)
                    {
                        if (Visit.Procedures.Contains(Data))
                        {
                            Visit.RemoveProcedure(Data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Windows message call with a string lParam marshalled as UTF-16, used only to set cue
        /// banners.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(
                          IntPtr hWnd,
                          int Msg,
                          int wParam,
                          [MarshalAs(UnmanagedType.LPWStr)]string lParam);

        #region iEndDxProc Interface
        /// <summary>
        /// Gets the visit.
        /// </summary>
        /// <value>
        /// The visit.
        /// </value>
        clsVisitMasterData Visit
        {
            // Proxies the main form's current visit, so it needs frm_Main.
            get
            {
                return frm_Main.Visit;
            }
            set
            {
                frm_Main.Visit = value;
            }
        }

        /// <summary>
        /// The Data
        /// </summary>
        clsVisitProceduresData _Data;
        /// <summary>
        /// The isSetData flag.
        /// </summary>
        bool isSetData;

        /// <summary>
        /// Gets the diagnosis data source.
        /// </summary>
        /// <value>
        /// The diagnosis data source.
        /// </value>
        AutoCompleteStringCollection DiagnosisDataSource
        {
            get
            {
                // In audit prep, sources come from the audit-prep form; otherwise diagnoses come
                // from the end screen, which must then be non-null.
                if (frm_AuditPrep == null)
                {
                    return ctrl_End.Diagnoses;
                }
                else
                {
                    return frm_AuditPrep.DiagnosisDataSource;
                }
            }
        }
        /// <summary>
        /// Gets the diagnosis lookup.
        /// </summary>
        /// <value>
        /// The diagnosis lookup.
        /// </value>
        Dictionary<string, clsDiagnosisCodesData> DiagnosisLookup
        {
            get
            {
                // Keyed by the upper-cased, trimmed entry text, as used by txtDiagnosis_KeyUp.
                if (frm_AuditPrep == null)
                {
                    return frm_Main.DiagnosisLookup;
                }
                else
                {
                    return frm_AuditPrep.DiagnosisLookup;
                }
            }
        }
        /// <summary>
        /// Gets the procedure data source.
        /// </summary>
        /// <value>
        /// The procedure data source.
        /// </value>
        AutoCompleteStringCollection ProcedureDataSource
        {
            get
            {
                // Autocomplete list for the procedure box. An empty list makes LoadCombos show the
                // loading banner.
                if (frm_AuditPrep == null)
                {
                    return frm_Main.OtherSource;
                }
                else
                {
                    return frm_AuditPrep.ProcedureDataSource;
                }
            }
        }
        /// <summary>
        /// Gets the procedure lookup.
        /// </summary>
        /// <value>
        /// The procedure lookup.
        /// </value>
        Dictionary<string, clsProceduresData> ProcedureLookup
        {
            get
            {
                // Maps upper-cased full entries to procedure records with code-first and
                // description-first display text.
                if (frm_AuditPrep == null)
                {
                    return frm_Main.ProcedureLookup;
                }
                else
                {
                    return frm_AuditPrep.ProcedureLookup;
                }
            }
        }
        /// <summary>
        /// Gets the procedure dictionary.
        /// </summary>
        /// <value>
        /// The procedure dictionary.
        /// </value>
        Dictionary<string, string> ProcedureDictionary
        {
            get
            {
                // Known procedure codes, keyed in upper case, used to accept a split code in
                // SetTrimmedProcedure.
                if (frm_AuditPrep == null)
                {
                    return frm_Main.ProcedureDictionary;
                }
                else
                {
                    return frm_AuditPrep.ProcedureDictionary;
                }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Container for designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlModifiers;
        private System.Windows.Forms.Panel pnlProcedure;
        private System.Windows.Forms.Label lblModifier;
        private System.Windows.Forms.ComboBox cboModifier;
        private System.Windows.Forms.Label lblProcedureName;
        private System.Windows.Forms.Panel pnlDiagnoses;
        private System.Windows.Forms.Panel pnlProcedureCodes;
        private System.Windows.Forms.Panel pnlDiagnosisSelection;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Panel pnlDiagnosisCodes;
        public System.Windows.Forms.TextBox txtProcedure;
        private System.Windows.Forms.TextBox txtDiagnosis;
        private System.Windows.Forms.Button bttnProcAgree;
        private System.Windows.Forms.Button bttnDxAgree;
        private System.Windows.Forms.Label lblOrdinalNumber;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudUnits;
        private System.Windows.Forms.CheckBox cbxSingleProcedure;
        private System.Windows.Forms.Panel pnlUnitModifier;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container, then the base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a procedure panel with an ordinal label, agree button, procedure box,
        /// units spinner (1 to 99999), a single-procedure checkbox hidden at first and a modifier
        /// combo, followed by modifier, diagnosis-entry and diagnosis-list panels docked to the
        /// top. It also wires every event handler used above, including the diagnosis "Same"
        /// button's Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlModifiers = new System.Windows.Forms.Panel();
            this.pnlProcedure = new System.Windows.Forms.Panel();
            this.lblOrdinalNumber = new System.Windows.Forms.Label();
            this.bttnProcAgree = new System.Windows.Forms.Button();
            this.txtProcedure = new System.Windows.Forms.TextBox();
            this.lblProcedureName = new System.Windows.Forms.Label();
            this.pnlUnitModifier = new System.Windows.Forms.Panel();
            this.cbxSingleProcedure = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cboModifier = new System.Windows.Forms.ComboBox();
            this.nudUnits = new System.Windows.Forms.NumericUpDown();
            this.lblModifier = new System.Windows.Forms.Label();
            this.pnlDiagnoses = new System.Windows.Forms.Panel();
            this.pnlProcedureCodes = new System.Windows.Forms.Panel();
            this.pnlDiagnosisSelection = new System.Windows.Forms.Panel();
            this.txtDiagnosis = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.bttnDxAgree = new System.Windows.Forms.Button();
            this.pnlDiagnosisCodes = new System.Windows.Forms.Panel();
            this.pnlProcedure.SuspendLayout();
            this.pnlUnitModifier.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnits)).BeginInit();
            this.pnlDiagnosisSelection.SuspendLayout();
            this.pnlDiagnosisCodes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlModifiers
            // 
            this.pnlModifiers.AutoSize = true;
            this.pnlModifiers.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlModifiers.Location = new System.Drawing.Point(0, 72);
            this.pnlModifiers.Name = "pnlModifiers";
            this.pnlModifiers.Size = new System.Drawing.Size(287, 0);
            this.pnlModifiers.TabIndex = 82;
            // 
            // pnlProcedure
            // 
            this.pnlProcedure.Controls.Add(this.lblOrdinalNumber);
            this.pnlProcedure.Controls.Add(this.bttnProcAgree);
            this.pnlProcedure.Controls.Add(this.txtProcedure);
            this.pnlProcedure.Controls.Add(this.lblProcedureName);
            this.pnlProcedure.Controls.Add(this.pnlUnitModifier);
            this.pnlProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedure.Location = new System.Drawing.Point(0, 0);
            this.pnlProcedure.Name = "pnlProcedure";
            this.pnlProcedure.Size = new System.Drawing.Size(287, 72);
            this.pnlProcedure.TabIndex = 0;
            this.pnlProcedure.TabStop = true;
            // 
            // lblOrdinalNumber
            // 
            this.lblOrdinalNumber.AutoSize = true;
            this.lblOrdinalNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOrdinalNumber.ForeColor = System.Drawing.Color.Navy;
            this.lblOrdinalNumber.Location = new System.Drawing.Point(132, 29);
            this.lblOrdinalNumber.Name = "lblOrdinalNumber";
            this.lblOrdinalNumber.Size = new System.Drawing.Size(11, 12);
            this.lblOrdinalNumber.TabIndex = 5;
            this.lblOrdinalNumber.Text = "1";
            // 
            // bttnProcAgree
            // 
            this.bttnProcAgree.Location = new System.Drawing.Point(4, 7);
            this.bttnProcAgree.Name = "bttnProcAgree";
            this.bttnProcAgree.Size = new System.Drawing.Size(110, 22);
            this.bttnProcAgree.TabIndex = 0;
            this.bttnProcAgree.Text = "Same as Provider";
            this.bttnProcAgree.UseVisualStyleBackColor = true;
            this.bttnProcAgree.Click += new System.EventHandler(this.bttnProcAgree_Click);
            // 
            // txtProcedure
            // 
            this.txtProcedure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProcedure.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.txtProcedure.Location = new System.Drawing.Point(4, 44);
            this.txtProcedure.MaxLength = 255;
            this.txtProcedure.Name = "txtProcedure";
            this.txtProcedure.Size = new System.Drawing.Size(159, 23);
            this.txtProcedure.TabIndex = 1;
            this.txtProcedure.TextChanged += new System.EventHandler(this.txtProcedure_TextChanged);
            this.txtProcedure.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtProcedure_KeyUp);
            this.txtProcedure.Leave += new System.EventHandler(this.txtProcedure_Leave);
            this.txtProcedure.Validating += new System.ComponentModel.CancelEventHandler(this.txtProcedure_Validating);
            // 
            // lblProcedureName
            // 
            this.lblProcedureName.AutoSize = true;
            this.lblProcedureName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProcedureName.ForeColor = System.Drawing.Color.Navy;
            this.lblProcedureName.Location = new System.Drawing.Point(2, 29);
            this.lblProcedureName.Name = "lblProcedureName";
            this.lblProcedureName.Size = new System.Drawing.Size(131, 12);
            this.lblProcedureName.TabIndex = 2;
            this.lblProcedureName.Text = "Provider Additional Code";
            // 
            // pnlUnitModifier
            // 
            this.pnlUnitModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlUnitModifier.Controls.Add(this.cbxSingleProcedure);
            this.pnlUnitModifier.Controls.Add(this.label1);
            this.pnlUnitModifier.Controls.Add(this.cboModifier);
            this.pnlUnitModifier.Controls.Add(this.nudUnits);
            this.pnlUnitModifier.Controls.Add(this.lblModifier);
            this.pnlUnitModifier.Location = new System.Drawing.Point(165, 9);
            this.pnlUnitModifier.Margin = new System.Windows.Forms.Padding(0);
            this.pnlUnitModifier.Name = "pnlUnitModifier";
            this.pnlUnitModifier.Size = new System.Drawing.Size(121, 60);
            this.pnlUnitModifier.TabIndex = 2;
            // 
            // cbxSingleProcedure
            // 
            this.cbxSingleProcedure.AutoSize = true;
            this.cbxSingleProcedure.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold);
            this.cbxSingleProcedure.ForeColor = System.Drawing.Color.Navy;
            this.cbxSingleProcedure.Location = new System.Drawing.Point(3, 3);
            this.cbxSingleProcedure.Name = "cbxSingleProcedure";
            this.cbxSingleProcedure.Size = new System.Drawing.Size(109, 16);
            this.cbxSingleProcedure.TabIndex = 2;
            this.cbxSingleProcedure.Text = "Single Procedure";
            this.cbxSingleProcedure.UseVisualStyleBackColor = true;
            this.cbxSingleProcedure.Visible = false;
            this.cbxSingleProcedure.CheckedChanged += new System.EventHandler(this.cbxSingleProcedure_CheckedChanged);
            this.cbxSingleProcedure.MouseEnter += new System.EventHandler(this.cbxSingleProcedure_MouseEnter);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Navy;
            this.label1.Location = new System.Drawing.Point(4, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "Units";
            // 
            // cboModifier
            // 
            this.cboModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboModifier.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.cboModifier.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboModifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboModifier.FormattingEnabled = true;
            this.cboModifier.IntegralHeight = false;
            this.cboModifier.Location = new System.Drawing.Point(59, 35);
            this.cboModifier.MaxDropDownItems = 15;
            this.cboModifier.MaxLength = 50;
            this.cboModifier.Name = "cboModifier";
            this.cboModifier.Size = new System.Drawing.Size(57, 23);
            this.cboModifier.TabIndex = 1;
            this.cboModifier.DropDown += new System.EventHandler(this.cboModifier_DropDown);
            this.cboModifier.SelectedIndexChanged += new System.EventHandler(this.cboModifierSelectedIndexChanged);
            this.cboModifier.DropDownClosed += new System.EventHandler(this.cboModifier_DropDownClosed);
            this.cboModifier.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cboModifier_KeyUp);
            // 
            // nudUnits
            // 
            this.nudUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.nudUnits.Location = new System.Drawing.Point(4, 35);
            this.nudUnits.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudUnits.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudUnits.Name = "nudUnits";
            this.nudUnits.Size = new System.Drawing.Size(49, 23);
            this.nudUnits.TabIndex = 0;
            this.nudUnits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudUnits.ValueChanged += new System.EventHandler(this.nudUnits_ValueChanged);
            // 
            // lblModifier
            // 
            this.lblModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModifier.AutoSize = true;
            this.lblModifier.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModifier.ForeColor = System.Drawing.Color.Navy;
            this.lblModifier.Location = new System.Drawing.Point(60, 20);
            this.lblModifier.Name = "lblModifier";
            this.lblModifier.Size = new System.Drawing.Size(47, 12);
            this.lblModifier.TabIndex = 4;
            this.lblModifier.Text = "Modifier";
            // 
            // pnlDiagnoses
            // 
            this.pnlDiagnoses.AutoSize = true;
            this.pnlDiagnoses.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnoses.Location = new System.Drawing.Point(0, 0);
            this.pnlDiagnoses.Name = "pnlDiagnoses";
            this.pnlDiagnoses.Size = new System.Drawing.Size(287, 0);
            this.pnlDiagnoses.TabIndex = 84;
            // 
            // pnlProcedureCodes
            // 
            this.pnlProcedureCodes.AutoSize = true;
            this.pnlProcedureCodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcedureCodes.Location = new System.Drawing.Point(0, 72);
            this.pnlProcedureCodes.Name = "pnlProcedureCodes";
            this.pnlProcedureCodes.Size = new System.Drawing.Size(287, 0);
            this.pnlProcedureCodes.TabIndex = 85;
            // 
            // pnlDiagnosisSelection
            // 
            this.pnlDiagnosisSelection.Controls.Add(this.txtDiagnosis);
            this.pnlDiagnosisSelection.Controls.Add(this.label32);
            this.pnlDiagnosisSelection.Controls.Add(this.bttnDxAgree);
            this.pnlDiagnosisSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisSelection.Location = new System.Drawing.Point(0, 72);
            this.pnlDiagnosisSelection.Name = "pnlDiagnosisSelection";
            this.pnlDiagnosisSelection.Padding = new System.Windows.Forms.Padding(4, 4, 3, 4);
            this.pnlDiagnosisSelection.Size = new System.Drawing.Size(287, 30);
            this.pnlDiagnosisSelection.TabIndex = 1;
            this.pnlDiagnosisSelection.TabStop = true;
            // 
            // txtDiagnosis
            // 
            this.txtDiagnosis.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtDiagnosis.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiagnosis.Location = new System.Drawing.Point(4, 4);
            this.txtDiagnosis.MaxLength = 255;
            this.txtDiagnosis.Name = "txtDiagnosis";
            this.txtDiagnosis.Size = new System.Drawing.Size(196, 21);
            this.txtDiagnosis.TabIndex = 0;
            this.txtDiagnosis.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtDiagnosis_KeyUp);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Dock = System.Windows.Forms.DockStyle.Right;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.ForeColor = System.Drawing.Color.Navy;
            this.label32.Location = new System.Drawing.Point(200, 4);
            this.label32.MaximumSize = new System.Drawing.Size(35, 0);
            this.label32.MinimumSize = new System.Drawing.Size(26, 22);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(26, 22);
            this.label32.TabIndex = 1;
            this.label32.Text = "Dx";
            this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bttnDxAgree
            // 
            this.bttnDxAgree.Dock = System.Windows.Forms.DockStyle.Right;
            this.bttnDxAgree.Location = new System.Drawing.Point(226, 4);
            this.bttnDxAgree.MaximumSize = new System.Drawing.Size(58, 23);
            this.bttnDxAgree.MinimumSize = new System.Drawing.Size(42, 23);
            this.bttnDxAgree.Name = "bttnDxAgree";
            this.bttnDxAgree.Size = new System.Drawing.Size(58, 23);
            this.bttnDxAgree.TabIndex = 2;
            this.bttnDxAgree.Text = "Same";
            this.bttnDxAgree.UseVisualStyleBackColor = true;
            this.bttnDxAgree.Click += new System.EventHandler(this.bttnDxAgree_CheckedChanged);
            // 
            // pnlDiagnosisCodes
            // 
            this.pnlDiagnosisCodes.AutoSize = true;
            this.pnlDiagnosisCodes.Controls.Add(this.pnlDiagnoses);
            this.pnlDiagnosisCodes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDiagnosisCodes.Location = new System.Drawing.Point(0, 102);
            this.pnlDiagnosisCodes.Name = "pnlDiagnosisCodes";
            this.pnlDiagnosisCodes.Size = new System.Drawing.Size(287, 0);
            this.pnlDiagnosisCodes.TabIndex = 87;
            // 
            // ctrlEndDxProc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.pnlDiagnosisCodes);
            this.Controls.Add(this.pnlDiagnosisSelection);
            this.Controls.Add(this.pnlProcedureCodes);
            this.Controls.Add(this.pnlModifiers);
            this.Controls.Add(this.pnlProcedure);
            this.Name = "ctrlEndDxProc";
            this.Size = new System.Drawing.Size(287, 102);
            this.Load += new System.EventHandler(this.ctrlEndProc_Load);
            this.VisibleChanged += new System.EventHandler(this.ctrlEndDxProc_VisibleChanged);
            this.pnlProcedure.ResumeLayout(false);
            this.pnlProcedure.PerformLayout();
            this.pnlUnitModifier.ResumeLayout(false);
            this.pnlUnitModifier.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudUnits)).EndInit();
            this.pnlDiagnosisSelection.ResumeLayout(false);
            this.pnlDiagnosisSelection.PerformLayout();
            this.pnlDiagnosisCodes.ResumeLayout(false);
            this.pnlDiagnosisCodes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }

}
