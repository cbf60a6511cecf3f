/*
 * Modal lock dialog built entirely in code. The constructor decides from the user whether a
 * password is needed and lays out the controls. The Unlock click either closes with OK at once or
 * checks the password through LoginManager first. Exit and Cancel close through their DialogResult
 * values alone, so the caller acts on the result of ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Unlocks a locked window. A Mibemex user gives the password again; a Windows user only
    /// confirms. Unlock returns OK, Exit Mibemex returns Abort, Cancel leaves the window locked.
    /// </summary>
    public class frmUnlock : Form
    {
        private readonly iLoginUser user;

        private readonly Label lblMessage = new Label();
        private readonly TextBox txtPassword = new TextBox();
        private readonly Button bttnUnlock = new Button();
        private readonly Button bttnCancel = new Button();
        private readonly Button bttnExit = new Button();

        public frmUnlock(iLoginUser user)
        {
            this.user = user;
            // False for a null user or when IsMibemexUser is false. The password box then stays
            // hidden and the message leaves out the user name, so UserName is never read on a null
            // user.
            bool needsPassword = user != null && user.IsMibemexUser;

            Text = "Mibemex - Locked";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 130);

            lblMessage.Location = new Point(12, 12);
            lblMessage.Size = new Size(336, 36);
            lblMessage.Text = needsPassword
                ? "Mibemex is locked. Enter the password of " + user.UserName + " to unlock it."
                : "Mibemex is locked. Click Unlock to continue.";

            txtPassword.Location = new Point(12, 54);
            txtPassword.Size = new Size(336, 20);
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Visible = needsPassword;

            bttnExit.Text = "Exit Mibemex";
            bttnExit.Location = new Point(12, 92);
            bttnExit.Size = new Size(100, 26);
            // A button DialogResult closes the modal dialog with Abort on click, with no handler
            // needed.
            bttnExit.DialogResult = DialogResult.Abort;

            bttnCancel.Text = "Cancel";
            bttnCancel.Location = new Point(273, 92);
            bttnCancel.Size = new Size(75, 26);
            bttnCancel.DialogResult = DialogResult.Cancel;

            bttnUnlock.Text = "Unlock";
            bttnUnlock.Location = new Point(192, 92);
            bttnUnlock.Size = new Size(75, 26);
            // Unlock has no DialogResult of its own, so a wrong password can keep the dialog open;
            // the handler sets the form's result only on success.
            bttnUnlock.Click += bttnUnlock_Click;

            Controls.AddRange(new Control[] { lblMessage, txtPassword, bttnExit, bttnUnlock, bttnCancel });
            // Enter triggers Unlock and Escape triggers Cancel.
            AcceptButton = bttnUnlock;
            CancelButton = bttnCancel;
        }

        private void bttnUnlock_Click(object sender, EventArgs e)
        {
            // Same test as needsPassword in the constructor, so a user who was shown no password
            // box gets OK at once.
            if (user == null || !user.IsMibemexUser)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            // The typed password is checked by AttemptLogin, and only LoginResult.success closes
            // the dialog.
            var result = new LoginManager().AttemptLogin(user, txtPassword.Text, this, null);
            if (result == LoginResult.success)
            {
                DialogResult = DialogResult.OK;
                return;
            }

            // lockedUser gets its own message; every other failed result is reported as a wrong
            // password.
            MessageBox.Show(this, result == LoginResult.lockedUser
                    ? "User Account Locked. Please see your System Administrator."
                    : "The password is not correct.",
                Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // The box is cleared and focused again so the next try starts empty while the dialog
            // stays open.
            txtPassword.Clear();
            txtPassword.Focus();
        }
    }
}
