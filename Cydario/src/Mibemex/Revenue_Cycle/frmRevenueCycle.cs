using System.Windows.Forms;

namespace Mibemex.Revenue_Cycle
{
    /// <summary>
    /// The revenue cycle window; the patient screen imports its static members.
    /// </summary>
    public class frmRevenueCycle : Form
    {
    }
}
