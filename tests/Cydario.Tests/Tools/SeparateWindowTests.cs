using System.Linq;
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
                var shown = Modal.Answering(() =>
                {
                    Modal.Menu(main, "dataVersionToolStripMenuItem_Click");
                    Modal.Menu(main, "viewLogFileToolStripMenuItem_Click");
                }, f => f.Close());
                Assert.Contains("October 1, 2025", shown[0]);
                Assert.Equal("Log File Not Found", shown[1].Split(':')[0]);
                Modal.Menu(main, "licenseAgreementToolStripMenuItem_Click");
                Assert.Equal("Mibemex Help - License Agreement", System.Windows.Forms.Application.OpenForms.OfType<Mibemex.frmHelp>().Single().Text);
            }
        }
    }
}
