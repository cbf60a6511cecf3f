/*
 * Server row holding one named preference value, as text, for an office, with a revision number
 * and date.
 */
using System;

namespace OfficeServer
{
    public class OfficePreferences
    {
        public string OfficeID { get; set; }
        public string PreferenceName { get; set; }
        public string PreferenceValue { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
    }
}
