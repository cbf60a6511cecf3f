/*
 * Carries a user with its permission IDs and its offices keyed by office ID, and answers
 * iLoginUser questions from them. Permissions and OfficeLookup start empty, so lookups never meet
 * null on a new object.
 */
using System;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// A Mibemex user (one with a Mibemex password), with the offices and permissions it has.
    /// </summary>
    public class clsUsersData : iLoginUser
    {
        public string UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Archive { get; set; }
        public DateTime RevisionDate { get; set; }
        public string UserSecurityLevelID { get; set; }
        public clsSecurityLevelData SecurityLevel { get; set; }
        public HashSet<string> Permissions { get; set; } = new HashSet<string>();
        public Dictionary<string, clsOfficesData> OfficeLookup { get; set; } = new Dictionary<string, clsOfficesData>();

        public bool IsMibemexUser => true;
        public string UserName => FirstName + " " + LastName;
        /// <summary>
        /// For FirstName "Ann" and LastName "Lee", UserName is "Ann Lee" and UserDisplay is "Lee,
        /// Ann".
        /// </summary>
        public string UserDisplay => LastName + ", " + FirstName;

        public bool HasPermission(string permissionID) => Permissions.Contains(permissionID);

        public void ReplaceUserOffices(iLoginUser user)
        {
            // Takes the other user's dictionary itself, not a copy, so later changes made through
            // either object show in both.
            OfficeLookup = user.OfficeLookup;
        }

        /// <summary>
        /// A copy of the user without its offices.
        /// </summary>
        public clsUsersData UserOnly()
        {
            // MemberwiseClone is shallow: the copy shares Permissions and SecurityLevel with this
            // user. OfficeLookup gets a new empty dictionary, so this user's offices are left
            // untouched.
            var user = (clsUsersData)MemberwiseClone();
            user.OfficeLookup = new Dictionary<string, clsOfficesData>();
            return user;
        }
    }
}
