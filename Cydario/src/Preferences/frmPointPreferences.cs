/*
 * Edits an office's point preferences, which are stored as one XML document. The constructor
 * builds every control in code, loads the office's saved XML through PointPreferences and passes
 * it to ShowPreferences. ShowPreferences fills each control from the XML, or from a built-in
 * default when that element is absent. bttnOK_Click validates the inputs and rebuilds the XML from
 * the controls, using the same element and attribute names that ShowPreferences reads. It then
 * saves the XML, replaces the selected office's cached PointPreferences and sets UpdatedPoints
 * before closing with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex;
using Mibemex.DataAccess.Office.PointPreferences;

namespace Cydario.Preferences
{
    /// <summary>
    /// The point preferences window opened from the Patient screen: the period whose audited
    /// visits count, the points a visit earns by its variance, the possible points, the five point tiers with their reaudit periods (months
    /// for the first three, days for the last two) and how many days before a provider's reaudit
    /// date the provider is listed.
    /// </summary>
    public class frmPointPreferences : Form
    {
#pragma warning disable CS0067 // raised by a lock screen this window does not have
        public event EventHandler onUnlock;
#pragma warning restore CS0067

        /// <summary>
        /// True when the user changed point values that the open visit has to apply again.
        /// </summary>
        public bool UpdatedPoints { get; private set; }

        /// <summary>
        /// These are the XML element names of the tiers, in row order of nudTiers. Indices 0 to 2
        /// carry a Months attribute and 3 to 4 a Days attribute.
        /// </summary>
        private static readonly string[] tiers = { "One", "Two", "Three", "Four", "Five" };
        private readonly frmMain main;
        private readonly DateTimePicker dtpBegin = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(170, 12), Width = 120 };
        private readonly DateTimePicker dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(170, 42), Width = 120 };
        private readonly NumericUpDown nudPossible = new NumericUpDown { Maximum = 100000, Location = new Point(170, 72), Width = 120 };
        private readonly NumericUpDown nudReaudit = new NumericUpDown { Maximum = 3650, Location = new Point(170, 102), Width = 120 };
        /// <summary>
        /// Indexed as [tier, column], where column 0 is Min %, 1 is Max % and 2 is the reaudit
        /// period.
        /// </summary>
        private readonly NumericUpDown[,] nudTiers = new NumericUpDown[5, 3];
        /// <summary>
        /// These are the attribute names on the VisitPoints element, in the same order as
        /// nudVisitPoints, pointHeads and the visit point defaults.
        /// </summary>
        private static readonly string[] visitPoints = { "Accurate", "OffByOne", "OffByMore", "WrongCategory" };
        private readonly NumericUpDown[] nudVisitPoints = new NumericUpDown[4];

        public frmPointPreferences(frmMain main)
        {
            this.main = main;
            Text = "Point Preferences";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 430);
            string[] labels = { "Audited from", "Audited to", "Possible points", "Reaudit (days before)" };
            for (int i = 0; i < labels.Length; i++)
            {
                // Labels sit 30 pixels apart, 3 pixels below the controls they name, which are at
                // tops 12, 42, 72 and 102.
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), Size = new Size(155, 20) });
            }
            Controls.AddRange(new Control[] { dtpBegin, dtpEnd, nudPossible, nudReaudit });
            string[] heads = { "Min %", "Max %", "Period" };
            for (int c = 0; c < 3; c++)
            {
                Controls.Add(new Label { Text = heads[c], Location = new Point(90 + 90 * c, 140), Size = new Size(80, 20) });
            }
            for (int t = 0; t < 5; t++)
            {
                Controls.Add(new Label { Text = "Tier " + (t + 1), Location = new Point(12, 167 + 28 * t), Size = new Size(70, 20) });
                for (int c = 0; c < 3; c++)
                {
                    // Column c sits at x = 90 + 90c and row t at y = 164 + 28t, so tier 4's period
                    // box is at (270, 248). Percent columns stop at 100 and the period at 3650.
                    nudTiers[t, c] = new NumericUpDown { Maximum = c < 2 ? 100 : 3650, Location = new Point(90 + 90 * c, 164 + 28 * t), Width = 80 };
                    Controls.Add(nudTiers[t, c]);
                }
                // The unit follows the attribute bttnOK_Click writes for the row: months for tiers
                // 1 to 3, days for tiers 4 and 5.
                Controls.Add(new Label { Text = t < 3 ? "months" : "days", Location = new Point(360, 167 + 28 * t), Size = new Size(70, 20) });
            }
            string[] pointHeads = { "Accurate", "Off by 1", "Off by more", "Wrong cat." };
            Controls.Add(new Label { Text = "Visit points", Location = new Point(12, 339), Size = new Size(75, 20) });
            for (int i = 0; i < 4; i++)
            {
                Controls.Add(new Label { Text = pointHeads[i], Location = new Point(90 + 85 * i, 314), Size = new Size(80, 20) });
                nudVisitPoints[i] = new NumericUpDown { Maximum = 1000, Location = new Point(90 + 85 * i, 336), Width = 75 };
                Controls.Add(nudVisitPoints[i]);
            }
            Button ok = new Button { Text = "OK", Location = new Point(262, 392), Size = new Size(80, 26) };
            // Cancel closes through its DialogResult alone. OK has none, so bttnOK_Click closes
            // the dialog only after its checks pass.
            Button cancel = new Button { Text = "Cancel", Location = new Point(350, 392), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            ok.Click += bttnOK_Click;
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // When the lookup gives null, the ?. passes null XML, and ShowPreferences then shows
            // every default.
            ShowPreferences(new PointPreferences().GetPointPreferences(main.SelectedOffice.OfficeID)?.PercentagesXML);
        }

        /// <summary>Shows the stored preferences, or for an office without any a year to today, 100 points, 30 days and 10/5/0/0 visit points.</summary>
        private void ShowPreferences(string percentagesXML)
        {
            // A null root makes every root?. check fail, so all defaults apply. Each element is
            // tested separately, so a document lacking some elements mixes stored and default
            // values. A stored number outside a control's Minimum–Maximum makes the Value setter
            // throw.
            XElement root = percentagesXML == null ? null : XDocument.Parse(percentagesXML).Root;
            dtpBegin.Value = root?.Element("BeginDate") != null ? DataConversion.ToDateTime(root.Element("BeginDate").Value) : DateTime.Today.AddYears(-1);
            dtpEnd.Value = root?.Element("EndDate") != null ? DataConversion.ToDateTime(root.Element("EndDate").Value) : DateTime.Today;
            nudPossible.Value = root?.Element("PossiblePoints") != null ? DataConversion.ToInteger(root.Element("PossiblePoints").Value) : 100;
            nudReaudit.Value = root?.Element("Reaudit") != null ? DataConversion.ToInteger(root.Element("Reaudit").Value) : 30;
            int[] pointDefaults = { 10, 5, 0, 0 };
            for (int i = 0; i < 4; i++)
            {
                // A missing VisitPoints element or attribute falls back to the value at the same
                // index: 10, 5, 0 or 0.
                nudVisitPoints[i].Value = root?.Element("VisitPoints")?.Attribute(visitPoints[i]) != null ? DataConversion.ToInteger(root.Element("VisitPoints").Attribute(visitPoints[i]).Value) : pointDefaults[i];
            }
            // Each row holds min %, max % and period for one tier. For example, tier 1 is 90–100%
            // with 12 months and tier 4 is 50–59% with 60 days, so together the defaults cover
            // 0–100 without gaps.
            int[,] defaults = { { 90, 100, 12 }, { 75, 89, 6 }, { 60, 74, 3 }, { 50, 59, 60 }, { 0, 49, 30 } };
            for (int t = 0; t < 5; t++)
            {
                // Here the defaults apply only when the whole tier element is absent. Once it
                // exists, its attributes are read as they are.
                XElement tier = root?.Element(tiers[t]);
                nudTiers[t, 0].Value = tier != null ? DataConversion.ToInteger(tier.Attribute("Min")?.Value) : defaults[t, 0];
                nudTiers[t, 1].Value = tier != null ? DataConversion.ToInteger(tier.Attribute("Max")?.Value) : defaults[t, 1];
                // Months is tried before Days, so either name is accepted for any tier, while
                // saving always writes the name fixed by the tier index.
                nudTiers[t, 2].Value = tier != null ? DataConversion.ToInteger((tier.Attribute("Months") ?? tier.Attribute("Days"))?.Value) : defaults[t, 2];
            }
        }

        /// <summary>Checks the period and each tier's range, then saves the preferences for the office.</summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            // Only the dates are compared, so a period that begins and ends on the same day is
            // accepted.
            if (dtpEnd.Value.Date < dtpBegin.Value.Date)
            {
                MessageBox.Show(this, "The end of the audited period is before its beginning.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            for (int t = 0; t < 5; t++)
            {
                // Each tier is checked on its own. Ranges of different tiers are not compared with
                // each other.
                if (nudTiers[t, 0].Value > nudTiers[t, 1].Value)
                {
                    MessageBox.Show(this, "Tier " + (t + 1) + ": the minimum is above the maximum.", Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            // Produces, for example, <One Min="90" Max="100" Months="12" />. Dates are written as
            // yyyy-MM-dd, and each control value is cast to int because none of these controls has
            // decimal places.
            XElement root = new XElement("Percentages",
                new XElement("BeginDate", dtpBegin.Value.ToString("yyyy-MM-dd")),
                new XElement("EndDate", dtpEnd.Value.ToString("yyyy-MM-dd")),
                new XElement("PossiblePoints", (int)nudPossible.Value),
                new XElement("Reaudit", (int)nudReaudit.Value),
                Enumerable.Range(0, 5).Select(t => new XElement(tiers[t],
                    new XAttribute("Min", (int)nudTiers[t, 0].Value), new XAttribute("Max", (int)nudTiers[t, 1].Value),
                    new XAttribute(t < 3 ? "Months" : "Days", (int)nudTiers[t, 2].Value))),
                new XElement("VisitPoints", Enumerable.Range(0, 4).Select(i => new XAttribute(visitPoints[i], (int)nudVisitPoints[i].Value))));
            string xml = root.ToString();
            new PointPreferences().SavePointPreferences(main.SelectedOffice.OfficeID, xml);
            // Updates the office's cached copy so that later reads of its PointPreferences see the
            // new XML without another database read.
            main.SelectedOffice.PointPreferences = new clsPointPreferencesData { PercentagesXML = xml };
            // Set only after a successful save, so a cancelled or rejected dialog leaves it false.
            UpdatedPoints = true;
            DialogResult = DialogResult.OK;
        }
    }
}
