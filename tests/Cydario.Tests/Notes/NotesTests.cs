/*
 * Runs the main window's notes editor, spell check, modifiers button and help through a full
 * program start, evaluation and login. RunJob hands a job to MibemexRun as the step for the main
 * window, and it only fires once that window has loaded and no modal dialog is open. The dialogs a
 * job opens are answered by the steps queued after it, in the order they appear. Assertion
 * failures inside the job are kept and rethrown after the run has ended and its database is
 * dropped. The helpers raise protected Control events by reflection to stand in for user input.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml;
using Cydario.Tests.Login;
using Mibemex;
using Mibemex.UIControls;
using Xunit;

namespace Cydario.Tests.Notes
{
    /// <summary>
    /// The notes area of the main window (issue 8, jobs 3 to 6), from the program's start through
    /// the evaluation and login. A job runs in the main window's step; the windows it opens are the
    /// steps after it. A failed check inside a step is kept and thrown once the run has ended.
    /// </summary>
    public class NotesTests
    {
        /// <summary>
        /// Searches every descendant by Name; Single throws when the name matches no control or
        /// more than one, so a renamed or duplicated control fails at once.
        /// </summary>
        static T Get<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Invokes the protected On... method by reflection, so the control's handlers run as for
        /// real input without focus or a message going through the loop.
        /// </summary>
        static void Raise(Control control, string on, EventArgs e) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>
        /// Only KeyDown is raised, with modifiers combined into one value, e.g. Keys.Control |
        /// Keys.B; no KeyPress or KeyUp follows.
        /// </summary>
        static void Key(Control control, Keys keys) => Raise(control, "OnKeyDown", new KeyEventArgs(keys));

        /// <summary>
        /// Depth-first in child order, testing a control before its children; returns null when
        /// nothing matches.
        /// </summary>
        static Control Find(Control parent, Func<Control, bool> match) =>
            parent.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

        /// <summary>Logs in, runs job on the main window, answers the windows of then, and ends.</summary>
        static void RunJob(Action<frmMain> job, Func<MibemexRun, MibemexRun> then = null)
        {
            // Only the first exception is kept (failure ?? e); later ones from the same job are
            // dropped.
            Exception failure = null;
            // Disposing the run drops its database before the kept failure is rethrown.
            using (var run = new MibemexRun())
            {
                // The job starts on the main window's own thread once frmMain_Load has ended (the
                // idle timer starts at its end) and no dialog is open: under Mono Application.Idle
                // also fires on the loading image's thread and inside the login's modal loop.
                run.LogIn().Then<frmMain>(f => !f.InvokeRequired && f.IdleTimer != null && f.IdleTimer.Enabled && !Application.OpenForms.Cast<Form>().Any(o => o.Modal), main =>
                {
                    // Catching here keeps a failed assertion from ending the run early, so the
                    // dialog steps queued after the job are still answered and the run closes
                    // normally.
                    try { job(main); }
                    catch (Exception e) { failure = failure ?? e; }
                });
                // These steps go into the queue behind the main window's step, so they match the
                // dialogs the job opens, in order.
                then?.Invoke(run);
                run.Run();
            }
            // Rethrowing through ExceptionDispatchInfo keeps the failed assertion's original stack
            // trace.
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
        }

        [Fact]
        public void NotesEditorFormatsCutsCopiesAndPastes()
        {
            RunJob(main =>
            {
                var notes = Get<NoImageRichTextBox>(main, "rtxtNotes");
                notes.Text = "Review chart";
                // Selects the first six characters, "Review", so the style buttons act on that
                // word.
                notes.Select(0, 6);
                // Each button turns its style on for the selection; the next assert expects all
                // four together.
                foreach (string b in new[] { "bttnBold", "bttnItalic", "bttnUnderline", "bttnStrikeout" })
                    Get<Button>(main, b).PerformClick();
                Assert.Equal(FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout, notes.SelectionFont.Style);
                // The Ctrl shortcuts toggle the same four styles off again, so the selection ends
                // Regular.
                foreach (Keys k in new[] { Keys.B, Keys.I, Keys.U, Keys.K })
                    Key(notes, Keys.Control | k);
                Assert.Equal(FontStyle.Regular, notes.SelectionFont.Style);

                Get<Button>(main, "bttnCenterJustify").PerformClick();
                Assert.Equal(HorizontalAlignment.Center, notes.SelectionAlignment);
                Key(notes, Keys.Control | Keys.R);
                Assert.Equal(HorizontalAlignment.Right, notes.SelectionAlignment);
                Key(notes, Keys.Control | Keys.L);
                Assert.Equal(HorizontalAlignment.Left, notes.SelectionAlignment);

                // Opens the colour dialog; the first step queued after the job picks red in it.
                Get<Button>(main, "bttnFontColorMain").PerformClick();
                Assert.Equal(Color.Red.ToArgb(), notes.SelectionColor.ToArgb());
                // Opens the font dialog, answered with size 14; the saved Font setting in the
                // registry must then contain "14".
                Get<Button>(main, "bttnFont").PerformClick();
                Assert.Equal(14f, notes.SelectionFont.Size);
                Assert.Contains("14", Mibemex.DataAccess.Registry.Registry.GetKeyValue("Software\\Mibemex\\Office\\Settings", "Font"));
                main.Preferences.LoadFont(notes);   // as a new visit takes the saved font
                // Puts a 12-point font back into the saved setting after the saved 14-point one
                // has been loaded into the notes.
                main.Preferences.SaveFont(new Font(notes.Font.FontFamily, 12f));
                using (var picture = new Bitmap(100, 40))
                    notes.DrawToBitmap(picture, new Rectangle(0, 0, 100, 40));   // the notes still paint

                // Cut and copy put the selection on the clipboard; Paste keeps the formatting but
                // drops pictures; Paste Text takes the plain text.
                notes.Select(0, 6);
                // Cutting "Review" out of "Review chart" leaves " chart" and puts the word on the
                // clipboard.
                Get<Button>(main, "bttnCut").PerformClick();
                Assert.Equal(" chart", notes.Text);
                Assert.Equal("Review", Clipboard.GetText());
                notes.Select(0, 0);
                // Resets the font at the caret, so text pasted as plain takes Regular style.
                notes.SelectionFont = new Font(notes.Font, FontStyle.Regular);
                var data = new DataObject();
                // The clipboard gets RTF holding a bold word and a picture, plus a plain-text form
                // of the same word.
                data.SetData(DataFormats.Rtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 {\b Seen}{\pict\pngblip\picw1\pich1 89504e47}}");
                data.SetData(DataFormats.UnicodeText, "Seen");
                Clipboard.SetDataObject(data);
                // Paste Text inserts the plain "Seen" at the start, so it is not bold.
                Get<Button>(main, "bttnPasteText").PerformClick();
                notes.Select(0, 4);
                Assert.False(notes.SelectionFont.Bold);
                notes.Select(0, 0);
                // Paste inserts the RTF word in front of it: "Seen" + "Seen chart" gives "SeenSeen
                // chart". The bold is kept and no \pict group is left in the notes' RTF.
                Get<Button>(main, "bttnPaste").PerformClick();
                Assert.Equal("SeenSeen chart", notes.Text);
                Assert.DoesNotContain("\\pict", notes.Rtf);
                notes.Select(0, 4);
                Assert.True(notes.SelectionFont.Bold);
                notes.Select(0, 8);
                // Copying the first eight characters leaves "SeenSeen" on the clipboard without
                // changing the text.
                Get<Button>(main, "bttnCopy").PerformClick();
                Assert.Equal("SeenSeen", Clipboard.GetText());
            }, run => run
                // The colour dialog: the red swatch; the font dialog: size 14.
                .Then<Form>(f => f.Text == "Color", d =>
                {
                    // The colour dialog's swatches are found by their runtime type name, and their
                    // colour is read through the InternalColor property by reflection. Raising
                    // OnClick selects the red one before OK.
                    Control red = Find(d, c => c.GetType().Name == "SmallColorControl" && (Color)c.GetType().GetProperty("InternalColor").GetValue(c) == Color.Red);
                    Raise(red, "OnClick", EventArgs.Empty);
                    MibemexRun.Click(d, "OK");
                })
                .Then<Form>(f => f.Text == "Font", d =>
                {
                    // The font dialog's size list is taken to be the list box that contains "14";
                    // the matching index is selected before OK.
                    var sizes = (ListBox)Find(d, c => c is ListBox l && l.Items.Cast<object>().Any(i => i.ToString() == "14"));
                    sizes.SelectedIndex = sizes.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "14");
                    MibemexRun.Click(d, "OK");
                }));
        }

        [Fact]
        public void SpellCheckUnderlinesAndCheckAllCorrects()
        {
            RunJob(main =>
            {
                var notes = Get<NoImageRichTextBox>(main, "rtxtNotes");
                notes.Focus();
                // "paitent" starts at index 4 and is 7 long. UnderlinedSections maps a start index
                // to a length, so exactly one entry, 4 → 7, is expected.
                notes.Text = "The paitent was seen";
                Assert.Equal(7, notes.UnderlinedSections[4]);
                Assert.Single(notes.UnderlinedSections);

                Get<Button>(main, "bttnSpell").PerformClick();
                // The Spelling window is looked up right after the click, so it must already be
                // open; the code goes on without a modal loop holding it.
                Form spelling = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Spelling");
                Assert.Contains("paitent", Find(spelling, c => c is Label).Text);
                var list = (ListBox)Find(spelling, c => c is ListBox);
                Assert.Contains("patient", list.Items.Cast<string>());
                list.SelectedItem = "patient";
                // Change swaps in the chosen word and clears the underline. The completion message
                // box that follows is answered by the queued Message step.
                MibemexRun.Click(spelling, "Change");
                Assert.Equal("The patient was seen", notes.Text);
                Assert.Empty(notes.UnderlinedSections);
            }, run => run.Message("The spelling check is complete."));
        }

        [Fact]
        public void ModifiersButtonShowsWhileTheListHasModifiers()
        {
            RunJob(main =>
            {
                var button = Get<Button>(main, "bttnModifiers");
                // The modifiers button stays hidden while the modifier list is empty, and shows
                // once a modifier is added.
                Assert.False(button.Visible);
                main.AddModifier("GC");
                Assert.True(button.Visible);
                button.PerformClick();
                // The list is taken as the only ListBox that sits directly in a panel on the main
                // window; Single fails if there is none or more than one.
                ListBox list = main.Controls.OfType<Panel>().Select(p => p.Controls.OfType<ListBox>().FirstOrDefault()).Single(l => l != null);
                Assert.True(list.Parent.Visible);
                Assert.Equal(new[] { "GC" }, list.Items.Cast<string>());
                // Removing the last modifier hides both the button and the list's panel again.
                main.RemoveModifier("GC");
                Assert.False(button.Visible);
                Assert.False(list.Parent.Visible);
            });
        }

        [Fact]
        public void HoverShowsEZhelpAndF1OpensTheScreensHelp()
        {
            RunJob(main =>
            {
                var help = Get<RichTextBox>(main, "rtxtHelp");
                var bold = Get<Button>(main, "bttnBold");
                // Hovering fills the help box with the Bold element's text from Help/EZhelp.xml,
                // loaded relative to the working directory. Leaving the button empties the help
                // box.
                Raise(bold, "OnMouseEnter", EventArgs.Empty);
                var ezhelp = new XmlDocument();
                ezhelp.Load("Help/EZhelp.xml");
                Assert.Equal(ezhelp.GetElementsByTagName("Bold")[0].InnerText, help.Text);
                Raise(bold, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal("", help.Text);

                // F1 on the main window opens one frmHelp for the patient screen. It is closed
                // here so it does not stay open when the run ends.
                Raise(main, "OnKeyDown", new KeyEventArgs(Keys.F1));
                Form page = Application.OpenForms.OfType<frmHelp>().Single();
                Assert.Equal("Mibemex Help - Patient Screen", page.Text);
                Assert.Contains("Patient Screen", Find(page, c => c is RichTextBox).Text);
                page.Close();
            });
        }
    }
}
