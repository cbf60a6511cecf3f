// Stand-in for the Active Directory access: there is no directory here, so it reports the
// operating-system user, is never on a domain, and keeps the user's confirmed name in the
// registry (HKCU\Software\Mibemex\ActiveDirectory).
using System;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class clsADUserAccess
    {
        private const string KEY = @"Software\Mibemex\ActiveDirectory";

        public static bool IsDomainConnected => false;
        public static bool OnDomain => false;

        public ADUser GetCurrentUser()
        {
            var user = new ADUser { UserName = Environment.UserDomainName + "\\" + Environment.UserName };
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KEY))
            {
                user.FirstName = key?.GetValue("FirstName") as string;
                user.LastName = key?.GetValue("LastName") as string;
            }
            user.NameSet = user.FirstName != null;
            user.NameSaved = user.NameSet;
            return user;
        }

        public void SaveUserName(ADUser user)
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(KEY))
            {
                key.SetValue("FirstName", user.FirstName ?? "");
                key.SetValue("LastName", user.LastName ?? "");
            }
        }
    }
}
