/*
 * Builds the clsPreference the program starts with and edits it through a dialog. LoadSettings
 * reads user settings from MibemexConfiguration, takes some values from clsPreference's own Get
 * methods and fetches the office preferences named in OFFICE_PREFERENCES. ReloadOfficePreferences
 * refetches the same names and merges them into the existing lookup. The dialog reads
 * main.Preferences when it is constructed and writes back only on OK: user settings by reflection
 * over USER_PREFERENCES, and office preferences only where the text changed. The constructor and
 * bttnOK_Click index OfficePreferenceLookup by every office name, so each must have been loaded.
 */
using Mibemex;
using Mibemex.DataAccess.Office.OfficePreferences;
using Cydario.Decision;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Preferences
{
    /// <summary>
    /// Tools > Preferences, and the loading of the preferences the program starts with: the
    /// user's settings from the configuration file and the registry, and the office's from the
    /// office database.
    /// </summary>
    public class frmPreferences : Form
    {
        /// <summary>
        /// The office preferences the program reads.
        /// </summary>
        private static readonly string[] OFFICE_PREFERENCES = { "PollingInterval", "ServerTimeout", "ClientTimeout", "AllowPasswordChange", "RequireReason" };

        public event EventHandler onUnlock;

        /// <summary>
        /// The user preferences shown as check boxes: the clsPreference property and its text.
        /// </summary>
        private static readonly string[,] USER_PREFERENCES =
        {
            { "RequireConsult", "Require consult verification" }, { "IncludeOtherServices", "Include other services" },
            { "OrderServicesAlphabetically", "Order services alphabetically" }, { "NotifyUpdates", "Check for updates at start" },
            { "WhatsNewNotify", "Tell me what's new" }, { "UseVisitSummariesFilterSavedReport", "Saved reports keep the summaries filter" },
            { "UseVisitSummariesColumnSortSavedReport", "Saved reports keep the column sort" }, { "UseFilteredProviders", "Use filtered providers" },
            { "UseQuickPrint", "Quick print" }, { "FinErrAbsolute", "Financial error as absolute value" },
            { "ShowInteliNoteCursors", "Show InteliNote cursors" }, { "ExcludeProcedureOnly", "Exclude procedure-only visits" },
            { "RequireMDM", "Require medical decision making" }, { "PreferTime", "Prefer time" },
            { "MultipleHPI", "Multiple HPI" }, { "SingleProcedure", "Single procedure" },
            { "DxByVisit", "Diagnoses by visit" }, { "SkipEmptyHistoryExam", "Skip empty history and exam" },
            { "ShowServiceStatus", "Show service status" }, { "IncludeArchivedReviewerFilter", "Archived reviewers in the filter" },
            { "SplitEncounterDetailMDM", "Split encounter detail MDM" }, { "CodeFirstDX", "Diagnosis code first" },
            { "CodeFirstProc", "Procedure code first" }
        };

        private readonly frmMain main;
        /// <summary>
        /// Holds one check box per row of USER_PREFERENCES, at the same index.
        /// </summary>
        private readonly CheckBox[] chkUser = new CheckBox[USER_PREFERENCES.GetLength(0)];
        /// <summary>
        /// Shows the factor to hundredths, within 0–10000.
        /// </summary>
        private readonly NumericUpDown nudConversionFactor = new NumericUpDown { Left = 200, Top = 330, Width = 90, Maximum = 10000, DecimalPlaces = 2 };
        private readonly ComboBox cbxAMADecisionDefault = new ComboBox { Left = 200, Top = 360, Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown nudPollingInterval = new NumericUpDown { Left = 200, Top = 425, Width = 90, Minimum = 1, Maximum = 86400 };
        private readonly NumericUpDown nudServerTimeout = new NumericUpDown { Left = 200, Top = 455, Width = 90, Minimum = 1, Maximum = 86400 };
        /// <summary>
        /// The minimum of -1 allows the value that the label calls off.
        /// </summary>
        private readonly NumericUpDown nudClientTimeout = new NumericUpDown { Left = 200, Top = 485, Width = 90, Minimum = -1, Maximum = 86400 };
        private readonly CheckBox chkAllowPasswordChange = new CheckBox { Text = "Allow password change", Left = 320, Top = 425, Width = 250 };
        private readonly CheckBox chkRequireReason = new CheckBox { Text = "Require a reason for an edit", Left = 320, Top = 455, Width = 250 };

        /// <summary>
        /// Shows the main window's user and office preferences; OK sets the changed ones on its
        /// clsPreference, whose PropertyChanged has the main window write them (user) or adjust its
        /// timers (office). A changed office preference is also saved for the office.
        /// </summary>
        public frmPreferences(frmMain main)
        {
            this.main = main;
            Text = "Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(600, 560);

            // This is the shared instance held by the main window, not a copy. Nothing is written
            // to it until OK.
            clsPreference preferences = main.Preferences;
            Controls.Add(new Label { Text = "User Preferences", Left = 12, Top = 8, AutoSize = true });
            for (int i = 0; i < chkUser.Length; i++)
            {
                // Laid out in two columns by i % 2 and in rows by i / 2; for example, i = 5 lands
                // at left 302, top 80. The reflection lookup needs each name to be a public bool
                // property of clsPreference, or the cast or the call fails.
                chkUser[i] = new CheckBox
                {
                    Text = USER_PREFERENCES[i, 1],
                    Left = 12 + 290 * (i % 2),
                    Top = 30 + 25 * (i / 2),
                    Width = 285,
                    Checked = (bool)typeof(clsPreference).GetProperty(USER_PREFERENCES[i, 0]).GetValue(preferences)
                };
            }
            Controls.AddRange(chkUser);
            Controls.Add(new Label { Text = "Conversion factor (%):", Left = 12, Top = 333, AutoSize = true });
            // A stored factor outside 0–10000 makes the Value setter throw.
            nudConversionFactor.Value = (decimal)preferences.DefaultConversionFactor;
            Controls.Add(new Label { Text = "AMA decision default:", Left = 12, Top = 363, AutoSize = true });
            // Items are the boxed enum values, so SelectedItem is set and read directly as a
            // DecisionPreferenceValue and matched by Equals.
            cbxAMADecisionDefault.Items.AddRange(Enum.GetValues(typeof(DecisionPreferenceValue)).Cast<object>().ToArray());
            cbxAMADecisionDefault.SelectedItem = preferences.AMADecisionDefault;

            Controls.Add(new Label { Text = "Office Preferences", Left = 12, Top = 400, AutoSize = true });
            string[] labels = { "Polling interval (s):", "Server timeout (s):", "Client timeout (s, -1 off):" };
            for (int i = 0; i < labels.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Left = 12, Top = 428 + 30 * i, AutoSize = true });
            }
            // Office values are stored as text and converted to whole numbers for display.
            nudPollingInterval.Value = DataConversion.ToInteger(preferences.OfficePreferenceLookup["PollingInterval"].PreferenceValue);
            nudServerTimeout.Value = DataConversion.ToInteger(preferences.OfficePreferenceLookup["ServerTimeout"].PreferenceValue);
            nudClientTimeout.Value = DataConversion.ToInteger(preferences.OfficePreferenceLookup["ClientTimeout"].PreferenceValue);
            // Only the text "1" means on; any other text shows unchecked.
            chkAllowPasswordChange.Checked = preferences.OfficePreferenceLookup["AllowPasswordChange"].PreferenceValue == "1";
            chkRequireReason.Checked = preferences.OfficePreferenceLookup["RequireReason"].PreferenceValue == "1";

            var bttnOK = new Button { Text = "OK", Left = 432, Top = 525 };
            var bttnCancel = new Button { Text = "Cancel", Left = 513, Top = 525, DialogResult = DialogResult.Cancel };
            bttnOK.Click += bttnOK_Click;
            Controls.AddRange(new Control[] { nudConversionFactor, cbxAMADecisionDefault, nudPollingInterval, nudServerTimeout, nudClientTimeout,
                chkAllowPasswordChange, chkRequireReason, bttnOK, bttnCancel });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            clsPreference preferences = main.Preferences;
            for (int i = 0; i < chkUser.Length; i++)
            {
                // Every box is written back, changed or not, through the same index-to-name
                // mapping the constructor used.
                typeof(clsPreference).GetProperty(USER_PREFERENCES[i, 0]).SetValue(preferences, chkUser[i].Checked);
            }
            preferences.DefaultConversionFactor = (float)nudConversionFactor.Value;
            preferences.AMADecisionDefault = (DecisionPreferenceValue)cbxAMADecisionDefault.SelectedItem;

            var values = new Dictionary<string, string>
            {
                { "PollingInterval", nudPollingInterval.Value.ToString("0") }, { "ServerTimeout", nudServerTimeout.Value.ToString("0") },
                { "ClientTimeout", nudClientTimeout.Value.ToString("0") }, { "AllowPasswordChange", chkAllowPasswordChange.Checked ? "1" : "0" },
                { "RequireReason", chkRequireReason.Checked ? "1" : "0" }
            };
            // A single data access object serves every save in this click.
            OfficePreferences officePreferences = new OfficePreferences();
            foreach (var value in values)
            {
                clsOfficePreferencesData preference = preferences.OfficePreferenceLookup[value.Key];
                // The comparison is on text, so only changed values are saved. Each value is saved
                // before the cached preference is updated, so a save that throws leaves the cached
                // value as it was.
                if (preference.PreferenceValue != value.Value)
                {
                    officePreferences.SaveOfficePreference(preference.PreferenceName, value.Value);
                    preference.PreferenceValue = value.Value;
                }
            }
            // Reached only after every user and office value has been written.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Creates a fresh clsPreference in a fixed order: configuration settings, then values
        /// computed by clsPreference itself, then office preferences. Several configuration keys
        /// differ from the property names; for example, UseOtherService sets IncludeOtherServices
        /// and quickPrint sets UseQuickPrint.
        /// </summary>
        public static clsPreference LoadSettings(frmMain main)
        {
            MibemexConfiguration conf = new MibemexConfiguration();
            // Bool settings are stored as "True"/"False" or "Y"/"N"; an unset one takes its default.
            Func<string, bool, bool> isSet = (key, unset) =>
            {
                string value = conf.GetValue(key, false, false);
                // For example, "Y" or "TRUE" gives true, while "1" or "no" gives false.
                return value == "" ? unset : new[] { "true", "y" }.Contains(value, StringComparer.OrdinalIgnoreCase);
            };

            clsPreference preferences = new clsPreference();
            preferences.RequireConsult = isSet("RequireConsultVerification", false);
            preferences.IncludeOtherServices = isSet("UseOtherService", false);
            preferences.OrderServicesAlphabetically = isSet("OrderAlphabetically", false);
            preferences.NotifyUpdates = isSet("AutomaticUpdates", false);
            // WhatsNewNotify and ShowServiceStatus default to true when unset; every other setting
            // here defaults to false.
            preferences.WhatsNewNotify = isSet("WhatsNewNotify", true);
            preferences.UseVisitSummariesFilterSavedReport = isSet("overRideFilter", false);
            preferences.UseVisitSummariesColumnSortSavedReport = isSet("OverrideSort", false);
            preferences.UseFilteredProviders = isSet("UseFilteredProviders", false);
            preferences.UseQuickPrint = isSet("quickPrint", false);
            preferences.FinErrAbsolute = isSet("FinErrAbsolute", false);
            preferences.ShowInteliNoteCursors = isSet("ShowInteliNoteCursors", false);
            preferences.ExcludeProcedureOnly = isSet("ExcludeProcedureOnly", false);
            preferences.RequireMDM = isSet("RequireMDM", false);
            preferences.PreferTime = isSet("PreferTime", false);
            preferences.MultipleHPI = isSet("MultipleHPI", false);
            preferences.SingleProcedure = isSet("SingleProcedure", false);
            preferences.DxByVisit = isSet("DxByVisit", false);
            preferences.SkipEmptyHistoryExam = isSet("SkipEmptyHistoryExam", false);
            preferences.ShowServiceStatus = isSet("ShowServiceStatus", true);
            preferences.IncludeArchivedReviewerFilter = isSet("IncludeArchivedReviewerFilter", false);
            preferences.SplitEncounterDetailMDM = isSet("SplitEncounterDetailMDM", false);

            // The conversion factor is a percentage of the fee schedule; unset, fees are taken as they are.
            preferences.DefaultConversionFactor = float.TryParse(conf.GetValue("conversionFactor", false, false), out float conversionFactor) ? conversionFactor : 100f;
            // A missing or non-numeric value leaves AMADecisionDefault as clsPreference starts it.
            // The cast accepts any integer, whether or not it names an enum member.
            if (int.TryParse(conf.GetValue("AMADecisionDefault", false, false), out int amaDecisionDefault))
            {
                preferences.AMADecisionDefault = (DecisionPreferenceValue)amaDecisionDefault;
            }

            // These four come from clsPreference's own methods rather than the configuration reads
            // above. CodeFirstDX and CodeFirstProc are still edited through the dialog's check
            // boxes.
            preferences.RVUType = preferences.GetRVUType();
            preferences.DefaultExamType = preferences.GetDefaultExamType();
            preferences.CodeFirstDX = preferences.GetDiagnosisSearch();
            preferences.CodeFirstProc = preferences.GetCPTSearch();

            // Names the database does not return are left out of the list.
            preferences.OfficePreferences = GetOfficePreferences();
            return preferences;
        }

        /// <summary>
        /// Brings the office preferences up to date; a changed value raises its change event.
        /// </summary>
        public static void ReloadOfficePreferences(clsPreference preferences)
        {
            // Names not yet known are added, and known ones are assigned only when the text
            // differs, so an unchanged preference raises no change event. A name the database
            // stops returning stays in the lookup.
            foreach (clsOfficePreferencesData latest in GetOfficePreferences())
            {
                if (!preferences.OfficePreferenceLookup.TryGetValue(latest.PreferenceName, out clsOfficePreferencesData current))
                {
                    preferences.AddOfficePreference(latest);
                }
                else if (current.PreferenceValue != latest.PreferenceValue)
                {
                    current.PreferenceValue = latest.PreferenceValue;
                }
            }
        }

        private static List<clsOfficePreferencesData> GetOfficePreferences()
        {
            OfficePreferences officePreferences = new OfficePreferences();
            // Runs one query per name, keeps the order of OFFICE_PREFERENCES and drops names that
            // return null.
            return OFFICE_PREFERENCES.Select(name => officePreferences.GetOfficePreference(name)).Where(p => p != null).ToList();
        }
    }
}
