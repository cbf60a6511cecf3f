/*
 * Holds an office for data binding. Each setter compares with the stored value and raises
 * PropertyChanged only on a real change, and OnPropertyChanged prefixes the name. CopyFields goes
 * through those setters, so copying one office onto another notifies exactly the properties that
 * differ.
 */
using System.ComponentModel;
using Mibemex.DataAccess.Office.PointPreferences;

namespace Mibemex.DataAccess.Office.Office
{
    /// <summary>
    /// An office. Changes are reported through PropertyChanged with an "Offices." prefix, e.g.
    /// "Offices.Name".
    /// </summary>
    public class clsOfficesData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string strOfficeID;
        private string strName;
        private string strCity;
        private int intRevision;
        private bool blnRVUFacility;
        private clsPointPreferencesData objPointPreferences;

        public string OfficeID
        {
            get { return strOfficeID; }
            // Strings compare by content here, so setting the same text again raises nothing.
            set { if (strOfficeID != value) { strOfficeID = value; OnPropertyChanged("OfficeID"); } }
        }

        public string Name
        {
            get { return strName; }
            set { if (strName != value) { strName = value; OnPropertyChanged("Name"); } }
        }

        public string City
        {
            get { return strCity; }
            set { if (strCity != value) { strCity = value; OnPropertyChanged("City"); } }
        }

        public int Revision
        {
            get { return intRevision; }
            set { if (intRevision != value) { intRevision = value; OnPropertyChanged("Revision"); } }
        }

        public bool RVUFacility
        {
            get { return blnRVUFacility; }
            set { if (blnRVUFacility != value) { blnRVUFacility = value; OnPropertyChanged("RVUFacility"); } }
        }

        public clsPointPreferencesData PointPreferences
        {
            get { return objPointPreferences; }
            set { if (objPointPreferences != value) { objPointPreferences = value; OnPropertyChanged("PointPreferences"); } }
        }

        /// <summary>Copies every field of the other office onto this one.</summary>
        public void CopyFields(clsOfficesData other)
        {
            // other must not be null. Fields are set one at a time, so a listener reacting to
            // OfficeID may see the remaining fields still holding old values.
            OfficeID = other.OfficeID;
            Name = other.Name;
            City = other.City;
            Revision = other.Revision;
            RVUFacility = other.RVUFacility;
            PointPreferences = other.PointPreferences;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // A handler comparing PropertyName with a bare name such as "Name" never matches; it
            // must include the prefix.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Offices." + propertyName));
        }
    }
}
