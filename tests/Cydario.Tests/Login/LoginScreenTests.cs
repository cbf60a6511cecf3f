/*
 * Tests the login screen's other paths: adding a user from the user list, the lock overlay and the
 * unlock dialog, the database version prompt, and the About and Connection Information dialogs.
 * Each test lists the expected screens on a fresh run and runs them. It then checks the values its
 * steps captured or what the database holds afterwards.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.User_Login;
using Mibemex;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security.Administration;
using Mibemex.UIControls;
using Xunit;

namespace Cydario.Tests.Login
{
    public class LoginScreenTests
    {
        [Fact]
        public void ANewUserAddedFromTheLoginScreenLogsIntoTheOfficeGiven()
        {
            using (var run = new MibemexRun())
            {
                string user = null;
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f =>
                    {
                        ComboBox users = MibemexRun.All<ComboBox>(f).First();
                        // Choosing this special entry opens the admin form instead of selecting a
                        // user. FindStringExact gives -1 if the entry is missing, which only
                        // clears the selection, and the chain then never reaches the admin form.
                        users.SelectedIndex = users.FindStringExact("--Add New User--");
                    })
                    .Then<frmAdmin>(f => f.Visible, f => MibemexRun.SaveUser(f, "Nora", "Newman", "n0ra"))
                    .Login("Newman, Nora", "n0ra")
                    .ChooseOffice()
                    .Then<frmMain>(f => f.SelectedUser != null, f => user = f.SelectedUser.UserDisplay)
                    .Run();
                Assert.Equal("Newman, Nora", user);
            }
        }

        [Fact]
        public void TheLockedLoginScreenUnlocksAndUnlockingAsksForThePassword()
        {
            using (var run = new MibemexRun())
            {
                bool overlayShown = false, unlocked = false;
                DialogResult unlock = DialogResult.None;
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f =>
                    {
                        // The checks below expect the login screen to be locked and to show its
                        // overlay once the last open main window is locked.
                        Application.OpenForms.OfType<frmMain>().Last().Locked = true;
                        Control overlay = MibemexRun.Find(f, "Click to Unlock");
                        // Index 0 in the control collection is the front of the z-order, so the
                        // overlay's container must cover the login fields.
                        overlayShown = f.Locked && f.Controls.GetChildIndex(overlay.Parent) == 0;
                        // OnClick is protected, so it is invoked by reflection to act as a click
                        // on the overlay.
                        overlay.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(overlay, new object[] { System.EventArgs.Empty });
                        unlocked = !f.Locked;
                    })
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword)
                    .ChooseOffice()
                    .Then<frmMain>(f => f.SelectedUser != null, f => unlock = new frmUnlock(f.SelectedUser).ShowDialog(f))
                    .Then<frmUnlock>(f => f.Visible, f => { MibemexRun.All<TextBox>(f).First().Text = "wrong"; MibemexRun.Click(f, "Unlock"); })
                    .Message("The password is not correct.")
                    .Then<frmUnlock>(f => f.Visible, f => { MibemexRun.All<TextBox>(f).First().Text = MibemexRun.AdminPassword; MibemexRun.Click(f, "Unlock"); })
                    .Run();
                Assert.True(overlayShown, "overlay");
                Assert.True(unlocked, "unlocked");
                Assert.Equal(DialogResult.OK, unlock);
            }
        }

        [Fact]
        public void AnOlderOfficeDatabaseIsUpdatedAfterTheVersionPrompt()
        {
            using (var run = new MibemexRun())
            {
                // Marking the database as an older version makes the program ask about an update
                // before the login screen; the Error step answers Yes.
                run.Sql("UPDATE databaseversion SET version = '14.0'");
                run.Evaluation()
                    .Error("Database Version", "&Yes")
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword)
                    .ChooseOffice()
                    .Then<frmMain>(f => f.SelectedUser != null, f => { })
                    .Run();
                using (var entity = new Mibemex.DataAccess.Office.clsOffice().GetEntity(true))
                {
                    // After the update, the only version row holds the version the program
                    // expects.
                    Assert.Equal("18.0", entity.DatabaseVersion.Single().Version);
                }
            }
        }

        [Fact]
        public void AboutAndConnectionInformationShowTheVersionAndTheConnection()
        {
            using (var run = new MibemexRun())
            {
                string about = null, connection = null;
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Menu(f, "About").PerformClick())
                    .Then<frmAbout>(f => f.Visible, f => { about = string.Join(" ", MibemexRun.All<Label>(f).Select(l => l.Text)); MibemexRun.Click(f, "OK"); })
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Menu(f, "Connection Information").PerformClick())
                    .Then<frmConnectionInformation>(f => f.Visible, f => { connection = MibemexRun.All<TextBox>(f).First().Text; MibemexRun.Click(f, "OK"); })
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Click(f, "Cancel"))
                    .Run();
                // All About labels are joined, so the check passes whichever label carries the
                // version.
                Assert.Contains(MibemexVariables.GetData<string>("mibemexVersion"), about);
                // Connection Information lists both databases: the office database of this run and
                // the Provided database.
                Assert.Contains(run.Database, connection);
                Assert.Contains("mibemex_provided", connection);
            }
        }
    }
}
