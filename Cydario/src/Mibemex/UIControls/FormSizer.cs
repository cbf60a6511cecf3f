/*
 * Saves and restores a form's bounds and window state as one configuration value keyed by the
 * form's type name. SaveSize writes "X,Y,Width,Height,State", and LoadSize reads it back. LoadSize
 * applies the value only when it is well formed and still overlaps a screen's working area.
 * Otherwise the form keeps its own start position.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Keeps a form's position, size and maximized state in the configuration, one value per
    /// form type.
    /// </summary>
    public static class FormSizer
    {
        private static string Key(Form form)
        {
            // Keyed by type name, so all instances of one form class share a single saved value.
            return "FormSize_" + form.GetType().Name;
        }

        /// <summary>
        /// Puts the form where it was last saved, when that place is still on a screen.
        /// </summary>
        public static void LoadSize(Form form)
        {
            string[] parts = new MibemexConfiguration().GetValue(Key(form)).Split(',');
            // Anything but exactly five parts with four integers is ignored.
            // "100,50,800,600,Maximized" passes; "100,50,800" does not.
            if (parts.Length != 5 || !parts.Take(4).All(p => int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)))
            {
                return;
            }
            int[] values = parts.Take(4).Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            Rectangle bounds = new Rectangle(values[0], values[1], values[2], values[3]);
            // Empty sizes, and places that overlap no screen's working area (for example a monitor
            // that is gone), are skipped.
            if (bounds.Width <= 0 || bounds.Height <= 0 || !Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
            {
                return;
            }
            // Manual start position stops the form's own StartPosition from moving it away from
            // the restored bounds.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = bounds;
            if (parts[4] == FormWindowState.Maximized.ToString())
            {
                form.WindowState = FormWindowState.Maximized;
            }
        }

        public static void SaveSize(Form form)
        {
            // A minimized form with no restore bounds has no usable size to save.
            if (form.WindowState == FormWindowState.Minimized && form.RestoreBounds.IsEmpty)
            {
                return;
            }
            // When maximized or minimized, RestoreBounds keeps the normal-state size, so
            // un-maximizing later returns to it.
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            // Minimized is saved as Normal, so a form never reopens minimized.
            string state = form.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized.ToString() : FormWindowState.Normal.ToString();
            MibemexConfiguration configuration = new MibemexConfiguration();
            configuration.SetValue(Key(form), string.Join(",", bounds.X, bounds.Y, bounds.Width, bounds.Height, state));
            configuration.SaveChanges();
        }
    }
}
