using System;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A window that can be locked behind its cover (idle timeout) and unlocked again, and that
    /// knows the user working in it.
    /// </summary>
    public interface iLockable
    {
        event EventHandler onLock;

        bool Locked { get; set; }

        iLoginUser SelectedUser { get; set; }

        void Unlock(object sender, EventArgs e);
    }
}
