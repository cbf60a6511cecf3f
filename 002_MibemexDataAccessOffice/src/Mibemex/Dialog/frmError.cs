using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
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
        public Exception e;

        public string linkLocation;

        public string LinkMsg;

        private readonly DialogInfo.DialogInfo info;

        private readonly PictureBox picIcon = new PictureBox();
        private readonly Label lblReason = new Label();
        private readonly Label lblMessage = new Label();
        private readonly LinkLabel lnkLink = new LinkLabel();
        private readonly FlowLayoutPanel pnlButtons = new FlowLayoutPanel();

        public frmError(DialogInfo.DialogInfo dialogInfo)
        {
            info = dialogInfo ?? new DialogInfo.DialogInfo();

            Text = string.IsNullOrEmpty(info.DlgTitle) ? info.DlgProduct.ToString() : info.DlgTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(10);

            TableLayoutPanel layout = new TableLayoutPanel
            {
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 2,
                RowCount = 4,
                Dock = DockStyle.Fill
            };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            picIcon.Size = new Size(32, 32);
            picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            picIcon.Image = GetIcon(info.DlgType).ToBitmap();
            picIcon.Margin = new Padding(3, 3, 12, 3);
            layout.Controls.Add(picIcon, 0, 0);
            layout.SetRowSpan(picIcon, 3);

            lblReason.AutoSize = true;
            lblReason.MaximumSize = new Size(420, 0);
            lblReason.Font = new Font(Font, FontStyle.Bold);
            lblReason.Text = info.DlgReason ?? "";
            lblReason.Visible = !string.IsNullOrEmpty(info.DlgReason);
            layout.Controls.Add(lblReason, 1, 0);

            lblMessage.AutoSize = true;
            lblMessage.MaximumSize = new Size(420, 0);
            lblMessage.Margin = new Padding(3, 8, 3, 3);
            lblMessage.Text = info.DlgMessage ?? "";
            lblMessage.Visible = !string.IsNullOrEmpty(info.DlgMessage);
            layout.Controls.Add(lblMessage, 1, 1);

            lnkLink.AutoSize = true;
            lnkLink.Margin = new Padding(3, 8, 3, 3);
            lnkLink.Visible = false;
            lnkLink.LinkClicked += lnkLink_LinkClicked;
            layout.Controls.Add(lnkLink, 1, 2);

            pnlButtons.AutoSize = true;
            pnlButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            pnlButtons.Margin = new Padding(3, 12, 3, 3);
            pnlButtons.FlowDirection = info.DlgButtons == DialogInfo.DialogButtons.Left ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
            pnlButtons.Anchor = info.DlgButtons == DialogInfo.DialogButtons.Left ? AnchorStyles.Left : AnchorStyles.Right;
            layout.Controls.Add(pnlButtons, 0, 3);
            layout.SetColumnSpan(pnlButtons, 2);
            AddButtons();

            Controls.Add(layout);
            Load += frmError_Load;
        }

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
            Button button = new Button { Text = text, DialogResult = result, AutoSize = true, MinimumSize = new Size(80, 26) };
            pnlButtons.Controls.Add(button);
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

        private void frmError_Load(object sender, EventArgs args)
        {
            if (!string.IsNullOrEmpty(info.LinkURL))
            {
                lnkLink.Text = string.IsNullOrEmpty(info.LinkText) ? info.LinkURL : info.LinkText;
                lnkLink.Visible = true;
            }
            else if (!string.IsNullOrEmpty(linkLocation))
            {
                lnkLink.Text = string.IsNullOrEmpty(LinkMsg) ? linkLocation : LinkMsg;
                lnkLink.Visible = true;
            }

            if (e != null)
            {
                logException(e);
            }
        }

        private void lnkLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
        {
            string target = !string.IsNullOrEmpty(info.LinkURL) ? info.LinkURL : linkLocation;
            try
            {
                Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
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
