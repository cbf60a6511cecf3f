using System;

namespace Mibemex.DataAccess.Office.ProvidersRequesting
{
    /// <summary>
    /// A requesting provider of an office, detached from the database.
    /// </summary>
    public class clsProvidersRequestingData
    {
        public string ProviderID { get; set; }
        public string OfficeID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string SpecialtyID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsProvidersRequestingData Clone()
        {
            return (clsProvidersRequestingData)MemberwiseClone();
        }
    }
}
