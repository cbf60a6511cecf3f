/*
 * Server row for an office's attending provider: name, specialty, fee schedule, exam type, archive
 * flag, reaudit date and revision, with Specialties holding the related ProviderSpecialty row.
 */
namespace OfficeServer
{
    public class ProvidersAttending
    {
        public string ProviderID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string SpecialtyID { get; set; }
        public string OfficeID { get; set; }
        public string FeeScheduleID { get; set; }
        public int ExamTypeID { get; set; }
        public bool Archive { get; set; }
        public System.DateTime ReauditDate { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
        public virtual ProviderSpecialty Specialties { get; set; }
    }
}
