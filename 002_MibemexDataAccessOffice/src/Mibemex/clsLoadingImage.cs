using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Mibemex
{
    /// <summary>
    /// The "working" picture shown over a form while it loads or saves: a small borderless window
    /// titled "Mibemex Loading Image" (frmMain finds stray ones by that title and closes them).
    /// Callers show it and then do their work on their own thread, so the window runs its own
    /// message loop on a thread of its own and keeps painting meanwhile.
    /// </summary>
    public class clsLoadingImage
    {
        private static readonly List<clsLoadingImage> instances = new List<clsLoadingImage>();

        private readonly Form owner;
        private Form workingForm;

        /// <summary>The main window; ShowWorkingImage(true) centres the picture over it.</summary>
        public static Form MainForm { get; set; }

        public clsLoadingImage(Form owner)
        {
            this.owner = owner;
            lock (instances)
            {
                instances.Add(this);
            }
        }

        /// <summary>
        /// Shows the picture centred over the owner, or over MainForm when onMainForm is true, and
        /// returns once it is on screen.
        /// </summary>
        public void ShowWorkingImage(bool onMainForm = false)
        {
            Form anchor = onMainForm && MainForm != null && !MainForm.IsDisposed ? MainForm : owner;
            Rectangle? over = anchor != null && !anchor.IsDisposed && anchor.Visible ? anchor.Bounds : (Rectangle?)null;

            Form form = workingForm;
            if (form != null && !form.IsDisposed)
            {
                form.BeginInvoke(new Action(() => Place(form, over)));
                return;
            }

            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                Form created = CreateWorkingForm();
                Place(created, over);
                created.Shown += (s, e) => shown.Set();
                workingForm = created;
                Application.Run(created);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne(5000);
        }

        public void CloseWorkingImage()
        {
            Form form = Interlocked.Exchange(ref workingForm, null);
            if (form == null || form.IsDisposed)
            {
                return;
            }
            try
            {
                form.BeginInvoke(new Action(form.Close));
            }
            catch (InvalidOperationException)
            {
                // The window's thread has already ended.
            }
        }

        /// <summary>
        /// Closes every loading picture of every owner.
        /// </summary>
        public static void Nuke()
        {
            List<clsLoadingImage> all;
            lock (instances)
            {
                all = new List<clsLoadingImage>(instances);
            }
            foreach (clsLoadingImage loadingImage in all)
            {
                loadingImage.CloseWorkingImage();
            }
        }

        private static void Place(Form form, Rectangle? over)
        {
            if (over.HasValue)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(over.Value.Left + (over.Value.Width - form.Width) / 2,
                    over.Value.Top + (over.Value.Height - form.Height) / 2);
            }
        }

        private static Form CreateWorkingForm()
        {
            Form form = new Form
            {
                Text = "Mibemex Loading Image",
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                ControlBox = false,
                Size = new Size(220, 70),
                BackColor = Color.White,
                TopMost = true
            };
            Label label = new Label
            {
                Text = "Working...",
                Dock = DockStyle.Top,
                Height = 30,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.MidnightBlue
            };
            ProgressBar bar = new ProgressBar
            {
                Style = ProgressBarStyle.Marquee,
                Dock = DockStyle.Bottom,
                Height = 20
            };
            form.Controls.Add(bar);
            form.Controls.Add(label);
            return form;
        }
    }
}
