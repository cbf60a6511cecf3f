using System;
using System.Windows.Forms;

namespace Cydario.End
{
    /// <summary>
    /// Modifier list source of the legacy ctrlEndProc.
    /// </summary>
    public class clsEndXML
    {
        public void LoadModifiers(ComboBox combo)
        {
            throw new NotImplementedException("End screen");
        }
    }
}
