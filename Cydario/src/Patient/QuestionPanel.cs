using System.Windows.Forms;

namespace Cydario.Patient
{
    /// <summary>
    /// The scrolling panel that holds a question tab's question rows.
    /// </summary>
    public class QuestionPanel : Panel
    {
    }
}
