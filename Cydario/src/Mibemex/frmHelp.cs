/*
 * Single help window that turns an HTML page from the Help folder beside the executable into plain
 * text in a read-only RichTextBox. ShowHelp creates the one instance, or recreates it, loads the
 * page, then shows the window and brings it forward. LoadPage finds the file and strips the tags
 * with regular expressions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Mibemex
{
    /// <summary>
    /// The help window. ShowHelp opens one page of the Help folder beside the program ("" opens
    /// index.htm) and shows its text; one window is reused for every page.
    /// </summary>
    public class frmHelp : Form
    {
        /// <summary>
        /// Shared across calls and replaced once the user has closed, and so disposed, the previous
        /// window.
        /// </summary>
        private static frmHelp instance;

        private readonly RichTextBox rtbPage = new RichTextBox();

        private frmHelp()
        {
            Text = "Mibemex Help";
            Size = new Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            rtbPage.Dock = DockStyle.Fill;
            rtbPage.ReadOnly = true;
            rtbPage.BackColor = Color.White;
            rtbPage.BorderStyle = BorderStyle.None;
            Controls.Add(rtbPage);
        }

        public static void ShowHelp(string htmFile)
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new frmHelp();
            }
            instance.LoadPage(string.IsNullOrEmpty(htmFile) ? "index.htm" : htmFile);
            if (!instance.Visible)
            {
                instance.Show();
            }
            instance.BringToFront();
        }

        private void LoadPage(string htmFile)
        {
            // If htmFile is an absolute path, Path.Combine returns it unchanged and the Help
            // folder is not used.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help", htmFile);
            if (!File.Exists(path))
            {
                Text = "Mibemex Help";
                rtbPage.Text = "The help page " + htmFile + " could not be found.";
                return;
            }

            string html = File.ReadAllText(path);
            // The non-greedy match with Singleline takes the first title even when it spans lines;
            // entities in it are decoded for the caption.
            Match title = Regex.Match(html, @"<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Text = title.Success ? "Mibemex Help - " + WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : "Mibemex Help";

            // Removes head, script and style blocks together with their content; the backreference
            // \1 makes each match end at its own closing tag.
            string body = Regex.Replace(html, @"<(head|script|style)\b.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Line breaks and closing block tags become newlines before the remaining tags are
            // dropped, so paragraphs stay apart.
            body = Regex.Replace(body, @"<(br|/p|/h\d|/li|/div|/tr)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            body = Regex.Replace(body, @"<[^>]+>", "");
            // Decoding comes after tag removal, so an encoded '<' stays as text. Any line break
            // followed by a blank line collapses to one empty line: "a\n  \n\n b" becomes
            // "a\n\nb".
            body = Regex.Replace(WebUtility.HtmlDecode(body), @"[ \t]*\r?\n\s*\n\s*", "\n\n");
            rtbPage.Text = body.Trim();
        }
    }
}
