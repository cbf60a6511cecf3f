// Stand-in for the NHunspellComponent spelling library (see NHunspell.csproj).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeCantSpell.Hunspell;

namespace NHunspellComponent.Spelling
{
    /// <summary>
    /// The shared spelling service: the en_US dictionary, loaded on first use, and the check-all
    /// window for the editor that has the focus.
    /// </summary>
    public class NHunspellWrapper
    {
        private const string DictionaryFile = "/usr/share/hunspell/en_US.dic";
        private static readonly Regex Word = new Regex(@"[A-Za-z]+(?:'[A-Za-z]+)*");
        private WordList words;
        private CheckAllWindow checkAllWindow;

        public static NHunspellWrapper Instance { get; } = new NHunspellWrapper();

        internal List<TextBoxBase> Editors { get; } = new List<TextBoxBase>();

        internal WordList Words => words ?? (words = WordList.CreateFromFiles(DictionaryFile));

        /// <summary>
        /// The words of text that the dictionary does not know, in text order.
        /// </summary>
        internal IEnumerable<Match> Misspelled(string text)
        {
            return Word.Matches(text).Cast<Match>().Where(m => !Words.Check(m.Value));
        }

        /// <summary>
        /// Opens the check-all window for the focused editor; with none focused nothing opens, and
        /// with no misspelled word only the "complete" message shows.
        /// </summary>
        public void ShowCheckAllWindow()
        {
            TextBoxBase editor = Editors.FirstOrDefault(e => e.ContainsFocus);
            if (editor == null)
                return;
            CloseCheckAllWindow();
            if (!Misspelled(editor.Text).Any())
            {
                MessageBox.Show(editor.FindForm(), CheckAllWindow.Complete, CheckAllWindow.Title);
                return;
            }
            checkAllWindow = new CheckAllWindow(editor);
            checkAllWindow.Show(editor.FindForm());
        }

        public void CloseCheckAllWindow()
        {
            if (checkAllWindow != null && !checkAllWindow.IsDisposed)
                checkAllWindow.Close();
            checkAllWindow = null;
        }
    }
}
