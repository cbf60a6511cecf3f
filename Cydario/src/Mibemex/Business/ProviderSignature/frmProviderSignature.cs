/*
 * Declares an empty Windows Forms window with no controls or behaviour of its own.
 */
using System.Windows.Forms;

namespace Mibemex.Business.ProviderSignature
{
    public class frmProviderSignature : Form
    {
    }
}
