/*
 * Edits one evaluation-and-management procedure line of a visit, for either the provider or the
 * reviewer. A line is a base code with add-on codes and counts, modifiers and an ordered diagnosis
 * list, and all of it is mirrored into the bound clsVisitProceduresData and the visit. The code
 * travels as one string such as "99291x3/99292x2". The Procedure setter parses that string into
 * the base combo and the add-on controls, and the getter rebuilds it from the add-on dictionaries.
 * ProcedureText shows the string in lblCode, and every change of that label funnels into
 * lblCode_TextChanged, which writes the code back, recalculates fees and RVUs and relabels the
 * diagnoses. Assigning Data rebuilds the whole control, with modifiers loaded before the code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex;
using Mibemex.Business.End;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.DiagnosisCodes;
using Mibemex.UIControls;


namespace Cydario.End
{
    public partial class ctrlEndDxEM : UserControl, iEndDxProc
    {
        /// <summary>
        /// Raised by the procedure combo's text and value handlers. The constructor subscribes
        /// handleChange to it, so a base code change refreshes the add-on choices and clears the
        /// chosen add-ons.
        /// </summary>
        public event TextChange Text_Change;
        public event CheckStateChange ProcAgree_Click;
        public event CheckStateChange DxAgree_Click;
        public event FeeChange OnFeeChange;
        /// <summary>
        /// Backs Provider; SetAddons and AddAddons read it directly to decide whether add-on rows
        /// get a remove callback.
        /// </summary>
        private bool bool_IsProvider;
        private bool bool_IsEMCode;
        /// <summary>
        /// True only when both frm_Main and the end screen were supplied. It gates every call made
        /// through the two private logging helpers and is handed to each diagnosis row.
        /// </summary>
        private bool ShouldLog;
        private frmMain frm_Main;
        private ctrlEnd ctrl_End;
        private Audit_Prep.frmAuditPrep frm_AuditPrep;
        /// <summary>
        /// Suggestion list for cboProcedure, chosen once in the constructor from the audit-prep
        /// form, the provider source or the reviewer source. It stays null when no main form is
        /// given.
        /// </summary>
        private AutoCompleteStringCollection ProcedureDataSource;
        /// <summary>
        /// Shared by all instances; it orders add-ons for display, for the rebuilt code string and
        /// for SortAddonControls, and it removes duplicates in getAddonDataSource.
        /// </summary>
        private static AddonComparer AddonComparer = new AddonComparer();

        /// <summary>
        /// Set while the Procedure setter runs for a reviewer. The procedure combo's change
        /// handlers then neither raise Text_Change nor rewrite ProcedureText halfway through
        /// parsing.
        /// </summary>
        private bool loadingReviewerEM;
        /// <summary>
        /// Set during SetAddons and AddAddons. Rebinding cboAddon's DataSource there can change its
        /// selection, and this flag stops the selection handler from adding that entry again.
        /// </summary>
        private bool loadingAddons;
        /// <summary>
        /// True from assigning Data for another visit until handleDataChange ends. During that time
        /// ProcedureText can force lblCode_TextChanged when the label text would not change and so
        /// would raise no event.
        /// </summary>
        private bool IsVisitChangeLoad;
        private FeeSchedules feeschedules;
        private Mibemex.DataAccess.Office.OfficeDatabase cls_OfficeDatabase;
        /// <summary>
        /// When false, the modifier methods leave the shared frm_Main.lstModifiers list untouched.
        /// </summary>
        public bool shouldAddModifiersToPanel = true;

        /// <summary>
        /// Procedure position embedded in the audit element IDs; it is -1 until ProcedureOrdinal is
        /// set.
        /// </summary>
        private int int_Ordinal = -1;
        /// <summary>
        /// isProvider picks the role, title and code list. auditPrep, when given, supplies the
        /// procedure list, the diagnosis sources and the visit date in place of the main form.
        /// </summary>
        public ctrlEndDxEM(
            frmMain MainForm, ctrlEnd EndScreen, bool isProvider = true, Audit_Prep.frmAuditPrep auditPrep = null)
        {
            InitializeComponent();
            // Mono's ComboBox raises no KeyUp: Return reaches the modifier box as a key press.
            cboModifier.KeyPress += (s, e) => { if (e.KeyChar == '\r') cboModifier_KeyUp(s, new KeyEventArgs(Keys.Return)); };

            frm_Main = MainForm;
            ctrl_End = EndScreen;
            frm_AuditPrep = auditPrep;

            // Main-form events are subscribed only when both references are present. A control
            // built without them never reacts to visit, preference or data changes and logs
            // nothing.
            if (frm_Main != null && EndScreen != null)
            {
                frm_Main.VisitPropertyChanged += frm_Main_VisitPropertyChanged;
                frm_Main.PreferencePropertyChanged += frm_Main_PreferencePropertyChanged;
                frm_Main.OnDataChanged += frm_Main_OnDataChanged;

                ShouldLog = true;
            }
            else
            {
                ShouldLog = false;
            }

            // Set before the data sources are chosen, so the label, the agree button and the
            // enabled state match the role from the start.
            Provider = isProvider;

            if (frm_Main != null)
            {
                if (frm_AuditPrep != null)
                {
                    ProcedureDataSource = frm_AuditPrep.EMProcedureSource;
                }
                else if (isProvider)
                {
                    ProcedureDataSource = frm_Main._EMProviderSource;
                    // Records an empty starting value for the provider code element, so later code
                    // changes are measured against it.
                    AddToChangedItems("ctrlEnd.ctrlEndDxEMProvider", "");
                }
                else
                {
                    // The reviewer's code is not typed. ProcedureText is bound to the calculator's
                    // Code and updated on each property change, which sets lblCode and so runs
                    // lblCode_TextChanged.
                    DataBindings.Add("ProcedureText", frm_Main.CodeCalculator, "Code", false, DataSourceUpdateMode.OnPropertyChanged);
                    ProcedureDataSource = frm_Main._EMReviewerSource;
                    AddToChangedItems("ctrlEnd.ctrlEndDxEMReviewer", "");
                }
            }

            // Only the provider's add-on combo is owner-drawn. Its label starts blank in place of
            // the designer's sample code.
            if (Provider)
            {
                lblCode.Text = "";
                cboAddon.DrawMode = DrawMode.OwnerDrawVariable;
                cboAddon.MeasureItem += clsComboBoxDrawing.ComboBox_MeasureItem;
                cboAddon.DrawItem += clsComboBoxDrawing.ComboBoxWithDisplayMember_DrawItem;
            }

            // Catalog of all add-on codes. The Procedure setter and getAddonDataSource look codes
            // up here, and a code missing from the catalog is dropped while a code string is
            // parsed.
            ProvidedAddOns = MibemexVariables.GetData<IEnumerable<clsAddonData>>("Addons");

            // handleChange runs on every Text_Change, so changing the base code discards the
            // current add-ons.
            Text_Change += handleChange;
            lstInitialModifiers = new List<string>();
            lstInitialDiagnoses = new List<clsVisitDiagnosisData>();

            HandleToggleButtonVisiblility();

            // Tooltips and tab order apply only to the reviewer. The reviewer's procedure combo is
            // disabled and skipped by Tab, so keyboard entry starts at the modifier box.
            if (!Provider)
            {
                ToolTip ButtonToolTip = new ToolTip();
                ButtonToolTip.SetToolTip(bttnMDMRequired, "Click to require Medical Decision Making for codes requiring two of the three key components.");
                ButtonToolTip.SetToolTip(bttnPreferTime,
                    "Click to prefer Time-based codes when Counseling Time dominates the encounter's time.");

                cboProcedure.TabStop = false;
                cboModifier.TabIndex = 1;
            }
        }

        /// <summary>
        /// Always reports a single procedure, and assignments are ignored.
        /// </summary>
        public bool SingleProcedure
        {
            get => true;
            set { }
        }

        /// <summary>
        /// Null when no main form was given; the visit-dependent steps below check for that before
        /// using it.
        /// </summary>
        private clsVisitMasterData Visit
        {
            get => frm_Main != null ? frm_Main.Visit : null;
            set => frm_Main.Visit = value;
        }

        /// <summary>
        /// Modifier, sync and timer changes rebuild the modifier list at once only while the user
        /// is neither picking nor typing a modifier. Otherwise needsRefresh defers the rebuild
        /// until Enter, a pick or the list closing, so the list does not change under the user.
        /// </summary>
        private void frm_Main_OnDataChanged(object sender, Mibemex.DataAccess.Office.DataChangeEventArg e)
        {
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
        /// Switching code-first display updates every diagnosis row, re-attaches the autocomplete
        /// list and re-checks the no-data hint. A conversion factor or RVU type change only
        /// recomputes the totals. Every child of pnlDiagnoses is cast to ctrlEndDiagnosis, so the
        /// panel must hold nothing else.
        /// </summary>
        private void frm_Main_PreferencePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Preferences.CodeFirstDX":
                    foreach (Control c in pnlDiagnoses.Controls)
                    {
                        ((ctrlEndDiagnosis) c).IsDescription = frm_Main.Preferences.CodeFirstDX;
                    }

                    txtDiagnosis.AutoCompleteCustomSource = DiagnosisDataSource;
                    DiagnosisSourceUpdated(this, new EventArgs());

                    break;
                case "Preferences.DefaultConversionFactor":
                case "Preferences.RVUType":
                    SetFeesAndRVUs();
                    break;
            }
        }

        /// <summary>
        /// A ProviderCode change reloads only the provider's control. Fee inputs recompute the
        /// totals. A new visit date can change the toggle visibility, the valid procedure and
        /// add-on codes and the modifier list, and the time the reload takes is written to the
        /// console.
        /// </summary>
        private void frm_Main_VisitPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "VisitMaster.VisitFinal.ProviderCode":
                {
                    if (Provider)
                    {
                        Procedure = Visit.Final.ProviderCode;
                    }


                    break;
                }
                case "VisitMaster.VisitFinal.FeeSchedule":
                case "VisitMaster.FeeConversionFactor":
                case "VisitMaster.RVUFacility":
                {
                    SetFeesAndRVUs();
                    break;
                }
                case "VisitMaster.VisitDate":
                {
                    HandleToggleButtonVisiblility();

                    Stopwatch timedate = new Stopwatch();
                    timedate.Start();

                    refreshDataSources(true);
                    UpdateAddonSource();

                    timedate.Stop();
                    float time = timedate.ElapsedMilliseconds;
                    Console.WriteLine("changing ctrlEndDx.VisitDate:{0}", time);
                    break;
                }
            }
        }

        /// <summary>
        /// Providers never see the two toggles. For a reviewer they show unless the visit year is
        /// past the fixed cutoff; with no visit the year reads as -1, so they show.
        /// </summary>
        private void HandleToggleButtonVisiblility()
        {
            if (Provider)
            {
                bttnMDMRequired.Visible = false;
                bttnPreferTime.Visible = false;
                return;
            }

            // Example: with no visit, null falls back to -1, and -1 > cutoff is false, so hidden
            // is false.
            bool hidden = (Visit?.VisitDate.Year ?? -1) > 2022;

            bttnMDMRequired.Visible = !hidden;
            bttnPreferTime.Visible = !hidden;
        }

        /// <summary>
        /// With isDateChange, the currency manager over the procedure list is refreshed, which can
        /// drop the current code. A provider's previous code is then reselected if it is still
        /// listed, or else the combo and label are blanked. The modifier list is always rebound and
        /// the pending flag cleared.
        /// </summary>
        public void refreshDataSources(bool isDateChange = false)
        {
            if (isDateChange)
            {
                // Read before the refresh, because the refresh can change the combo text and the
                // comparison below needs the old value.
                string oldProcedure = BaseCode;
                ((CurrencyManager) cboProcedure.BindingContext[ProcedureDataSource]).Refresh();

                if (Provider && BaseCode != oldProcedure)
                {
                    if (ProcedureDataSource.Contains(oldProcedure))
                    {
                        cboProcedure.SelectedItem = oldProcedure;
                    }
                    else
                    {
                        cboProcedure.Text = "";
                        if (Provider)
                        {
                            lblCode.Text = "";
                        }
                    }
                }
            }

            // Reassigning DataSource rebuilds the drop-down, which is why callers hold this back
            // while the user is picking.
            cboModifier.DataSource = frm_Main.Modifiers;
            needsRefresh = false;
        }

        public int ProcedureOrdinal
        {
            get => int_Ordinal;
            set => int_Ordinal = value;
        }

        public bool IsEMCode
        {
            get => bool_IsEMCode;
            set => bool_IsEMCode = value;
        }

        public bool IsProcDescription => frm_Main != null && frm_Main._IsProcDescription;

        /// <summary>
        /// Unlike IsProcDescription, this reads frm_Main without a null check, so it needs a main
        /// form.
        /// </summary>
        public bool IsDxDescription => frm_Main.IsDxDescription;

        /// <summary>
        /// The provider edits the code, the add-ons and their count. The reviewer's code comes from
        /// the binding, so those inputs are disabled and the agree-diagnosis button is shown. The
        /// title set here can later be replaced through SetTitle.
        /// </summary>
        public bool Provider
        {
            get => bool_IsProvider;
            set
            {
                if (value)
                {
                    lblProcedureName.Text = "Provider Code";
                    bttnDxAgree.Visible = false;
                    cboProcedure.Enabled = true;
                    cboAddon.Enabled = true;
                    nmuMultiplier.Enabled = true;
                }
                else
                {
                    lblProcedureName.Text = "Reviewer Code";
                    bttnDxAgree.Visible = true;
                    cboProcedure.Enabled = false;
                    cboProcedure.TabStop = false;
                    cboAddon.Enabled = false;
                    nmuMultiplier.Enabled = false;
                }

                bool_IsProvider = value;
            }
        }

        /// <summary>
        /// Set when a modifier-list refresh was deferred; refreshDataSources clears it.
        /// </summary>
        private bool needsRefresh = false;

        /// <summary>
        /// _Fee and _RVU hold the totals that SetFeesAndRVUs builds up through the Fee and RVU
        /// setters, which also copy them into Data.
        /// </summary>
        private double _Fee = 0d;

        private double _RVU = 0d;

        /// <summary>
        /// Holds one entry per add-on instance, so a code added three times appears three times.
        /// The base multiplier and the add-on multipliers in SetFeesAndRVUs are counted from here.
        /// </summary>
        private List<clsAddonData> lstAddons = new List<clsAddonData>();

        /// <summary>
        /// Number of instances per add-on code. dictAddons keeps one representative entry per code;
        /// the two maps gain a key together in SetAddons and AddAddons and lose it together when
        /// the count reaches zero.
        /// </summary>
        private Dictionary<string, int> dictAddonCounts = new Dictionary<string, int>();
        private Dictionary<string, clsAddonData> dictAddons = new Dictionary<string, clsAddonData>();

        /// <summary>
        /// The controls shown for each add-on code, used to remove them and to place new controls
        /// next to existing ones of the same code.
        /// </summary>
        private Dictionary<string, List<ctrlEndModifier>> dictAddonControls = new Dictionary<string, List<ctrlEndModifier>>();

        private IEnumerable<clsAddonData> ProvidedAddOns;

        /// <summary>
        /// Rebuilds the code string. The base code loses spaces, slashes and x unless it reads No
        /// Code; then each add-on follows in comparer order as code x count. When the base code is
        /// also an add-on, its count folds into the base: base 99291 with two 99291 and three 99292
        /// instances gives "99291x3/99292x3".
        /// </summary>
        public string Procedure
        {
            get
            {
                string str = "";

                var baseCode = BaseCode;
                if (String.Compare(baseCode,"No Code",StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(baseCode,"NoCode",StringComparison.OrdinalIgnoreCase) == 0)
                {
                    str = baseCode;
                }
                else
                {
                    str = baseCode.Replace(" ", "").Replace("/", "").Replace("x", "");
                }

                string strAddons = "";
                List<string> lstProvProcs = dictAddons.OrderBy(o => o.Value, AddonComparer).Select(o => o.Key).ToList();
                // The base's own instances plus the base itself give the shown count, and the base
                // code is then taken out of the add-on list so it is not printed twice.
                if (dictAddonCounts.ContainsKey(str))
                {
                    str += "x" + (dictAddonCounts[str] + 1).ToString();
                    lstProvProcs.Remove(BaseCode);
                }
                strAddons = String.Join("/", lstProvProcs.Select(o => o + "x" + dictAddonCounts[o].ToString()));

                // Without a base code only the add-ons are returned; with neither, the result is
                // empty.
                if (str.Length > 0)
                {
                    return str + (strAddons.Length > 0 ? "/" + strAddons : "");
                }
                else if (strAddons.Length > 0)
                {
                    return strAddons;
                }
                else
                {
                    return "";
                }
            }
            // Parses a combined string back into controls. The first slash-separated part gives
            // the base code, and a count above one there adds count minus one copies of the
            // matching add-on. Each later part is read as code x count and adds that many copies.
            // Example: "99291x3/99292x2" sets base 99291 and adds two 99291 and two 99292
            // instances.
            set
            {
                try
                {
                    SuspendLayout();
                    if (!Provider)
                    {
                        loadingReviewerEM = true;
                    }

                    Console.WriteLine(value);
                    // Clearing first means the parsed string replaces the current add-ons rather
                    // than merging with them.
                    ClearAddons();
                    if (String.IsNullOrEmpty(value))
                    {
                        cboProcedure.Text = "";
                    }
                    else
                    {

                        List<clsAddonData> lstAddons = new List<clsAddonData>();
                        string[] strSplit = value.Split(new char[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
                        var baseParts = strSplit[0].Split(new char[] { 'x' });
                        // The base code is set before SetAddons runs. For a provider the combo's
                        // text change runs handleChange, which clears add-ons, so add-ons must be
                        // added only afterwards.
                        BaseCode = baseParts[0];

                        for (int i = 0; i < strSplit.Length; i++)
                        {
                            if (i == 0)
                            {
                                int count = 0;
                                if (baseParts.Length == 2 && int.TryParse(baseParts[1], out count) && count > 1)
                                {
                                    var proc = ProvidedAddOns.Where(o => o.Code == baseParts[0]).FirstOrDefault();
                                    if (proc != null)
                                    {
                                        for (int j = 0; j < count - 1; j++)
                                        {
                                            clsAddonData dat = new clsAddonData(proc);
                                            lstAddons.Add(dat);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string[] addonParts = strSplit[i].Split(new char[] { 'x' });
                                string baseAddon = addonParts[0];
                                int count = 0;
                                // A part without a parsable count leaves count at 0, so that
                                // add-on adds nothing.
                                int.TryParse(addonParts[1], out count);

                                var addon = ProvidedAddOns.Where(o => o.Code == baseAddon).FirstOrDefault();
                                if (addon != null)
                                {
                                    for (int j = 0; j < count; j++)
                                    {
                                        clsAddonData dat = new clsAddonData(addon);
                                        lstAddons.Add(dat);
                                    }
                                }
                            }
                        }

                        // Copies are handed over together so counts, maps and controls are built
                        // in one pass.
                        SetAddons(lstAddons);
                        
                    }
                    // Refreshes the label from the rebuilt code, which normalises the input. When
                    // the text changes, this runs lblCode_TextChanged.
                    ProcedureText = Procedure;
                    loadingReviewerEM = false;
                }
                finally 
                {
                    // Layout is resumed in finally, so a parsing exception does not leave the
                    // control suspended.
                    ResumeLayout();
                }
            }
        }
        /// <summary>
        /// The label shows the slashes with spaces around them; the getter strips those so callers
        /// get the compact form.
        /// </summary>
        public string ProcedureText
        {
            get => lblCode.Text.Replace(" / ", "/");
            set
            {
                // During a visit change load, handled is true when the label already shows the
                // value. Setting the same text raises no TextChanged, so lblCode_TextChanged is
                // called once by hand and the flag is cleared. Loading a visit whose code equals
                // the current label therefore still writes the code back and recalculates fees.
                bool handled = false;
                if (String.IsNullOrEmpty(value))
                {
                    handled = IsVisitChangeLoad && String.IsNullOrEmpty(lblCode.Text);
                    lblCode.Text = "";
                }
                else
                {
                    string newValue = value.Replace("/", " / ");
                    if (IsVisitChangeLoad)
                    {
                        handled = newValue == lblCode.Text;
                    }
                    
                    lblCode.Text = newValue;
                }

                if (handled)
                {
                    IsVisitChangeLoad = false;
                    lblCode_TextChanged(lblCode,new EventArgs());
                }
            }
        }

        /// <summary>
        /// Copied into Data when a row is bound, so the stored procedure row follows the displayed
        /// total.
        /// </summary>
        public double Fee
        {
            get => _Fee;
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
        /// Copied into Data in the same way as Fee.
        /// </summary>
        public double RVU
        {
            get => _RVU;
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
        /// Returns null rather than an empty array when no modifier is shown; every panel child is
        /// cast to ctrlEndModifier.
        /// </summary>
        public string[] Modifiers
        {
            get
            {
                if (pnlModifiers.Controls.Count > 0)
                {
                    return pnlModifiers.Controls.Cast<ctrlEndModifier>().Select(o => o.Modifier).ToArray();
                }

                return null;
            }
        }

        /// <summary>
        /// Returns each row's text in panel order, or null when there are none.
        /// </summary>
        public string[] DiagnosisCodes
        {
            get
            {
                if (pnlDiagnoses.Controls.Count > 0)
                {
                    return pnlDiagnoses.Controls.Cast<ctrlEndDiagnosis>().Select(p => p.Text).ToArray();
                }

                return null;
            }
        }

        public void SetTitle(string _Title)
        {
            lblProcedureName.Text = _Title;
        }

        /// <summary>
        /// Null becomes an empty string. Setting this raises the combo's change handlers unless the
        /// text is unchanged.
        /// </summary>
        public string BaseCode
        {
            get => cboProcedure.Text;
            set
            {
                Console.WriteLine(value);
                if (value == null)
                {
                    cboProcedure.Text = "";
                }
                else
                {
                    cboProcedure.Text = value;
                }
            }
        }

        /// <summary>
        /// Resets all add-on state: the instance list, the per-code maps and the panel. Disposing a
        /// child also removes it from the panel, so the loop runs from the end to keep the indexes
        /// valid, and the final Clear empties the panel.
        /// </summary>
        public void ClearAddons()
        {
            lstAddons.Clear();
            foreach (var cont in dictAddonControls.Values)
            {
                cont.Clear();
            }
            dictAddonControls.Clear();
            dictAddonCounts.Clear();
            dictAddons.Clear();
            for (int i = pnlAddons.Controls.Count - 1; i >= 0; i--)
            {
                ctrlEndModifier mod = pnlAddons.Controls[i] as ctrlEndModifier;
                if (mod != null)
                {
                    mod.Dispose();
                }
                else 
                {
                    pnlAddons.Controls[i].Dispose();                    
                }
            }
            pnlAddons.Controls.Clear();
        }

        /// <summary>
        /// The remove button sits inside the modifier row, so its parent is the row. Only the
        /// reviewer's modifiers are shared through frm_Main.lstModifiers. The panel and Data are
        /// updated first, then ModifierRemoved is raised and fees recomputed, and the row is
        /// disposed last.
        /// </summary>
        private void ctrl_EndModifier_Remove_Click(object sender, EventArgs eventargs)
        {
            Control ctrl_EndModifierBase = ((Control) sender).Parent;
            ctrlEndModifier ctrl_EndModifier = (ctrlEndModifier) ctrl_EndModifierBase;

            if (!Provider && frm_Main.lstModifiers.Contains((ctrl_EndModifier.Modifier)))
            {
                frm_Main.lstModifiers.Remove((ctrl_EndModifier.Modifier));
            }
            pnlModifiers.Controls.Remove(ctrl_EndModifierBase);
            Data.RemoveModifier(ctrl_EndModifier.Modifier);

            ModifierRemoved?.Invoke();
            if (Visit != null)
            {
                SetFeesAndRVUs();
            }

            ctrl_EndModifier.Dispose();
        }

        /// <summary>
        /// Removes one instance of the clicked add-on. Its count drops by one, and the code leaves
        /// both maps when none are left.
        /// </summary>
        private void ctrl_EndAddon_Remove_Click(object sender, EventArgs eventargs)
        {
            Control ctrl_EndModifierBase = ((Control)sender).Parent;
            ctrlEndModifier ctrl_EndModifier = (ctrlEndModifier)ctrl_EndModifierBase;

            clsAddonData addon = lstAddons.Where(o => o.Code == ctrl_EndModifier.Modifier).FirstOrDefault();
            if (addon != null)
            {
                lstAddons.Remove(addon);
                int count = 0;
                if (dictAddonCounts.TryGetValue(addon.Code, out count))
                {
                    if (count <= 1)
                    {
                        dictAddonCounts.Remove(addon.Code);
                        dictAddons.Remove(addon.Code);
                    }
                    else
                    {
                        dictAddonCounts[addon.Code] = count - 1;
                    }
                }
                else
                {
                    dictAddonCounts.Remove(addon.Code);
                    dictAddons.Remove(addon.Code);
                }
            }

            // When the clicked code has no instances left, every instance of an add-on that lists
            // it as a parent but does not list the base code has lost its anchor. Each such
            // instance is removed with a control and its count. This goes one level deep only.
            int removeFromAddons = 0;
            dictAddonCounts.TryGetValue(ctrl_EndModifier.Modifier, out removeFromAddons);

            if (removeFromAddons <= 0)
            {
                var lstAddonsRemoved = lstAddons.Where(o => o.AddonFor.Contains(ctrl_EndModifier.Modifier) && !o.AddonFor.Contains(BaseCode)).ToList();
                if (lstAddonsRemoved != null)
                {
                    foreach (var add in lstAddonsRemoved)
                    {
                        var tempctrl = pnlAddons.Controls.Cast<ctrlEndModifier>().Where(o => o.Modifier == add.Code).FirstOrDefault();
                        lstAddons.Remove(add);
                        int count = 0;
                        if (dictAddonCounts.TryGetValue(add.Code, out count))
                        {
                            if (count <= 1)
                            {
                                dictAddonCounts.Remove(add.Code);
                                dictAddons.Remove(add.Code);
                            }
                            else
                            {
                                dictAddonCounts[add.Code] = count - 1;
                            }
                        }
                        if (tempctrl != null)
                        {
                            List<ctrlEndModifier> remList;
                            if (dictAddonControls.TryGetValue(tempctrl.Modifier, out remList))
                            {
                                remList.Remove(tempctrl);
                                if (remList.Count == 0)
                                {
                                    dictAddonControls.Remove(tempctrl.Modifier);
                                    dictAddons.Remove(tempctrl.Modifier);
                                }
                            }
                            pnlAddons.Controls.Remove(tempctrl);
                            tempctrl.Dispose();
                        }
                    }
                }
            }

            // Rebuilt after the counts change, so codes that lost their parent are no longer
            // offered.
            UpdateAddonSource();

            List<ctrlEndModifier> removeCtrlList;
            // The clicked control leaves its code's list, and an empty list also drops the code
            // from dictAddons.
            if (dictAddonControls.TryGetValue(ctrl_EndModifier.Modifier, out removeCtrlList))
            {
                removeCtrlList.Remove(ctrl_EndModifier);
                if (removeCtrlList.Count == 0)
                {
                    dictAddonControls.Remove(ctrl_EndModifier.Modifier);
                    dictAddons.Remove(ctrl_EndModifier.Modifier);
                }
            }

            pnlAddons.Controls.Remove(ctrl_EndModifier);
            ctrl_EndModifier.Dispose();

            AddonRemoved?.Invoke();
            // Rebuilds the label so the code string matches the new counts, which recalculates
            // fees through lblCode_TextChanged.
            ProcedureText = Procedure;
        }

        /// <summary>
        /// Enter commits the typed modifier, including one not in the list, then runs any deferred
        /// list refresh.
        /// </summary>
        private void cboModifier_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (cboModifier.Text != "")
                {
                    AddModifier(cboModifier.Text);
                    cboModifier.SelectedItem = null;
                    cboModifier.Text = "";
                }

                if (needsRefresh)
                {
                    refreshDataSources();
                }
            }
        }

        /// <summary>
        /// Replaces the shown modifiers without calling Data.AddModifier; handleDataChange passes
        /// Data's own list. The current rows are first taken out of frm_Main.lstModifiers, then the
        /// new ones are added back for a reviewer. Empty strings are skipped. A null or empty list
        /// clears the panel and returns before fees are recomputed.
        /// </summary>
        public void LoadModifiers(List<string> _Modifier)
        {
            pnlModifiers.SuspendLayout();
            if (_Modifier == null || _Modifier.Count == 0)
            {
                if (shouldAddModifiersToPanel)
                {
                    foreach (ctrlEndModifier mod in pnlModifiers.Controls)
                    {
                        if (frm_Main.lstModifiers.Contains(mod.Modifier))
                        {
                            frm_Main.lstModifiers.Remove(mod.Modifier);
                        }
                    }
                }
                ClearModifiers();
                pnlModifiers.ResumeLayout();
                return;
            }
            if (shouldAddModifiersToPanel)
            {
                foreach (ctrlEndModifier mod in pnlModifiers.Controls)
                {
                    if (frm_Main.lstModifiers.Contains(mod.Modifier))
                    {
                        frm_Main.lstModifiers.Remove(mod.Modifier);
                    }
                }
            }

            List<ctrlEndModifier> NewModifiers = new List<ctrlEndModifier>();
            
            foreach (var str in _Modifier)
            {
                if (str == "")
                {
                    continue;
                }
                ctrlEndModifier ctrl_Modifier =
                    new ctrlEndModifier(new RemoveClick(ctrl_EndModifier_Remove_Click));
                ctrl_Modifier.Modifier = str;
                ctrl_Modifier.Description = str;
                ctrl_Modifier.Dock = DockStyle.Bottom;
                NewModifiers.Add(ctrl_Modifier);
                
                if (!Provider && shouldAddModifiersToPanel)
                {
                    if (!frm_Main.lstModifiers.Contains(str))
                    {
                        frm_Main.lstModifiers.Add(str);
                    }
                }
            }

            // All new rows are built before the old ones are disposed, then added in one AddRange
            // while layout is suspended.
            ClearModifiers();
            pnlModifiers.Controls.AddRange(NewModifiers.ToArray());
            pnlModifiers.ResumeLayout();
            if (Visit != null)
            {
                SetFeesAndRVUs();
            }
        }
        
        /// <summary>
        /// Adds one modifier to the panel and to Data, shares it for a reviewer, then recomputes
        /// fees when a visit exists, since modifiers select the fee rows.
        /// </summary>
        public void AddModifier(string _Modifier)
        {    
            if (String.IsNullOrEmpty(_Modifier))
            {
                return;
            }

            ctrlEndModifier ctrl_Modifier = new ctrlEndModifier(ctrl_EndModifier_Remove_Click);
            ctrl_Modifier.Modifier = _Modifier;
            ctrl_Modifier.Description = _Modifier;
            ctrl_Modifier.Dock = DockStyle.Bottom;
            pnlModifiers.Controls.Add(ctrl_Modifier);
            Data.AddModifier(_Modifier,true);

            if (!Provider && shouldAddModifiersToPanel)
            {
                if (frm_Main.lstModifiers.Contains(_Modifier) == false)
                {
                    frm_Main.lstModifiers.Add(_Modifier);
                }
            }

            if (Visit != null)
            {
                SetFeesAndRVUs();
            }
        }

        /// <summary>
        /// Finds the first row with that modifier and calls its Remove; nothing happens when no row
        /// matches.
        /// </summary>
        public void RemoveModifier(string _Modifier)
        {
            var mod = pnlModifiers.Controls.OfType<ctrlEndModifier>().Where(m => m.Modifier == _Modifier).FirstOrDefault();
            mod?.Remove();
        }

        /// <summary>
        /// Builds the add-on choices: a default-constructed entry first, then the add-ons already
        /// added, then catalog add-ons valid on the visit date that are not yet added and list the
        /// base code or an added code as a parent. Adding 99292 can therefore offer add-ons that
        /// attach to 99292. Duplicates are dropped with AddonComparer and the result is sorted by
        /// code.
        /// </summary>
        private List<clsAddonData> getAddonDataSource()
        {
            List<clsAddonData> Source = new List<clsAddonData>();
            // The audit-prep form's date replaces the visit's when that form is present.
            DateTime VisitDate = frm_AuditPrep == null ? Visit.VisitDate : frm_AuditPrep.VisitDate;

            Source.Add(new clsAddonData());

            List<String> codes = dictAddons.Keys.ToList();
            HashSet<String> oldAddons = new HashSet<string>(codes);

            Source.AddRange(dictAddons.Values);

            codes.Add(this.BaseCode);
            var newFirstLevelAddOns = ProvidedAddOns.Where(o => o.BeginDate <= VisitDate && o.EndDate >= VisitDate &&
                                                                !oldAddons.Contains(o.Code) && o.AddonFor.Intersect(codes).Any());
            Source.AddRange(newFirstLevelAddOns.Select(a => new clsAddonData(a)));

            return Source.Distinct(AddonComparer).OrderBy(a => a.Code).ToList();
        }

        /// <summary>
        /// Adds add-ons in comparer order and registers counts, representative entries and controls
        /// per code; the Procedure setter uses it after ClearAddons. Reviewer rows get no remove
        /// callback.
        /// </summary>
        public void SetAddons(List<clsAddonData> addons)
        {
            loadingAddons = true;
            
            // Sort works in place on the caller's list.
            addons.Sort(AddonComparer);
            lstAddons.AddRange(addons);

            List<ctrlEndModifier> NewModifiers = new List<ctrlEndModifier>();

            foreach (var addon in addons)
            {
                ctrlEndModifier ctrl_Addon;
                
                if (bool_IsProvider)
                {
                    ctrl_Addon = new ctrlEndModifier(new RemoveClick(ctrl_EndAddon_Remove_Click));
                }
                else
                {
                    ctrl_Addon = new ctrlEndModifier(null);
                }

                if (dictAddonCounts.TryGetValue(addon.Code, out int count))
                {
                    dictAddonCounts[addon.Code] = count + 1;
                }
                else
                {
                    dictAddonCounts[addon.Code] = 1;
                    dictAddons[addon.Code] = addon;
                }

                ctrl_Addon.Modifier = addon.Code;
                ctrl_Addon.Description = addon.Code;
                ctrl_Addon.Dock = DockStyle.Bottom;
                NewModifiers.Add(ctrl_Addon);

                if (!dictAddonControls.TryGetValue(addon.Code, out var lst))
                {
                    lst = new List<ctrlEndModifier>();
                    dictAddonControls[addon.Code] = lst;
                }
                lst.Add(ctrl_Addon);
            }

            pnlAddons.Controls.AddRange(NewModifiers.ToArray());
            UpdateAddonSource();
            loadingAddons = false;
        }

        /// <summary>
        /// Adds add-ons to an existing set, as the add-on combo does. Unlike SetAddons, it leaves
        /// registering controls in dictAddonControls to SortAddonControls, which also moves them
        /// next to existing rows of the same code.
        /// </summary>
        public void AddAddons(List<clsAddonData> addons)
        {
            loadingAddons = true;

            addons.Sort(AddonComparer);
            lstAddons.AddRange(addons);

            bool AddedNewCode = false;

            List<ctrlEndModifier> NewAddonControls = new List<ctrlEndModifier>();

            foreach (var addon in addons)
            {
                ctrlEndModifier ctrl_Addon;

                if (bool_IsProvider)
                {
                    ctrl_Addon = new ctrlEndModifier(new RemoveClick(ctrl_EndAddon_Remove_Click));
                }
                else
                {
                    ctrl_Addon = new ctrlEndModifier(null);
                }

                if (dictAddonCounts.TryGetValue(addon.Code, out int count))
                {
                    dictAddonCounts[addon.Code] = count + 1;
                }
                else
                {
                    // Marks that a new code arrived, which makes SortAddonControls work out a
                    // start position for every code.
                    AddedNewCode = true;
                    dictAddonCounts[addon.Code] = 1;
                    dictAddons[addon.Code] = addon;
                }

                ctrl_Addon.Modifier = addon.Code;
                ctrl_Addon.Description = addon.Code;
                ctrl_Addon.Dock = DockStyle.Bottom;
                NewAddonControls.Add(ctrl_Addon);
            }

            pnlAddons.Controls.AddRange(NewAddonControls.ToArray());

            SortAddonControls(AddedNewCode, NewAddonControls);
            UpdateAddonSource();
            loadingAddons = false;
        }
        
        /// <summary>
        /// Places new add-on controls in the panel. When a new code appeared, each code's start
        /// index is the running total of counts in comparer order: A with 2 and B with 1 give A at
        /// 0 and B at 2. A control whose code already had rows takes the index of that code's first
        /// row; any other control goes to its code's start index.
        /// </summary>
        private void SortAddonControls(bool AddedNewCode, List<ctrlEndModifier> NewAddonControls)
        {
            Dictionary<string, int> SortOrder = null;
            if (AddedNewCode)
            {
                SortOrder = new Dictionary<string, int>();
                int Index = 0;
                List<clsAddonData> lstTotalAddons = dictAddons.Values.ToList();
                lstTotalAddons.Sort(AddonComparer);
                foreach (var dat in lstTotalAddons)
                {
                    SortOrder[dat.Code] = Index;
                    Index += dictAddonCounts[dat.Code];
                }
            }

            NewAddonControls.Reverse();
            foreach (var mod in NewAddonControls)
            {
                bool MoveRequired = false;
                if (!dictAddonControls.TryGetValue(mod.Modifier, out var lst))
                {
                    lst = new List<ctrlEndModifier>();
                    dictAddonControls[mod.Modifier] = lst;
                }
                else if (lst.Count > 0)
                {
                    MoveRequired = true;
                }

                lst.Add(mod);

                if (MoveRequired)
                {
                    // The first registered control marks where this code's group sits in the
                    // panel.
                    int OldIndex = pnlAddons.Controls.IndexOf(lst.First());
                    if (OldIndex >= 0)
                    {
                        pnlAddons.Controls.SetChildIndex(mod, OldIndex);
                    }
                }
                else if (SortOrder.TryGetValue(mod.Modifier, out int NewIndex))
                {
                    pnlAddons.Controls.SetChildIndex(mod, NewIndex);
                }
            }
        }
        
        /// <summary>
        /// Only the provider's combo is fed; reviewer add-ons come from the parsed code.
        /// </summary>
        public void UpdateAddonSource()
        {
            if (bool_IsProvider)
            {
                var source = getAddonDataSource();
                cboAddon.DataSource = source;
                cboAddon.DisplayMember = "Code";
            }
        }

        /// <summary>
        /// The add-on choices depend on the base code, so they are rebuilt and the chosen add-ons
        /// discarded whenever the base code changes.
        /// </summary>
        private void handleChange(object sender, EventArgs eventargs)
        {
            UpdateAddonSource();
            ClearAddons();
        }
        
        /// <summary>
        /// Base rows assign Fee and RVU while add-on rows add to them, so the base must be applied
        /// before any add-on. The conversion factor is a percentage: factor 150 and a facility fee
        /// of 100 with BaseMultiplier 2 give 100 × 1.5 × 2 = 300. Visit.RVUFacility picks the
        /// facility or non-facility columns.
        /// </summary>
        private void AddFeeAndRVU(clsFeeSchedulesDataData Base,AddonFeeStruct Addon,int RVUType,int BaseMultiplier = 1)
        {
                    double con = ((Visit.FeeConversionFactor) / 100d);
                    if (Base != null)
                    {
                        if (Visit.RVUFacility)
                        {
                            Fee = (Base.FacilityFee * con * BaseMultiplier);
                        }
                        else
                        {
                            Fee = (Base.NonFacilityFee * con * BaseMultiplier);
                        }
                    }
                    else if (Visit.RVUFacility)
                    {
                        Fee += (Addon.FacilityFee * Addon.multiplier) * con;
                    }
                    else
                    {
                        Fee += (Addon.NonFacilityFee * Addon.multiplier) * con;
                    }


                    // RVUType picks the RVU component to total; an unknown type falls back to the
                    // total RVU, the same as TotalRVU.
                    switch (RVUType)
                    {
                        case (int)enumRVU.Malpractice:
                            if (Base != null)
                            {
                                RVU = Base.MalpracticeRVU * BaseMultiplier;
                            }
                            else if (Addon != null)
                            {
                                RVU += (Addon.MalpracticeRVU * Addon.multiplier);
                            }

                            break;
                        case (int)enumRVU.PracticeExpense:
                            if (Base != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU = Base.FacilityPERVU * BaseMultiplier;
                                }
                                else
                                {
                                    RVU = Base.NonFacilityPERVU * BaseMultiplier;
                                }
                            }
                            else if (Addon != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU += (Addon.FacilityPERVU * Addon.multiplier);
                                }
                                else
                                {
                                    RVU += (Addon.NonFacilityPERVU * Addon.multiplier);
                                }
                            }

                            break;
                        case (int)enumRVU.WorkRVU:
                            if (Base != null)
                            {
                                RVU = Base.WorkRVU * BaseMultiplier;
                            }
                            else if (Addon != null)
                            {
                                RVU += (Addon.WorkRVU * Addon.multiplier);
                            }

                            break;
                        case (int)enumRVU.TotalRVU:
                            if (Base != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU = Base.FacilityTotalRVU * BaseMultiplier;
                                }
                                else
                                {
                                    RVU = Base.NonFacilityTotalRVU * BaseMultiplier;
                                }
                            }
                            else if (Addon != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU += Addon.FacilityTotalRVU * Addon.multiplier;
                                }
                                else
                                {
                                    RVU += Addon.NonFacilityTotalRVU * Addon.multiplier;
                                }

                            }

                            break;
                        default:
                            if (Base != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU = Base.FacilityTotalRVU * BaseMultiplier;
                                }
                                else
                                {
                                    RVU = Base.NonFacilityTotalRVU * BaseMultiplier;
                                }
                            }
                            else if (Addon != null)
                            {
                                if (Visit.RVUFacility)
                                {
                                    RVU += Addon.FacilityTotalRVU * Addon.multiplier;
                                }
                                else
                                {
                                    RVU += Addon.NonFacilityTotalRVU * Addon.multiplier;
                                }
                            }
                            break;
                    }
        }

        /// <summary>
        /// Recomputes Fee and RVU from fee rows for the base code and each distinct add-on code,
        /// under no modifier or any shown modifier. Old and new totals are then reported through
        /// OnFeeChange.
        /// </summary>
        public void SetFeesAndRVUs()
        {
            double dblTempFee = this.Fee;
            double dblTempRVU = this.RVU;

            var me = this;
            string strCode = BaseCode;
            var lstProcedures = new List<string>();
            lstProcedures.Add(BaseCode);
            lstProcedures.AddRange(lstAddons.Select(o => o.Code).Distinct());

            var lstModifiers = new List<string>();
            // The empty entry lets rows without a modifier match.
            lstModifiers.Add("");

            if (me.Modifiers != null)
            { 
                lstModifiers.AddRange(me.Modifiers.AsEnumerable());
            }

            // Call Get FeeSchedule for CPT + Modifier combinations.
            List<clsFeeSchedulesDataData> lstFees = frm_Main.FeeSchedule;
            // Created here when missing, because this can run before the Load handler creates it.
            if (this.feeschedules == null)
            { 
                this.feeschedules = new Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules();
            }

            // Cached rows are filtered locally. Without a cache, rows are queried by the visit's
            // fee schedule, and with neither, the main form's FeeSchedule list is used as it is.
            if (frm_Main.CachedFees != null)
            {
                lstFees = frm_Main.CachedFees.Where(o => lstModifiers.Contains(o.Modifier) && lstProcedures.Contains(o.Code)).ToList();
                var tempStrCodes = lstFees.Where(f => f.Code == strCode).ToList();
                // Base code rows are moved to the front so Base is known before any add-on row is
                // compared with its modifier. Example: rows [99292, 99291-25] become [99291-25,
                // 99292].
                if (lstFees.Count > 1 && lstFees.Count > tempStrCodes.Count())
                {
                    tempStrCodes.AddRange(lstFees.Where(f => f.Code != strCode));
                    lstFees = tempStrCodes;
                }
            }
            else if (!String.IsNullOrEmpty(Visit.Final.FeeScheduleID))
            {
                // Get Fees and RVUs for all procedure codes using each modifier.
                lstFees = feeschedules.getFeesAndRVUs(lstProcedures.ToArray(), lstModifiers.ToArray(),Visit.Final.FeeScheduleID);
                if (lstFees != null)
                {
                    var tempStrCodes = lstFees.Where(f => f.Code == strCode).ToList();
                    if (lstFees.Count > 1 && lstFees.Count > tempStrCodes.Count())
                    {
                        tempStrCodes.AddRange(lstFees.Where(f => f.Code != strCode));
                        lstFees = tempStrCodes;
                    }
                }
            }

            if (lstFees != null && lstFees.Any())
            {
                // Totals restart at zero; base rows then assign and add-on rows add.
                int RVUType = frm_Main.Preferences.RVUType;
                Fee = 0d;
                RVU = 0d;

                clsFeeSchedulesDataData Base = null; // Used to store overall values for the Base Procedure Code.
                Dictionary<String,clsFeeSchedulesDataData> Temp = new Dictionary<string, clsFeeSchedulesDataData>();  // This instance is used to store all addon codes and modifier instances.

                foreach (clsFeeSchedulesDataData f in lstFees)
                {
                    // The base matches without regard to case. Its multiplier is 1, or, when the
                    // label starts with the base code followed by x, one more than the base code's
                    // instances in lstAddons: "99291x3" with two 99291 instances gives 3.
                    if (f.Code.ToUpper() == strCode.ToUpper())
                    {
                        int BaseMultiplier = 1;
                        if (this.ProcedureText.StartsWith(strCode + "x"))
                        {
                            BaseMultiplier = (lstAddons.Where(a => a.Code == strCode).Count() + 1);
                        }
                        // The first base row is used unless it has no modifier and a later row
                        // carries one. Each replacement reapplies the base and so overwrites the
                        // totals.
                        if (Base == null)
                        {
                            Base = f;
                            AddFeeAndRVU(Base, null, RVUType,BaseMultiplier);
                        }
                        else if (String.IsNullOrEmpty(Base.Modifier) && f.Modifier != null)
                        {
                            Base = f;
                            AddFeeAndRVU(Base, null, RVUType, BaseMultiplier);
                        }
                    }
                    else if (Temp.ContainsKey(f.Code))
                    {
                        if (!String.IsNullOrEmpty(f.Modifier))
                        {
                            if (f.Modifier == Base?.Modifier)
                            {
                                Temp[f.Code] = f;
                            }
                            else if (String.IsNullOrEmpty(Temp[f.Code].Modifier))
                            {
                                Temp[f.Code] = f;
                            }
                        }
                    }
                    else
                    {
                        Temp[f.Code] = f;
                    }
                }

                // Each add-on code is applied once, scaled by how many instances lstAddons holds.
                // Base code rows never reach Temp, so copies of the base are not counted twice.
                foreach (clsFeeSchedulesDataData dat in Temp.Values)
                {
                    AddonFeeStruct add = new AddonFeeStruct
                    {
                        FacilityFee = dat.FacilityFee,
                        NonFacilityFee = dat.NonFacilityFee,
                        NonFacilityPERVU = dat.NonFacilityPERVU,
                        WorkRVU = dat.WorkRVU,
                        FacilityTotalRVU = dat.FacilityTotalRVU,
                        NonFacilityTotalRVU = dat.NonFacilityTotalRVU,
                        FacilityPERVU = dat.FacilityPERVU,
                        MalpracticeRVU = dat.MalpracticeRVU,
                        multiplier = lstAddons.Where(p => p.Code.ToUpper() == dat.Code.ToUpper()).Count()
                    };
                    AddFeeAndRVU(null,add,RVUType);
                }
            }
            else
            {
                // No rows means zero totals, and these are still reported through OnFeeChange.
                Fee = 0d;
                RVU = 0d;
            }

            if (OnFeeChange != null)
            {
                // Units are always reported as 1 here.
                OnFeeChange(this, new FeeChangeEventArgs()
                {
                    OldFee = dblTempFee,
                    NewFee = Fee,
                    OldRVU = dblTempRVU,
                    NewRVU = RVU,
                    isEM = true,
                    isProvider = Provider,
                    OldUnits = 1,
                    NewUnits = 1
                });
            }
        }

        /// <summary>
        /// Disposes the modifier rows from the end, as ClearAddons does; Data and the shared
        /// modifier list are not touched.
        /// </summary>
        public void ClearModifiers()
        {
            for (int i = pnlModifiers.Controls.Count - 1; i >= 0; i--)
            {
                ctrlEndModifier mod = pnlModifiers.Controls[i] as ctrlEndModifier;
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

        private void txtDiagnosis_KeyUp(object sender, KeyEventArgs e)
        {
            // Find a matching diagnosis code or get a blank diagnosis code

            if (e.KeyCode == Keys.Return)
            {
                // Catalog codes are matched upper-cased and trimmed, so " i10 " finds the entry
                // stored as "I10".
                string ChangedCode = txtDiagnosis.Text.ToUpper().Trim();
                if (DiagnosisLookup.ContainsKey(ChangedCode))
                {
                    AddDiagnosis(DiagnosisLookup[ChangedCode]);
                    txtDiagnosis.Text = "";
                }
                else
                {
                    // Text that is not in the catalog becomes a diagnosis with no description and
                    // version -1, numbered after the existing ones. Blank input only clears the
                    // box.
                    string str = txtDiagnosis.Text.Trim();
                    if (str == "")
                    {
                        txtDiagnosis.Text = "";
                        return;
                    }

                    clsVisitDiagnosisData Dat = new clsVisitDiagnosisData
                    {
                        DiagnosisCode = str,
                        DiagnosisDescription = "",
                        Ordinal = _Data.Ordinal,
                        DiagnosisOrdinal = _Data.Diagnoses.Count + 1,
                        ProcedureCode = _Data.Code,
                        Provider = _Data.Provider,
                        Version = -1,
                        VisitID = _Data.VisitID
                    };

                    AddDiagnosis(Dat);
                    txtDiagnosis.Text = "";
                }
            }
        }

        /// <summary>
        /// Adds one row and the matching entry in Data. New rows get an empty DefaultValue, while
        /// rows loaded from data get "True".
        /// </summary>
        private void AddDiagnosis(clsVisitDiagnosisData Dat)
        {
            ctrlEndDiagnosis ctrl_Diagnosis = new ctrlEndDiagnosis(frm_Main, bool_IsProvider, Data, ShouldLog,
                ctrl_EndDiagnosis_Remove_Click, ctrl_EndDiagnosis_Up_Click, ctrl_EndDiagnosis_Down_Click)
            {
                IsDescription = IsDxDescription,
                Data = Dat,
                DefaultValue = "",
                Dock = DockStyle.Bottom
            };
            
            pnlDiagnoses.Controls.Add(ctrl_Diagnosis);
            Data.AddDiagnosis(Dat);
        }
        
        private clsVisitProceduresData _Data;

        /// <summary>
        /// Outside audit prep, the row is first registered with the visit. The whole control is
        /// then rebuilt from it.
        /// </summary>
        public clsVisitProceduresData Data
        {
            get => _Data;
            set
            {
                if (frm_AuditPrep == null)
                {
                    Visit.AddReplaceProcedure(value);
                }

                // True when the new row belongs to another visit, including the first assignment
                // after construction.
                IsVisitChangeLoad = _Data?.VisitID != value?.VisitID;
                
                _Data = value;
                handleDataChange(value);
            }
        }

        private bool bool_IsDropDownClosed = false;
        private int cboModifierInitialIndex;

        /// <summary>
        /// Rebuilds everything from the bound row. It clears the entry boxes and diagnoses, creates
        /// a row per sorted diagnosis renumbered from 1, loads the modifiers and applies the role.
        /// For a provider it then parses the stored code; reviewer codes arrive through the
        /// calculator binding.
        /// </summary>
        private void handleDataChange(clsVisitProceduresData value)
        {
            txtDiagnosis.Text = "";
            cboModifier.Text = "";
            cboAddon.Text = "";

            ClearDiagnosis();
            List<ctrlEndDiagnosis> lstDx = new List<ctrlEndDiagnosis>();

            int Index = 1;
            foreach (var dat in value.GetSortedDiagnoses())
            {
                // The diagnosis data is already on the controls and nothing afterwards changes the
                // order of the diagnoses, so there's no reason to call SwapDiagnoses here.
                dat.DiagnosisOrdinal = Index;
                    
                ctrlEndDiagnosis ctrl_Diagnosis = new ctrlEndDiagnosis(frm_Main, bool_IsProvider, Data, ShouldLog,
                    ctrl_EndDiagnosis_Remove_Click, ctrl_EndDiagnosis_Up_Click, ctrl_EndDiagnosis_Down_Click)
                {
                    IsDescription = IsDxDescription,
                    Data = dat,
                    DefaultValue = "True",
                    Dock = DockStyle.Bottom
                };
                
                lstDx.Add(ctrl_Diagnosis);
                Index++;
            }

            pnlDiagnoses.Controls.AddRange(lstDx.ToArray());

            // CRITICAL: Add the modifiers BEFORE the procedure gets set, as the EM binding inside of it exists for very long, and we need to ensure the data is loaded.
            LoadModifiers(value.lstModifiers);
            Provider = value.Provider;
            HandleToggleButtonVisiblility();
            
            if (Provider)
            {
                Procedure = value.Code;
                // Records the loaded provider code as the starting value for change tracking.
                AddToChangedItems("ctrlEnd.ctrlEndDxEMProvider", lblCode.Text);
            }
            
            // Starting values for each diagnosis and modifier are recorded unless the main form
            // has swapped split visits.
            if (!frm_Main.hasSwappedSplitVisits)
            {
                foreach (var dat in Data.Diagnoses)
                {
                    AddToChangedItems($"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Diagnosis{dat.DiagnosisCode}", "True");
                }

                foreach (var dat in Data.lstModifiers)
                {
                    AddToChangedItems($"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Modifier{dat}", "True");
                }
            }

            // Cleared here even if no code change used it, so later edits are not treated as part
            // of a load.
            IsVisitChangeLoad = false;
        }

        /// <summary>
        /// Adds a catalog diagnosis, copying its code, description and version and numbering it
        /// after the existing ones.
        /// </summary>
        public void AddDiagnosis(clsDiagnosisCodesData _Diagnosis)
        {
            clsVisitDiagnosisData Dat = new clsVisitDiagnosisData
            {
                DiagnosisCode = _Diagnosis.Code,
                DiagnosisDescription = _Diagnosis.Description,
                Ordinal = Data.Ordinal,
                DiagnosisOrdinal = Data.Diagnoses.Count + 1,
                ProcedureCode = Data.Code,
                Provider = Data.Provider,
                Version = _Diagnosis.Version,
                VisitID = Data.VisitID
            };
            AddDiagnosis(Dat);
        }
        /// <summary>
        /// Disposes only the rows and leaves Data's diagnosis list as it is; LoadDiagnoses clears
        /// both.
        /// </summary>
        public void ClearDiagnosis()
        {
            for (int i = pnlDiagnoses.Controls.Count - 1; i >= 0; i--)
            {
                ctrlEndDiagnosis Dx = pnlDiagnoses.Controls[i] as ctrlEndDiagnosis;
                if (Dx != null)
                {
                    Dx.Dispose();
                }
                else 
                {
                    pnlDiagnoses.Controls[i].Dispose();                    
                }
            }
            pnlDiagnoses.Controls.Clear();
            
        }

        /// <summary>
        /// Removes the row's diagnosis from Data and from the panel, then returns focus to the
        /// entry box for the next code.
        /// </summary>
        private void ctrl_EndDiagnosis_Remove_Click(object sender, EventArgs eventargs)
        {
            Control ctrl_EndDiagnosisBase = ((Control) sender).Parent;
            ctrlEndDiagnosis ctrl_Dx = (ctrlEndDiagnosis) ctrl_EndDiagnosisBase;
            Data.RemoveDiagnosis(ctrl_Dx.Data);
            pnlDiagnoses.Controls.Remove(ctrl_EndDiagnosisBase);
            ctrl_Dx.Dispose();
            txtDiagnosis.Focus();
        }

        /// <summary>
        /// Moves a diagnosis one place earlier. It is swapped with its predecessor in Data, then
        /// the two rows swap child indexes and take their Data again, because SwapDiagnosis
        /// receives both entries by reference. The first diagnosis stays where it is.
        /// </summary>
        private void ctrl_EndDiagnosis_Up_Click(object sender, EventArgs eventargs)
        {
            Control ctrl_EndDiagnosisBase = ((Control) sender).Parent;
            ctrlEndDiagnosis ctrl_Dx = (ctrlEndDiagnosis) ctrl_EndDiagnosisBase;
            clsVisitDiagnosisData thisDiagnosis = ctrl_Dx.Data;
            if (Data.Diagnoses.Contains(thisDiagnosis))
            {
                int ThisIndex = Data.Diagnoses.IndexOf(thisDiagnosis);
                int OtherIndex = ThisIndex - 1;
                if (OtherIndex < 0)
                {
                    return;
                }

                clsVisitDiagnosisData otherDiagnosis = Data.Diagnoses.ElementAt(OtherIndex);
                if (otherDiagnosis != null)
                {
                    ctrlEndDiagnosis otherCtrl = pnlDiagnoses.Controls.Cast<Control>()
                        .Where(o => o is ctrlEndDiagnosis && ((ctrlEndDiagnosis) o).Data == otherDiagnosis)
                        .Select(o => (ctrlEndDiagnosis) o).FirstOrDefault();
                    
                    Data.SwapDiagnosis(ref thisDiagnosis, ref otherDiagnosis, OtherIndex, ThisIndex);

                    if (otherCtrl != null)
                    {
                        int temp = pnlDiagnoses.Controls.GetChildIndex(ctrl_EndDiagnosisBase);
                        pnlDiagnoses.Controls.SetChildIndex(ctrl_EndDiagnosisBase,
                            pnlDiagnoses.Controls.GetChildIndex(otherCtrl));
                        pnlDiagnoses.Controls.SetChildIndex(otherCtrl, temp);
                        otherCtrl.Data = otherDiagnosis;
                        ctrl_Dx.Data = thisDiagnosis;
                        pnlDiagnoses.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the up handler. The arguments are ordered so SwapDiagnosis again gets the
        /// later entry first and the indexes in ascending order. The last diagnosis stays where it
        /// is.
        /// </summary>
        private void ctrl_EndDiagnosis_Down_Click(object sender, EventArgs eventargs)
        {
            Control ctrl_EndDiagnosisBase = ((Control)sender).Parent;
            ctrlEndDiagnosis ctrl_Dx = (ctrlEndDiagnosis)ctrl_EndDiagnosisBase;
            clsVisitDiagnosisData thisDiagnosis = ctrl_Dx.Data;
            if (Data.Diagnoses.Contains(thisDiagnosis))
            {
                int ThisIndex = Data.Diagnoses.IndexOf(thisDiagnosis);
                int OtherIndex = ThisIndex + 1;
                if (OtherIndex > Data.Diagnoses.Count - 1)
                {
                    return;
                }

                clsVisitDiagnosisData otherDiagnosis = Data.Diagnoses.ElementAt(OtherIndex);
                if (otherDiagnosis != null)
                {
                    ctrlEndDiagnosis otherCtrl = pnlDiagnoses.Controls.Cast<Control>()
                        .Where(o => o is ctrlEndDiagnosis && ((ctrlEndDiagnosis)o).Data == otherDiagnosis)
                        .Select(o => (ctrlEndDiagnosis)o).FirstOrDefault();

                    Data.SwapDiagnosis(ref otherDiagnosis, ref thisDiagnosis, ThisIndex, OtherIndex);

                    if (otherCtrl != null)
                    {
                        int temp = pnlDiagnoses.Controls.GetChildIndex(ctrl_EndDiagnosisBase);
                        pnlDiagnoses.Controls.SetChildIndex(ctrl_EndDiagnosisBase,pnlDiagnoses.Controls.GetChildIndex(otherCtrl));
                        pnlDiagnoses.Controls.SetChildIndex(otherCtrl, temp);
                        otherCtrl.Data = otherDiagnosis;
                        ctrl_Dx.Data = thisDiagnosis;
                        pnlDiagnoses.Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the diagnoses in both the panel and Data, taking the ordinals as given.
        /// handleDataChange, by contrast, rebuilds only the rows.
        /// </summary>
        public void LoadDiagnoses(List<clsVisitDiagnosisData> lstVisitDiagnoses)
        {
            pnlDiagnoses.SuspendLayout();
            List<ctrlEndDiagnosis> lstDx = new List<ctrlEndDiagnosis>();

            ClearDiagnosis();
            Data.ClearDiagnosis();
            foreach (clsVisitDiagnosisData Dat in lstVisitDiagnoses)
            {
                ctrlEndDiagnosis ctrl_Diagnosis = new ctrlEndDiagnosis(frm_Main, bool_IsProvider, Data, ShouldLog,
                    ctrl_EndDiagnosis_Remove_Click, ctrl_EndDiagnosis_Up_Click, ctrl_EndDiagnosis_Down_Click)
                {
                    IsDescription = IsDxDescription,
                    Data = Dat,
                    DefaultValue = "True",
                    Dock = DockStyle.Bottom
                };
                lstDx.Add(ctrl_Diagnosis);
               
            }
            Data.AddDiagnosis(lstVisitDiagnoses);
            pnlDiagnoses.Controls.AddRange(lstDx.ToArray());

            pnlDiagnoses.ResumeLayout();
        }

        /// <summary>
        /// The data access objects and the combos are set up on Load, after the constructor has
        /// chosen the data sources.
        /// </summary>
        private void ctrlEndProc_Load(object sender, EventArgs e)
        {
            feeschedules = new Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules();
            cls_OfficeDatabase = new Mibemex.DataAccess.Office.OfficeDatabase();
            LoadCombos();
        }

        /// <summary>
        /// Skipped while a reviewer code is being parsed. Otherwise listeners are notified,
        /// handleChange among them, and the label is rebuilt.
        /// </summary>
        private void cboProcedure_TextChanged(object sender, EventArgs e)
        {
            if (Text_Change != null && !loadingReviewerEM)
            {
                Text_Change(sender, e);
                ProcedureText = Procedure;
            }
        }

        private void bttnProcAgree_Click(object sender, EventArgs e)
        {
            ProcAgree_Click(sender, e);
        }

        /// <summary>
        /// The modifier combo gets its own BindingContext, so its position in frm_Main.Modifiers is
        /// not shared with other controls bound to the same list. While no diagnosis suggestions
        /// exist, the box shows a no-data hint if the visit is past the newest diagnosis date, and
        /// a loading hint otherwise.
        /// </summary>
        public void LoadCombos()
        {
            cboProcedure.DataSource = ProcedureDataSource;
            cboModifier.BindingContext = new BindingContext();
            cboModifier.DataSource = frm_Main.Modifiers;
                    
            txtDiagnosis.AutoCompleteCustomSource = DiagnosisDataSource;
            txtDiagnosis.AutoCompleteSource = AutoCompleteSource.CustomSource;
            txtDiagnosis.AutoCompleteMode = AutoCompleteMode.SuggestAppend;

            if (DiagnosisDataSource == null || DiagnosisDataSource.Count == 0)
            {
                if (IsPastDxDate)
                {
                    SetDiagnosisMessage(false, true);
                }
                else
                {
                    SetDiagnosisMessage(true);
                }
            }
        }
        
        /// <summary>
        /// Diagnosis suggestions and the lookup come from the audit-prep form when present, and
        /// otherwise from the end screen and the main form.
        /// </summary>
        private AutoCompleteStringCollection DiagnosisDataSource => frm_AuditPrep == null ? ctrl_End.Diagnoses : frm_AuditPrep.DiagnosisDataSource;
        private Dictionary<string, clsDiagnosisCodesData> DiagnosisLookup => frm_AuditPrep == null ? frm_Main.DiagnosisLookup :  frm_AuditPrep.DiagnosisLookup;

        private DateTime? MaxDiagnosisDate => frm_Main.MaxDiagnosisDate;

        /// <summary>
        /// True when the diagnosis data has a last date, the visit falls after it and the visit is
        /// not in the future. In that case the data needs updating rather than still loading.
        /// </summary>
        private bool IsPastDxDate
        {
            get
            {
                if (MaxDiagnosisDate == null)
                {
                    return false;
                }

                DateTime visitDate = frm_AuditPrep?.VisitDate ?? Visit.VisitDate;

                return visitDate > MaxDiagnosisDate.Value && (visitDate.Date <= DateTime.Today);
            }
        }
        
        /// <summary>
        /// Loading wins when both flags are set; with neither flag, nothing is shown.
        /// </summary>
        private void SetDiagnosisMessage(bool Loading = false, bool NoData = false)
        {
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
        /// Sends the text to the diagnosis box's native window through user32 SendMessage. Reading
        /// Handle creates that window if it does not exist yet.
        /// </summary>
        private void SetDxMessage(string text)
        {
            SendMessage(txtDiagnosis.Handle, 0x1501, 1, text);
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam,
            [MarshalAs(UnmanagedType.LPWStr)] string lParam);

        private void bttnDxAgree_Click(object sender, EventArgs e)
        {
            DxAgree_Click?.Invoke(sender, e);
        }

        /// <summary>
        /// Marks the list as closed. A pick different from the index seen at opening is applied
        /// here through the selection handler. Otherwise a deferred refresh runs now that the list
        /// is shut.
        /// </summary>
        private void cboModifier_DropDownClosed(object sender, EventArgs e)
        {
            bool_IsDropDownClosed = true;
            // Under Mono the selection change comes before the close: the pick is applied here.
            if (cboModifier.SelectedIndex != cboModifierInitialIndex && cboModifier.SelectedIndex != -1)
            {
                cboModifierSelectedIndexChanged(sender, e);
                return;
            }
            if (needsRefresh)
            {
                if (cboModifier.SelectedIndex == cboModifierInitialIndex || cboModifier.SelectedIndex == -1)
                {
                    refreshDataSources();
                }
            }
        }

        /// <summary>
        /// Remembers the index at opening, so the close handler can tell whether anything was
        /// picked.
        /// </summary>
        private void cboModifier_DropDown(object sender, EventArgs e)
        {
            bool_IsDropDownClosed = false;
            cboModifierInitialIndex = cboModifier.SelectedIndex;
        }

        /// <summary>
        /// Acts only right after the list closes, so moving through entries with the arrow keys
        /// while it is closed adds nothing. The flag is reset on every call, so one close commits
        /// at most one modifier.
        /// </summary>
        private void cboModifierSelectedIndexChanged(object sender, EventArgs e)
        {
            if (bool_IsDropDownClosed)
            {
                if (cboModifier.Text != "")
                {
                    AddModifier(cboModifier.Text);
                    ModifierAdded?.Invoke();
                    cboModifier.SelectedItem = null;
                    cboModifier.Text = "";
                }

                if (needsRefresh)
                {
                    refreshDataSources();
                }
            }

            bool_IsDropDownClosed = false;
        }

        /// <summary>
        /// Same guard and steps as the text handler, so picking a code from the list also refreshes
        /// the add-ons and the label.
        /// </summary>
        private void cboProcedure_SelectedValueChanged(object sender, EventArgs e)
        {
            if (Text_Change != null && !loadingReviewerEM)
            {
                Text_Change(sender, e);
                ProcedureText = Procedure;
            }
        }

        public event ModifierAdd ModifierAdded;
        public event ModifierRemove ModifierRemoved;
        public event ModifierRemove AddonRemoved;

        /// <summary>
        /// Picking an add-on adds the spinner's count of instances, capped at the add-on's maximum
        /// when that is non-zero: count 5 with maximum 2 adds two. Entries with a null Code and
        /// changes made while loading add nothing, and the spinner returns to 1 afterwards.
        /// </summary>
        private void cboAddon_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((clsAddonData)cboAddon.SelectedItem).Code != null && !loadingAddons)
            {
                int count = (int)nmuMultiplier.Value;
                clsAddonData add = (clsAddonData)cboAddon.SelectedItem;

                if (add.MaximumMultiplier != 0)
                {
                    if (count > add.MaximumMultiplier)
                    {
                        count = add.MaximumMultiplier;
                        nmuMultiplier.Value = count;
                    }
                }

                List<clsAddonData> lstAddons = new List<clsAddonData>();

                for (int i = 0; i < count; i++)
                {
                    clsAddonData dat = new clsAddonData(add);
                    lstAddons.Add(dat);
                }
                AddAddons(lstAddons);
                nmuMultiplier.Value = 1;
                ProcedureText = Procedure;
            }
        }

        /// <summary>
        /// Text that is not in the procedure list is cleared on leaving the box, so only listed
        /// codes remain.
        /// </summary>
        private void cboProcedure_Leave(object sender, EventArgs e)
        {
            if (!((AutoCompleteStringCollection)cboProcedure.DataSource).Contains(cboProcedure.Text))
            {
                cboProcedure.Text = "";
            }
        }

        private void ctrlEndDxEM_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Central sink for code changes. With an end screen and a visit, the provider's code is
        /// logged and written to ProviderCode, and the reviewer's code is reparsed into add-ons
        /// before being written back; fees follow. The bound row and each of its diagnoses then
        /// take the new code.
        /// </summary>
        private void lblCode_TextChanged(object sender, EventArgs e)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            if (ctrl_End != null)
            {
                if (Visit != null)
                {
                    if (Provider)
                    {
                        handleElementChange(null, "ctrlEnd.ctrlEndDxEMProvider", "End - Provider E&M - Code",
                            (int) (E_TSActions.Insert | E_TSActions.Delete), lblCode.Text.GetHashCode());
                        Visit.Final.ProviderCode = ProcedureText;
                    }
                    else 
                    {
                        // Reparsing makes the add-on rows match a reviewer code that arrived
                        // through the binding.
                        Procedure = ProcedureText;
                        // With DC the reviewer's code is the one picked for medical necessity,
                        // which a recalculated code, such as the one after a visit is loaded,
                        // does not replace.
                        if (!Visit.Final.DC)
                            Visit.Final.UserCode = ProcedureText;
                    }

                    SetFeesAndRVUs();
                }
            }
            
            if (Data != null)
            {
                // Diagnoses store the procedure code themselves, so they are relabelled with it.
                Data.Code = ProcedureText;
                if (Data.HasDiagnosis)
                {
                    foreach (clsVisitDiagnosisData dx in Data.Diagnoses)
                    {
                        dx.ProcedureCode = ProcedureText;
                    }
                }
            }
            sw.Stop();
            float time = sw.ElapsedMilliseconds;
            Console.WriteLine("Calculating fees and RVU: {0}", time);
        }

        
        /// <summary>
        /// Baselines that LogModifiersAndDiagnoses compares the current state against.
        /// </summary>
        public List<string> lstInitialModifiers;
        public List<clsVisitDiagnosisData> lstInitialDiagnoses;

        public void LogModifiersAndDiagnoses()
        {
            AddModifiersToLog();
            AddDiagnosesToLog();
        }

        /// <summary>
        /// Compares the current modifiers with the baseline, removing one match per occurrence:
        /// baseline [25, 59] and current [25, GT] log GT as inserted and 59 as deleted. Blank
        /// entries are not logged.
        /// </summary>
        private void AddModifiersToLog()
        {
            var currModifiers = Modifiers != null
                ? Modifiers.ToList()
                : new List<string>();
            var removedModifiers = lstInitialModifiers.ToList();
            foreach (var addedModifier in currModifiers)
            {
                removedModifiers.Remove(addedModifier);
            }

            foreach (var removedModifier in lstInitialModifiers)
            {
                currModifiers.Remove(removedModifier);
            }

            foreach (var addedModifier in currModifiers)
            {
                if (addedModifier.Trim() != "")
                {
                    handleElementChange(null, $"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Modifier{addedModifier}",  $"End - {(Provider ? "Provider" : "Reviewer")} E&M Procedure - Modifier {addedModifier}", (int) (E_TSActions.UpdateIdentity | E_TSActions.Insert), "True".GetHashCode());
                }
            }

            foreach (var removedModifier in removedModifiers)
            {
                if (removedModifier.Trim() != "")
                {
                    handleElementChange(null,$"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Modifier{removedModifier}", $"End - {(Provider ? "Provider" : "Reviewer")} E&M Procedure - Modifier {removedModifier}",  (int) (E_TSActions.UpdateIdentity | E_TSActions.Delete), "False".GetHashCode());
                }
            }
        }

        /// <summary>
        /// The same comparison for diagnoses, matched by code on a copy of Data's list, so a change
        /// of order logs nothing.
        /// </summary>
        private void AddDiagnosesToLog()
        {
            var currDiagnoses = Data.CopyDiagnosisList(false);
            var removedDiagnoses = lstInitialDiagnoses.ToList();
            foreach (var addedDiagnosis in currDiagnoses)
            {
                removedDiagnoses.Remove(removedDiagnoses.Find(d => d.DiagnosisCode == addedDiagnosis.DiagnosisCode));
            }

            foreach (var removedDiagnosis in lstInitialDiagnoses)
            {
                currDiagnoses.Remove(currDiagnoses.Find(d => d.DiagnosisCode == removedDiagnosis.DiagnosisCode));
            }

            foreach (var addedDiagnosis in currDiagnoses)
            {
                handleElementChange(null,$"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Diagnosis{addedDiagnosis.DiagnosisCode}",  $"End - {(Provider ? "Provider" : "Reviewer")} E&M Procedure - Diagnosis {addedDiagnosis.DiagnosisCode}", (int) (E_TSActions.UpdateIdentity | E_TSActions.Insert), "True".GetHashCode());
            }

            foreach (var removedDiagnosis in removedDiagnoses)
            {
                handleElementChange(null,$"ctrlEnd.Procedures.{int_Ordinal}{(Provider ? "Provider" : "Reviewer")}Diagnosis{removedDiagnosis.DiagnosisCode}",  $"End - {(Provider ? "Provider" : "Reviewer")} E&M Procedure - Diagnosis {removedDiagnosis.DiagnosisCode}", (int) (E_TSActions.UpdateIdentity | E_TSActions.Delete), "False".GetHashCode());

            }
        }

        public void ClearInitialModifiersAndDiagnoses()
        {
            lstInitialModifiers.Clear();
            lstInitialDiagnoses.Clear();
        }

        /// <summary>
        /// Toggles the visit flag and logs an insert when it turns on and a delete when it turns
        /// off; ColorButtons sets the colour.
        /// </summary>
        private void bttnMDMRequired_Click(object sender, EventArgs e)
        {
            Visit.Final.MDMRequired = !Visit.Final.MDMRequired;
            handleElementChange(null, "ctrlEnd.RequireMDM", "End - Require MDM", Visit.Final.MDMRequired ? (int)(E_TSActions.UpdateIdentity | E_TSActions.Insert) : (int)(E_TSActions.UpdateIdentity | E_TSActions.Delete), Visit.Final.MDMRequired.ToString().GetHashCode());
        }

        /// <summary>
        /// With no argument, both buttons are recoloured. A set flag gives a maroon button with
        /// white text, and a cleared flag restores the default look.
        /// </summary>
        public void ColorButtons(bool? isMDM = null)
        {
            if (isMDM == null)
            {
                ColorButtons(true);
                ColorButtons(false);
                return;
            }

            Button button;
            bool checkValue;

            if (isMDM == true)
            {
                button = bttnMDMRequired;
                checkValue = Visit != null && Visit.Final.MDMRequired;
            }
            else
            {
                button = bttnPreferTime;
                checkValue = Visit != null && Visit.Final.PreferTime;
            }
            
            if (checkValue)
            {
                button.BackColor = Color.Maroon;
                button.ForeColor = Color.White;
            }
            else
            {
                button.BackColor = Control.DefaultBackColor;
                button.UseVisualStyleBackColor = true;
                button.ForeColor = Color.Maroon;
            }
        }

        private void bttnMDMRequired_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("If selected, Medical Decision Making will be preferred when calculating codes that require two of the three key components (History, Exam, Decision).\nThis can be enabled by default in the Preferences menu.", false);
        }

        /// <summary>
        /// Passes through to the main form only when ShouldLog is set.
        /// </summary>
        private void AddToChangedItems(string ElementID, object value, Dictionary<string, clsChanges> Changes = null)
        {
            if (ShouldLog)
            {
                frm_Main.AddToChangedItems(ElementID, value, Changes);
            }
        }

        /// <summary>
        /// Like AddToChangedItems, this forwards only when ShouldLog is set.
        /// </summary>
        private void handleElementChange(Control sender, string ElementID, string ElementName, int ActionID, int newVal,
            List<AuditTrailData> lstAuditTrailData = null, Dictionary<string, clsChanges> Changes = null, Dictionary<string, AuditTrailData> Additions = null, int Area = 1, XDocument PrimaryIDs = null
        )
        {
            if (ShouldLog)
            {
                frm_Main.handleElementChange(sender, ElementID, ElementName, ActionID, newVal, lstAuditTrailData, Changes, Additions, Area, PrimaryIDs, false);
            }
        }

        /// <summary>
        /// Toggles the flag and logs it in the same way as the MDM button.
        /// </summary>
        private void bttnPreferTime_Click(object sender, EventArgs e)
        {
            Visit.Final.PreferTime = !Visit.Final.PreferTime;
            handleElementChange(null, "ctrlEnd.PreferTime", "End - Prefer Time", Visit.Final.PreferTime ? (int)(E_TSActions.UpdateIdentity | E_TSActions.Insert) : (int)(E_TSActions.UpdateIdentity | E_TSActions.Delete), Visit.Final.PreferTime.ToString().GetHashCode());
        }

        private void bttnPreferTime_MouseMove(object sender, MouseEventArgs e)
        {
            frm_Main.SetHelpText("If selected, Time-Based codes will be preferred over codes met by History, Exam, and Decision levels when Counseling Time is greater than 50% of the Face-to-Face time.\nThis can be enabled by default in the Preferences menu.", false);
        }

        private void cboProcedure_Resize(object sender, EventArgs e)
        {
            // The highlight that is drawn on resize needs to be reset when the combobox is resized
            clsComboBoxDrawing.ComboBoxResizeRemoveHighlight(sender, e);
        }

        /// <summary>
        /// Limits the code label's width to the space left of the Prefer Time button. With the
        /// button at X 159, the label at X 3 and margins of 3 on each side, the label may be 150
        /// wide and up to 120 high.
        /// </summary>
        private void ctrlEndDxEm_Resize(object sender, EventArgs e)
        {
            lblCode.MaximumSize = new Size(bttnPreferTime.Location.X - lblCode.Location.X-bttnPreferTime.Margin.Left-lblCode.Margin.Right,120);
        }

        /// <summary>
        /// Shows the no-data hint when the source changes and the visit is past the newest
        /// diagnosis date. In other cases the hint is left as it is.
        /// </summary>
        public void DiagnosisSourceUpdated(object sender, EventArgs e)
        {
            if (MaxDiagnosisDate != null)
            {
                if (IsPastDxDate)
                {
                    SetDiagnosisMessage(false, true);
                }
            }
        }
    }
}
