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
            // Mono leaves a tab control's new first page hidden when the selected page before it
            // was removed, so the selected page is shown here.
            if (control is TabControl tabs && tabs.SelectedTab != null)
            {
                ((Control)tabs.SelectedTab).Visible = true;
            }
            control.Invalidate(true);
        }
    }
}
