/*
 * A borderless, screen-centered form that another thread can close: the constructor sets a lock,
 * the first visibility change clears it, and finish waits for that before closing.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Cydario
{
    [Obsolete("Unused. Unsure of reason for duplicate class")]
    public partial class LoadingImage : Form
    {
        private bool locked;
        public LoadingImage()
        {
            locked = true;
            InitializeComponent();
            this.CenterToScreen();
        }

        /// <summary>
        /// Blocks the caller, polling every 100 ms, until the form has changed visibility at least
        /// once; Invoke then runs Close on the form's own thread.
        /// </summary>
        public void finish()
        {
            while (locked)
            {
                Thread.Sleep(100);

            }
            if (this.Visible == true)
            {
                this.Invoke(new MethodInvoker(() => this.Close()));
            }

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        private void LoadingImage_Load(object sender, EventArgs e)
        {

        }

        private void LoadingImage_VisibleChanged(object sender, EventArgs e)
        {
            locked = false;
        }
    }
}
