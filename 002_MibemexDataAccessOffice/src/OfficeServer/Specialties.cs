namespace OfficeServer
{
    public class Specialties
    {
        public string SpecialtyID { get; set; }
        public string Specialty { get; set; }
    }
}
