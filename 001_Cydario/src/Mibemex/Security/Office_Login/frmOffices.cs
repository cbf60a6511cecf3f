using System;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Timer = System.Timers.Timer;

namespace Mibemex.Security.Office_Login
{
    /// <summary>
    /// Chooses the office to work in from the user's offices. OK: SelectedOffice is set; Exit:
    /// Abort (the program closes); Cancel: no office.
    /// </summary>
    public class frmOffices : Form
    {
        public event EventHandler onUnlock;
        public event DataChangeEvent onDataChange;

        public clsOfficesData SelectedOffice { get; private set; }
        public Screen CurrentScreen { get; private set; }
        public bool UserOfficesChanged { get; private set; }

        private readonly ListBox lstOffices = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };

        public frmOffices(iLoginUser user, iLockable lockSource, Timer pollTimer = null, Timer idleTimer = null)
        {
            Text = "Select an Office";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Width = 360;
            Height = 300;

            var bttnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var bttnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var bttnExit = new Button { Text = "Exit", DialogResult = DialogResult.Abort };
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pnlButtons.Controls.AddRange(new Control[] { bttnCancel, bttnOK, bttnExit });
            Controls.Add(lstOffices);
            Controls.Add(pnlButtons);
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;

            lstOffices.Items.AddRange(user.OfficeLookup.Values.OrderBy(o => o.Name).ToArray());
            lstOffices.DoubleClick += (s, e) => { if (lstOffices.SelectedItem != null) DialogResult = DialogResult.OK; };
            bttnOK.Click += (s, e) => { if (lstOffices.SelectedItem == null) DialogResult = DialogResult.None; };
            FormClosing += frmOffices_FormClosing;
        }

        private void frmOffices_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                SelectedOffice = (clsOfficesData)lstOffices.SelectedItem;
                CurrentScreen = Screen.FromControl(this);
            }
        }
    }
}
