using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Checks a login against the office database and keeps the login (user and office) recorded
    /// there while the program runs.
    /// </summary>
    public class LoginManager
    {
        private Users users;
        private clsADUserAccess adUserAccess;
        private OfficeDatabase officeDatabase;
        private clsOfficesData office;

        public LoginManager() : this(null, null, null, null)
        {
        }

        public LoginManager(clsADUserAccess adUserAccess, OfficeDatabase officeDatabase, Users users, clsOfficesData office)
        {
            this.adUserAccess = adUserAccess ?? new clsADUserAccess();
            this.officeDatabase = officeDatabase ?? new OfficeDatabase();
            this.users = users ?? new Users();
            this.office = office;
        }

        public LoginResult AttemptLogin(iLoginUser user, string password, Form owner, clsLoadingImage loadingImage)
        {
            throw new NotImplementedException("Login");
        }

        public void SetLogin(iLoginUser user, string officeID = null)
        {
            throw new NotImplementedException("Login");
        }

        public void LogOut()
        {
            throw new NotImplementedException("Login");
        }

        /// <summary>
        /// Reads the users again from the connection now set.
        /// </summary>
        public void LoadNewConnection()
        {
            users = new Users();
        }
    }
}
