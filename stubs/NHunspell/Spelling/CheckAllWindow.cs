// Stand-in for the NHunspellComponent spelling library (see NHunspell.csproj).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NHunspellComponent.Spelling
{
    /// <summary>
    /// Walks the misspelled words of an editor one at a time: Change replaces the word with the
    /// chosen suggestion, Ignore skips it.
    /// </summary>
    internal class CheckAllWindow : Form
    {
        internal const string Title = "Spelling";
        internal const string Complete = "The spelling check is complete.";
        private readonly TextBoxBase editor;
        private readonly Label lblWord = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly ListBox lstSuggestions = new ListBox { Dock = DockStyle.Fill };
        private Match current;

        public CheckAllWindow(TextBoxBase editor)
        {
            this.editor = editor;
            Text = Title;
            Width = 320;
            Height = 260;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            var change = new Button { Text = "Change" };
            var ignore = new Button { Text = "Ignore" };
            var close = new Button { Text = "Close" };
            change.Click += (s, e) => Change();
            ignore.Click += (s, e) => Next(current.Index + current.Length);
            close.Click += (s, e) => Close();
            buttons.Controls.AddRange(new Control[] { change, ignore, close });
            Controls.Add(lstSuggestions);
            Controls.Add(lblWord);
            Controls.Add(buttons);
            Load += (s, e) => Next(0);
        }

        private void Next(int from)
        {
            current = NHunspellWrapper.Instance.Misspelled(editor.Text).FirstOrDefault(m => m.Index >= from);
            if (current == null)
            {
                MessageBox.Show(this, Complete, Text);
                Close();
                return;
            }
            editor.Select(current.Index, current.Length);
            lblWord.Text = "Not in dictionary: " + current.Value;
            lstSuggestions.DataSource = NHunspellWrapper.Instance.Words.Suggest(current.Value).ToList();
        }

        private void Change()
        {
            string replacement = lstSuggestions.SelectedItem as string;
            if (replacement == null)
                return;
            editor.Select(current.Index, current.Length);
            editor.SelectedText = replacement;
            Next(current.Index + replacement.Length);
        }
    }
}
