namespace OfficeServer
{
    public class FeeSchedules
    {
        public string FeeScheduleID { get; set; }
        public string FeeScheduleName { get; set; }
    }
}
