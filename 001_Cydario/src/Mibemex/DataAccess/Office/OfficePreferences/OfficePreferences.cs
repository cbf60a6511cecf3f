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

        /// <summary>The named preference of the current office, or null when it has none.</summary>
        public clsOfficePreferencesData GetOfficePreference(string preferenceName)
        {
            string officeID = MibemexVariables.GetData<string>("OfficeID");
            using (efOffice ef_Office = cls_Office.GetEntity(true))
            {
                OfficeServer.OfficePreferences row = ef_Office.OfficePreferences.FirstOrDefault(o => o.OfficeID == officeID && o.PreferenceName == preferenceName);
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
    }
}
