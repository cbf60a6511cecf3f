using System;

namespace Mibemex.DataAccess.Office.Specialties
{
    /// <summary>
    /// A provider specialty of an office, detached from the database.
    /// </summary>
    public class clsSpecialtiesData
    {
        public string SpecialtyID { get; set; }
        public string OfficeID { get; set; }
        public string SpecialtyNumber { get; set; }
        public string Specialty { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsSpecialtiesData Clone()
        {
            return (clsSpecialtiesData)MemberwiseClone();
        }
    }
}
