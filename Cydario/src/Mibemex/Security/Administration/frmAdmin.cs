/*
 * An administrator dialog built in code. Depending on how it is opened, it either hosts the
 * connection settings dialog alone, shows only the user editor, or shows a tabbed panel with users
 * and a connection button. Saving a user or accepting the connection settings sets LoginSuccess,
 * and accepting the settings also sets connectionHasChanged. While open, it listens to its lock
 * source: a lock covers the form with a gray overlay, clicking the overlay asks for an unlock, and
 * the handler is removed when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.OfficePreferences;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Timer = System.Timers.Timer;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// The administrator panel: connection settings, offices, office preferences and users. It
    /// opens on the given tab, locks with its lock source and reports what it changed through its
    /// events and flags. Abort asks the caller to exit (ShouldExit) or restart.
    /// </summary>
    public class frmAdmin : Form
    {
        public delegate void UserDataChange();

        /// <summary>The office preferences last loaded by an administrator panel, by name.</summary>
        public static Dictionary<string, clsOfficePreferencesData> PreferenceLookup;

        public event EventHandler onUnlock;
        public event DataChangeEvent OnDataChanged;
        public event UserDataChange OnUserDataChanged;
        public event PropertyChangedEventHandler OfficePreferencePropertyChanged;

        public bool ShouldExit { get; set; }
        public bool ADUpdateNeeded { get; set; }
        public bool LoginSuccess { get; set; }
        public bool connectionHasChanged { get; set; }
        /// <summary>
        /// Filled from the non-archived users when the user page loads and updated after each save,
        /// keyed by UserID.
        /// </summary>
        public Dictionary<string, iLoginUser> UserLookup { get; } = new Dictionary<string, iLoginUser>();

        /// <summary>
        /// May be null; then the form never locks and no current user is preselected.
        /// </summary>
        private readonly iLockable lockSource;
        private readonly clsOfficesData office;
        private readonly bool isNew;
        private readonly Timer pollTimer;
        private readonly Timer idleTimer;
        private readonly bool isAdminProviderPanel;
        private readonly bool ignoreValidLicense;
        private readonly bool openConnectionSettings;

        /// <summary>
        /// A gray overlay that covers the whole form while Locked; its label opens the unlock
        /// dialog.
        /// </summary>
        private readonly Panel Redacted = new Panel();
        private bool _locked;

        /// <summary>
        /// Opens straight to the connection settings, with the provider-panel and licence flags
        /// false.
        /// </summary>
        public frmAdmin(int tab, bool isNew, clsOfficesData office, iLockable lockSource, Timer PollTimer, Timer IdleTimer, bool openConnectionSettings)
            : this(tab, isNew, office, lockSource, PollTimer, IdleTimer, false, false, openConnectionSettings)
        {
        }

        /// <summary>
        /// A call with exactly seven arguments binds to the overload above, because it needs no
        /// default values. Its last bool then means openConnectionSettings, so reaching
        /// isAdminProviderPanel here needs a named argument or an eighth argument.
        /// </summary>
        public frmAdmin(int tab, bool isNew, clsOfficesData office, iLockable lockSource, Timer PollTimer = null, Timer IdleTimer = null, bool isAdminProviderPanel = false, bool ignoreValidLicense = false)
            : this(tab, isNew, office, lockSource, PollTimer, IdleTimer, isAdminProviderPanel, ignoreValidLicense, false)
        {
        }

        private frmAdmin(int tab, bool isNew, clsOfficesData office, iLockable lockSource, Timer PollTimer, Timer IdleTimer, bool isAdminProviderPanel, bool ignoreValidLicense, bool openConnectionSettings)
        {
            this.openConnectionSettings = openConnectionSettings;
            this.isNew = isNew;
            this.office = office;
            this.lockSource = lockSource;
            pollTimer = PollTimer;
            idleTimer = IdleTimer;
            this.isAdminProviderPanel = isAdminProviderPanel;
            this.ignoreValidLicense = ignoreValidLicense;

            Text = "Administrator Panel";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            Redacted.Dock = DockStyle.Fill;
            Redacted.Visible = false;
            Redacted.BackColor = Color.Gray;
            Label lblUnlock = new Label
            {
                Text = "Click to Unlock",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                Font = new Font(Font.FontFamily, 14, FontStyle.Bold)
            };
            lblUnlock.Click += Redacted_Click;
            Redacted.Controls.Add(lblUnlock);
            Controls.Add(Redacted);
            // Kept hidden at the back of the z-order until Locked brings it to the front.
            Redacted.SendToBack();

            if (lockSource != null)
            {
                lockSource.onLock += Lock;
            }
            // Unsubscribing on close stops the lock source from holding this form and from locking
            // a closed form.
            FormClosed += (s, e) =>
            {
                if (lockSource != null)
                {
                    lockSource.onLock -= Lock;
                }
            };

            // Runs last, so LoadPanel sees every option set above.
            LoadPanel(tab);
        }

        /// <summary>
        /// Opened for the connection settings (no database yet), the panel shows only them: OK
        /// there counts as a successful administrator login with a changed connection. Tab 3 is
        /// the user page alone; tab 0 the whole panel: the user page and the connection settings.
        /// </summary>
        private void LoadPanel(int tab)
        {
            if (openConnectionSettings)
            {
                // The panel itself shrinks to 1 by 1 because only the nested dialog is meant to be
                // seen. The nested dialog opens once the panel has been shown.
                ClientSize = new Size(1, 1);
                Shown += (s, e) =>
                {
                    using (var connectionOptions = new Cydario.User_Login.frmConnectionOptions(office, lockSource?.SelectedUser, null, false, true))
                    {
                        // OK sets both flags; any other result leaves both false.
                        connectionHasChanged = LoginSuccess = connectionOptions.ShowDialog(this) == DialogResult.OK;
                    }
                    // Setting DialogResult closes the panel as soon as the nested dialog returns.
                    DialogResult = LoginSuccess ? DialogResult.OK : DialogResult.Cancel;
                };
            }
            else if (tab == 3)
            {
                // The form itself hosts the user page, limited to a new user when isNew is set.
                LoadUserPage(this, isNew);
            }
            else
            {
                LoadPanelPages();
            }
        }

        /// <summary>
        /// The whole panel: a Users page (any user may be picked, or a new one added) and a
        /// Connection page whose button opens the connection settings.
        /// </summary>
        private void LoadPanelPages()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var users = new TabPage("Users");
            var connection = new TabPage("Connection");
            tabs.TabPages.AddRange(new[] { users, connection });
            Controls.Add(tabs);
            // Here the user page can edit existing users even when isNew is set.
            LoadUserPage(users, false);
            // Set after LoadUserPage, which sets its own size, so this size is the one that
            // applies.
            ClientSize = new Size(380, 360);

            var bttnConnection = new Button { Text = "Connection Settings...", Left = 12, Top = 12, Width = 180 };
            bttnConnection.Click += (s, e) =>
            {
                // The fourth argument is true only when the lock source is a frmMain.
                using (var connectionOptions = new Cydario.User_Login.frmConnectionOptions(office, lockSource?.SelectedUser, null, lockSource is Cydario.frmMain, false))
                {
                    if (connectionOptions.ShowDialog(this) == DialogResult.OK)
                    {
                        // Accepting the settings marks the connection changed but leaves the panel
                        // open.
                        connectionHasChanged = LoginSuccess = true;
                    }
                }
            };
            connection.Controls.Add(bttnConnection);
        }

        /// <summary>
        /// The list shows each entry's UserDisplay value, and its first entry is always a blank
        /// user for adding a new one.
        /// </summary>
        private readonly ComboBox cbxUser = new ComboBox { Left = 110, Top = 12, Width = 250, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "UserDisplay" };
        private readonly TextBox txtFirstName = new TextBox { Left = 110, Top = 42, Width = 250 };
        private readonly TextBox txtLastName = new TextBox { Left = 110, Top = 72, Width = 250 };
        private readonly TextBox txtPassword = new TextBox { Left = 110, Top = 102, Width = 250, UseSystemPasswordChar = true };
        private readonly TextBox txtConfirm = new TextBox { Left = 110, Top = 132, Width = 250, UseSystemPasswordChar = true };
        /// <summary>
        /// Holds clsOfficesData items, one checked for each office the shown user has.
        /// </summary>
        private readonly CheckedListBox clbOffices = new CheckedListBox { Left = 110, Top = 162, Width = 250, Height = 120, DisplayMember = "Name", CheckOnClick = true };

        /// <summary>
        /// The user page: a new user (isNew) or one picked from the list, with name, password
        /// (left blank, an existing user's stays) and the offices the user may log into.
        /// </summary>
        private void LoadUserPage(Control host, bool newOnly)
        {
            // These form-level settings apply even when the page sits inside a tab.
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(372, 330);
            var bttnSave = new Button { Text = "Save", Left = 204, Top = 294 };
            var bttnCancel = new Button { Text = "Cancel", Left = 285, Top = 294, DialogResult = DialogResult.Cancel };
            string[] labels = { "User:", "First Name:", "Last Name:", "Password:", "Confirm:", "Offices:" };
            for (int i = 0; i < labels.Length; i++)
            {
                // Labels start at y 15 and step by 30, lining up with the fields at y 12, 42, 72
                // and so on; the password label, i = 3, lands at 105 beside its box at 102.
                host.Controls.Add(new Label { Text = labels[i], Left = 12, Top = 15 + i * 30, AutoSize = true });
            }
            host.Controls.AddRange(new Control[] { cbxUser, txtFirstName, txtLastName, txtPassword, txtConfirm, clbOffices, bttnSave, bttnCancel });
            // Escape closes through Cancel. With no AcceptButton, Enter does not save.
            CancelButton = bttnCancel;

            // Offices are copied into plain objects, so the list stays usable after the context is
            // disposed.
            using (var entity = new clsOffice().GetEntity(true))
            {
                clbOffices.Items.AddRange(entity.Offices.OrderBy(o => o.Name).ToList()
                    .Select(o => new clsOfficesData { OfficeID = o.OfficeID, Name = o.Name, Revision = o.Revision }).ToArray());
            }
            // Archived users are left out of both the lookup and the list.
            foreach (clsUsersData user in new Users().GetUsers().Where(u => !u.Archive))
            {
                UserLookup[user.UserID] = user;
            }
            // A blank clsUsersData stands for a new user, and its empty UserID is how Save
            // recognises it.
            var newUser = new clsUsersData();
            cbxUser.Items.Add(newUser);
            cbxUser.Items.AddRange(UserLookup.Values.ToArray());
            // Subscribed before SelectedItem is set, so the initial selection already fills the
            // fields.
            cbxUser.SelectedIndexChanged += (s, e) => ShowUser(cbxUser.SelectedItem as clsUsersData);
            // Preselects the lock source's current user when that user is in the lookup, otherwise
            // the blank user. With newOnly it always picks the blank user.
            cbxUser.SelectedItem = newOnly ? newUser : (lockSource?.SelectedUser is clsUsersData current && UserLookup.ContainsKey(current.UserID) ? UserLookup[current.UserID] : newUser);
            // With newOnly the list is disabled, so only a new user can be entered.
            cbxUser.Enabled = !newOnly;
            bttnSave.Click += bttnSave_Click;
            // Keeps the lock overlay behind the controls just added.
            Redacted.SendToBack();
        }

        private void ShowUser(clsUsersData user)
        {
            txtFirstName.Text = user.FirstName;
            txtLastName.Text = user.LastName;
            // The password fields are cleared on each selection; leaving them blank keeps an
            // existing user's password.
            txtPassword.Text = txtConfirm.Text = "";
            for (int i = 0; i < clbOffices.Items.Count; i++)
            {
                // An office is checked when its OfficeID is a key of the user's OfficeLookup.
                clbOffices.SetItemChecked(i, user.OfficeLookup.ContainsKey(((clsOfficesData)clbOffices.Items[i]).OfficeID));
            }
        }

        private void bttnSave_Click(object sender, EventArgs e)
        {
            var user = (clsUsersData)cbxUser.SelectedItem;
            // The blank entry has no UserID, and this decides whether a password is required.
            bool isNewUser = string.IsNullOrEmpty(user.UserID);
            string message = null;
            // Checks stop at the first problem: a missing name, then mismatched passwords, then a
            // new user without a password.
            if (txtFirstName.Text.Trim() == "" || txtLastName.Text.Trim() == "")
            {
                message = "Enter the user's first and last name.";
            }
            else if (txtPassword.Text != txtConfirm.Text)
            {
                message = "The passwords do not match.";
            }
            else if (isNewUser && txtPassword.Text == "")
            {
                message = "Enter a password for the new user.";
            }
            if (message != null)
            {
                MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The selected object is changed in place before the save, so a failing save still
            // leaves these edits in it.
            user.FirstName = txtFirstName.Text.Trim();
            user.LastName = txtLastName.Text.Trim();
            user.OfficeLookup = clbOffices.CheckedItems.Cast<clsOfficesData>().ToDictionary(o => o.OfficeID);
            // A blank password field is passed as null, so no new password is sent.
            new Users().SaveUser(user, txtPassword.Text == "" ? null : txtPassword.Text);
            UserLookup[user.UserID] = user;
            // Listeners are told about the change before the form closes.
            OnUserDataChanged?.Invoke();
            LoginSuccess = true;
            // Closes the form with OK, which in the tabbed panel ends the whole panel.
            DialogResult = DialogResult.OK;
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                // Showing the overlay and changing its z-order together keep it either covering
                // every page or out of the way.
                _locked = value;
                Redacted.Visible = value;
                if (value)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();
                    Focus();
                    // onUnlock fires on every set to false, even when the form was not locked.
                    onUnlock?.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handler for the lock source's onLock event.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
        }

        private void Redacted_Click(object sender, EventArgs e)
        {
            // The unlock dialog gets the lock source's selected user, or null when there is no
            // lock source.
            using (frmUnlock unlock = new frmUnlock(lockSource?.SelectedUser))
            {
                // OK unlocks. Abort sets ShouldExit and closes the panel with Abort. Any other
                // result leaves the form locked.
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    ShouldExit = true;
                    DialogResult = DialogResult.Abort;
                }
            }
        }
    }
}
