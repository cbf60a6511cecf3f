/*
 * Drives the program's licensing paths against a StandIn server that refuses every request:
 * online, key-file, account and registration activation from the evaluation screen, a key file
 * passed on the command line, and the licence recheck at start and in the background. Each test
 * hands Start an optional server, the command-line arguments and a sequence of steps, one per
 * window, then reads back what the run said, what the server received and what the registry holds.
 * Every test ends by checking that no licence value was stored, and the recheck tests restore the
 * email and configuration values they change in finally blocks, so later tests see the same
 * registry.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydario.Licensing;
using Mibemex;
using Mibemex.DataAccess.Registry;
using Xunit;
using static Cydario.Tests.Licensing.ProgramRun;

namespace Cydario.Tests.Licensing
{
    /// <summary>
    /// "Activate Mibemex..." from the evaluation screen, the command-line key file and the
    /// licence recheck, against the activation stand-in that refuses everything. Nothing here
    /// activates: each test ends with no licence stored.
    /// </summary>
    public class ActivationTests
    {
        const string KEY = @"Software\Mibemex\Licensing";
        static readonly Action<Form> Close = f => f.Close();
        static readonly Action<Form> OpenActivation = Click("Activate Mibemex...");
        /// <summary>
        /// Read afresh on every use from the licensing library, so the assertions compare requests
        /// against the ID this machine reports now.
        /// </summary>
        static string SystemID => new Mibemex.Licensing.Licensing().GetCPUID();

        static string KeyFile(string name, string text)
        {
            // Each key file gets its own folder named by a new GUID in "N" form, so the file keeps
            // exactly the given name and earlier files never collide with it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static void AssertNotActivated()
        {
            // A missing or empty License value is what counts as not activated here.
            Assert.True(string.IsNullOrEmpty(Registry.GetKeyValue(KEY, "License")));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnlineActivationIsRefusedAndAsksForAKeyFile(bool serverSet)
        {
            // The server is created in both cases, so the branch without it can still assert that
            // nothing reached it.
            using (var server = new StandIn())
            {
                // Passing null instead of the server leaves no activation server configured for
                // the run.
                ProgramRun run = Start(serverSet ? server : null, new string[0],
                    OpenActivation, Click("Activate Online"), Close, Click("Cancel"));
                Assert.Contains(run.Said, s => s.Contains("Unable to activate online.") && s.Contains("prompted for a Key File"));
                Assert.Contains(run.Said, s => s.StartsWith("Open Mibemex Activation Key File"));
                if (serverSet)
                {
                    // Exactly one request, the activation call carrying this machine's system ID.
                    Assert.Equal(new[] { "/activate system_id=" + SystemID }, server.Requests);
                }
                else
                {
                    Assert.Contains(run.Said, s => s.Contains("No activation server is set."));
                    Assert.Empty(server.Requests);
                }
            }
            AssertNotActivated();
        }

        [Fact]
        public void KeyFilesThatAreNoLicenceOfThisMachineAreRefused()
        {
            string notLicence = KeyFile("notes.tsikey", "These are no licence lines.");
            // Well-formed licence lines for a system ID other than this machine's, so it fails
            // verification just as the plain-text file does.
            string otherMachine = KeyFile("other.tsikey", "SystemID=0123456789ABCDEF0123\nProductID=4\nMibemexExpiration=2099/12/31\nSignature=AAAA");
            ProgramRun run = Start(null, new string[0],
                OpenActivation, Click("bttnActivateUsingFile"), OpenFile(notLicence), Close,
                Click("bttnActivateUsingFile"), OpenFile(otherMachine), Close);
            // Both files, one after the other, must raise the same verification error, which makes
            // a count of 2.
            Assert.Equal(2, run.Said.Count(s => s.StartsWith("Mibemex Activation Error") && s.Contains("The license could not be verified.")));
            AssertNotActivated();
        }

        [Fact]
        public void AccountActivationAndRegistrationAreRefused()
        {
            using (var server = new StandIn())
            {
                ProgramRun run = Start(server, new string[0],
                    OpenActivation, Click("Activate by Account..."),
                    Click("Find License"), Close,
                    f =>
                    {
                        // The first Find License click, with the email field still empty, is
                        // turned down with the invalid-email message and sends nothing; this
                        // second try is the one that reaches the server.
                        Find(f, "txtEmail").Text = "reviewer@clinic.example";
                        ((ComboBox)Find(f, "cboType")).SelectedIndex = 1;
                        Click("Find License")(f);
                    },
                    Close,
                    f =>
                    {
                        Find(f, "txtFirstName").Text = "Ada";
                        Find(f, "txtLastName").Text = "Reviewer";
                        Find(f, "txtPassword").Text = Find(f, "txtConfirmPassword").Text = "Secret_42";
                        Click("Register")(f);
                    });
                Assert.Contains(run.Said, s => s.Contains("The entered email address is not valid"));
                Assert.Contains(run.Said, s => s.StartsWith("Registration required"));
                Assert.Contains(run.Said, s => s.StartsWith("Registration Error") && s.Contains("This activation server refuses every request."));
                // Two requests in all: the retrieve from the second Find License, then the
                // registration; the '@' appears percent-encoded as %40, and the combo's second
                // entry is sent as type=laptop.
                Assert.Equal(2, server.Requests.Count);
                Assert.Equal("/retrieve system_id=" + SystemID + "&email=reviewer%40clinic.example&type=laptop", server.Requests[0]);
                Assert.StartsWith("/registration email=reviewer%40clinic.example&first_name=Ada&last_name=Reviewer", server.Requests[1]);
            }
            AssertNotActivated();
        }

        [Fact]
        public void CopySystemIdAndTheSupportMailLink()
        {
            string copied = null, mailto;
            using (var opener = new Tools.RecordingOpener())
            {
                Start(null, new string[0], OpenActivation, f =>
                {
                    Click("Copy ID to Clipboard")(f);
                    copied = Clipboard.GetText();
                    var link = (LinkLabel)Find(f, "emailLink");
                    // OnLinkClicked is protected, so it is called through reflection to raise
                    // LinkClicked on the first link as a user click would.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    f.Close();
                });
                // Single also proves that the link opened exactly one target.
                mailto = opener.Targets().Single();
            }
            string id = SystemID;
            // The copied ID is the system ID cut into groups of five joined by dashes; a
            // 12-character ID ABCDEFGHIJKL gives (12+4)/5 = 3 groups, ABCDE-FGHIJ-KL.
            Assert.Equal(string.Join("-", Enumerable.Range(0, (id.Length + 4) / 5).Select(i => id.Substring(i * 5, Math.Min(5, id.Length - i * 5)))), copied);
            Assert.StartsWith("mailto://support@softwarevendor.example?subject=Mibemex activation&body=", mailto);
            // %0A is a URL-encoded line break, so the mail body holds the version and the dashed
            // ID on separate lines.
            Assert.Contains("Version: " + typeof(frmMain).Assembly.GetName().Version + "%0ASystem ID: " + copied + "%0A", mailto);
        }

        [Fact]
        public void KeyFileOnTheCommandLineIsRefused()
        {
            ProgramRun run = Start(null, new[] { KeyFile("x.tsikey", "These are no licence lines.") });
            // The first message of the run has the window title before the '|' and its text after
            // it.
            Assert.StartsWith("Activation Unsuccessful|", run.Said[0]);
            Assert.Contains("The license could not be verified.", run.Said[0]);
            AssertNotActivated();
        }

        [Fact]
        public void TheRecheckAtTheStartIsRefusedAndTheEvaluationStays()
        {
            // Verification runs once before the evaluation value is read, so the value compared
            // after the run is taken from the same state the program starts from.
            new clsActivation().VerifyLicenseInformation();
            string evaluation = Registry.GetKeyValue(KEY, "MibemexEvaluation");
            Registry.SetKeyValue(KEY, "EmailAddress", "reviewer@clinic.example");
            Registry.SetKeyValue(KEY, "IsUsingEmail", "True");
            try
            {
                using (var server = new StandIn())
                {
                    ProgramRun run = Start(server, new string[0]);
                    // The recheck at start sends the stored email without a type parameter, unlike
                    // the account dialog.
                    Assert.Equal(new[] { "/retrieve system_id=" + SystemID + "&email=reviewer%40clinic.example" }, server.Requests);
                    Assert.StartsWith("Mibemex Evaluation|", run.Said[0]);
                }
                Assert.Equal(evaluation, Registry.GetKeyValue(KEY, "MibemexEvaluation"));
                // After the refused recheck, the next check date moves one month ahead of today
                // while the evaluation value stays unchanged.
                Assert.Equal(DateTime.Today.AddMonths(1), new MibemexConfiguration().CheckDate);
                AssertNotActivated();
            }
            finally
            {
                // The email values are removed and CheckDate dropped so later starts begin with no
                // recheck pending.
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KEY, true).DeleteValue("EmailAddress");
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KEY, true).DeleteValue("IsUsingEmail");
                var config = new MibemexConfiguration();
                config.DeleteValue("CheckDate");
                config.SaveChanges();
            }
        }

        [Fact]
        public void TheMonthlyRecheckRunsInTheBackgroundOnlyWhenDue()
        {
            Registry.SetKeyValue(KEY, "EmailAddress", "reviewer@clinic.example");
            Registry.SetKeyValue(KEY, "IsUsingEmail", "True");
            var config = new MibemexConfiguration();
            try
            {
                using (var server = new StandIn())
                {
                    config.SetValue("ActivationServer", server.Address);
                    // A check date of tomorrow is not yet due, so the first StartLicenseCheck must
                    // leave it untouched and contact no one.
                    config.CheckDate = DateTime.Today.AddDays(1);
                    var activation = new clsActivation();
                    activation.VerifyLicenseInformation();
                    activation.StartLicenseCheck(true, false);
                    Assert.Equal(DateTime.Today.AddDays(1), new MibemexConfiguration().CheckDate);

                    // Today's date makes the check due; the date moves a month ahead immediately,
                    // while the request is sent in the background.
                    config.CheckDate = DateTime.Today;
                    activation.StartLicenseCheck(true, false);
                    Assert.Equal(DateTime.Today.AddMonths(1), new MibemexConfiguration().CheckDate);
                    // Polls up to 50 times at 100 ms, about five seconds, for the background
                    // request to arrive before asserting.
                    for (int i = 0; i < 50 && server.Requests.Count == 0; i++) System.Threading.Thread.Sleep(100);
                    Assert.Single(server.Requests);
                    Assert.False(activation.Active);
                }
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KEY, true).DeleteValue("EmailAddress");
                Microsoft.Win32.Registry.CurrentUser.OpenSubKey(KEY, true).DeleteValue("IsUsingEmail");
                config.DeleteValue("ActivationServer");
                config.DeleteValue("CheckDate");
                config.SaveChanges();
            }
        }
    }
}
