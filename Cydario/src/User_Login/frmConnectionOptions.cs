/*
 * Builds a settings dialog with eight text boxes for the office and Provided database connections,
 * each filled from MibemexVariables under its key, plus a Windows-authentication check box. OK
 * passes the entered values to clsAdministrationXML.SetConnection. If SetConnection reports that
 * the connection opened, the dialog closes with OK. Otherwise the connection and IsValidConnection
 * flag captured before the call are put back, a warning is shown, and the dialog stays open for
 * another try.
 */
using System;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security.Administration;

namespace Cydario.User_Login
{
    /// <summary>
    /// Connection settings: the office and Provided databases. OK keeps the new connection once it
    /// opens; a connection that does not open is not kept.
    /// </summary>
    public class frmConnectionOptions : Form
    {
        public event EventHandler onUnlock;

        /// <summary>
        /// KEYS and LABELS are parallel arrays: index i of each describes the same row.
        /// bttnOK_Click reads the boxes by position (0–3 office, 4–7 Provided, with 3 and 7 the
        /// passwords), so the order must not change.
        /// </summary>
        private static readonly string[] KEYS = { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword", "ProvidedPath", "ProvidedDatabase", "ProvidedUsername", "ProvidedPassword" };
        private static readonly string[] LABELS = { "Office server:", "Office database:", "Office user:", "Office password:", "Provided server:", "Provided database:", "Provided user:", "Provided password:" };
        private readonly TextBox[] textBoxes = new TextBox[KEYS.Length];
        private readonly CheckBox chkWindowsAuthentication = new CheckBox { Text = "Windows authentication", AutoSize = true };

        public frmConnectionOptions(clsOfficesData office, iLoginUser user, frmUserLogin login, bool fromMainWindow, bool connectionRequired)
        {
            Text = "Connection Settings";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(360, 330);

            for (int i = 0; i < KEYS.Length; i++)
            {
                // Rows step down 30 pixels each. The keys ending in "Password" (indexes 3 and 7)
                // mask their text. A setting that is missing shows as an empty box.
                textBoxes[i] = new TextBox { Left = 125, Top = 12 + i * 30, Width = 220, Text = MibemexVariables.GetData<string>(KEYS[i]) ?? "", UseSystemPasswordChar = KEYS[i].EndsWith("Password") };
                Controls.Add(new Label { Text = LABELS[i], Left = 12, Top = 15 + i * 30, AutoSize = true });
                Controls.Add(textBoxes[i]);
            }
            chkWindowsAuthentication.Checked = MibemexVariables.GetData<bool>("IsWindowsAuthentication");
            // The check box takes the row after the last text box: 12 + 8 × 30 = 252.
            chkWindowsAuthentication.Location = new System.Drawing.Point(125, 12 + KEYS.Length * 30);
            Controls.Add(chkWindowsAuthentication);

            var bttnOK = new Button { Text = "OK", Left = 189, Top = 290 };
            // Cancel closes through its DialogResult alone. OK has no DialogResult, so its handler
            // decides whether the dialog closes.
            var bttnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 270, Top = 290 };
            Controls.AddRange(new Control[] { bttnOK, bttnCancel });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
            bttnOK.Click += bttnOK_Click;
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            // The current connection and validity flag are read before SetConnection runs, because
            // they are what gets restored if the new connection fails to open.
            clsConnection previous = frmUserLogin.GetCurrentConnection();
            bool previousValid = MibemexVariables.GetData<bool>("IsValidConnection");
            Cursor = Cursors.WaitCursor;
            // Server, database and user names are trimmed, but passwords are passed as typed, so
            // spaces at either end of a password reach SetConnection unchanged.
            bool opened = new clsAdministrationXML(this).SetConnection(textBoxes[0].Text.Trim(), textBoxes[1].Text.Trim(), textBoxes[2].Text.Trim(), textBoxes[3].Text,
                textBoxes[4].Text.Trim(), textBoxes[5].Text.Trim(), textBoxes[6].Text.Trim(), textBoxes[7].Text, true, chkWindowsAuthentication.Checked);
            Cursor = Cursors.Default;
            if (opened)
            {
                // Setting DialogResult on a modal form closes it, so a successful OK ends the
                // dialog here.
                DialogResult = DialogResult.OK;
                return;
            }
            // After a failure the captured connection and IsValidConnection value are put back
            // before the warning, and the dialog stays open.
            frmUserLogin.ResetConnection(previous);
            MibemexVariables.SetData("IsValidConnection", previousValid);
            MessageBox.Show(this, "The database connection could not be opened. Please check the settings.", "Connection Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
