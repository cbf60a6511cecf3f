/*
 * Tests the update features against a served folder. The menu handlers of frmMain run by
 * reflection while Modal.Answering records and answers each modal window, and the code-set update
 * is checked by querying the provided database directly. Tests that change the UpdateServer value
 * or the ChangelogSeen registry value set it back to empty at the end.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.MainWindow;
using Mibemex.DataAccess.Downloader;
using Mibemex.DataAccess.Office.Versioning;
using Mibemex.Dialog.DialogInfo;
using Npgsql;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class UpdateTests
    {
        /// <summary>
        /// A JSON array left open: each test appends more entries and the closing bracket, so 11.0
        /// is the entry the changelog tests share.
        /// </summary>
        const string Changelog = "[{\"version\":\"11.0\",\"DateString\":\"January 2026\",\"database\":\"1.0\",\"issues\":[\"Audit log\"]}";

        [Fact]
        public void CheckForUpdatesOffersANewerVersion()
        {
            using (var folder = new UpdateFolder())
            using (var main = new frmMain())
            {
                folder.Write("changelog.json", Changelog + ",{\"version\":\"99.0\",\"DateString\":\"2030\",\"database\":\"2.0\",\"issues\":[\"New screen\"]}]");
                // Declines the offer with No; shown holds one "title: control texts" entry per
                // modal window, so Single demands exactly one window and the text before the first
                // colon is its title.
                var shown = Modal.Answering(() => Modal.Menu(main, "checkForUpdatesToolStripMenuItem_Click"), f => Modal.Click(f, "&No"));
                Assert.Equal("Mibemex Update Available", shown.Single().Split(':')[0]);
                Assert.Contains("99.0", shown[0]);
            }
        }

        [Fact]
        public void CheckForUpdatesWithNothingNewerSaysSo()
        {
            using (var folder = new UpdateFolder())
            using (new ProvidedDatabase())
            using (var main = new frmMain())
            {
                folder.Write("changelog.json", Changelog + "]");
                // With the provided version at 1.0 and the served changelog's highest entry at
                // 11.0, the expected answer is that nothing newer exists.
                folder.Write("provided/version.txt", "1.0");
                var shown = Modal.Answering(() => Modal.Menu(main, "checkForUpdatesToolStripMenuItem_Click"), f => Modal.Click(f, "OK"));
                Assert.Contains("No newer version is reported by the update server", shown.Single());
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CheckForUpdatesReportsAMissingOrDownServer(bool serverSet)
        {
            UpdateFolder.SetServer(serverSet ? "http://127.0.0.1:9" : "");
            using (var main = new frmMain())
            {
                var shown = Modal.Answering(() => Modal.Menu(main, "checkForUpdatesToolStripMenuItem_Click"), f => Modal.Click(f, "OK"));
                Assert.Contains("could not be read from the update server", shown.Single());
                Assert.Equal(!serverSet, shown[0].Contains("No update server is set"));
            }
            UpdateFolder.SetServer("");
        }

        /// <summary>
        /// Runs the code-set update with a throwaway owner form, answering each modal question with
        /// Yes, and returns the three out values.
        /// </summary>
        static (bool aborted, bool error, DialogInfo di) RunCodeSetUpdate()
        {
            bool aborted = false, error = false;
            DialogInfo di = null;
            using (var owner = new Form())
            {
                Modal.Answering(() => new clsProvidedUpdater().RunUpdateProcess(owner, null, out aborted, out error, out di), f => Modal.Click(f, "&Yes"));
            }
            return (aborted, error, di);
        }

        static object Query(ProvidedDatabase provided, string sql)
        {
            using (var c = new NpgsqlConnection("Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=" + provided.Name))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void CodeSetUpdateReplacesTheProvidedRows()
        {
            using (var folder = new UpdateFolder())
            using (var provided = new ProvidedDatabase())
            {
                folder.Write("provided/version.txt", "2.0");
                folder.Write("provided/update.json", "{\"Modifiers\":[{\"Modifier\":\"25\",\"BeginDate\":\"2000-01-01\",\"EndDate\":\"9999-12-31\"},"
                    + "{\"Modifier\":\"FT\",\"BeginDate\":\"2024-01-01\",\"EndDate\":\"9999-12-31\"}],"
                    + "\"RiskElements\":[{\"ElementID\":1,\"Element\":\"Rest\",\"BeginDate\":\"2000-01-01\",\"EndDate\":\"9999-12-31\"}]}");
                var (aborted, error, di) = RunCodeSetUpdate();
                Assert.True(aborted && !error && di.DlgType == DialogType.Success);
                // One string sums up the result: version, modifiers in name order joined by
                // commas, then the risk element count, so 2.0, 25 and FT, and 1 row give "2.0
                // 25,FT 1".
                Assert.Equal("2.0 25,FT 1", Query(provided, "SELECT (SELECT version FROM databaseversion) || ' ' || string_agg(\"Modifier\", ',' ORDER BY \"Modifier\") "
                    + "|| ' ' || (SELECT count(*) FROM \"RiskElements\") FROM \"Modifiers\""));
            }
        }

        [Fact]
        public void FailedCodeSetUpdateLeavesTheRowsAsTheyWere()
        {
            using (var folder = new UpdateFolder())
            using (var provided = new ProvidedDatabase())
            {
                const string state = "SELECT (SELECT version FROM databaseversion) || ' ' || count(*) FROM \"Modifiers\"";
                object before = Query(provided, state);
                folder.Write("provided/version.txt", "2.0");
                // The single modifier carries an extra NoSuchColumn field, so the update is
                // expected to end in an error dialog with the version and modifier count
                // unchanged.
                folder.Write("provided/update.json", "{\"Modifiers\":[{\"Modifier\":\"FT\",\"NoSuchColumn\":\"x\"}]}");
                var (aborted, error, di) = RunCodeSetUpdate();
                Assert.True(!aborted && error && di.DlgType == DialogType.Error);
                Assert.Equal(before, Query(provided, state));
            }
        }

        [Fact]
        public void WhatsNewShowsTheServedChangelogAndTheNoticeWaitsForANewerOne()
        {
            using (var folder = new UpdateFolder())
            using (var main = new frmMain())
            {
                folder.Write("changelog.json", Changelog + ",{\"version\":\"10.5\",\"issues\":[\"Reports\"]},{\"version\":\"99.0\",\"issues\":[\"Later\"]}]");
                // With 10.5 marked as seen and 11.0 and 99.0 served, the notice is expected; after
                // the window is viewed it is expected no longer, though 99.0 is still served.
                Mibemex.DataAccess.Registry.Registry.SetKeyValue(@"Software\Mibemex\Office", "ChangelogSeen", "10.5");
                Assert.True(clsChangelog.ShouldShowNotice());
                string[] tabs = null;
                Modal.Answering(() => Modal.Menu(main, "tsmiChangelog_Click"), f =>
                {
                    // The Combined View page leads to its parent TabControl, whose page titles are
                    // read; closing the window lets the handler return and the job end.
                    tabs = ((TabControl)Login.MibemexRun.Find(f, "Combined View").Parent).TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                    f.Close();
                });
                Assert.Equal(new[] { "Combined View", "11.0", "10.5" }, tabs);
                Assert.False(clsChangelog.ShouldShowNotice());
                Mibemex.DataAccess.Registry.Registry.SetKeyValue(@"Software\Mibemex\Office", "ChangelogSeen", "");
            }
        }
    }
}
