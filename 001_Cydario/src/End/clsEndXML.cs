using System;
using System.Windows.Forms;

namespace Cydario.End
{
    /// <summary>
    /// Modifier list source of the legacy ctrlEndProc.
    /// </summary>
    public class clsEndXML
    {
        /// <summary>The modifiers in effect today, after an empty entry.</summary>
        public void LoadModifiers(ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.Add("");
            combo.Items.AddRange(new Mibemex.DataAccess.Provided.Modifiers.Modifiers().GetModifiers(DateTime.Today).ToArray());
        }
    }
}
