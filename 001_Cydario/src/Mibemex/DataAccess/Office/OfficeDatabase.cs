using System;

namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// The office login's settings: the last user and office (in the registry) and whether the
    /// office database uses Windows users.
    /// </summary>
    public class OfficeDatabase
    {
        private const string KEY = @"Software\Mibemex\Office";

        public string GetLastUserFromRegistry() => Registry.Registry.GetKeyValue(KEY, "LastUser");

        public void SaveLastOfficeToRegistry(string officeID) => Registry.Registry.SetKeyValue(KEY, "LastOffice", officeID);

        public bool GetADUserUsed()
        {
            throw new NotImplementedException("Login");
        }
    }
}
