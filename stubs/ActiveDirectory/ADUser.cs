// Stand-in for a directory user (see clsADUserAccess): the operating-system user, with no
// directory groups, so no offices and no permissions.
using System;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class ADUser : iLoginUser
    {
        public string UserName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool NameSaved { get; set; }
        public bool NameSet { get; set; }
        public bool AutoName => false;
        public Dictionary<string, clsOfficesData> OfficeLookup { get; set; } = new Dictionary<string, clsOfficesData>();
        public IEnumerable<clsOfficesData> UserOfficeSet => OfficeLookup.Values;

        public string UserID => UserName;
        public bool IsMibemexUser => false;
        public string UserDisplay => LastName + ", " + FirstName;

        public bool HasPermission(string permissionID) => false;

        public void ReplaceUserOffices(iLoginUser user)
        {
            OfficeLookup = user.OfficeLookup;
        }

        /// <summary>
        /// The directory has no names to offer, so the account name is proposed as the first name
        /// and false tells the caller to have the user confirm it.
        /// </summary>
        public bool DetectName(out string firstName, out string lastName, bool askDirectory)
        {
            firstName = FirstName ?? Environment.UserName;
            lastName = LastName ?? "";
            return false;
        }
    }
}
