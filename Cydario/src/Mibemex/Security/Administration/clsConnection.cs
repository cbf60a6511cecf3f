/*
 * A plain holder for one pair of database settings, office and Provided, together with the server
 * and authentication flags.
 */
namespace Mibemex.Security.Administration
{
    /// <summary>
    /// One database connection: the office database and the Provided (code set) database.
    /// </summary>
    public class clsConnection
    {
        public string OfficePath { get; set; }
        public string OfficeDatabase { get; set; }
        public string OfficeUsername { get; set; }
        public string OfficePassword { get; set; }
        public string ProvidedPath { get; set; }
        public string ProvidedDatabase { get; set; }
        public string ProvidedUsername { get; set; }
        public string ProvidedPassword { get; set; }
        public bool IsServer { get; set; }
        public bool IsWindowsAuthentication { get; set; }

        /// <summary>
        /// Blank means no path and no database name for either database; usernames, passwords and
        /// flags are ignored.
        /// </summary>
        public bool IsBlank => string.IsNullOrEmpty(OfficePath) && string.IsNullOrEmpty(OfficeDatabase)
            && string.IsNullOrEmpty(ProvidedPath) && string.IsNullOrEmpty(ProvidedDatabase);
    }
}
