/*
 * Starts with no saved connection and answers the No Database Connection error. It types the eight
 * connection values into the dialog, logs in as the administrator and picks an office. It then
 * checks the user and office, that the typed database was saved, and that exactly one login row
 * links that user to the only office.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.User_Login;
using Mibemex;
using Mibemex.DataAccess.Office.User;
using Xunit;

namespace Cydario.Tests.Login
{
    public class LoginTests
    {
        [Fact]
        public void FreshStartTypesTheConnectionAndLogsInToTheMainWindow()
        {
            using (var run = new MibemexRun(saveConnection: false))
            {
                iLoginUser user = null;
                string office = null;
                run.Evaluation()
                    .Error("No Database Connection")
                    .Then<frmConnectionOptions>(f => f.Visible, f =>
                    {
                        var boxes = MibemexRun.All<TextBox>(f).ToArray();
                        // Same values and order as the dialog's boxes: office path, database, user
                        // and password, then the Provided database's four.
                        string[] values = { "localhost,5432", run.Database, "mibemex", "mibemex", "localhost,5432", "mibemex_provided", "mibemex", "mibemex" };
                        for (int i = 0; i < values.Length; i++) boxes[i].Text = values[i];
                        MibemexRun.Click(f, "OK");
                    })
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword)
                    .ChooseOffice()
                    .Then<frmMain>(f => f.SelectedUser != null, f => { user = f.SelectedUser; office = f.SelectedOffice?.Name; })
                    .Run();
                Assert.Equal("Administrator, Mibemex", user.UserDisplay);
                Assert.Equal(MibemexRun.Office, office);
                // The typed connection was saved to the configuration, not only used for this
                // session.
                Assert.Equal(run.Database, new MibemexConfiguration().GetValue("OfficeDatabase", true));
                using (var entity = new Mibemex.DataAccess.Office.clsOffice().GetEntity(true))
                {
                    var login = entity.Logins.Single(); // the login row the keep-alive renews
                    Assert.Equal(user.UserID, login.UserID);
                    Assert.Equal(entity.Offices.Single().OfficeID, login.OfficeID);
                }
            }
        }
    }
}
