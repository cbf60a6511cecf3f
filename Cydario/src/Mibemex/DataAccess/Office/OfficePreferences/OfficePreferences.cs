using System;
using System.Collections.Generic;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.OfficePreferences
{
    /// <summary>
    /// Reads the preferences of the office logged into (MibemexVariables "OfficeID").
    /// </summary>
    public class OfficePreferences
    {
        private readonly clsOffice cls_Office = new clsOffice();

        /// <summary>
        /// The values an office starts with for the preferences the program reads: poll every 30
        /// seconds, renew the login every 60, lock after 600 idle seconds, password change allowed,
        /// no reason asked for an edit.
        /// </summary>
        private static readonly Dictionary<string, string> DEFAULTS = new Dictionary<string, string>
        {
            { "PollingInterval", "30" }, { "ServerTimeout", "60" }, { "ClientTimeout", "600" }, { "AllowPasswordChange", "1" }, { "RequireReason", "0" }
        };

        /// <summary>The named preference of the current office, or null when it has none and no default.</summary>
        public clsOfficePreferencesData GetOfficePreference(string preferenceName)
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.OfficePreferences row = ef_Office.OfficePreferences.FirstOrDefault(o => o.OfficeID == officeID && o.PreferenceName == preferenceName);
                if (row == null && DEFAULTS.ContainsKey(preferenceName))
                {
                    // An office that has not stored this preference yet (a new office) gets its default.
                    row = new OfficeServer.OfficePreferences { OfficeID = officeID, PreferenceName = preferenceName, PreferenceValue = DEFAULTS[preferenceName], Revision = 1, RevisionDate = DateTime.UtcNow };
                    ef_Office.OfficePreferences.Add(row);
                    ef_Office.SaveChanges();
                }
                if (row == null)
                {
                    return null;
                }
                return new clsOfficePreferencesData
                {
                    OfficeID = row.OfficeID,
                    PreferenceName = row.PreferenceName,
                    PreferenceValue = row.PreferenceValue,
                    Revision = row.Revision,
                    RevisionDate = row.RevisionDate
                };
            }
        }

        /// <summary>Stores a new value for the named preference of the current office.</summary>
        public void SaveOfficePreference(string preferenceName, string preferenceValue)
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.OfficePreferences row = ef_Office.OfficePreferences.First(o => o.OfficeID == officeID && o.PreferenceName == preferenceName);
                row.PreferenceValue = preferenceValue;
                row.Revision++;
                row.RevisionDate = DateTime.UtcNow;
                ef_Office.SaveChanges();
            }
        }
    }
}
