namespace OfficeServer
{
    /// <summary>An office a Mibemex user may log into.</summary>
    public class UserOffices
    {
        public string UserID { get; set; }
        public string OfficeID { get; set; }
    }
}
