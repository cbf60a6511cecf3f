using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// The checked list of an exam type's system areas on the Exam screen.
    /// </summary>
    public class ExamCheckedListBox : CheckedListBox
    {
    }
}
