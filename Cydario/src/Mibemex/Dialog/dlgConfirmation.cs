/*
 * An update prompt built in code: a question label at the top, the change list filling the middle
 * and a right-to-left row of buttons at the bottom. Yes and No close through their DialogResult.
 * Skip first records the offered version in the registry and then closes as No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cydario.Help;
using Mibemex.DataAccess.Downloader;

namespace Mibemex.Dialog
{
    /// <summary>
    /// Offers a new Mibemex version with its changes. Yes goes to the download; No declines;
    /// Skip This Version declines and remembers the version so it is not offered again.
    /// </summary>
    public class dlgConfirmation : Form
    {
        private readonly ChangeData data;

        public dlgConfirmation(ChangeData data)
        {
            this.data = data;

            Text = "Mibemex Update Available";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 440);

            Label lblQuestion = new Label
            {
                Text = "A new version of Mibemex is available. Do you want to download it now?",
                Dock = DockStyle.Top,
                Height = 40,
                Padding = new Padding(8, 8, 8, 0)
            };

            ChangelogPage page = new ChangelogPage(data) { Dock = DockStyle.Fill };

            FlowLayoutPanel pnlButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Bottom,
                Height = 40,
                FlowDirection = FlowDirection.RightToLeft,
                Padding = new Padding(4)
            };
            Button bttnNo = new Button { Text = "&No", DialogResult = DialogResult.No, Size = new Size(80, 26) };
            Button bttnYes = new Button { Text = "&Yes", DialogResult = DialogResult.Yes, Size = new Size(80, 26) };
            Button bttnSkip = new Button { Text = "Skip This Version", Size = new Size(120, 26) };
            bttnSkip.Click += bttnSkip_Click;
            // With right-to-left flow the first control added sits rightmost, so the row reads
            // Skip, Yes, No from the left.
            pnlButtons.Controls.AddRange(new Control[] { bttnNo, bttnYes, bttnSkip });

            // Docking is laid out from the last control added back to the first. Adding the fill
            // page first lets the label and the button row take their strips before the page fills
            // what remains.
            Controls.Add(page);
            Controls.Add(pnlButtons);
            Controls.Add(lblQuestion);
            AcceptButton = bttnYes;
            CancelButton = bttnNo;
        }

        private void bttnSkip_Click(object sender, EventArgs e)
        {
            // Stores the offered version as SkipVersion under the office settings key, then closes
            // with No, the same result as declining.
            Mibemex.DataAccess.Registry.Registry.SetKeyValue(@"Software\Mibemex\Office", "SkipVersion", data.version);
            DialogResult = DialogResult.No;
        }
    }
}
