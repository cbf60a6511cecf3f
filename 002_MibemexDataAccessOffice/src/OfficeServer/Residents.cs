namespace OfficeServer
{
    public class Residents
    {
        public string ResidentID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
    }
}
