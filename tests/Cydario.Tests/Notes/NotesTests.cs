using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Mibemex;
using Mibemex.UIControls;
using Xunit;

namespace Cydario.Tests.Notes
{
    /// <summary>
    /// The jobs of the notes area of the main window (issue 8, jobs 3 to 6), run on the main window
    /// that the program shows after login.
    /// </summary>
    public class NotesTests
    {
        static T Get<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        static void Raise(Control control, string on, EventArgs e) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        static void Key(Control control, Keys keys) => Raise(control, "OnKeyDown", new KeyEventArgs(keys));

        /// <summary>Clicks a button of the program, answering the modal window it opens with answer.</summary>
        static void ClickAnswering(Button button, Action<Form> answer)
        {
            Form owner = button.FindForm();
            bool answered = false;
            EventHandler idle = (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != owner && f.Visible && f.Modal);
                if (dialog == null || answered) return;
                answered = true;
                answer(dialog);
            };
            Application.Idle += idle;
            try { button.PerformClick(); }
            finally { Application.Idle -= idle; }
            Assert.True(answered);
        }

        static void Press(Form dialog, string text) => ((Button)Find(dialog, c => c is Button && c.Text == text)).PerformClick();

        static Control Find(Control parent, Func<Control, bool> match) =>
            parent.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

        [Fact]
        public void NotesEditorFormatsCutsCopiesAndPastes()
        {
            MainWindow.Run(main =>
            {
                var notes = Get<NoImageRichTextBox>(main, "rtxtNotes");
                notes.Text = "Review chart";
                notes.Select(0, 6);
                foreach (string b in new[] { "bttnBold", "bttnItalic", "bttnUnderline", "bttnStrikeout" })
                    Get<Button>(main, b).PerformClick();
                Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout, notes.SelectionFont.Style);
                foreach (Keys k in new[] { Keys.B, Keys.I, Keys.U, Keys.K })
                    Key(notes, Keys.Control | k);
                Assert.Equal(FontStyle.Regular, notes.SelectionFont.Style);

                Get<Button>(main, "bttnCenterJustify").PerformClick();
                Assert.Equal(HorizontalAlignment.Center, notes.SelectionAlignment);
                Key(notes, Keys.Control | Keys.R);
                Assert.Equal(HorizontalAlignment.Right, notes.SelectionAlignment);
                Key(notes, Keys.Control | Keys.L);
                Assert.Equal(HorizontalAlignment.Left, notes.SelectionAlignment);

                // Colour: the red swatch of the colour dialog.
                ClickAnswering(Get<Button>(main, "bttnFontColorMain"), d =>
                {
                    Control red = Find(d, c => c.GetType().Name == "SmallColorControl" && (Color)c.GetType().GetProperty("InternalColor").GetValue(c) == Color.Red);
                    Raise(red, "OnClick", EventArgs.Empty);
                    Press(d, "OK");
                });
                Assert.Equal(Color.Red.ToArgb(), notes.SelectionColor.ToArgb());

                // Font: size 14 in the font dialog, kept as the font preference.
                ClickAnswering(Get<Button>(main, "bttnFont"), d =>
                {
                    var sizes = (ListBox)Find(d, c => c is ListBox l && l.Items.Cast<object>().Any(i => i.ToString() == "14"));
                    sizes.SelectedIndex = sizes.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "14");
                    Press(d, "OK");
                });
                Assert.Equal(14f, notes.SelectionFont.Size);
                Assert.Contains("14", Mibemex.DataAccess.Registry.Registry.GetKeyValue("Software\\Mibemex\\Office\\Settings", "Font"));

                // Cut and copy put the selection on the clipboard; Paste keeps the formatting but
                // drops pictures; Paste Text takes the plain text.
                notes.Select(0, 6);
                Get<Button>(main, "bttnCut").PerformClick();
                Assert.Equal(" chart", notes.Text);
                Assert.Equal("Review", Clipboard.GetText());
                notes.Select(0, 0);
                notes.SelectionFont = new Font(notes.Font, FontStyle.Regular);
                var data = new DataObject();
                data.SetData(DataFormats.Rtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 {\b Seen}{\pict\pngblip\picw1\pich1 89504e47}}");
                data.SetData(DataFormats.UnicodeText, "Seen");
                Clipboard.SetDataObject(data);
                Get<Button>(main, "bttnPasteText").PerformClick();
                notes.Select(0, 4);
                Assert.False(notes.SelectionFont.Bold);
                notes.Select(0, 0);
                Get<Button>(main, "bttnPaste").PerformClick();
                Assert.Equal("SeenSeen chart", notes.Text);
                Assert.DoesNotContain("\\pict", notes.Rtf);
                notes.Select(0, 4);
                Assert.True(notes.SelectionFont.Bold);
                notes.Select(0, 8);
                Get<Button>(main, "bttnCopy").PerformClick();
                Assert.Equal("SeenSeen", Clipboard.GetText());
            });
        }

        [Fact]
        public void SpellCheckUnderlinesAndCheckAllCorrects()
        {
            MainWindow.Run(main =>
            {
                var notes = Get<NoImageRichTextBox>(main, "rtxtNotes");
                notes.Focus();
                notes.Text = "The paitent was seen";
                Assert.Equal(7, notes.UnderlinedSections[4]);
                Assert.Single(notes.UnderlinedSections);

                Get<Button>(main, "bttnSpell").PerformClick();
                Form spelling = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Spelling");
                string word = Find(spelling, c => c is Label).Text;
                var list = (ListBox)Find(spelling, c => c is ListBox);
                string[] suggestions = list.Items.Cast<string>().ToArray();
                list.SelectedItem = "patient";
                // After the last word the check says it is complete.
                ClickAnswering((Button)Find(spelling, c => c.Text == "Change"), d => Press(d, "OK"));
                Assert.Contains("paitent", word);
                Assert.Contains("patient", suggestions);
                Assert.Equal("The patient was seen", notes.Text);
                Assert.Empty(notes.UnderlinedSections);
            });
        }

        [Fact]
        public void ModifiersButtonShowsWhileTheListHasModifiers()
        {
            MainWindow.Run(main =>
            {
                var button = Get<Button>(main, "bttnModifiers");
                Assert.False(button.Visible);
                main.AddModifier("GC");
                Assert.True(button.Visible);
                button.PerformClick();
                ListBox list = main.Controls.OfType<Panel>().Select(p => p.Controls.OfType<ListBox>().FirstOrDefault()).Single(l => l != null);
                Assert.True(list.Parent.Visible);
                Assert.Equal(new[] { "GC" }, list.Items.Cast<string>());
                main.RemoveModifier("GC");
                Assert.False(button.Visible);
                Assert.False(list.Parent.Visible);
            });
        }

        [Fact]
        public void HoverShowsEZhelpAndF1OpensTheScreensHelp()
        {
            MainWindow.Run(main =>
            {
                var help = Get<RichTextBox>(main, "rtxtHelp");
                var bold = Get<Button>(main, "bttnBold");
                Raise(bold, "OnMouseEnter", EventArgs.Empty);
                var ezhelp = new XmlDocument();
                ezhelp.Load("Help/EZhelp.xml");
                Assert.Equal(ezhelp.GetElementsByTagName("Bold")[0].InnerText, help.Text);
                Raise(bold, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal("", help.Text);

                Raise(main, "OnKeyDown", new KeyEventArgs(Keys.F1));
                Form page = Application.OpenForms.OfType<frmHelp>().Single();
                Assert.Equal("Mibemex Help - Patient Screen", page.Text);
                page.Close();
            });
        }
    }
}
