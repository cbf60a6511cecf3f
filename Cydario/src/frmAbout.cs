/*
 * Builds the Help > About dialog entirely in code: a fixed, centred 360 by 130 window showing the
 * program name, the version read from MibemexVariables under "mibemexVersion", and a one-line
 * description. The OK button returns DialogResult.OK and is also the AcceptButton, so pressing
 * Enter closes the dialog as well.
 */
using Mibemex;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario
{
    /// <summary>
    /// Help > About: the program's name and version.
    /// </summary>
    public class frmAbout : Form
    {
        public frmAbout()
        {
            Text = "About Mibemex";
            Icon = Properties.Resources.Mibemex_Icon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            Label lblAbout = new Label();
            lblAbout.Text = "Mibemex\nVersion " + MibemexVariables.GetData<string>("mibemexVersion")
                + "\n\nAudits the coding of medical visits.";
            lblAbout.Location = new Point(12, 12);
            lblAbout.Size = new Size(336, 75);
            Controls.Add(lblAbout);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(273, 95);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
    }
}
