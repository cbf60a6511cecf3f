namespace OfficeServer
{
    public class Payors
    {
        public string PayorID { get; set; }
        public string PayorName { get; set; }
    }
}
