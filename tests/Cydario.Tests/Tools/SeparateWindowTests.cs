/*
 * Drives the main window's menu handlers through Modal.Menu, which calls the private handlers by
 * reflection. Modal.Answering records each modal window that opens as its title, a colon, and the
 * text of its controls, and hands the window to a callback that dismisses it. Calls the program
 * makes to the system opener are captured by RecordingOpener.
 */
using System;
using System.IO;
using System.Linq;
using Mibemex;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class SeparateWindowTests
    {
        [Fact]
        public void InteliCurveOpensDuringItsTrialAndClosesBackToTheMainWindow()
        {
            using (var main = new frmMain())
            {
                // The InteliCurve window is answered by clicking Close, and Single fails unless
                // exactly one modal window was recorded.
                var shown = Modal.Answering(() => Modal.Menu(main, "mnui_Intelicurve_Click"), f => Modal.Click(f, "Close"));
                Assert.StartsWith("InteliCurve: Stand-in for InteliCurve", shown.Single());
            }
        }

        [Fact]
        public void HelpDisclaimerShowsTheDisclaimer()
        {
            using (var main = new frmMain())
            {
                var shown = Modal.Answering(() => Modal.Menu(main, "disclaimerToolStripMenuItem_Click"), f => Modal.Click(f, "OK"));
                Assert.StartsWith("Disclaimer: The codes Mibemex calculates", shown.Single());
            }
        }

        [Fact]
        public void HelpDataVersionLicenceAndAMissingLogFile()
        {
            using (var main = new frmMain())
            {
                // Both handlers run inside one Answering call, so shown lists their windows in
                // order of opening, the data version first and then the missing-log message, each
                // closed with Close.
                var shown = Modal.Answering(() =>
                {
                    Modal.Menu(main, "dataVersionToolStripMenuItem_Click");
                    Modal.Menu(main, "viewLogFileToolStripMenuItem_Click");
                }, f => f.Close());
                Assert.Contains("October 1, 2025", shown[0]);
                // Split keeps the text before the first colon, which is the window title.
                Assert.Equal("Log File Not Found", shown[1].Split(':')[0]);
                // The handler returns while the help window is still open, so the window is found
                // among the open forms.
                Modal.Menu(main, "licenseAgreementToolStripMenuItem_Click");
                Assert.Equal("Mibemex Help - License Agreement", System.Windows.Forms.Application.OpenForms.OfType<Mibemex.frmHelp>().Single().Text);
            }
        }

        [Fact]
        public void AnExportFileAtTheStartOffersTheLoadAndTheMergeHelpPages()
        {
            string[] pages = null;
            // Each link's protected OnLinkClicked is invoked as a click would be, and the title of
            // the one open frmHelp is read. Single fails if each link leaves its own help window
            // open.
            Licensing.ProgramRun.Start(null, new[] { "office.ited" }, f =>
            {
                pages = new[] { "lnklblShowHelpLoadOffice", "lnklblShowHelpMergeOffice" }.Select(link =>
                {
                    typeof(System.Windows.Forms.LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(Licensing.ProgramRun.Find(f, link), new object[] { new System.Windows.Forms.LinkLabelLinkClickedEventArgs(null) });
                    return System.Windows.Forms.Application.OpenForms.OfType<Mibemex.frmHelp>().Single().Text;
                }).ToArray();
                Licensing.ProgramRun.Click("Okay")(f);
            });
            Assert.Equal(new[] { "Mibemex Help - Load an Office", "Mibemex Help - Merge an Office" }, pages);
        }

        [Fact]
        public void TheLogFileTheManualASavedReportAndCodingResourcesGoToTheSystemOpener()
        {
            // The log file is written first so the view-log handler finds it and hands its path to
            // the opener.
            string log = MibemexVariables.MibemexDirectory + "mibemex.log";
            string report = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllText(log, "logged");
            File.WriteAllText(report, "a,b");
            // While RecordingOpener lives, its recording xdg-open comes first on the PATH, and
            // Dispose restores the old PATH.
            using (var opener = new RecordingOpener())
            using (var main = new frmMain())
            {
                Modal.Menu(main, "viewLogFileToolStripMenuItem_Click");
                Modal.Menu(main, "mibemexUsersManualToolStripMenuItem_Click");
                Modal.Answering(() => Modal.Menu(main, "retrievedSavedReportsToolStripMenuItem_Click"), Licensing.ProgramRun.OpenFile(report));
                Modal.Menu(main, "tsmiGuidelines_Click");
                // Targets waits until four targets have been recorded. Both lists are sorted, so
                // the order in which targets were handed over does not matter.
                Assert.Equal(new[] { log, Path.GetFullPath("Help/Mibemex_Manual.pdf"), report, "http://mibemex.com/coding-resources" }.OrderBy(t => t), opener.Targets(4).OrderBy(t => t));
            }
            File.Delete(report);
        }
    }
}
