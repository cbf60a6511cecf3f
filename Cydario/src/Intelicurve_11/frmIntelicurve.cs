// Stand-in for InteliCurve, a separately licensed program that is not part of Mibemex: a plain
// window that shows the user it was opened for and closes. It has only the members Mibemex uses
// and raises none of its events.
using Cydario;
using Mibemex.DataAccess.Office.User;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Intelicurve_11
{
    public class frmIntelicurve : Form
    {
        public event EventHandler onUnlock;

        public frmIntelicurve(iLoginUser user, frmMain main)
        {
            Text = "InteliCurve";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 120);

            var lblStandIn = new Label
            {
                Text = "Stand-in for InteliCurve, a separately licensed program (not part of Mibemex).",
                Location = new Point(12, 12),
                Size = new Size(396, 34),
                Font = new Font(Font, FontStyle.Bold)
            };
            var lblUser = new Label { Text = "User: " + user?.UserName, Location = new Point(12, 54), Size = new Size(396, 20) };
            var bttnClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(333, 83), Size = new Size(75, 26) };
            Controls.AddRange(new Control[] { lblStandIn, lblUser, bttnClose });
            AcceptButton = CancelButton = bttnClose;
        }
    }
}
