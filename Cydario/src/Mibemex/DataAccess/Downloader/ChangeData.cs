using System.Collections.Generic;

namespace Mibemex.DataAccess.Downloader
{
    /// <summary>
    /// One release in the changelog: its version, release date, code-set (Provided) database
    /// version and the changes it brings.
    /// </summary>
    public class ChangeData
    {
        public string version;
        public string DateString;
        public string database;
        public List<string> issues = new List<string>();
    }
}
