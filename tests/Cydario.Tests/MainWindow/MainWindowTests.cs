/*
 * Tests the main window after login: title, first screen, menus and timers for each license
 * choice, the screen buttons by service type, locking after the office's client timeout, the poll
 * and keep-alive, changing office or user, creating an office and sending visits to it, and
 * closing with an unsaved visit. The helpers reach private fields and methods by reflection.
 * Preference inserts or overwrites an office preference straight in the database, and Fill
 * prepares the Patient screen. Most tests store a ClientTimeout of -1 first; only the lock test
 * uses a positive one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cydario.Licensing;
using Cydario.Tests.Login;
using Cydario.User_Login;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.UIControls;
using Npgsql;
using Xunit;

namespace Cydario.Tests.MainWindow
{
    /// <summary>
    /// The main window from the program's start (evaluation, login) on the office database the
    /// setup step makes and the Provided database "mibemex_provided" that setup-db.sh loads.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Reads an instance field by name, public or not. A misspelled name makes GetField return
        /// null and the call throw.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Invokes an instance method by name. More than one overload with that name makes
        /// GetMethod throw AmbiguousMatchException.
        /// </summary>
        static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// The window counts as shown only once its Patient control is visible; a missing control
        /// gives false.
        /// </summary>
        static bool Shown(frmMain f) => f.Visible && f.ctrl_Patient?.Visible == true;

        /// <summary>
        /// Opens a new connection to this run's database for each statement. It returns the first
        /// column of the first row, or null when there is none. count(*) comes back as a long,
        /// which is why the checks compare with 1L and 0L.
        /// </summary>
        static object Sql(MibemexRun run, string sql)
        {
            using (var c = new NpgsqlConnection("Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=" + run.Database))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) return cmd.ExecuteScalar();
            }
        }

        /// <summary>Stores an office preference of the office before or while the program reads it.</summary>
        static void Preference(MibemexRun run, string name, string value) =>
            Sql(run, "INSERT INTO \"OfficePreferences\" SELECT \"OfficeID\", '" + name + "', '" + value + "', 1, now() FROM \"Offices\" " +
                "ON CONFLICT (\"OfficeID\", \"PreferenceName\") DO UPDATE SET \"PreferenceValue\" = EXCLUDED.\"PreferenceValue\"");

        /// <summary>Types a patient ID and picks the service type, so that the screens can be opened.</summary>
        static void Fill(frmMain f, int serviceTypeID)
        {
            MibemexRun.All<TextBox>(f.ctrl_Patient).First(t => t.Name == "txtPatientID").Text = "P1001";
            TreeView tree = ServiceTree(f);
            // Searches only top-level nodes and their direct children. First throws if no node's
            // tag has the wanted service type ID, and the cast throws if a tag is of another type.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()))
                .First(n => ((serviceSubservicePoint)n.Tag).serviceType.ServiceTypeID == serviceTypeID);
        }

        static TreeView ServiceTree(frmMain f) => MibemexRun.All<TreeView>(f.ctrl_Patient).First(t => t.Name == "lbxServiceType");

        /// <summary>
        /// Exactly one child of the container may be visible, or Single throws. Its type name is
        /// the screen name the assertions compare.
        /// </summary>
        static string Screen(frmMain f) => Field<frmContainer>(f, "frm_Container").Controls.Cast<Control>().Single(c => c.Visible).GetType().Name;

        [Fact]
        public void AfterLoginTheWindowShowsTheOfficeThePatientScreenAndTheProductsMenusAndTimers()
        {
            using (var run = new MibemexRun())
            {
                string title = null, screen = null;
                bool export = false, merge = false, polling = false;
                double poll = 0, active = 0;
                // The step waits until the Patient screen is visible before it reads the title,
                // screen, menus and timers.
                run.LogIn().Then<frmMain>(Shown, f =>
                {
                    title = f.Text;
                    screen = Screen(f);
                    export = Field<ToolStripMenuItem>(f, "exportOfficeToolStripMenuItem").Available;
                    merge = Field<ToolStripMenuItem>(f, "syncOfficeToolStripMenuItem").Available;
                    // All three timers must be running for polling to count as on.
                    polling = f.PollTimer.Enabled && f.ActiveTimer.Enabled && f.IdleTimer.Enabled;
                    poll = f.PollTimer.Interval;
                    active = f.ActiveTimer.Interval;
                }).Run();
                // The title must end with the office name, after a version number and a middle
                // part.
                Assert.Matches(@"^Mibemex P\.A\.T\.H\. [\d.]+ - .* - Main Office$", title);
                Assert.Equal("ctrlPatient", screen);
                // The first office may be exported and merged, and polls.
                Assert.True(export && merge && polling);
                // A new office starts with a poll every 30 seconds and a keep-alive every 60.
                Assert.Equal(new[] { 30000.0, 60000.0 }, new[] { poll, active });
            }
        }

        [Fact]
        public void SoloHasNoExportOrMergeAndNoPollingAndTheReportViewerClosesWithoutAsking()
        {
            using (var run = new MibemexRun())
            {
                bool export = true, merge = true, polling = true;
                // This run starts from the activation form and picks Solo before logging in
                // itself.
                run.Then<frmActivation>(f => f.Visible, f => { Field<RadioButton>(f, "rbttnSolo").Checked = true; MibemexRun.Click(f, "Continue Evaluation"); })
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword).ChooseOffice()
                    .Then<frmMain>(Shown, f =>
                    {
                        export = Field<ToolStripMenuItem>(f, "exportOfficeToolStripMenuItem").Available;
                        merge = Field<ToolStripMenuItem>(f, "syncOfficeToolStripMenuItem").Available;
                        // Either timer running fails the Solo check, unlike the first test, which
                        // needs all of them on.
                        polling = f.PollTimer.Enabled || f.ActiveTimer.Enabled;
                    }).Run();
                Assert.False(export || merge || polling);
            }
            using (var run = new MibemexRun())
            {
                // The second run picks the read-only report viewer. Closing its window with a
                // filled Patient screen must raise no dialog at all.
                run.Then<frmActivation>(f => f.Visible, f => MibemexRun.Click(f, "Read-Only Report Viewer"))
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword).ChooseOffice()
                    .Then<frmMain>(Shown, f => { Fill(f, 10001); f.Close(); }).Run();
                Assert.Empty(run.Unexpected);
            }
        }

        [Fact]
        public void TheScreenButtonsShowTheirScreensByServiceAndDecisionType()
        {
            using (var run = new MibemexRun())
            {
                Preference(run, "ClientTimeout", "-1");
                var seen = new System.Collections.Generic.List<string>();
                run.LogIn().Then<frmMain>(Shown, f =>
                {
                    // Fill runs again before each History click, so every service type starts from
                    // a filled Patient screen.
                    Fill(f, 3020);
                    f.bttnHistory.PerformClick();
                    seen.Add(Screen(f) + (f.bttnHistory.BackColor == Color.Maroon ? " maroon" : ""));
                    Fill(f, 3010);
                    f.bttnHistory.PerformClick();
                    seen.Add(Screen(f));
                    Fill(f, 10001);
                    f.bttnHistory.PerformClick();
                    seen.Add(Screen(f));
                    Field<Button>(f, "bttnExam").PerformClick();
                    // The suffix appears only if the History button stayed maroon after the move
                    // to Exam.
                    seen.Add(Screen(f) + (f.bttnHistory.BackColor == Color.Maroon ? " history still maroon" : ""));
                    Field<Button>(f, "bttnDecision").PerformClick();
                    // The decision screen's name is paired with the decision type the visit's
                    // final record holds once that screen is open.
                    seen.Add(Screen(f) + " " + f.Visit.Final.DecisionTypeID);
                    ((Button)f.bttnEnd).PerformClick();
                    seen.Add(Screen(f));
                    f.bttnPatient.PerformClick();
                    seen.Add(Screen(f));
                }).Run();
                // Traced in order: 3020 gives its history screen with a maroon button, 3010 a
                // second history screen and 10001 the plain one. Then come Exam, the decision
                // screen with type 3, End and Patient.
                Assert.Equal(new[] { "ctrlAWVHistory maroon", "ctrlIPPEHistory", "ctrlHistory", "ctrlExam", "ctrlAMADecision 3", "ctrlEnd", "ctrlPatient" }, seen);
            }
        }

        [Fact]
        public void AfterTheOfficesClientTimeoutTheWindowLocksAndOnlyTheRightPasswordTypedUnlocksIt()
        {
            using (var run = new MibemexRun())
            {
                // A positive client timeout locks the window after login, and the first step waits
                // for that lock before calling Redacted_Click by reflection. The unlock dialog is
                // expected after that call.
                Preference(run, "ClientTimeout", "1");
                string typed = null;
                run.LogIn()
                    .Then<frmMain>(f => Shown(f) && f.Locked, f => Call(f, "Redacted_Click", f, EventArgs.Empty))
                    .Then<frmUnlock>(f => f.Visible, f => { Tools.Xdotool.Type(MibemexRun.All<TextBox>(f).First(), "wrong"); MibemexRun.Click(f, "Unlock"); })
                    .Message("not correct")
                    .Then<frmUnlock>(f => f.Visible, f =>
                    {
                        // ClientTimeout goes back to -1, the value the other tests use, before the
                        // right password unlocks the window for the final typing step.
                        Preference(run, "ClientTimeout", "-1");
                        Tools.Xdotool.Type(MibemexRun.All<TextBox>(f).First(), MibemexRun.AdminPassword);
                        MibemexRun.Click(f, "Unlock");
                    })
                    .Then<frmMain>(f => Shown(f) && !f.Locked, f => typed = Tools.Xdotool.Type(MibemexRun.All<TextBox>(f.ctrl_Patient).First(t => t.Name == "txtPatientID"), "P7")).Run();
                // The text returned from typing into the patient ID box shows keystrokes reach the
                // window after unlocking.
                Assert.Equal("P7", typed);
            }
        }

        [Fact]
        public void ThePollReloadsTheOfficePreferencesAndTheKeepAliveRenewsTheLogin()
        {
            using (var run = new MibemexRun())
            {
                Preference(run, "ClientTimeout", "-1");
                // A polling interval and server timeout of 1 make both timers fire within the
                // test's waits. The first test shows new offices start at 30 and 60 seconds.
                Preference(run, "PollingInterval", "1");
                Preference(run, "ServerTimeout", "1");
                // Opposite extremes, so the final comparison fails unless both reads happened.
                DateTime first = DateTime.MaxValue, renewed = DateTime.MinValue;
                run.LogIn()
                    .Then<frmMain>(Shown, f =>
                    {
                        // The newest LastActive right after login is the baseline the keep-alive
                        // must pass.
                        first = (DateTime)Sql(run, "SELECT max(\"LastActive\") FROM \"Logins\"");
                        // Changed in the database while the window runs, so the next condition can
                        // only become true if a poll reloads the preferences.
                        Preference(run, "AllowPasswordChange", "0");
                    })
                    // The reload runs on the poll's background worker, which hides the item after it sets the value;
                    // a run whose item stays shown times out before the last step, leaving renewed unset.
                    .Then<frmMain>(f => f.Preferences.OfficePreferenceLookup["AllowPasswordChange"].PreferenceValue == "0" && !Field<ToolStripMenuItem>(f, "tsmiChangePassword").Available,
                        f => System.Threading.Thread.Sleep(1500))
                    .Then<frmMain>(f => true, f => renewed = (DateTime)Sql(run, "SELECT max(\"LastActive\") FROM \"Logins\"")).Run();
                // A later LastActive after the 1.5-second wait shows the keep-alive renewed the
                // login row.
                Assert.True(renewed > first);
            }
        }

        [Fact]
        public void ChangingTheOfficeGivesANewBlankVisitAndChangingTheUserTakesTheNewLogin()
        {
            using (var run = new MibemexRun())
            {
                Preference(run, "ClientTimeout", "-1");
                clsVisitMasterData before = null, after = null;
                string user = null, screen = null;
                bool treeAfterOffice = false, treeAfterUser = false;
                run.LogIn()
                    .Then<frmMain>(Shown, f =>
                    {
                        // Fill makes the current visit non-blank, so the office change has
                        // something to replace.
                        Fill(f, 10002);
                        // The reference is kept because the next step waits until the window holds
                        // a different visit object.
                        before = f.Visit;
                        Field<ToolStripMenuItem>(f, "chooseCreateChangeOfficesDepartmentsToolStripMenuItem").PerformClick();
                    })
                    .ChooseOffice()
                    .Then<frmMain>(f => f.Visit != before, f =>
                    {
                        after = f.Visit;
                        treeAfterOffice = ServiceTree(f).Enabled;
                        // Changing the user goes back through the login screen and the office
                        // choice before the last step.
                        Field<ToolStripMenuItem>(f, "changeUserConnectionToolStripMenuItem").PerformClick();
                    })
                    .Login(MibemexRun.Admin, MibemexRun.AdminPassword)
                    .ChooseOffice()
                    .Then<frmMain>(f => Shown(f) && !Application.OpenForms.OfType<frmUserLogin>().Any(), f =>
                    {
                        // Reached only once no login form is open, so SelectedUser and
                        // SelectedOffice come from the new login.
                        user = f.SelectedUser.UserName + " / " + f.SelectedOffice.Name;
                        treeAfterUser = ServiceTree(f).Enabled;
                        Fill(f, 10002);
                        f.bttnHistory.PerformClick();
                        screen = Screen(f);
                    }).Run();
                // The office change gives a new visit with its own ID and no patient.
                Assert.True(after.isNewVisit);
                Assert.NotEqual(before.VisitID, after.VisitID);
                Assert.Equal("", after.PatientID ?? "");
                Assert.Equal("Mibemex Administrator / Main Office", user);
                Assert.True(treeAfterOffice && treeAfterUser);
                // For service type 10002 after the user change, History still opens the plain
                // history screen.
                Assert.Equal("ctrlHistory", screen);
            }
        }

        /// <summary>Fills the Patient screen and saves the visit from the End screen's Finish; its ID.</summary>
        static MibemexRun SaveVisit(MibemexRun run, Func<frmMain, bool> ready, Action<string> saved) =>
            run.Then<frmMain>(f => ready(f) && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f =>
            {
                // The step runs only when no modal form is open. The visit ID goes to the caller
                // before saving because the window moves on to a new visit afterwards.
                Fill(f, 10002);
                saved(f.Visit.VisitID);
                // End opens the End screen, whose Finish button opens the finish form saved in the
                // next step.
                Screens.ScreenJobTests.Click(f, "End");
                Screens.ScreenJobTests.Click(f, "bttnFinish");
            }).Then<Cydario.Finish.frmFinish>(f => f.Visible, f => MibemexRun.Click(f, "Save"));

        [Fact]
        public void AnOfficeCreatedFromTheOfficeMenuIsChosenHoldsItsVisitsAndVisitsCanBeSentToIt()
        {
            using (var run = new MibemexRun())
            {
                Preference(run, "ClientTimeout", "-1");
                string first = null, second = null, listed = null, title = null;
                string[] offered = null;
                // The first visit is saved in Main Office. The office menu then opens, Create with
                // no name gives the prompt, and North Office is created.
                SaveVisit(run.LogIn(), Shown, id => first = id)
                    .Then<frmMain>(f => Shown(f) && f.Visit.VisitID != first, f => Field<ToolStripMenuItem>(f, "chooseCreateChangeOfficesDepartmentsToolStripMenuItem").PerformClick())
                    .Then<Mibemex.Security.Office_Login.frmOffices>(f => f.Visible, f => MibemexRun.Click(f, "Create"))
                    .Message("Please enter the name of the new office.")
                    .Then<Mibemex.Security.Office_Login.frmOffices>(f => f.Visible, f =>
                    {
                        // The office form has exactly one text box, the new office's name.
                        MibemexRun.All<TextBox>(f).Single().Text = "North Office";
                        MibemexRun.Click(f, "Create");
                        ListBox offices = MibemexRun.All<ListBox>(f).Single();
                        // Records the listed names and the selected text, showing both that the
                        // office was added and that it is selected.
                        listed = string.Join(", ", offices.Items.Cast<Mibemex.DataAccess.Office.Office.clsOfficesData>().Select(o => o.Name)) + " / " + offices.Text;
                        MibemexRun.Click(f, "OK");
                    });
                // Waits until the title ends with the new office and a blank new visit is shown.
                // title keeps whatever the condition last read.
                SaveVisit(run, f => (title = f.Text).EndsWith("North Office") && f.Visit.isNewVisit && (f.Visit.PatientID ?? "") == "", id => second = id)
                    .Then<frmMain>(f => Shown(f) && f.Visit.VisitID != second, f => Field<ToolStripMenuItem>(f, "chooseCreateChangeOfficesDepartmentsToolStripMenuItem").PerformClick())
                    .ChooseOffice()
                    .Then<frmMain>(f => f.Text.EndsWith(MibemexRun.Office) && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), f => MibemexRun.Menu(f, "Visit Summaries").PerformClick())
                    .Then<Cydario.Visit_Summaries.frmVisitSummaries>(f => f.Visible && MibemexRun.All<DataGridView>(f).Single().Rows.Count > 0, f =>
                    {
                        // Selects the first visit, saved in Main Office, and asks to send it to
                        // another office. The picker must offer only North Office.
                        VisitSummaries.VisitSummariesTests.Select(f, first);
                        VisitSummaries.VisitSummariesTests.Item(f, "Send Visit(s) to Another Office...");
                        MibemexRun.Click(f, "&Close");
                    })
                    .Then<Cydario.Visit_Summaries.frmOfficePicker>(f => f.Visible, f =>
                    {
                        offered = MibemexRun.All<CheckedListBox>(f).Single().Items.Cast<Mibemex.DataAccess.Office.Office.clsOfficesData>().Select(o => o.Name).ToArray();
                        MibemexRun.Click(f, "Cancel");
                    }).Run();
                Assert.Equal("Main Office, North Office / North Office", listed);
                Assert.EndsWith(" - North Office", title);
                // The second visit is stored under North Office.
                Assert.Equal("North Office", Sql(run, "SELECT o.\"Name\" FROM \"VisitMaster\" v JOIN \"Offices\" o ON o.\"OfficeID\" = v.\"OfficeID\" WHERE v.\"VisitID\" = '" + second + "'"));
                // Creating the office gives exactly one user access to it.
                Assert.Equal(1L, Sql(run, "SELECT count(*) FROM \"UserOffices\" u JOIN \"Offices\" o ON o.\"OfficeID\" = u.\"OfficeID\" WHERE o.\"Name\" = 'North Office'"));
                Assert.Equal(new[] { "North Office" }, offered);
            }
        }

        [Fact]
        public void ClosingAsksToSaveTheVisitCancelStaysAndNoLogsOut()
        {
            using (var run = new MibemexRun())
            {
                Preference(run, "ClientTimeout", "-1");
                bool stayed = false;
                // The first close, with a filled visit, asks about saving: Cancel keeps the window
                // open, and the second close answers No.
                run.LogIn()
                    .Then<frmMain>(Shown, f => { Fill(f, 10001); f.Close(); })
                    .Error("Mibemex", "Cancel")
                    .Then<frmMain>(f => f.Visible, f => { stayed = true; f.Close(); })
                    .Error("Mibemex", "&No").Run();
                Assert.True(stayed);
                // No rows remain in Logins, so closing without saving still logs the user out.
                Assert.Equal(0L, Sql(run, "SELECT count(*) FROM \"Logins\""));
                // The whole flow writes exactly one VisitMaster audit row of event class 2.
                Assert.Equal(1L, Sql(run, "SELECT count(*) FROM \"AuditTrails\" WHERE \"TableName\" = 'VisitMaster' AND \"EventClassID\" = 2"));
            }
        }
    }
}
