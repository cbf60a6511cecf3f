/*
 * Server row for one resident of an office, with name, an archive flag, and a revision number and
 * date.
 */
namespace OfficeServer
{
    public class Residents
    {
        public string ResidentID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string OfficeID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
