using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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
        public Dictionary<string, iLoginUser> UserLookup { get; } = new Dictionary<string, iLoginUser>();

        private readonly iLockable lockSource;
        private readonly clsOfficesData office;
        private readonly bool isNew;
        private readonly Timer pollTimer;
        private readonly Timer idleTimer;
        private readonly bool isAdminProviderPanel;
        private readonly bool ignoreValidLicense;
        private readonly bool openConnectionSettings;

        private readonly Panel Redacted = new Panel();
        private bool _locked;

        public frmAdmin(int tab, bool isNew, clsOfficesData office, iLockable lockSource, Timer PollTimer, Timer IdleTimer, bool openConnectionSettings)
            : this(tab, isNew, office, lockSource, PollTimer, IdleTimer)
        {
            this.openConnectionSettings = openConnectionSettings;
        }

        public frmAdmin(int tab, bool isNew, clsOfficesData office, iLockable lockSource, Timer PollTimer = null, Timer IdleTimer = null, bool isAdminProviderPanel = false, bool ignoreValidLicense = false)
        {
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
            Redacted.SendToBack();

            if (lockSource != null)
            {
                lockSource.onLock += Lock;
            }
            FormClosed += (s, e) =>
            {
                if (lockSource != null)
                {
                    lockSource.onLock -= Lock;
                }
            };

            LoadPanel(tab);
        }

        private void LoadPanel(int tab)
        {
            throw new NotImplementedException("Administrator panel");
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                if (value)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();
                    Focus();
                    onUnlock?.Invoke(this, new EventArgs());
                }
            }
        }

        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
        }

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock unlock = new frmUnlock(lockSource?.SelectedUser))
            {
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
