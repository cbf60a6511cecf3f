/*
 * Runs the logged-in program through the Preferences window, the administrator panel, and a start
 * with automatic updates on. A user preference saved in the window must come back when the
 * settings file is loaded fresh. The polling preference must reach the main window's timer. A user
 * added in the panel must belong to the run's office. A start whose update check finds no server
 * must still show the main window.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.Preferences;
using Cydario.Tests.Login;
using Mibemex;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security.Administration;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class PreferencesAdminTests
    {
        /// <summary>
        /// Waits until the main window has loaded its preferences and created the poll timer, since
        /// the tests read both.
        /// </summary>
        static bool Shown(frmMain f) => f.Visible && f.Preferences != null && f.PollTimer != null;

        [Fact]
        public void AChangedUserPreferenceComesBackAtTheNextStartAndAnOfficePreferenceSetsThePollTimer()
        {
            using (var run = new MibemexRun())
            {
                double interval = 0;
                run.LogIn()
                    .Then<frmMain>(Shown, f => Modal.Menu(f, "preferencesToolStripMenuItem1_Click"))
                    .Then<frmPreferences>(f => f.Visible, f =>
                    {
                        MibemexRun.All<CheckBox>(f).First(c => c.Text == "Require medical decision making").Checked = true;
                        // The spin box is found only by its position, so moving it on the form
                        // breaks this lookup.
                        MibemexRun.All<NumericUpDown>(f).First(n => n.Top == 425).Value = 45; // polling interval
                        MibemexRun.Click(f, "OK");
                    })
                    .Then<frmMain>(f => true, f => interval = f.PollTimer.Interval)
                    .Run();
                // 45 seconds entered give a timer interval of 45000 milliseconds.
                Assert.Equal(45000, interval);
                // What the next start reads: the configuration file, freshly loaded.
                Assert.True(frmPreferences.LoadSettings(null).RequireMDM);
            }
        }

        [Fact]
        public void TheAdministratorPanelAddsAUserWithAnOffice()
        {
            using (var run = new MibemexRun())
            {
                run.LogIn()
                    .Then<frmMain>(Shown, f => Modal.Menu(f, "administratorPanelToolStripMenuItem_Click"))
                    .Then<frmAdmin>(f => f.Visible, f =>
                    {
                        MibemexRun.All<ComboBox>(f).First().SelectedIndex = 0; // the new user
                        MibemexRun.SaveUser(f, "Otto", "Office", "0tt0");
                    })
                    .Run();
                clsUsersData added = new Users().GetUsers().Single(u => u.LastName == "Office");
                // The new user has exactly one office, the run's.
                Assert.Equal(MibemexRun.Office, added.OfficeLookup.Values.Single().Name);
            }
        }
    
        [Fact]
        public void TheUpdateCheckAtStartWithNoServerLeavesTheProgramRunning()
        {
            using (var run = new MibemexRun())
            {
                // Saved before the run starts, so the start reads automatic updates as on.
                var config = new MibemexConfiguration();
                config.SetValue("AutomaticUpdates", "Y");
                config.SaveChanges();
                bool shown = false;
                run.LogIn().Then<frmMain>(Shown, f => shown = true).Run();
                Assert.True(shown);
            }
        }
    }
}
