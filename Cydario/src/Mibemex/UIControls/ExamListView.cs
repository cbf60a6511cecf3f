using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// The list of an exam system area's elements on the Exam screen.
    /// </summary>
    public class ExamListView : ListView
    {
    }
}
