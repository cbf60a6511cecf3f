namespace OfficeServer
{
    public class Users
    {
        public string UserID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
    }
}
