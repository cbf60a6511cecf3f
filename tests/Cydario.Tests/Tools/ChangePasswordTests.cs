/*
 * Opens the change-password window for a user saved in a fresh office database and fills it in. A
 * mismatched confirmation and a wrong current password must both be refused and leave the old
 * password working. A correct change must make only the new password log in.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.DataAccess;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.User_Login;
using Xunit;

namespace Cydario.Tests.Tools
{
    /// <summary>
    /// Shares the office database collection, so xUnit runs these tests one after another with the
    /// others in that collection.
    /// </summary>
    [Collection("Office database")]
    public class ChangePasswordTests
    {
        /// <summary>Fills the window with the current, new and confirmed password and clicks Change.</summary>
        static string Change(clsUsersData user, params string[] passwords)
        {
            using (var window = new frmChangeUserPassword(user))
            {
                var shown = Modal.Answering(() => window.ShowDialog(), f =>
                {
                    if (f == window)
                    {
                        // The first three text boxes in the window's control order take the
                        // current, new and confirmed password.
                        var boxes = f.Controls.OfType<TextBox>().ToArray();
                        for (int i = 0; i < 3; i++) boxes[i].Text = passwords[i];
                        Modal.Click(f, "Change");
                    }
                    else
                    {
                        // Any other window is the refusal message; closing it and the change
                        // window ends ShowDialog.
                        f.Close();
                        window.Close();
                    }
                });
                // A refusal is told in a message box over the window.
                return window.DialogResult == DialogResult.OK ? "changed" : shown.Count == 2 ? "refused" : "?";
            }
        }

        [Fact]
        public void ChangedPasswordWorksAtTheNextLoginAndWrongInputIsRefused()
        {
            using (new OfficeDatabase())
            {
                Mibemex.DataAccess.Office.Versioning.Versioning.RunDatabaseScript(false, out _);
                var user = new clsUsersData { FirstName = "Ann", LastName = "Reviewer" };
                new Users().SaveUser(user, "old");

                Assert.Equal("refused", Change(user, "old", "new", "nwe"));
                Assert.Equal("refused", Change(user, "wrong", "new", "new"));
                Assert.Equal(LoginResult.success, new LoginManager().AttemptLogin(user, "old", null, null));

                Assert.Equal("changed", Change(user, "old", "new", "new"));
                Assert.Equal(LoginResult.failure, new LoginManager().AttemptLogin(user, "old", null, null));
                Assert.Equal(LoginResult.success, new LoginManager().AttemptLogin(user, "new", null, null));
            }
        }
    }
}
