/*
 * Holds one office preference and raises PropertyChanged only when PreferenceValue actually
 * changes, so listeners hear about that one preference by name.
 */
using System;
using System.ComponentModel;

namespace Mibemex.DataAccess.Office.OfficePreferences
{
    /// <summary>
    /// One named preference of an office. Changes are reported as "OfficePreferences.<Name>.PreferenceValue".
    /// </summary>
    public class clsOfficePreferencesData : INotifyPropertyChanged
    {
        private string preferenceValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public string OfficeID { get; set; }
        public string PreferenceName { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public string PreferenceValue
        {
            get { return preferenceValue; }
            set
            {
                if (preferenceValue != value)
                {
                    preferenceValue = value;
                    // The name is read at the moment of change: PreferenceName "Theme" gives
                    // "OfficePreferences.Theme.PreferenceValue". Assigning an equal string raises
                    // nothing.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OfficePreferences." + PreferenceName + ".PreferenceValue"));
                }
            }
        }
    }
}
