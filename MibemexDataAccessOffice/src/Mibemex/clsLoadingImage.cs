/*
 * Each instance owns at most one borderless marquee window for its owner form. ShowWorkingImage
 * creates or reuses it, centres it and paints it at once; CloseWorkingImage closes it and drops
 * the reference. Both re-run on the UI thread through Invoke when called from another thread. Nuke
 * reaches all instances through a static list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex
{
    /// <summary>
    /// The "working" picture shown over a form while it loads or saves: a small borderless window
    /// titled "Mibemex Loading Image" (frmMain finds stray ones by that title and closes them).
    /// </summary>
    public class clsLoadingImage
    {
        /// <summary>
        /// Filled under lock by the constructor; Nuke works from a snapshot of it.
        /// </summary>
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
        /// Shows the picture centred over the owner, or over MainForm when onMainForm is true.
        /// </summary>
        public void ShowWorkingImage(bool onMainForm = false)
        {
            // Falls back to the owner when MainForm is unset or disposed; the result may be null.
            Form anchor = onMainForm && MainForm != null && !MainForm.IsDisposed ? MainForm : owner;
            if (anchor != null && !anchor.IsDisposed && anchor.InvokeRequired)
            {
                // Invoke re-runs the method on the anchor's thread and waits, so with a live
                // anchor the window is created there; a null or disposed anchor skips the hop.
                anchor.Invoke(new Action(() => ShowWorkingImage(onMainForm)));
                return;
            }

            // A window closed by the user is disposed, so it is rebuilt here rather than reused.
            if (workingForm == null || workingForm.IsDisposed)
            {
                workingForm = CreateWorkingForm();
            }

            // For example, a 1000 by 800 anchor at (100, 50) puts the 220 by 70 window at (490,
            // 415). A hidden anchor keeps the last position, or the screen centre for a new
            // window.
            if (anchor != null && !anchor.IsDisposed && anchor.Visible)
            {
                workingForm.StartPosition = FormStartPosition.Manual;
                workingForm.Location = new Point(anchor.Left + (anchor.Width - workingForm.Width) / 2,
                    anchor.Top + (anchor.Height - workingForm.Height) / 2);
            }

            if (!workingForm.Visible)
            {
                workingForm.Show();
            }
            workingForm.BringToFront();
            // Update paints now, so the picture appears even if the UI thread then stays busy
            // without processing messages.
            workingForm.Update();
        }

        public void CloseWorkingImage()
        {
            Form form = workingForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }
            if (form.InvokeRequired)
            {
                form.Invoke(new Action(CloseWorkingImage));
                return;
            }
            form.Close();
            workingForm = null;
        }

        /// <summary>
        /// Closes every loading picture of every owner.
        /// </summary>
        public static void Nuke()
        {
            List<clsLoadingImage> all;
            lock (instances)
            {
                // Closing happens outside the lock, so the Invoke calls never wait on the UI
                // thread while the lock is held.
                all = new List<clsLoadingImage>(instances);
            }
            foreach (clsLoadingImage loadingImage in all)
            {
                loadingImage.CloseWorkingImage();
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
