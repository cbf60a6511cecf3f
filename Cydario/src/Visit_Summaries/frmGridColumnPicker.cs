/*
 * Shows one checkbox per grid column and returns the labels of the checked boxes as the chosen
 * columns. On Load, a standard clsVisitSummary receives this form's controls and the incoming
 * column list. The form also follows the lock state of the lock source passed to its constructor.
 * When locked, the Redacted panel is raised over the checkboxes. Clicking that panel or its label
 * opens frmUnlock, and the result decides whether the form unlocks or closes with Abort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Business.Visit_Summary;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;

namespace Cydario.Visit_Summaries
{
    public partial class frmGridColumnPicker : Form, iLockable
    {
        /// <summary>
        /// Column names from the caller, passed to LoadGridPicker when the form loads.
        /// </summary>
        private IEnumerable<String> enuColumns;
        readonly iLockable LockSource;
        #region Constructor

        public frmGridColumnPicker(IEnumerable<String> _Columns, iLockable lockSource)
        {
            InitializeComponent();
            LockSource = lockSource;
            // Lock is called whenever the source locks. FormClosed removes this handler again so a
            // closed form is not locked later.
            LockSource.onLock += Lock;
            this.enuColumns = _Columns;

            SelectedUser = LockSource.SelectedUser;
        }

        #endregion

        #region Events

        /// <summary>
        /// Only visible boxes are checked, so the hidden cbxServiceSubCategory keeps its state.
        /// Select None clears hidden boxes too.
        /// </summary>
        private void bttnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                // The exact-type test skips any subclass of CheckBox. Only boxes placed directly
                // on the form are iterated.
                if ((c.GetType() == typeof(CheckBox)) && c.Visible)
                    ((CheckBox)c).Checked = true;
            }
        }

        private void bttnSelectNone_Click(object sender, EventArgs e)
        {
            foreach (Control c in Controls)
            {
                if (c.GetType() == typeof(CheckBox))
                    ((CheckBox)c).Checked = false;
            }
        }

        #endregion

        #region Properties

        public IEnumerable<string> Columns
        {
            get
            {
                List<string> lst = new List<string>();
                foreach (Control c in Controls)
                {
                    // Mnemonic ampersands are removed, so "&Exam" would yield "Exam". Names come
                    // out in Controls order, not screen order.
                    if ((c.GetType() == typeof(CheckBox)) &&
                        ((CheckBox)c).Checked)
                        lst.Add(c.Text.Replace("&", ""));
                }
                return lst.AsEnumerable();
            }
        }

        #endregion

        private void frmGridColumnPicker_Load(object sender, EventArgs e)
        {
            clsVisitSummary VS =
                new clsVisitSummary(clsVisitSummary.SummaryType.Standard, SelectedUser, null);
            // SetControls runs before LoadGridPicker, so the summary object has this form's
            // controls before it gets the column list.
            VS.SetControls(Controls);
            VS.LoadGridPicker(this.enuColumns);
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Occurs when the object has been unlocked. For example: when unlocking the users' account.
        /// </summary>
        public event EventHandler onUnlock;

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock unlock = new frmUnlock(SelectedUser))
            {
                DialogResult result = unlock.ShowDialog(this);

                // OK clears the lock. Abort closes this dialog with Abort. Any other result leaves
                // it locked.
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort; // logout
                }
            }
        }

        private bool _locked;

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;

                // Raising Redacted over the checkboxes blocks clicks on them until it is sent
                // back.
                if (value) // locked
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else // unlocked
                {
                    Redacted.SendToBack();
                    Focus();
                    if (onUnlock != null)
                    {
                        onUnlock(this, new EventArgs());
                    }
                }
            }
        }

        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            // After locking itself, the form relays the event to its own onLock subscribers.
            if (onLock != null)
            {
                onLock(this, e);
            }
        }

        /// <summary>
        /// Occurs when the object has been locked. For example: when locking the users' account.
        /// </summary>
        public event EventHandler onLock;

        public iLoginUser SelectedUser { get; set; }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null)
            {
                onUnlock(this, new EventArgs());
            }
        }

        private void frmGridColumnPicker_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LockSource != null)
            {
                LockSource.onLock -= Lock;
                SelectedUser = null;
            }
        }
    }
}
