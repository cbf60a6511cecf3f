using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// The office login's settings, kept in the registry: the last user and office, and whether
    /// the last login used the Windows user (the login screen then opens on that tab).
    /// </summary>
    public class OfficeDatabase
    {
        private const string KEY = @"Software\Mibemex\Office";

        public string GetLastUserFromRegistry() => Registry.Registry.GetKeyValue(KEY, "LastUser");

        public void SaveLastOfficeToRegistry(string officeID) => Registry.Registry.SetKeyValue(KEY, "LastOffice", officeID);

        public bool GetADUserUsed() => Registry.Registry.GetKeyValue(KEY, "ADUserUsed") == "1";

        /// <summary>Remembers the user (a Mibemex user by ID) and which login tab it used.</summary>
        public void SaveLoginToRegistry(iLoginUser user)
        {
            if (user.IsMibemexUser)
            {
                Registry.Registry.SetKeyValue(KEY, "LastUser", user.UserID);
            }
            Registry.Registry.SetKeyValue(KEY, "ADUserUsed", user.IsMibemexUser ? "0" : "1");
        }
    }
}
