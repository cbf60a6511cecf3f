using System.Windows.Forms;

namespace Mibemex.DataAccess.Provided
{
    /// <summary>
    /// A menu item whose parent tool strip can be set from outside (the designer resets it).
    /// </summary>
    public class DataMenuItem : ToolStripMenuItem
    {
        public new ToolStrip Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }
    }
}
