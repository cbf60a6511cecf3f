using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A text box that suggests and completes entries from its AutoCompleteCustomSource.
    /// </summary>
    public class ctrlAutoCompleteTextbox : TextBox
    {
        public ctrlAutoCompleteTextbox()
        {
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            AutoCompleteSource = AutoCompleteSource.CustomSource;
        }
    }
}
