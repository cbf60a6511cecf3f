// Stand-in for the NHunspellComponent spelling library (see NHunspell.csproj).
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace NHunspellComponent.Spelling
{
    /// <summary>
    /// Checks the spelling of its Editor as the text changes and marks the misspelled words when
    /// the editor is an ISpellingControl with automatic checking on.
    /// </summary>
    public class SpellingWorker : Component
    {
        private TextBoxBase editor;

        public TextBoxBase Editor
        {
            get { return editor; }
            set
            {
                if (editor != null)
                {
                    editor.TextChanged -= Editor_TextChanged;
                    NHunspellWrapper.Instance.Editors.Remove(editor);
                }
                editor = value;
                if (editor != null)
                {
                    editor.TextChanged += Editor_TextChanged;
                    NHunspellWrapper.Instance.Editors.Add(editor);
                }
            }
        }

        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (editor is ISpellingControl marks && marks.IsSpellingEnabled && marks.IsSpellingAutoEnabled)
            {
                marks.UnderlinedSections = NHunspellWrapper.Instance.Misspelled(editor.Text).ToDictionary(m => m.Index, m => m.Length);
                editor.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Editor = null;
            }
            base.Dispose(disposing);
        }
    }
}
