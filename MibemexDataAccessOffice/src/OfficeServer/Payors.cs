/*
 * Server row for an office's payor, with its default fee schedule ID, an archive flag and a
 * revision number and date.
 */
namespace OfficeServer
{
    public class Payors
    {
        public string PayorID { get; set; }
        public string PayorName { get; set; }
        public string OfficeID { get; set; }
        public string DefaultFeeScheduleID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
