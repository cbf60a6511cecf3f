namespace OfficeServer
{
    public class Providers
    {
        public string ProviderID { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string SpecialtyID { get; set; }
        public virtual Specialties Specialties { get; set; }
    }
}
