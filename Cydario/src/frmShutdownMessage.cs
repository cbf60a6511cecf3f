/*
 * A countdown dialog: a one-second timer, raised on the form's thread, lowers a counter from 10
 * and updates the message. At zero the form closes with DialogResult.Abort, while Cancel raises
 * onCancel and stops the count.
 */
using System;
using System.Timers;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace Cydario
{
    public partial class frmShutdownMessage : System.Windows.Forms.Form
    {
        private int Elapsed = 10;
        private System.Timers.Timer ShutDownTimer;

        public event EventHandler onCancel;

        public frmShutdownMessage()
        {
            InitializeComponent();
            ShutDownTimer = new System.Timers.Timer();
            ShutDownTimer.Interval = 1000; //1000 millisec = 1 sec
            ShutDownTimer.SynchronizingObject = this;
            ShutDownTimer.Elapsed += ShutDownTimer_Elapsed;
            UpdateMessage(Elapsed);
            ShutDownTimer.Start();
        }

        public void UpdateMessage(int NewNumber)
        {
            lblMessage.Text = string.Format("Mibemex will shut down in {0} seconds...", NewNumber);

        }

        private void ShutDownTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping before the work and restarting only while the count goes on keeps ticks
            // from overlapping. The label shows 10 at start and 9 after the first tick, and the
            // tenth tick reaches 0 and closes the form.
            ShutDownTimer.Stop();
            Elapsed--;
            UpdateMessage(Elapsed);
            if (0 >= Elapsed)
            {
                this.DialogResult = DialogResult.Abort;//Shut down
                this.Close();

            }
            else
            {
                ShutDownTimer.Start();
            }
        }

        private void bttnCancel_Click(object sender, EventArgs e)
        {
            onCancel?.Invoke(sender, e);
            // The button's designer DialogResult of Cancel also closes a form shown with
            // ShowDialog.
            ShutDownTimer.Stop();
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern nint SetWindowPos(nint hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);
        /// <summary>
        /// Once the handle exists, passes it with the form's current width and height to
        /// SetWindowPos, using fixed flags.
        /// </summary>
        private void frmShutdownMessage_Load(object sender, EventArgs e)
        {
            SetWindowPos(this.Handle, 0, 0, 0, this.Bounds.Width, this.Bounds.Height, 0x0042);
        }
    }
}
