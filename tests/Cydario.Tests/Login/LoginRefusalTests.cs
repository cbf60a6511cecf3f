/*
 * Tries five refused logins on one login screen: wrong password, empty password, a user logged in
 * elsewhere, a locked user and a user with no office. It checks that none of them gets past that
 * screen and that no unexpected login dialog appears.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.User_Login;
using Mibemex.Security.Office_Login;
using Xunit;

namespace Cydario.Tests.Login
{
    public class LoginRefusalTests
    {
        [Fact]
        public void WrongEmptyLockedLoggedInElsewhereAndOfficelessLoginsStayOnTheLoginScreen()
        {
            using (var run = new MibemexRun())
            {
                run.AddUser("Locked", "User", "secret");
                // withOffice: false leaves this user without offices, so the office list shown at
                // the fifth login is empty.
                run.AddUser("Nooffice", "User", "secret", withOffice: false);
                run.Sql("UPDATE \"Users\" SET \"Locked\" = true WHERE \"FirstName\" = 'Locked'");
                // A Logins row for the administrator from another program makes the third attempt,
                // with the right password, meet an active session.
                run.Sql("INSERT INTO \"Logins\" SELECT \"UserID\", 'another program', NULL, now() AT TIME ZONE 'utc' FROM \"Users\" WHERE \"FirstName\" = 'Mibemex'");
                int offices = -1;
                run.Evaluation()
                    .Login(MibemexRun.Admin, "wrong").Error("User Login")
                    .Login(MibemexRun.Admin, "").Error("User Login")
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword).Message("User is already logged in")
                    .Login("User, Locked", "secret").Message("User Account Locked")
                    .Login("User, Nooffice", "secret")
                    .Then<frmOffices>(f => f.Visible, f => { offices = MibemexRun.All<ListBox>(f).First().Items.Count; MibemexRun.Click(f, "Cancel"); })
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Click(f, "Cancel"))
                    .Run();
                Assert.Equal(0, offices);
                // Only unexpected dialogs whose text mentions Login count here, so other stray
                // messages don't fail this test.
                Assert.Empty(run.Unexpected.Where(u => u.Contains("Login")));
            }
        }
    }
}
