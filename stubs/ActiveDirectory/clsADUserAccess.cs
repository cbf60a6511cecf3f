// Stand-in for the Active Directory access: there is no directory here, so it reports the
// operating-system user, is never on a domain, keeps the user's confirmed name in the
// registry (HKCU\Software\Mibemex\ActiveDirectory), and gives the user the offices that the
// office database grants to its account name (UserOffices rows with that UserID).
using System;
using System.Linq;
using Mibemex.DataAccess.Office.Office;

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
            using (var entity = new clsOffice().GetEntity(true))
            {
                user.OfficeLookup = (from uo in entity.UserOffices
                                     join o in entity.Offices on uo.OfficeID equals o.OfficeID
                                     where uo.UserID == user.UserName
                                     select new { o.OfficeID, o.Name }).ToList()
                    .ToDictionary(o => o.OfficeID, o => new clsOfficesData { OfficeID = o.OfficeID, Name = o.Name });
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
