/*
 * Holds a fee schedule's header fields and builds one from a server FeeSchedules row through an
 * explicit cast that copies them field for field.
 */
using System;

namespace Mibemex.DataAccess.Office.FeeSchedules
{
    /// <summary>
    /// A fee schedule of an office without its fee table.
    /// </summary>
    public class clsFeeScheduleWithoutXMLData
    {
        public string FeeScheduleID { get; set; }
        public string OfficeID { get; set; }
        public string FeeScheduleName { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public static explicit operator clsFeeScheduleWithoutXMLData(OfficeServer.FeeSchedules orig)
        {
            // A null row casts to null rather than throwing, so code casting possibly missing rows
            // must check the result for null.
            if (orig == null)
            {
                return null;
            }
            return new clsFeeScheduleWithoutXMLData
            {
                FeeScheduleID = orig.FeeScheduleID,
                OfficeID = orig.OfficeID,
                FeeScheduleName = orig.FeeScheduleName,
                Archive = orig.Archive,
                Revision = orig.Revision,
                RevisionDate = orig.RevisionDate
            };
        }
    }
}
