using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// What the three decision screens share: the level names, the two-of-three rule, the risk
    /// element list (office and provided elements with their risk level) and the risk table a
    /// visit keeps (gzipped XML).
    /// </summary>
    internal static class DecisionLevels
    {
        /// <summary>Decision levels 0 (none) to 4.</summary>
        public static readonly string[] Names = { "", "Straightforward", "Low", "Moderate", "High" };

        /// <summary>Risk levels 0 (none) to 4.</summary>
        public static readonly string[] RiskNames = { "", "Minimal", "Low", "Moderate", "High" };

        /// <summary>The decision level is the one that two of the three parts reach (the middle one).</summary>
        public static int TwoOfThree(int a, int b, int c)
        {
            int[] levels = { a, b, c };
            Array.Sort(levels);
            return levels[1];
        }

        /// <summary>Shows the decision level the three levels reach (none for null) on the label; that level.</summary>
        public static int ShowLevel(Label label, byte[] levels)
        {
            int level = levels == null ? 0 : TwoOfThree(levels[0], levels[1], levels[2]);
            label.Text = "Decision: " + Names[level];
            return level;
        }

        /// <summary>Points to level: up to 1 minimal, 2 limited, 3 multiple/moderate, 4 or more extensive.</summary>
        public static int PointsToLevel(int points)
        {
            return Math.Max(1, Math.Min(4, points));
        }

        public static NumericUpDown AddCount(Control page, string text, int row)
        {
            page.Controls.Add(new Label { Text = text, Location = new Point(10, 14 + row * 30), Size = new Size(420, 20) });
            var nud = new NumericUpDown { Location = new Point(440, 12 + row * 30), Size = new Size(60, 20), Maximum = 20 };
            page.Controls.Add(nud);
            return nud;
        }

        public static CheckBox AddCheck(Control page, string text, int row)
        {
            var cbx = new CheckBox { Text = text, Location = new Point(10, 12 + row * 30), Size = new Size(500, 22) };
            page.Controls.Add(cbx);
            return cbx;
        }

        public static ListView MakeRiskList(TabPage page)
        {
            var lsv = new ListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, Location = new Point(10, 10), Size = new Size(620, 300), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right };
            lsv.Columns.Add("Risk element", 440);
            lsv.Columns.Add("Level", 100);
            lsv.Columns.Add("Source", 70);
            page.Controls.Add(lsv);
            return lsv;
        }

        /// <summary>
        /// Fills the list with the office's and the provided risk elements (those with a level),
        /// keeping what was checked. Item tags are (element, type).
        /// </summary>
        public static void FillRiskList(ListView lsv, frmMain main)
        {
            var checkedKeys = new HashSet<string>(lsv.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Name));
            lsv.BeginUpdate();
            lsv.Items.Clear();
            var elements = main.OfficeRiskElements.Select(o => Tuple.Create(o, RiskElementType.User)).ToList();
            if (main.ProvidedRiskElements != null)
            {
                elements.AddRange(main.ProvidedRiskElements.Values.Where(o => o.RiskLevelID > 0).Select(o => Tuple.Create(new CombinedRiskElement
                {
                    ElementID = o.ElementID.ToString(),
                    CategoryID = o.RiskCategoryID,
                    LevelID = o.RiskLevelID,
                    Description = o.Element
                }, RiskElementType.Provided)));
            }
            foreach (var element in elements)
            {
                var item = new ListViewItem(element.Item1.Description) { Tag = element, Name = (int)element.Item2 + ":" + element.Item1.ElementID };
                item.SubItems.Add(RiskNames[Math.Max(0, Math.Min(4, element.Item1.LevelID))]);
                item.SubItems.Add(element.Item2 == RiskElementType.User ? "Office" : "Provided");
                item.Checked = checkedKeys.Contains(item.Name);
                lsv.Items.Add(item);
            }
            lsv.EndUpdate();
        }

        /// <summary>The highest level of the checked risk elements (0 when none is checked).</summary>
        public static int RiskLevel(ListView lsv)
        {
            return lsv.Items.Cast<ListViewItem>().Where(i => i.Checked)
                .Select(i => ((Tuple<CombinedRiskElement, RiskElementType>)i.Tag).Item1.LevelID).DefaultIfEmpty(0).Max();
        }

        /// <summary>The checked risk elements as the visit's risk table.</summary>
        public static byte[] RiskTable(ListView lsv)
        {
            var table = new XElement("table", lsv.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i =>
            {
                var tag = (Tuple<CombinedRiskElement, RiskElementType>)i.Tag;
                return new XElement("row", new XAttribute("RiskElementID", tag.Item1.ElementID), new XAttribute("Type", (int)tag.Item2));
            }));
            using (var output = new MemoryStream())
            {
                using (var zip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] text = System.Text.Encoding.UTF8.GetBytes(table.ToString());
                    zip.Write(text, 0, text.Length);
                }
                return output.ToArray();
            }
        }

        /// <summary>Checks the elements of a stored risk table (unchecks all for none).</summary>
        public static void CheckRiskTable(ListView lsv, byte[] risk)
        {
            var keys = new HashSet<string>();
            if (risk != null && risk.Length > 0)
            {
                using (var zip = new GZipStream(new MemoryStream(risk), CompressionMode.Decompress))
                using (var reader = new StreamReader(zip))
                {
                    foreach (XElement row in XElement.Parse(reader.ReadToEnd()).Elements("row"))
                        keys.Add((string)row.Attribute("Type") + ":" + (string)row.Attribute("RiskElementID"));
                }
            }
            foreach (ListViewItem item in lsv.Items)
                item.Checked = keys.Contains(item.Name);
        }

        /// <summary>The counts and checks (1 or 0) as a visit keeps them.</summary>
        public static string Elements(NumericUpDown[] counts, CheckBox[] checks)
        {
            return string.Join(",", counts.Select(n => (int)n.Value).Concat(checks.Select(c => c.Checked ? 1 : 0)));
        }

        /// <summary>Sets the counts and checks from what a visit keeps (nothing for none).</summary>
        public static void SetElements(string elements, NumericUpDown[] counts, CheckBox[] checks)
        {
            int[] values = (elements ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            for (int i = 0; i < counts.Length && i < values.Length; i++)
                counts[i].Value = values[i];
            for (int i = 0; i < checks.Length && counts.Length + i < values.Length; i++)
                checks[i].Checked = values[counts.Length + i] == 1;
        }

        /// <summary>Checks the risk element with the ID (InteliNote points).</summary>
        public static void CheckRiskElement(ListView lsv, string elementID, bool value)
        {
            foreach (ListViewItem item in lsv.Items)
                if (((Tuple<CombinedRiskElement, RiskElementType>)item.Tag).Item1.ElementID == elementID)
                    item.Checked = value;
        }

        /// <summary>Whether this screen's decision type is the visit's (an unset type shows the Marshfield screen).</summary>
        public static bool IsVisitDecisionType(frmMain main, DecisionType type)
        {
            int id = main.Visit?.Final?.DecisionTypeID ?? -1;
            if (id != (int)DecisionType.TrailBlazer && id != (int)DecisionType.AMA)
                id = (int)DecisionType.Marshfield;
            return id == (int)type;
        }

        /// <summary>Shows the decision level in the main window and records it in the visit.</summary>
        public static void SetDecisionValue(frmMain main, int level)
        {
            main.DecisionValue = Names[level];
            main.Visit.Final.DecisionLevel = level == 0 ? (int?)null : level;
        }
    }
}
