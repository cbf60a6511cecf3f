/*
 * Starts the program and opens InteliNote from its menu handler, then passes the trial message.
 * Once the editor window is visible, it records the editor's labels and whether the Editor entry
 * exists in MibemexVariables before and after closing it.
 */
using System.Linq;
using System.Windows.Forms;
using Cydario.Tests.Login;
using Mibemex;
using Mibemex_Document_Editor;
using Xunit;

namespace Cydario.Tests.Tools
{
    public class InteliNoteTests
    {
        [Fact]
        public void ToolsInteliNoteStartsItsTrialOpensTheStandInAndClosesBackToTheMainWindow()
        {
            using (var run = new MibemexRun())
            {
                string shown = null;
                bool registered = false, released = false;
                run.LogIn()
                    .Then<frmMain>(f => f.Text.EndsWith(MibemexRun.Office), f => Modal.Menu(f, "mnui_InteliNote_Click"))
                    .Message("Your Evaluation will Expire in 30 day(s)")
                    .Then<frmEditor>(f => f.Visible, f =>
                    {
                        shown = string.Join(" ", MibemexRun.All<Label>(f).Select(l => l.Text));
                        registered = MibemexVariables.DataExists("Editor");
                        f.Close();
                        // Checked right after Close, so the entry must be removed while the window
                        // closes.
                        released = !MibemexVariables.DataExists("Editor");
                    })
                    .Run();
                Assert.StartsWith("Stand-in for InteliNote", shown);
                Assert.True(registered && released);
            }
        }
    }
}
