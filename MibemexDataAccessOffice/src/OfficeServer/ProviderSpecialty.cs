/*
 * Server row for one office specialty, with its name, a specialty number kept as text, an archive
 * flag and revision.
 */
namespace OfficeServer
{
    public class ProviderSpecialty
    {
        public string SpecialtyID { get; set; }
        public string Specialty { get; set; }
        public string SpecialtyNumber { get; set; }
        public string OfficeID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
