namespace OfficeServer
{
    public class Documents
    {
        public string DocumentID { get; set; }
        public string DocumentName { get; set; }
    }
}
