/*
 * Lists the user's offices sorted by name and records the chosen one when the dialog closes with
 * OK. OK and double-click set DialogResult only when an item is selected. The FormClosing handler
 * then copies that item into SelectedOffice and the form's screen into CurrentScreen, so both stay
 * null after Cancel or Exit. Users holding the create permission get an extra panel. The office it
 * creates is saved together with a link to the user, then added to user.OfficeLookup and to the
 * list. UserOfficesChanged is set and onDataChange is raised.
 */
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
    /// Abort (the program closes); Cancel: no office. A user with the permission to create offices
    /// can create one here: it is given to the user and listed at once.
    /// </summary>
    public class frmOffices : Form
    {
        public event EventHandler onUnlock;
        public event DataChangeEvent onDataChange;

        public clsOfficesData SelectedOffice { get; private set; }
        public Screen CurrentScreen { get; private set; }
        public bool UserOfficesChanged { get; private set; }

        /// <summary>
        /// Permission key passed to user.HasPermission to decide whether the create panel is built.
        /// </summary>
        private const string CreateOfficesPermission = "cb218ab9caa94f77bfc4c8fa39d65c22";

        private readonly iLoginUser user;
        private readonly ListBox lstOffices = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name" };
        private readonly TextBox txtNewOffice = new TextBox { Left = 90, Top = 6, Width = 170 };

        public frmOffices(iLoginUser user, iLockable lockSource, Timer pollTimer = null, Timer idleTimer = null)
        {
            Text = "Select an Office";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Width = 360;
            Height = 300;

            this.user = user;
            var bttnOK = new Button { Text = "OK" };
            var bttnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var bttnExit = new Button { Text = "Exit", DialogResult = DialogResult.Abort };
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // RightToLeft flow puts Cancel at the far right, then OK, then Exit.
            pnlButtons.Controls.AddRange(new Control[] { bttnCancel, bttnOK, bttnExit });
            Controls.Add(lstOffices);
            if (user.HasPermission(CreateOfficesPermission))
            {
                var bttnCreate = new Button { Text = "Create", Left = 266, Top = 5, Width = 75 };
                bttnCreate.Click += bttnCreate_Click;
                var pnlCreate = new Panel { Dock = DockStyle.Bottom, Height = 32 };
                pnlCreate.Controls.AddRange(new Control[] { new Label { Text = "New office:", Left = 8, Top = 9, AutoSize = true }, txtNewOffice, bttnCreate });
                Controls.Add(pnlCreate);
            }
            // Added last, so it docks first and takes the bottom edge. pnlCreate then docks above
            // it, and lstOffices, added first, fills the space that remains.
            Controls.Add(pnlButtons);
            // bttnOK has no DialogResult of its own, so Enter with nothing selected leaves the
            // dialog open.
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;

            // Items are the clsOfficesData objects themselves; DisplayMember shows their Name, and
            // FormClosing casts the selection back.
            lstOffices.Items.AddRange(user.OfficeLookup.Values.OrderBy(o => o.Name).ToArray());
            lstOffices.DoubleClick += (s, e) => { if (lstOffices.SelectedItem != null) DialogResult = DialogResult.OK; };
            bttnOK.Click += (s, e) => { if (lstOffices.SelectedItem != null) DialogResult = DialogResult.OK; };
            FormClosing += frmOffices_FormClosing;
        }

        /// <summary>
        /// Creates an office with the name typed (an empty name is refused) and gives it to the user.
        /// </summary>
        private void bttnCreate_Click(object sender, EventArgs e)
        {
            string name = txtNewOffice.Text.Trim();
            // The text is trimmed first, so a name of only spaces is refused too.
            if (name == "")
            {
                MessageBox.Show(this, "Please enter the name of the new office.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var office = new clsOfficesData { OfficeID = Guid.NewGuid().ToString(), Name = name };
            using (var entity = new clsOffice().GetEntity(false))
            {
                entity.Offices.Add(new OfficeServer.Offices { OfficeID = office.OfficeID, Name = name });
                // This link row is what makes the new office one of the user's offices.
                entity.UserOffices.Add(new OfficeServer.UserOffices { UserID = user.UserID, OfficeID = office.OfficeID });
                // Both rows are saved before the lookup and list change, so if saving throws,
                // neither is touched.
                entity.SaveChanges();
            }
            user.OfficeLookup[office.OfficeID] = office;
            UserOfficesChanged = true;
            txtNewOffice.Text = "";
            // Items.Add appends and returns the new index, so the new office is selected but sits
            // at the end, not in name order.
            lstOffices.SelectedIndex = lstOffices.Items.Add(office);
            onDataChange?.Invoke(office, new DataChangeEventArg { Area = "Office", Action = "Created" });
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
