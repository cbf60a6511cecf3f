/*
 * Server row of a fee schedule header; clsFeeScheduleWithoutXMLData is cast from it field by
 * field.
 */
namespace OfficeServer
{
    public class FeeSchedules
    {
        public string FeeScheduleID { get; set; }
        public string FeeScheduleName { get; set; }
        public string OfficeID { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public System.DateTime RevisionDate { get; set; }
    }
}
