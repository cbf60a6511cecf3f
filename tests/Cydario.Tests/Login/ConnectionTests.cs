/*
 * Tests how the login screen handles database connection settings: a typed connection that can't
 * be opened, a connection file passed on the command line, a file imported from the menu, and
 * switching or removing recent connections. Each test lists the expected screens in order on a
 * test run and then runs it. Afterwards it checks the stored configuration, so a passing test
 * shows which connection the flow left saved. Connection and ConnectionFile build the eight values
 * the connection dialog takes. ConnectionFile writes them as one encrypted XML row to a temporary
 * file, which the calling test deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Cydario.User_Login;
using Mibemex;
using Mibemex.Security.Administration;
using Xunit;

namespace Cydario.Tests.Login
{
    public class ConnectionTests
    {
        /// <summary>
        /// Sets the form's text boxes in the order the harness returns them, one value per box.
        /// Boxes beyond the values keep their text, and more values than boxes throws on the index.
        /// </summary>
        static void Type(Form f, params string[] values)
        {
            var boxes = MibemexRun.All<TextBox>(f).ToArray();
            for (int i = 0; i < values.Length; i++) boxes[i].Text = values[i];
        }

        /// <summary>
        /// The order matches both the dialog's boxes and the keys in ConnectionFile: path,
        /// database, user name and password of the office database, then the same four for the
        /// Provided database. Only the office database varies.
        /// </summary>
        static string[] Connection(string database) =>
            new[] { "localhost,5432", database, "mibemex", "mibemex", "localhost,5432", "mibemex_provided", "mibemex", "mibemex" };

        static string ConnectionFile(string database)
        {
            string[] keys = { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword", "ProvidedPath", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword" };
            // Zip pairs keys and values by position, so both arrays must keep the same order and
            // length. Every value is encrypted before it becomes an attribute of the single row
            // element.
            var row = new XElement("row", keys.Zip(Connection(database), (k, v) => new XAttribute(k, Mibemex.Encryption.Encryption.Encrypt(v))));
            // The Windows authentication flag is stored encrypted as "false", so the file
            // describes a connection that uses the user names and passwords above.
            row.Add(new XAttribute("IsWindowsAuthentication", Mibemex.Encryption.Encryption.Encrypt("false")));
            // A new GUID name in the temp folder keeps tests from sharing a file. The caller owns
            // the file and must delete it.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tsicn");
            row.Save(path);
            return path;
        }

        [Fact]
        public void AConnectionToNothingShowsTheErrorAndKeepsTheOldOne()
        {
            using (var run = new MibemexRun())
            {
                // Set only by the last login-screen step; it stays 0 if the chain never gets
                // there, and the count check fails.
                int users = 0;
                // Opens Connection Settings and types a different server into the first box only.
                // It confirms, expects the "could not be opened" message, cancels the dialog and
                // reads the user list back on the login screen.
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Menu(f, "Connection Settings").PerformClick())
                    .Then<frmConnectionOptions>(f => f.Visible, f => { Type(f, "localhost,5999"); MibemexRun.Click(f, "OK"); })
                    .Message("could not be opened")
                    .Then<frmConnectionOptions>(f => f.Visible, f => MibemexRun.Click(f, "Cancel"))
                    .Then<frmUserLogin>(f => f.Visible, f => { users = MibemexRun.All<ComboBox>(f).First().Items.Count; MibemexRun.Click(f, "Cancel"); })
                    .Run();
                // A filled user list shows the login screen still reads the old database after the
                // failed attempt.
                Assert.Equal(3, users);
                // Both the value held by the running program and the saved configuration keep the
                // old connection, so the typed one was never stored.
                Assert.Equal("localhost,5432", MibemexVariables.GetData<string>("OfficePath"));
                Assert.Equal(run.Database, new MibemexConfiguration().GetValue("OfficeDatabase", true));
            }
        }

        [Fact]
        public void AConnectionFileOnTheCommandLineBecomesTheSavedConnection()
        {
            // With no saved connection at start, the only source of one is the file passed as the
            // program's argument.
            using (var run = new MibemexRun(saveConnection: false))
            {
                string file = ConnectionFile(run.Database);
                run.LogIn().Then<frmMain>(f => f.SelectedUser != null, f => { }).Run(file);
                // Deleted before the check, so a failing assertion doesn't leave the temp file
                // behind.
                File.Delete(file);
                // The configuration now holds the file's database, so the file was saved as the
                // connection and not only used for this session.
                Assert.Equal(run.Database, new MibemexConfiguration().GetValue("OfficeDatabase", true));
            }
        }

        [Fact]
        public void AnUnreadableConnectionFileOnTheCommandLineShowsTheUnhandledExceptionDialog()
        {
            // Plain text that isn't XML, so reading it as a connection file fails at its first
            // character.
            string bad = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tsicn");
            File.WriteAllText(bad, "not a connection");
            // Filled by the dialog callback; the default of 0 by 0 fails the size check if the
            // dialog never appears.
            System.Drawing.Size size = default;
            // The action runs with each modal dialog answered by the callback, which records the
            // client size and closes it. The result is read below as the dialog texts, and exactly
            // one is expected.
            var shown = Tools.Modal.Answering(() =>
            {
                try
                {
                    // Calls the program's entry point directly, with the bad file as its single
                    // argument. Reflection wraps whatever escapes Main in
                    // TargetInvocationException.
                    typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new[] { bad } });
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    // As the runtime does with an exception that leaves Main: the handler Main registered gets it.
                    typeof(frmMain).Assembly.GetType("Cydario.Program").GetMethod("Application_UnhandledException", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                        .Invoke(null, new object[] { AppDomain.CurrentDomain, new UnhandledExceptionEventArgs(e.InnerException, true) });
                }
            }, f => { size = f.ClientSize; f.Close(); });
            File.Delete(bad);
            Assert.StartsWith("Mibemex: ", shown.Single());
            // The dialog carries the inner exception's message, here the XML parser's error for a
            // file that isn't XML.
            Assert.Contains("Unhandled Exception (Data at the root level is invalid.", shown.Single());
            Assert.Contains("If you continue having this issue, please contact 1-800-555-0100.", shown.Single());
            // The dialog must be laid out larger than 400 by 80 client pixels so that its text
            // fits. The message shows the actual size.
            Assert.True(size.Width > 400 && size.Height > 80, size.ToString());
        }

        [Fact]
        public void ConnectionFilesFromTheMenuLoadOrAreRefused()
        {
            // Each run brings its own database: other supplies the database the imported file
            // points to, and run is the one the program starts on.
            using (var other = new MibemexRun())
            using (var run = new MibemexRun())
            {
                // GetTempFileName creates an empty file with a unique name, which the next line
                // fills with text that isn't a connection file.
                string good = ConnectionFile(other.Database), bad = Path.GetTempFileName();
                File.WriteAllText(bad, "not a connection");
                // Drives the Open File dialog by typing the path into its file name box and
                // pressing Open.
                Action<Form, string> open = (f, path) =>
                {
                    // The exact type check excludes ComboBox subclasses, so only a plain drop-down
                    // ComboBox, the file name box, matches.
                    MibemexRun.All<ComboBox>(f).First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                    // Captions are compared with & removed, because an access-key marker may sit
                    // anywhere in the button's text.
                    MibemexRun.All<Button>(f).First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                };
                // Imports the bad file first and expects a Connection error with the invalid-file
                // label, then imports the good one. The last step waits until the program's office
                // database has switched to other's before cancelling.
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Menu(f, "Import Connection Settings ...").PerformClick())
                    .Then<Form>(f => f.Visible && f.Text == "Open Mibemex Connection File", f => open(f, bad))
                    .Error("Connection", "OK", e => Assert.Contains("The connection file is invalid.", MibemexRun.All<Label>(e).Select(l => l.Text)))
                    .Then<frmUserLogin>(f => f.Visible, f => MibemexRun.Menu(f, "Import Connection Settings ...").PerformClick())
                    .Then<Form>(f => f.Visible && f.Text == "Open Mibemex Connection File", f => open(f, good))
                    .Then<frmUserLogin>(f => f.Visible && MibemexVariables.GetData<string>("OfficeDatabase") == other.Database, f => MibemexRun.Click(f, "Cancel"))
                    .Run();
                File.Delete(good);
                File.Delete(bad);
                // The import is written to the saved configuration, not only applied to the
                // running session.
                Assert.Equal(other.Database, new MibemexConfiguration().GetValue("OfficeDatabase", true));
            }
        }

        [Fact]
        public void RecentConnectionsCanBeSelectedAndRemoved()
        {
            using (var other = new MibemexRun())
            using (var run = new MibemexRun())
            {
                // Stores both databases as recent connections, other's first and run's last. The
                // checks below expect run's to be the checked entry at start.
                new clsAdministrationXML(null).SetConnection("localhost,5432", other.Database, "mibemex", "mibemex", "localhost,5432", "mibemex_provided", "mibemex", "mibemex", true, false);
                new clsAdministrationXML(null).SetConnection("localhost,5432", run.Database, "mibemex", "mibemex", "localhost,5432", "mibemex_provided", "mibemex", "mibemex", true, false);
                // Recent connections appear in the Database menu as path, " - ", database.
                string mine = "localhost,5432 - " + run.Database, theirs = "localhost,5432 - " + other.Database;
                string checkedBefore = null, checkedAfter = null;
                string[] left = null;
                run.Evaluation()
                    .Then<frmUserLogin>(f => f.Visible, f =>
                    {
                        // Single requires exactly one checked entry, both before and after the
                        // selection.
                        checkedBefore = MibemexRun.Menu(f, "Database").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Checked).Text;
                        MibemexRun.Menu(f, theirs).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Select").PerformClick();
                        checkedAfter = MibemexRun.Menu(f, "Database").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Checked).Text;
                        // Removes the connection that was current before other's was selected,
                        // which should leave one entry.
                        MibemexRun.Menu(f, mine).DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == "Remove").PerformClick();
                        left = MibemexRun.Menu(f, "Database").DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
                        MibemexRun.Click(f, "Cancel");
                    })
                    .Run();
                Assert.Equal(mine, checkedBefore);
                Assert.Equal(theirs, checkedAfter);
                Assert.Equal(new[] { theirs }, left);
                // Searching the raw Connections XML shows the removal reached the saved
                // configuration and not only the menu.
                Assert.DoesNotContain(run.Database, new MibemexConfiguration().GetXML("Connections", false).ToString());
            }
        }
    }
}
