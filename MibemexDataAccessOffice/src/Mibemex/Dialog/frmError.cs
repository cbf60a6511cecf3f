/*
 * Builds a fixed-size message window in code. The constructor creates the controls and the buttons
 * that info.DlgButtons selects. The Load handler fills in the text, stacks the non-empty labels,
 * places the buttons and sizes the window. Because text and layout wait for Load, a caller may set
 * e, linkLocation and LinkMsg after construction, as long as it does so before ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Dialog
{
    /// <summary>
    /// The program's message dialog: an icon for the dialog type, the reason in bold, the message,
    /// an optional link and the buttons the DialogInfo asks for. ShowDialog returns the button
    /// pressed. An exception set in e is written to mibemex.log when the dialog loads.
    /// </summary>
    public class frmError : Form
    {
        /// <summary>
        /// Passed to logException when the dialog loads; the dialog never shows its text.
        /// </summary>
        public Exception e;

        /// <summary>
        /// Link target used only when info.LinkURL is empty; LinkMsg is its display text, with the
        /// target shown when LinkMsg is empty.
        /// </summary>
        public string linkLocation;

        public string LinkMsg;

        private readonly DialogInfo.DialogInfo info;

        private readonly PictureBox picIcon = new PictureBox();
        private readonly Label lblReason = new Label();
        private readonly Label lblMessage = new Label();
        private readonly LinkLabel lnkLink = new LinkLabel();

        public frmError(DialogInfo.DialogInfo dialogInfo)
        {
            // A null argument becomes a default DialogInfo, so later code reads info without null
            // checks.
            info = dialogInfo ?? new DialogInfo.DialogInfo();

            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;

            picIcon.SetBounds(12, 12, 32, 32);
            picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            lblReason.Font = new Font(Font, FontStyle.Bold);
            lnkLink.LinkClicked += lnkLink_LinkClicked;
            Controls.AddRange(new Control[] { picIcon, lblReason, lblMessage, lnkLink });
            // The buttons exist before the form shows, so AcceptButton and CancelButton work;
            // their positions are set in Load.
            AddButtons();
            Load += frmError_Load;
        }

        /// <summary>
        /// Buttons are added in right-to-left order because Load lays them out in reverse: for
        /// YesNoCancel, Cancel is added first and sits rightmost. Any other value, Left included,
        /// gets a single OK.
        /// </summary>
        private void AddButtons()
        {
            switch (info.DlgButtons)
            {
                case DialogInfo.DialogButtons.YesNo:
                    CancelButton = AddButton("&No", DialogResult.No);
                    AcceptButton = AddButton("&Yes", DialogResult.Yes);
                    break;
                case DialogInfo.DialogButtons.YesNoCancel:
                    CancelButton = AddButton("Cancel", DialogResult.Cancel);
                    AddButton("&No", DialogResult.No);
                    AcceptButton = AddButton("&Yes", DialogResult.Yes);
                    break;
                case DialogInfo.DialogButtons.OKCancel:
                    CancelButton = AddButton("Cancel", DialogResult.Cancel);
                    AcceptButton = AddButton("OK", DialogResult.OK);
                    break;
                default:
                    Button ok = AddButton("OK", DialogResult.OK);
                    AcceptButton = ok;
                    CancelButton = ok;
                    break;
            }
        }

        private Button AddButton(string text, DialogResult result)
        {
            // Load's layout assumes this 80-pixel width plus a 6-pixel gap, an 86-pixel step per
            // button.
            Button button = new Button { Text = text, DialogResult = result, Size = new Size(80, 26) };
            Controls.Add(button);
            return button;
        }

        private static Icon GetIcon(DialogInfo.DialogType type)
        {
            switch (type)
            {
                case DialogInfo.DialogType.Error:
                case DialogInfo.DialogType.Exception:
                case DialogInfo.DialogType.System_Error:
                case DialogInfo.DialogType.Critical:
                case DialogInfo.DialogType.DLG_STOP:
                    return SystemIcons.Error;
                case DialogInfo.DialogType.Warning:
                    return SystemIcons.Warning;
                case DialogInfo.DialogType.Question:
                    return SystemIcons.Question;
                default:
                    return SystemIcons.Information;
            }
        }

        /// <summary>
        /// Shows what the caller set in the DialogInfo before ShowDialog: the title, the icon, the
        /// reason, the message and the link, each label as tall as its text, the buttons below.
        /// </summary>
        private void frmError_Load(object sender, EventArgs args)
        {
            Text = string.IsNullOrEmpty(info.DlgTitle) ? info.DlgProduct.ToString() : info.DlgTitle;
            picIcon.Image = GetIcon(info.DlgType).ToBitmap();
            lblReason.Text = info.DlgReason ?? "";
            lblMessage.Text = info.DlgMessage ?? "";
            // info.LinkURL wins over linkLocation. With neither set, the link keeps empty text and
            // is hidden below.
            if (!string.IsNullOrEmpty(info.LinkURL))
            {
                lnkLink.Text = string.IsNullOrEmpty(info.LinkText) ? info.LinkURL : info.LinkText;
            }
            else if (!string.IsNullOrEmpty(linkLocation))
            {
                lnkLink.Text = string.IsNullOrEmpty(LinkMsg) ? linkLocation : LinkMsg;
            }

            // Each label wraps at 420 pixels, is 4 pixels taller than its text and is followed by
            // a 12-pixel gap. For example, a 15-pixel reason fills y 12 to 31 and moves y to 39.
            int y = 12;
            foreach (Label label in new[] { lblReason, lblMessage, lnkLink })
            {
                label.Visible = label.Text != "";
                if (label.Text == "") continue;
                Size size = TextRenderer.MeasureText(label.Text, label.Font, new Size(420, 0), TextFormatFlags.WordBreak);
                label.SetBounds(56, y, 424, size.Height + 4);
                y += size.Height + 12;
            }
            // At least 56 keeps the buttons below the icon, which ends at y = 44, even when every
            // label is empty.
            y = Math.Max(y, 56);
            List<Button> buttons = Controls.OfType<Button>().ToList();
            // Right-aligned rows end at x = 480: three buttons start at 480 - 240 - 12 = 228 and
            // land at 228, 314 and 400.
            int x = info.DlgButtons == DialogInfo.DialogButtons.Left ? 12 : 480 - 80 * buttons.Count - 6 * (buttons.Count - 1);
            foreach (Button button in info.DlgButtons == DialogInfo.DialogButtons.Left ? buttons : Enumerable.Reverse(buttons))
            {
                button.Location = new Point(x, y);
                x += 86;
            }
            // The 38 pixels below y hold the 26-pixel buttons and a 12-pixel margin.
            ClientSize = new Size(492, y + 38);

            if (e != null)
            {
                logException(e);
            }
        }

        private void lnkLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
        {
            // Same precedence as the link text in Load, so the click opens the target that was
            // shown.
            string target = !string.IsNullOrEmpty(info.LinkURL) ? info.LinkURL : linkLocation;
            try
            {
                Process.Start(SystemOpener.StartInfo(target));
            }
            catch (Exception ex)
            {
                // A failure to open the target is reported in a message box instead of escaping
                // the click handler.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends the exception, with the time, to mibemex.log in the program's folder.
        /// </summary>
        public static void logException(Exception ex)
        {
            if (ex == null)
            {
                return;
            }
            try
            {
                // Each entry is the local time, then the exception's ToString with type, message
                // and stack trace, then a blank line. I/O and access errors are swallowed, so a
                // locked or read-only log raises no second error.
                File.AppendAllText(Path.Combine(MibemexVariables.MibemexDirectory, "mibemex.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine + Environment.NewLine);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
