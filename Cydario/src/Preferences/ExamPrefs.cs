/*
 * Holds user and office preferences for the exam screens and keeps some of them under one registry
 * settings key. clsFontPreference reads a serialized font from that key when it is built, gives
 * copies of it to rich text boxes, and writes back a style-free copy on save. clsPreference keeps
 * each preference in a backing field whose setter acts only on a real change. Four of those
 * setters (DefaultExamType, CodeFirstDX, CodeFirstProc and RVUType) also write to the registry,
 * and every setter raises PropertyChanged with a "Preferences." prefix. It also indexes the office
 * preference list by name, forwards each item's change events, and shares one static font
 * preference across all instances.
 */
using Mibemex;
using Mibemex.DataAccess.Office.OfficePreferences;
using Mibemex.DataAccess.Registry;
using Cydario.Decision;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario.Preferences
{
    /// <summary>
    /// Owns one saved font, loaded from the registry in the constructor and replaced by SaveFont;
    /// callers only ever receive copies or write new values.
    /// </summary>
    public class clsFontPreference
    {
        /// <summary>
        /// Same key string as SETTINGS_REGISTRY in clsPreference, so the font sits beside the other
        /// settings.
        /// </summary>
        private const string SETTINGS_KEY = "Software\\Mibemex\\Office\\Settings";
        private const string FONT_VALUE_Name = "Font";
        /// <summary>
        /// Stays null when the registry value is missing or cannot be parsed, and then LoadFont
        /// leaves the control's font unchanged.
        /// </summary>
        private Font SavedFont;
        public clsFontPreference()
        {
            // Runs at construction, so the registry is read as soon as an instance exists; a parse
            // failure is swallowed in GetFontFromString.
            LoadFromRegistry();
        }
        public void LoadFont(RichTextBox textControl)
        {
            if (SavedFont != null)
            {
                // The control gets a copy, so a later SaveFont can dispose SavedFont.
                try
                {
                    textControl.Font = (Font)SavedFont.Clone();
                    // SelectionFont is set as well, so text typed at the caret uses the saved font
                    // and not only the control's default.
                    textControl.SelectionFont = textControl.Font;
                }
                catch
                {
                    // The fallback keeps the saved size but takes the family from the control; for
                    // example, a saved 14pt font the control rejects becomes the control's current
                    // family at 14pt. The result replaces SavedFont, so later loads and saves use
                    // it.
                    SavedFont = new Font(textControl.Font.FontFamily, SavedFont.Size);
                    textControl.Font = (Font)SavedFont.Clone();
                    textControl.SelectionFont = textControl.Font;
                }
            }
        }

        /// <summary>
        /// The new font is written before the old one is disposed; if SaveToRegistry throws,
        /// SavedFont stays as it was and the new font is disposed.
        /// </summary>
        public void SaveFont(Font newFont)
        {

            // CleanFont returns a new Font, so the caller's font is never stored or disposed here
            // and stays the caller's to dispose.
            var saveFont = CleanFont(newFont);

            try
            {
                SaveToRegistry(saveFont);
            }
            catch
            {
                saveFont.Dispose();
                throw;
            }

            if (SavedFont != null)
            {
                SavedFont.Dispose();
            }

            SavedFont = saveFont;
        }

        private Font CleanFont(Font saveFont)
        {
            // Rebuilds the font with FontStyle.Regular, so bold, italic, underline and strikeout
            // are dropped before saving while family and size are kept.
            return new Font(saveFont, FontStyle.Regular);
        }

        private void SaveToRegistry(Font saveFont)
        {
            // Uses the Font TypeConverter's string form, the same converter GetFontFromString
            // parses, so a saved value can be read back.
            string strFont = FontToString(saveFont);
            Registry.SetKeyValue(SETTINGS_KEY, FONT_VALUE_Name, strFont);
        }
 
        private void LoadFromRegistry()
        {
            String strFont = Registry.GetKeyValue(SETTINGS_KEY, FONT_VALUE_Name);
            // The string goes straight to the parser; if it is missing or unreadable, the parser's
            // catch leaves SavedFont as it was.
            GetFontFromString(strFont);
        }
        private string FontToString(Font font)
        {
            TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
            return fontConverter.ConvertToString(font);
        }
        private void GetFontFromString(string strFont)
        {
            TypeConverter fontConverter = TypeDescriptor.GetConverter(typeof(Font));
            try
            {
                // The cast result becomes the owned SavedFont; on any exception the catch keeps
                // the previous value, which is null during construction.
                SavedFont = (Font)fontConverter.ConvertFromString(strFont);

            }
            catch { }
        }
    }
    /// <summary>
    /// Preference model. Each setter compares against the backing field, assigns, optionally saves
    /// to the registry, then raises PropertyChanged, so setting a property to its current value
    /// does nothing.
    /// </summary>
    public class clsPreference
    {
        int _DefaultExamType;
        bool _CodeFirstDX;
        bool _CodeFirstProc;
        int _RVUType;
        bool _RequireConsult;
        bool _IncludeOtherServices;
        bool _OrderServicesAlphabetically;
        bool _NotifyUpdates;
        bool _WhatsNewNotify;
        bool _UseVisitSummariesFilterSavedReport;
        bool _UseVisitSummariesColumnSortSavedReport;
        bool _UseFilteredProviders;
        bool _UseQuickPrint;
        bool _FinErrAbsolute;
        bool _ShowInteliNoteCursor;
        bool _RequireMDM;
        bool _PreferTime;
        bool _MultipleHPI;
        bool _ExcludeProcedureOnly;
        bool _SingleProcedure;
        bool _DxByVisit;
        bool _SkipEmptyHistoryExam;
        bool _ShowServiceStatus;
        bool _IncludeArchivedReviewerFilter;
        bool _SplitEncounterDetailMDM;
        float _DefaultConversionFactor;
        int _PollingInterval;
        int _UserTimeout;

        /// <summary>
        /// The only field with an explicit start value; all other fields start at their type
        /// defaults (0, false, 0f).
        /// </summary>
        DecisionPreferenceValue _AMADecisionDefault = DecisionPreferenceValue.Recommended;

        public event PropertyChangedEventHandler PropertyChanged;

        public int DefaultExamType
        {
            get { return _DefaultExamType; }
            set {
                if (_DefaultExamType != value)
                {
                    _DefaultExamType = value;
                    // The field is assigned first because SaveDefaultExamType reads the
                    // DefaultExamType property, so reversing the order would store the old value.
                    SaveDefaultExamType();
                    OnPropertyChanged("DefaultExamType");
                }
            }
        }

        public bool CodeFirstDX
        {
            get { return _CodeFirstDX; }
            set
            {
                if (_CodeFirstDX != value)
                {
                    _CodeFirstDX = value;
                    // bool.ToString writes "True" or "False", which GetDiagnosisSearch reads back
                    // by comparing the upper-cased string with "TRUE".
                    SaveDiagnosisSearch();
                    OnPropertyChanged("CodeFirstDX");
                }
            }
        }

        public bool CodeFirstProc
        {
            get { return _CodeFirstProc; }
            set
            {
                if (_CodeFirstProc != value)
                {
                    _CodeFirstProc = value;
                    // Writes under "CPTSearch", the value GetCPTSearch reads back.
                    SaveCPTSearch();
                    OnPropertyChanged("CodeFirstProc");
                }
            }
        }

        public int RVUType
        {
            get { return _RVUType; }
            set
            {
                if (_RVUType != value)
                {
                    _RVUType = value;
                    // Writes the new value as a decimal string; GetRVUType reads it back, with "1"
                    // as the default.
                    SaveRVUType();
                    OnPropertyChanged("RVUType");
                }
            }
        }
        public bool RequireConsult
        {
            get { return _RequireConsult; }
            set
            {
                if (_RequireConsult != value)
                {
                    _RequireConsult = value;
                    // RequireConsult and the properties after it only raise the notification;
                    // nothing in this class writes them to the registry.
                    OnPropertyChanged("RequireConsult");
                }
            }
        }

        public bool IncludeOtherServices {
            get { return _IncludeOtherServices; }
            set
            {
                if (_IncludeOtherServices != value)
                {
                    _IncludeOtherServices = value;
                    OnPropertyChanged("IncludeOtherServices");
                }
            }
        }

        public bool OrderServicesAlphabetically{
            get { return _OrderServicesAlphabetically; }
            set
            {
                if (_OrderServicesAlphabetically != value)
                {
                    _OrderServicesAlphabetically = value;
                    OnPropertyChanged("OrderServicesAlphabetically");
                }
            }
        }
        public bool NotifyUpdates {
            get { return _NotifyUpdates; }
            set
            {
                if (_NotifyUpdates != value)
                {
                    _NotifyUpdates = value;
                    OnPropertyChanged("NotifyUpdates");
                }
            }
        }
        public bool WhatsNewNotify
        {
            get { return _WhatsNewNotify; }
            set
            {
                if (_WhatsNewNotify != value)
                {
                    _WhatsNewNotify = value;
                    OnPropertyChanged("WhatsNewNotify");
                }
            }
        }

        public bool UseVisitSummariesFilterSavedReport
        {
            get { return _UseVisitSummariesFilterSavedReport; }
            set
            {
                if (_UseVisitSummariesFilterSavedReport != value)
                {
                    _UseVisitSummariesFilterSavedReport = value;
                    OnPropertyChanged("UseVisitSummariesFilterSavedReport");
                }
            }
        }

        public bool UseVisitSummariesColumnSortSavedReport
        {
            get { return _UseVisitSummariesColumnSortSavedReport; }
            set
            {
                if (_UseVisitSummariesColumnSortSavedReport != value)
                {
                    _UseVisitSummariesColumnSortSavedReport = value;
                    OnPropertyChanged("UseVisitSummariesColumnSortSavedReport");
                }
            }
        }

        public bool UseFilteredProviders
        {
            get { return _UseFilteredProviders; }
            set
            {
                if (_UseFilteredProviders != value)
                {
                    _UseFilteredProviders = value;
                    OnPropertyChanged("UseFilteredProviders");
                }
            }
        }

        public bool UseQuickPrint
        {
            get { return _UseQuickPrint; }
            set
            {
                if (_UseQuickPrint != value)
                {
                    _UseQuickPrint = value;
                    OnPropertyChanged("UseQuickPrint");
                }
            }
        }

        public bool ShowInteliNoteCursors
        {
            get { return _ShowInteliNoteCursor; }
            set
            {
                if (_ShowInteliNoteCursor != value)
                {
                    _ShowInteliNoteCursor = value;
                    OnPropertyChanged("ShowInteliNoteCursors");
                }
            }
        }
        public bool RequireMDM
        {
            get { return _RequireMDM; }
            set
            {
                if (_RequireMDM != value)
                {
                    _RequireMDM = value;
                    OnPropertyChanged("RequireMDM");
                }
            }
        }
        
        public bool PreferTime
        {
            get { return _PreferTime; }
            set
            {
                if (_PreferTime != value)
                {
                    _PreferTime = value;
                    OnPropertyChanged("PreferTime");
                }
            }
        }

        public bool MultipleHPI
        {
            get { return _MultipleHPI; }
            set
            {
                if (_MultipleHPI != value)
                {
                    _MultipleHPI = value;
                    OnPropertyChanged("MultipleHPI");
                }
            }
        }

        public bool ExcludeProcedureOnly
        {
            get { return _ExcludeProcedureOnly; }
            set 
            { 
                if (_ExcludeProcedureOnly!=value)
                {
                    _ExcludeProcedureOnly = value;
                    OnPropertyChanged("ExcludeProcedureOnly");
                }
            }
        }

        public bool FinErrAbsolute
        {
            get { return _FinErrAbsolute; }
            set
            {
                if (_FinErrAbsolute != value)
                {
                    _FinErrAbsolute = value;
                    OnPropertyChanged("FinErrAbsolute");
                }
            }
        }

        public float DefaultConversionFactor
        {
            get { return _DefaultConversionFactor; }
            set
            {
                // The check compares floats exactly, so any change, however small, is stored and
                // announced.
                if (_DefaultConversionFactor != value)
                {
                    _DefaultConversionFactor = value;
                    OnPropertyChanged("DefaultConversionFactor");
                }
            }
        }

        public int PollingInterval
        {
            get { return _PollingInterval; }
            set
            {
                if (_PollingInterval != value)
                {
                    _PollingInterval = value;
                    OnPropertyChanged("PollingInterval");
                }
            }
        }

        public int UserTimerout
        {
            get { return _UserTimeout; }
            set
            {
                if (_UserTimeout != value)
                {
                    _UserTimeout = value;
                    OnPropertyChanged("UserTimeout");
                }
            }
        }

        public DecisionPreferenceValue AMADecisionDefault
        {
            get { return _AMADecisionDefault; }
            set
            {
                if (_AMADecisionDefault != value)
                {
                    _AMADecisionDefault = value;
                    OnPropertyChanged("AMADecisionDefault");
                }
            }
        }

        public bool SingleProcedure
        {
            get { return _SingleProcedure; }
            set
            {
                if (_SingleProcedure != value)
                {
                    _SingleProcedure = value;
                    OnPropertyChanged("SingleProcedure");
                }
            }
        }

        public bool DxByVisit
        {
            get { return _DxByVisit; }
            set
            {
                if (_DxByVisit !=value)
                {
                    _DxByVisit = value;
                    OnPropertyChanged("DxByVisit");
                }
            }
        }

        /// <summary>
        /// Sets the default to allow or prevent users from creating skipped
        /// history exams
        /// </summary>
        public bool SkipEmptyHistoryExam
        {
            get { return _SkipEmptyHistoryExam; }
            set
            {
                if (_SkipEmptyHistoryExam != value)
                {
                    _SkipEmptyHistoryExam = value;
                    OnPropertyChanged("SkipEmptyHistoryExam");
                }
            }
        }

        /// <summary>
        /// Allows the User Service Status pane to be hidden to minimize distractions
        /// </summary>
        public bool ShowServiceStatus {
            get { return _ShowServiceStatus; }
            set
            {
                if (_ShowServiceStatus != value)
                {
                    _ShowServiceStatus = value;
                    OnPropertyChanged("ShowServiceStatus");
                }
            }
        }

        /// <summary>
        /// Allows for including Terminated, Notice Period, etc. Users to
        /// appear in the User Activity Monitor filter list
        /// </summary>
        public bool IncludeArchivedReviewerFilter
        {
            get { return _IncludeArchivedReviewerFilter; }
            set
            {
                if (_IncludeArchivedReviewerFilter != value)
                {
                    _IncludeArchivedReviewerFilter = value;
                    OnPropertyChanged("IncludeArchivedReviewerFilter");
                }
            }
        }

        public bool SplitEncounterDetailMDM
        {
            get { return _SplitEncounterDetailMDM; }
            set
            {
                if (_SplitEncounterDetailMDM != value)
                {
                    _SplitEncounterDetailMDM = value;
                    OnPropertyChanged("SplitEncounterDetailMDM");
                }
            }
        }

        /// <summary>
        /// Latest RevisionDate seen while assigning OfficePreferences; it becomes null when null is
        /// assigned.
        /// </summary>
        public DateTime? LastRevisionDate;

        private List<clsOfficePreferencesData> _OfficePreferences;
        public List<clsOfficePreferencesData> OfficePreferences
        {
            get { return _OfficePreferences; }
            set {
                // The check compares references, so assigning the same list again does nothing
                // even if its items changed; only a different list instance is processed.
                if (_OfficePreferences != value)
                {
                    if (_OfficePreferences != null)
                    {
                        // Detaches the old items first, so their later changes are no longer
                        // forwarded under this object's name.
                        foreach (var elem in _OfficePreferences)
                        {
                            elem.PropertyChanged -= elem_PropertyChanged;
                        }
                    }

                    _OfficePreferences = value;
                    if (value != null)
                    {
                        if (OfficePreferenceLookup == null)
                        {
                            OfficePreferenceLookup = new Dictionary<string, clsOfficePreferencesData>();
                        }
                        else
                        {
                            // The existing dictionary is cleared rather than replaced, so any code
                            // holding a reference to OfficePreferenceLookup sees the new contents.
                            OfficePreferenceLookup.Clear();
                        }

                        foreach (var elem in value)
                        {
                            elem.PropertyChanged += elem_PropertyChanged;
                            // Dictionary.Add throws on a duplicate PreferenceName. By that point
                            // _OfficePreferences already refers to the new list and the earlier
                            // items are already subscribed.
                            OfficePreferenceLookup.Add(elem.PreferenceName, elem);

                            // The running maximum starts from whatever LastRevisionDate already
                            // holds. For example, if it is empty and the items carry revisions R1
                            // and then a later R2, the first sets it to R1 and the second raises
                            // it to R2; an earlier item after R2 leaves it unchanged.
                            if (!LastRevisionDate.HasValue)
                                LastRevisionDate = elem.RevisionDate;
                            else if (elem.RevisionDate > LastRevisionDate)
                            {
                                LastRevisionDate = elem.RevisionDate;
                            }
                        }
                    }
                    else
                    {
                        LastRevisionDate = null;
                    }
                    
                    // Raised after the lookup and LastRevisionDate are rebuilt, so handlers see
                    // consistent state.
                    OnPropertyChanged("OfficePreferences");
                }
            }
        }

        /// <summary>
        /// Null until OfficePreferences is first given a non-null list; callers that index it
        /// depend on that assignment having happened.
        /// </summary>
        public Dictionary<string, clsOfficePreferencesData> OfficePreferenceLookup;

        /// <summary>
        /// Requires OfficePreferences to have been set to a non-null list first, since both the
        /// lookup and the list are used without null checks. A name that is already present is
        /// ignored, so the first entry for a name wins.
        /// </summary>
        public void AddOfficePreference(clsOfficePreferencesData preference)
        {
            if (!OfficePreferenceLookup.ContainsKey(preference.PreferenceName))
            {
                OfficePreferenceLookup.Add(preference.PreferenceName, preference);
                // The list and the lookup are updated together so they keep the same set of names.
                OfficePreferences.Add(preference);
            }
        }

        /// <summary>
        /// Forwards an item's change with this object as sender and a "Preferences." prefix; an
        /// item raising "PreferenceValue" reaches subscribers as "Preferences.PreferenceValue".
        /// </summary>
        private void elem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Preferences." + e.PropertyName));
        }

        /// <summary>
        /// Every setter in this class reports through here, so all names carry the same
        /// "Preferences." prefix used for the forwarded item events.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Preferences." + propertyName));
        }

        /// <summary>
        /// Static, so every clsPreference instance shares one saved font, and the registry is read
        /// once when this field is initialized.
        /// </summary>
        private static clsFontPreference fontPreference = new clsFontPreference();
        public void SaveFont(Font newFont)
        {
            fontPreference.SaveFont(newFont);
        }

        public void LoadFont(RichTextBox textControl)
        {
            fontPreference.LoadFont(textControl);
        }

        /// <summary>
        /// Same key string as clsFontPreference.SETTINGS_KEY.
        /// </summary>
        const string SETTINGS_REGISTRY = "Software\\Mibemex\\Office\\Settings";
        public void SaveRVUType()
        {
            // Called from the RVUType setter after the field changes; calling it directly stores
            // the current value.
            Registry.SetEncrypted(SETTINGS_REGISTRY, "RVUType", RVUType.ToString());
        }

        public int GetRVUType()
        {
            // When the value is absent, "1" is passed through the same conversion, so the default
            // RVU type is 1.
            return DataConversion.ToInteger(Registry.GetDecryptedOrDefault(SETTINGS_REGISTRY, "RVUType", "1"));
        }

        public void SaveDefaultExamType()
        {
            Registry.SetEncrypted(SETTINGS_REGISTRY, "DefaultExamType", DefaultExamType.ToString());
        }

        public int GetDefaultExamType()
        {
            // The default is "-1", which gives -1 when no exam type has been saved.
            return DataConversion.ToInteger(Registry.GetDecryptedOrDefault(SETTINGS_REGISTRY, "DefaultExamType", "-1"));
        }

        public void SaveDiagnosisSearch()
        {
            Registry.SetEncrypted(SETTINGS_REGISTRY, "DiagnosisSearch", CodeFirstDX.ToString());
        }

        public bool GetDiagnosisSearch()
        {
            // Upper-casing makes the match case-insensitive, so "True" and "true" both give true;
            // a missing value defaults to "False", and any other text gives false.
            return Registry.GetDecryptedOrDefault(SETTINGS_REGISTRY, "DiagnosisSearch", "False").ToUpper() == "TRUE";
        }


        public void SaveCPTSearch()
        {
            Registry.SetEncrypted(SETTINGS_REGISTRY, "CPTSearch", CodeFirstProc.ToString());
        }

        public bool GetCPTSearch()
        {
            // Same parsing as GetDiagnosisSearch, for the value that SaveCPTSearch writes.
            return Registry.GetDecryptedOrDefault(SETTINGS_REGISTRY, "CPTSearch", "False").ToUpper() == "TRUE";
        }

        public bool RequiresReasonForEdit
        {
            get {

                // The indexer throws KeyNotFoundException if no "RequireReason" entry is loaded;
                // only the exact value "1" counts as requiring a reason.
                return (OfficePreferenceLookup["RequireReason"].PreferenceValue == "1");
            }
        }
    }
}
