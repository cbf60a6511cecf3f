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
    }
}
