namespace Mibemex.DataAccess.Office.FeeSchedules
{
    /// <summary>
    /// One fee-table row of a fee schedule: the fees and RVUs of a code with a modifier.
    /// </summary>
    public class clsFeeSchedulesDataData
    {
        public string FeeScheduleID { get; set; }
        public string Code { get; set; }
        public string Modifier { get; set; }
        public double FacilityFee { get; set; }
        public double NonFacilityFee { get; set; }
        public double WorkRVU { get; set; }
        public double FacilityPERVU { get; set; }
        public double NonFacilityPERVU { get; set; }
        public double MalpracticeRVU { get; set; }
        public double FacilityTotalRVU { get; set; }
        public double NonFacilityTotalRVU { get; set; }
    }
}
