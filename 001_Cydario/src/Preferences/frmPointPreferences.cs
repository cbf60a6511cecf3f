using System;
using System.Windows.Forms;

namespace Cydario.Preferences
{
    /// <summary>
    /// The point preferences window opened from the Patient screen.
    /// </summary>
    public class frmPointPreferences : Form
    {
        public event EventHandler onUnlock;

        /// <summary>
        /// True when the user changed point values that the open visit has to apply again.
        /// </summary>
        public bool UpdatedPoints { get; private set; }

        public frmPointPreferences(frmMain main)
        {
            throw new NotImplementedException("Point preferences window");
        }
    }
}
