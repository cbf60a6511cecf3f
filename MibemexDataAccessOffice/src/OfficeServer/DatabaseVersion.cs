namespace OfficeServer
{
    /// <summary>The one row that records which build the office database schema is at.</summary>
    public class DatabaseVersion
    {
        public string Version { get; set; }
    }
}
