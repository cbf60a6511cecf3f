using Cydario;
using Mibemex.DataAccess.Office.User;
using System;
using System.Windows.Forms;

namespace Intelicurve_11
{
    /// <summary>
    /// InteliCurve, a separately licensed program; only the members its callers use.
    /// </summary>
    public class frmIntelicurve : Form
    {
        public event EventHandler onUnlock;

        public frmIntelicurve(iLoginUser user, frmMain main)
        {
            throw new NotImplementedException("InteliCurve (separately licensed)");
        }
    }
}
