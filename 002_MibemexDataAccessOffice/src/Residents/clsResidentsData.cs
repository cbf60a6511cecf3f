using System;

namespace Mibemex.DataAccess.Office.Residents
{
    /// <summary>
    /// A resident of an office, detached from the database.
    /// </summary>
    public class clsResidentsData
    {
        public string ResidentID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsResidentsData Clone()
        {
            return (clsResidentsData)MemberwiseClone();
        }
    }
}
