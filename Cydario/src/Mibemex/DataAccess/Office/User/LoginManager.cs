using System;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;
using Mibemex.Dialog;
using OfficeServer;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Checks a login against the office database and keeps the login (user and office) recorded
    /// there while the program runs.
    /// </summary>
    public class LoginManager
    {
        /// <summary>This run of the program, as recorded in its login rows.</summary>
        private static readonly string SessionID = Guid.NewGuid().ToString();

        /// <summary>Seconds a login row counts when its office has no ServerTimeout preference.</summary>
        private const int DEFAULT_SERVER_TIMEOUT = 300;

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

        /// <summary>
        /// A Mibemex user needs its password and must not be archived or locked; any user is refused
        /// while another running program holds its login row (renewed within twice its office's
        /// ServerTimeout).
        /// </summary>
        public LoginResult AttemptLogin(iLoginUser user, string password, Form owner, clsLoadingImage loadingImage)
        {
            try
            {
                using (efOffice ef_Office = new clsOffice().GetEntity(true))
                {
                    if (user.IsMibemexUser)
                    {
                        OfficeServer.Users row = ef_Office.Users.FirstOrDefault(u => u.UserID == user.UserID);
                        if (row == null || row.Archive)
                        {
                            return LoginResult.failure;
                        }
                        if (row.Locked)
                        {
                            return LoginResult.lockedUser;
                        }
                        if (!Users.PasswordMatches(row.Password, password))
                        {
                            return LoginResult.failure;
                        }
                    }
                    Logins login = ef_Office.Logins.FirstOrDefault(l => l.UserID == user.UserID);
                    if (login != null && login.SessionID != SessionID)
                    {
                        string timeout = ef_Office.OfficePreferences.Where(p => p.OfficeID == login.OfficeID && p.PreferenceName == "ServerTimeout")
                            .Select(p => p.PreferenceValue).FirstOrDefault();
                        int seconds = int.TryParse(timeout, out int t) && t > 0 ? t : DEFAULT_SERVER_TIMEOUT;
                        if (login.LastActive > DateTime.UtcNow.AddSeconds(-2 * seconds))
                        {
                            return LoginResult.alreadyLoggedIn;
                        }
                    }
                    return LoginResult.success;
                }
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                return LoginResult.connectionError;
            }
        }

        /// <summary>
        /// Records (or renews) the user's login for this program, with the office once one is
        /// chosen, and remembers the user for the next start.
        /// </summary>
        public void SetLogin(iLoginUser user, string officeID = null)
        {
            using (efOffice ef_Office = new clsOffice().GetEntity(false))
            {
                ef_Office.Logins.RemoveRange(ef_Office.Logins.Where(l => l.SessionID == SessionID && l.UserID != user.UserID));
                Logins login = ef_Office.Logins.Find(user.UserID);
                if (login == null)
                {
                    login = new Logins { UserID = user.UserID };
                    ef_Office.Logins.Add(login);
                }
                login.SessionID = SessionID;
                login.OfficeID = officeID;
                login.LastActive = DateTime.UtcNow;
                ef_Office.SaveChanges();
            }
            officeDatabase.SaveLoginToRegistry(user);
            if (officeID != null)
            {
                officeDatabase.SaveLastOfficeToRegistry(officeID);
            }
        }

        /// <summary>Removes this program's login row.</summary>
        public void LogOut()
        {
            using (efOffice ef_Office = new clsOffice().GetEntity(false))
            {
                ef_Office.Logins.RemoveRange(ef_Office.Logins.Where(l => l.SessionID == SessionID));
                ef_Office.SaveChanges();
            }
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
