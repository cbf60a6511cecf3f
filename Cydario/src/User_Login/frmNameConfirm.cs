/*
 * A modal dialog that shows a first and last name for the user to correct. After the dialog
 * closes, the caller reads them back through FirstName and LastName, which trim the text on every
 * read. OK does nothing while either trimmed name is empty, so a blank or space-only name can
 * never close it with OK. Enter presses OK and Esc presses Cancel.
 */
using System.Windows.Forms;

namespace Cydario.User_Login
{
    /// <summary>
    /// Confirms the first and last name of a Windows user before it is saved.
    /// </summary>
    public class frmNameConfirm : Form
    {
        private readonly TextBox txtFirstName = new TextBox { Left = 100, Top = 12, Width = 200 };
        private readonly TextBox txtLastName = new TextBox { Left = 100, Top = 42, Width = 200 };

        /// <summary>
        /// Leading and trailing spaces are dropped on each read, so "  Ann " is returned as "Ann".
        /// </summary>
        public string FirstName => txtFirstName.Text.Trim();
        public string LastName => txtLastName.Text.Trim();

        public frmNameConfirm(string firstName, string lastName)
        {
            Text = "Confirm Your Name";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 110);
            txtFirstName.Text = firstName;
            txtLastName.Text = lastName;
            var bttnOK = new Button { Text = "OK", Left = 144, Top = 76 };
            var bttnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 225, Top = 76 };
            // OK closes the dialog only once both names are filled in.
            bttnOK.Click += (s, e) => { if (FirstName != "" && LastName != "") DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "First Name:", Left = 12, Top = 15, AutoSize = true }, txtFirstName,
                new Label { Text = "Last Name:", Left = 12, Top = 45, AutoSize = true }, txtLastName,
                bttnOK, bttnCancel
            });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
        }
    }
}
