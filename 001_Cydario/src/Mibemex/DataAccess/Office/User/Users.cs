using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Reads the users of the office database.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Every user, or with revisedAfter only those changed since then.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsers(DateTime? revisedAfter = null)
        {
            throw new NotImplementedException("Login");
        }

        public IEnumerable<clsUsersData> GetOfficeUsers(string officeID)
        {
            throw new NotImplementedException("Login");
        }
    }
}
