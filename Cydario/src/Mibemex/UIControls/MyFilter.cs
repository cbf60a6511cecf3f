using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Application message filter that swallows keyboard messages while SuppressKeys is set
    /// (the main window is locked), except those of the unlock dialog, where the password is typed.
    /// </summary>
    public class MyFilter : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSCHAR = 0x106;

        public static bool SuppressKeys { get; set; }

        public bool PreFilterMessage(ref Message m)
        {
            return SuppressKeys && m.Msg >= WM_KEYDOWN && m.Msg <= WM_SYSCHAR && !(Control.FromChildHandle(m.HWnd)?.FindForm() is frmUnlock);
        }
    }
}
