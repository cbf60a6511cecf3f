/*
 * Rich text box that replaces the paste keys with its own paste. RTF on the clipboard is pasted
 * with its picture and object groups cut out; otherwise plain Unicode text is inserted.
 * Ctrl+Shift+V always pastes plain text. After each base handling of message 0x000F, CustomPaint
 * draws a red zigzag under every UnderlinedSections mark that lies within the text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A rich text box for notes that never takes pictures: pasting keeps the formatted text and
    /// drops images. Spelling marks (start, length) in UnderlinedSections are drawn as red wavy
    /// lines by CustomPaint.
    /// </summary>
    public class NoImageRichTextBox : RichTextBox, NHunspellComponent.Spelling.ISpellingControl
    {
        public bool IsSpellingEnabled { get; set; }

        public bool IsSpellingAutoEnabled { get; set; }

        public bool IsPassWordProtected { get; set; }

        /// <summary>
        /// Key is the start character index, value the length; a dictionary allows one mark per
        /// start index.
        /// </summary>
        public Dictionary<int, int> UnderlinedSections { get; set; } = new Dictionary<int, int>();

        /// <summary>Pastes the clipboard's formatted text without its pictures.</summary>
        public void CustomPaste()
        {
            if (Clipboard.ContainsText(TextDataFormat.Rtf))
            {
                SelectedRtf = RemovePictures(Clipboard.GetText(TextDataFormat.Rtf));
            }
            else
            {
                PasteText();
            }
        }

        /// <summary>Pastes the clipboard's plain text only.</summary>
        public void PasteText()
        {
            if (Clipboard.ContainsText())
            {
                SelectedText = Clipboard.GetText(TextDataFormat.UnicodeText);
            }
        }

        /// <summary>Draws the spelling marks of UnderlinedSections.</summary>
        public void CustomPaint()
        {
            if (!IsSpellingEnabled || UnderlinedSections == null || UnderlinedSections.Count == 0 || !IsHandleCreated)
            {
                return;
            }
            using (Graphics g = CreateGraphics())
            using (Pen pen = new Pen(Color.Red))
            {
                foreach (KeyValuePair<int, int> section in UnderlinedSections)
                {
                    // Marks that start before the text, have no length, or run past the end are
                    // skipped.
                    if (section.Key < 0 || section.Value <= 0 || section.Key + section.Value > TextLength)
                    {
                        continue;
                    }
                    Point start = GetPositionFromCharIndex(section.Key);
                    Point end = GetPositionFromCharIndex(section.Key + section.Value - 1);
                    // The zigzag runs along the line just under the first character's row.
                    int y = start.Y + Font.Height - 1;
                    // The end position is the left edge of the last character, so that character's
                    // measured width is added.
                    int endX = end.X + TextRenderer.MeasureText(Text.Substring(section.Key + section.Value - 1, 1), Font, Size.Empty, TextFormatFlags.NoPadding).Width;
                    // Each 4-pixel step draws a V two pixels deep. A mark 12 pixels wide gives x =
                    // 0, 4, 8, and the loop stops at endX - 2.
                    for (int x = start.X; x < endX - 2; x += 4)
                    {
                        g.DrawLine(pen, x, y, x + 2, y + 2);
                        g.DrawLine(pen, x + 2, y + 2, x + 4, y);
                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
            {
                if (!ReadOnly)
                {
                    CustomPaste();
                }
                // The key is reported as handled even when read-only, so the base paste never
                // runs.
                return true;
            }
            if (keyData == (Keys.Control | Keys.Shift | Keys.V))
            {
                if (!ReadOnly)
                {
                    PasteText();
                }
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F)
            {
                CustomPaint();
            }
        }

        /// <summary>Removes the picture and object groups from RTF text.</summary>
        private static string RemovePictures(string rtf)
        {
            string[] groups = { "{\\pict", "{\\*\\shppict", "{\\object", "{\\nonshppict" };
            StringBuilder result = new StringBuilder(rtf.Length);
            int i = 0;
            while (i < rtf.Length)
            {
                bool removed = false;
                foreach (string group in groups)
                {
                    // Ordinal comparison at position i, so group openings match case-sensitively
                    // without taking a substring.
                    if (string.CompareOrdinal(rtf, i, group, 0, group.Length) == 0)
                    {
                        int depth = 0;
                        int j = i;
                        for (; j < rtf.Length; j++)
                        {
                            // A backslash skips the next character, so escaped braces don't change
                            // the depth.
                            if (rtf[j] == '\\')
                            {
                                j++;
                            }
                            else if (rtf[j] == '{')
                            {
                                depth++;
                            }
                            else if (rtf[j] == '}' && --depth == 0)
                            {
                                break;
                            }
                        }
                        // Jumps past the group's closing brace, dropping the whole group.
                        // "a{\pict{\x}b}c" becomes "ac". An unclosed group drops everything to the
                        // end.
                        i = j + 1;
                        removed = true;
                        break;
                    }
                }
                if (!removed)
                {
                    result.Append(rtf[i]);
                    i++;
                }
            }
            return result.ToString();
        }
    }
}
