/*
 * Server row for an office's requesting provider: name, specialty, archive flag and revision,
 * without the fee schedule and exam type attending providers carry.
 */
namespace OfficeServer
{
    public class ProvidersRequesting
    {
        public string ProviderID { get; set; }
        public string OfficeID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string SpecialtyID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
