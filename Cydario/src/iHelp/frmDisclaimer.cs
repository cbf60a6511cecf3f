/*
 * Builds a small fixed-size dialog entirely in code that shows a disclaimer paragraph and one OK
 * button. Because the button carries DialogResult.OK, pressing it while the form is shown with
 * ShowDialog closes the form and hands that result back to the caller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cydario.iHelp
{
    /// <summary>
    /// Help > Disclaimer.
    /// </summary>
    public class frmDisclaimer : Form
    {
        public frmDisclaimer()
        {
            Text = "Disclaimer";
            Icon = Properties.Resources.Mibemex_Icon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            // CenterParent only takes effect when the form is shown with an owner, as ShowDialog
            // does.
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 170);

            Label lblDisclaimer = new Label();
            lblDisclaimer.Text = "The codes Mibemex calculates are a guide for reviewing the documentation of a visit. "
                + "They do not replace the judgement of the reviewer, who remains responsible for the codes billed.";
            lblDisclaimer.Location = new Point(12, 12);
            // A code-created Label does not auto-size, so this fixed box (400 wide minus a
            // 12-pixel margin on each side) makes the long text wrap within it.
            lblDisclaimer.Size = new Size(376, 110);
            Controls.Add(lblDisclaimer);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(313, 135);
            Controls.Add(btnOK);
            // Makes the Enter key press OK as well.
            AcceptButton = btnOK;
        }
    }
}
