using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using OfficeServer;

namespace Mibemex.DataAccess.Office.Patient
{
    /// <summary>
    /// A detached copy of a patient row of one office. Changes of the names, gender and date of
    /// birth are reported with the property's name.
    /// </summary>
    public class clsPatientData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string strFirstName;
        private string strLastName;
        private string strGender;
        private string strDOB;

        public string PatientID { get; set; }
        public string OfficeID { get; set; }

        public string FirstName
        {
            get { return strFirstName; }
            set { if (strFirstName != value) { strFirstName = value; OnPropertyChanged(); } }
        }

        public string LastName
        {
            get { return strLastName; }
            set { if (strLastName != value) { strLastName = value; OnPropertyChanged(); } }
        }

        public string Gender
        {
            get { return strGender; }
            set { if (strGender != value) { strGender = value; OnPropertyChanged(); } }
        }

        /// <summary>Date of birth as text ("yyyy-MM-dd"), empty when unknown.</summary>
        public string DOB
        {
            get { return strDOB; }
            set { if (strDOB != value) { strDOB = value; OnPropertyChanged(); } }
        }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }
        public bool isNewPatient { get; set; }

        public clsPatientData Clone()
        {
            return (clsPatientData)MemberwiseClone();
        }

        public static explicit operator clsPatientData(Patients orig)
        {
            if (orig == null)
            {
                return null;
            }
            return new clsPatientData
            {
                PatientID = orig.PatientID,
                OfficeID = orig.OfficeID,
                FirstName = orig.FirstName,
                LastName = orig.LastName,
                Gender = orig.Gender,
                DOB = orig.DOB,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }

        /// <summary>
        /// Copies the patient onto dest; with dest null the office's row with orig's ID is looked up
        /// in ef_Office, or a new entity made (not added). Returns the entity, or null for a null orig.
        /// </summary>
        public static object CopyProperties(clsPatientData orig, Patients dest, efOffice ef_Office)
        {
            if (orig == null)
            {
                return null;
            }
            if (dest == null)
            {
                dest = ef_Office.Patients.Where(o => o.PatientID == orig.PatientID && o.OfficeID == orig.OfficeID).FirstOrDefault() ?? new Patients();
            }
            dest.PatientID = orig.PatientID;
            dest.OfficeID = orig.OfficeID;
            dest.FirstName = orig.FirstName;
            dest.LastName = orig.LastName;
            dest.Gender = orig.Gender;
            dest.DOB = orig.DOB;
            dest.Revision = orig.Revision;
            dest.RevisionDate = orig.RevisionDate;
            return dest;
        }

        /// <summary>Same patient data (ID, names, gender, date of birth), whatever the office.</summary>
        public static bool operator ==(clsPatientData first, clsPatientData second)
        {
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, null) && ReferenceEquals(second, null);
            }
            return first.PatientID == second.PatientID && first.FirstName == second.FirstName && first.LastName == second.LastName
                && first.Gender == second.Gender && first.DOB == second.DOB;
        }

        public static bool operator !=(clsPatientData first, clsPatientData second)
        {
            return !(first == second);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
