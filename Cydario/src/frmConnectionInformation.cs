/*
 * Builds, in code, a fixed read-only dialog that reports the connection settings held in
 * MibemexVariables: the office and provided server paths and database names, and whether Windows
 * authentication is on. The values are read once, when the form is constructed, so a dialog that
 * stays open does not show later changes.
 */
using Mibemex;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario
{
    /// <summary>
    /// Help > Connection Information: the office and provided databases the program is set to use.
    /// </summary>
    public class frmConnectionInformation : Form
    {
        public frmConnectionInformation()
        {
            Text = "Connection Information";
            Icon = Properties.Resources.Mibemex_Icon;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 170);

            TextBox txtInformation = new TextBox();
            txtInformation.Multiline = true;
            txtInformation.ReadOnly = true;
            txtInformation.Location = new Point(12, 12);
            txtInformation.Size = new Size(376, 110);
            // Lines are joined with "\r\n" because a multiline TextBox breaks lines only on that
            // pair. The IsWindowsAuthentication flag is read as a bool and shown as Yes or No.
            txtInformation.Text = "Office Server: " + MibemexVariables.GetData<string>("OfficePath")
                + "\r\nOffice Database: " + MibemexVariables.GetData<string>("OfficeDatabase")
                + "\r\nProvided Server: " + MibemexVariables.GetData<string>("ProvidedPath")
                + "\r\nProvided Database: " + MibemexVariables.GetData<string>("ProvidedDatabase")
                + "\r\nWindows Authentication: " + (MibemexVariables.GetData<bool>("IsWindowsAuthentication") ? "Yes" : "No");
            Controls.Add(txtInformation);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(313, 135);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
    }
}
