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

        public frmPreferences(frmMain main)
        {
            throw new NotImplementedException("Preferences window");
        }

        public static clsPreference LoadSettings(frmMain main)
        {
            MibemexConfiguration conf = new MibemexConfiguration();
            // Bool settings are stored as "True"/"False" or "Y"/"N"; an unset one takes its default.
            Func<string, bool, bool> isSet = (key, unset) =>
            {
                string value = conf.GetValue(key, false, false);
                return value == "" ? unset : new[] { "true", "y" }.Contains(value, StringComparer.OrdinalIgnoreCase);
            };

            clsPreference preferences = new clsPreference();
            preferences.RequireConsult = isSet("RequireConsultVerification", false);
            preferences.IncludeOtherServices = isSet("UseOtherService", false);
            preferences.OrderServicesAlphabetically = isSet("OrderAlphabetically", false);
            preferences.NotifyUpdates = isSet("AutomaticUpdates", false);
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
            if (int.TryParse(conf.GetValue("AMADecisionDefault", false, false), out int amaDecisionDefault))
            {
                preferences.AMADecisionDefault = (DecisionPreferenceValue)amaDecisionDefault;
            }

            preferences.RVUType = preferences.GetRVUType();
            preferences.DefaultExamType = preferences.GetDefaultExamType();
            preferences.CodeFirstDX = preferences.GetDiagnosisSearch();
            preferences.CodeFirstProc = preferences.GetCPTSearch();

            preferences.OfficePreferences = GetOfficePreferences();
            return preferences;
        }

        /// <summary>
        /// Brings the office preferences up to date; a changed value raises its change event.
        /// </summary>
        public static void ReloadOfficePreferences(clsPreference preferences)
        {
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
            return OFFICE_PREFERENCES.Select(name => officePreferences.GetOfficePreference(name)).Where(p => p != null).ToList();
        }
    }
}
