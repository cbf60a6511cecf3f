/*
 * Server row for one office's patient: names, date of birth and gender as text, an archive flag,
 * and a revision number and date.
 */
namespace OfficeServer
{
    public class Patients
    {
        public string PatientID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DOB { get; set; }
        public string OfficeID { get; set; }
        public string Gender { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
