using System;
using System.Windows.Forms;

namespace Cydario.End
{
    /// <summary>
    /// Modifier list source of the legacy ctrlEndProc.
    /// </summary>
    public class clsEndXML
    {
        /// <summary>The modifiers in effect today and the office's own, after an empty entry.</summary>
        public void LoadModifiers(ComboBox combo)
        {
            combo.Items.Clear();
            combo.Items.AddRange(frmMain.ModifierList(DateTime.Today, Mibemex.MibemexVariables.GetData<string>("OfficeID")).ToArray());
        }
    }
}
