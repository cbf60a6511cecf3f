/*
 * A fixed-size dialog that changes one user's password. The constructor builds three masked text
 * rows and two buttons in code. Change checks the entries in order, verifies the current password
 * through a login attempt, then saves the new password on a freshly read copy of the user and
 * closes with OK. Cancel closes through its own DialogResult without saving.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.User_Login
{
    /// <summary>
    /// Changes the password of a Mibemex user: the current password once, the new one twice.
    /// Change returns OK once the password is changed, Cancel leaves it as it was.
    /// </summary>
    public class frmChangeUserPassword : Form
    {
        private readonly clsUsersData user;

        private readonly Label lblCurrent = new Label();
        private readonly Label lblNew = new Label();
        private readonly Label lblConfirm = new Label();
        private readonly TextBox txtCurrent = new TextBox();
        private readonly TextBox txtNew = new TextBox();
        private readonly TextBox txtConfirm = new TextBox();
        private readonly Button bttnChange = new Button();
        private readonly Button bttnCancel = new Button();

        public frmChangeUserPassword(clsUsersData user)
        {
            this.user = user;

            Text = "Change Password - " + user.UserName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 150);

            // Each row sits 30 pixels below the previous one.
            AddRow(lblCurrent, txtCurrent, "Current password:", 12);
            AddRow(lblNew, txtNew, "New password:", 42);
            AddRow(lblConfirm, txtConfirm, "Confirm new password:", 72);

            bttnChange.Text = "Change";
            bttnChange.Location = new Point(172, 112);
            bttnChange.Size = new Size(75, 26);
            bttnChange.Click += bttnChange_Click;

            bttnCancel.Text = "Cancel";
            bttnCancel.Location = new Point(253, 112);
            bttnCancel.Size = new Size(75, 26);
            // Setting DialogResult on the button lets a click close the dialog with Cancel without
            // any handler. Change has no DialogResult and closes only when its handler sets one.
            bttnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { bttnChange, bttnCancel });
            // Enter triggers Change and Escape triggers Cancel.
            AcceptButton = bttnChange;
            CancelButton = bttnCancel;
        }

        /// <summary>
        /// Places the label at x 12 and its masked box at x 148 on the same row, with the label 3
        /// pixels lower so the text lines up: top 12 puts the label at 15.
        /// </summary>
        private void AddRow(Label label, TextBox textBox, string text, int top)
        {
            label.Text = text;
            label.Location = new Point(12, top + 3);
            label.Size = new Size(130, 20);
            textBox.Location = new Point(148, top);
            textBox.Size = new Size(180, 20);
            textBox.UseSystemPasswordChar = true;
            Controls.Add(label);
            Controls.Add(textBox);
        }

        private void bttnChange_Click(object sender, EventArgs e)
        {
            string problem = null;
            // Checks stop at the first problem: an empty new password, then a mismatch, then the
            // current password. The login attempt runs only when the first two checks pass, so no
            // attempt is made for a typing mistake. Any login result other than success rejects
            // the current password.
            if (txtNew.Text.Length == 0)
            {
                problem = "Enter the new password.";
            }
            else if (txtNew.Text != txtConfirm.Text)
            {
                problem = "The new password and its confirmation differ.";
            }
            else if (new LoginManager().AttemptLogin(user, txtCurrent.Text, this, null) != LoginResult.success)
            {
                problem = "The current password is not correct.";
            }

            if (problem != null)
            {
                MessageBox.Show(this, problem, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // DialogResult is set only after the save returns; if the save throws, the dialog
            // stays open.
            ChangePassword(txtNew.Text);
            DialogResult = DialogResult.OK;
        }

        private void ChangePassword(string newPassword)
        {
            // Saved from a fresh read, so the user's offices and permissions stay as they are now.
            Users users = new Users();
            // First throws if the user is no longer among the users GetUsers returns, and then
            // nothing is saved.
            users.SaveUser(users.GetUsers().First(u => u.UserID == user.UserID), newPassword);
        }
    }
}
