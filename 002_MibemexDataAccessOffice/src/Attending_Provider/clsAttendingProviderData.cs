using System;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Specialties;

namespace Mibemex.DataAccess.Office.Attending_Provider
{
    /// <summary>
    /// An attending provider of an office, detached from the database.
    /// </summary>
    public class clsAttendingProviderData
    {
        public string ProviderID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SpecialtyID { get; set; }
        public clsSpecialtiesData Specialty { get; set; }
        public string FeeScheduleID { get; set; }
        public clsFeeScheduleWithoutXMLData FeeSchedule { get; set; }
        public int ExamTypeID { get; set; }
        public bool Archive { get; set; }
        public DateTime ReauditDate { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsAttendingProviderData Clone()
        {
            return (clsAttendingProviderData)MemberwiseClone();
        }
    }
}
