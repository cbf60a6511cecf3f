using System.Windows.Forms;

namespace Mibemex
{
    /// <summary>
    /// Holds a control's layout while many of its children change, then lays it out and redraws
    /// it once.
    /// </summary>
    public static class ControlFreezer
    {
        public static void Suspend(Control control)
        {
            control.SuspendLayout();
        }

        public static void Resume(Control control)
        {
            control.ResumeLayout(true);
            control.Invalidate(true);
        }
    }
}
