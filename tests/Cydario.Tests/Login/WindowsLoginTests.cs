/*
 * Tests Windows login from the login screen's second tab for the account running the tests. With
 * no office rows for that account the login is refused. With every office granted, the name
 * confirmation dialog must refuse an empty last name before the main window opens.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cydario.User_Login;
using Xunit;

namespace Cydario.Tests.Login
{
    public class WindowsLoginTests
    {
        /// <summary>
        /// The account as domain and user name, the key written into UserOffices in the second run.
        /// </summary>
        static readonly string Account = Environment.UserDomainName + "\\" + Environment.UserName;

        /// <summary>
        /// The Windows login is the tab at index 1; OK then logs in as the current account without
        /// a password.
        /// </summary>
        static void WindowsTab(frmUserLogin f)
        {
            MibemexRun.All<TabControl>(f).First().SelectedIndex = 1;
            MibemexRun.Click(f, "OK");
        }

        [Fact]
        public void TheWindowsUserConfirmsBothNamesAndNeedsAnOffice()
        {
            // Removes the stored registry key, so the account starts without remembered values.
            // The false argument keeps the call from throwing when the key is absent.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Mibemex\ActiveDirectory", false);
            using (var run = new MibemexRun())
            {
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, WindowsTab)
                    .Error("Insufficient Office Permissions")
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Click(f, "Cancel"))
                    .Run();
            }
            using (var run = new MibemexRun())
            {
                // Single quotes in the account are doubled, so the name stays one SQL string
                // literal. One row is inserted per office.
                run.Sql("INSERT INTO \"UserOffices\" SELECT '" + Account.Replace("'", "''") + "', \"OfficeID\" FROM \"Offices\"");
                string user = null;
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, WindowsTab)
                    .Then<frmNameConfirm>(f => f.Visible, f =>
                    {
                        var names = MibemexRun.All<TextBox>(f).ToArray();
                        names[0].Text = "Wanda";
                        names[1].Text = "";
                        MibemexRun.Click(f, "OK");   // stays open: the last name is empty
                    })
                    .Then<frmNameConfirm>(f => f.Visible, f =>
                    {
                        MibemexRun.All<TextBox>(f).ToArray()[1].Text = "Windows";
                        MibemexRun.Click(f, "OK");
                    })
                    .ChooseOffice()
                    .Then<frmMain>(f => f.SelectedUser != null, f => user = f.SelectedUser.UserDisplay)
                    .Run();
                // The confirmed first and last names give the display name in "Last, First" form.
                Assert.Equal("Windows, Wanda", user);
            }
        }
    }
}
