using System;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.Payors
{
    /// <summary>
    /// A payor of an office, detached from the database.
    /// </summary>
    public class clsPayorsData
    {
        public string PayorID { get; set; }
        public string OfficeID { get; set; }
        public string PayorName { get; set; }
        public string DefaultFeeScheduleID { get; set; }
        public clsFeeScheduleWithoutXMLData DefaultFeeSchedule { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime RevisionDate { get; set; }

        public clsPayorsData Clone()
        {
            return (clsPayorsData)MemberwiseClone();
        }
    }
}
