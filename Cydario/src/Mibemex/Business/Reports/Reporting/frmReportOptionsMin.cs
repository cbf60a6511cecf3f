using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Reports.Reporting
{
    /// <summary>
    /// Output options for a report (the Encounter Detail Report) and its generation: the report is
    /// written as an Excel workbook and, when asked, opened with the program the system gives it.
    /// </summary>
    public partial class frmReportOptionsMin : Form
    {
        public event EventHandler onUnlock;

        private readonly string title;
        private readonly List<string[]> rows;
        private readonly TextBox txtFile = new TextBox();
        private readonly CheckBox cbxOpen = new CheckBox();
        private readonly Button bttnOK = new Button();
        private readonly Button bttnCancel = new Button();

        /// <summary>
        /// The report of one visit's audit data.
        /// </summary>
        public frmReportOptionsMin(AuditedXMLData reportData, string title, iReportable owner, OfficeServer.efOffice entity, bool isPreview)
            : this(title, VisitRows(reportData), reportData.VisitID)
        {
        }

        /// <summary>
        /// The report of the visits in a grid.
        /// </summary>
        public frmReportOptionsMin(DataGridView grid, string title, OfficeServer.efOffice entity, iReportable owner)
            : this(title, GridRows(grid), DateTime.Now.ToString("yyyyMMddHHmmss"))
        {
        }

        private frmReportOptionsMin(string title, List<string[]> rows, string name)
        {
            this.title = title;
            this.rows = rows;
            Text = title + " Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 130);
            var lblFile = new Label { Text = "Save the report as:", Location = new Point(12, 14), Size = new Size(430, 18) };
            txtFile.Location = new Point(12, 34);
            txtFile.Size = new Size(436, 22);
            txtFile.Text = ReportPath(title, name);
            cbxOpen.Text = "Open the report when it is written";
            cbxOpen.Location = new Point(12, 62);
            cbxOpen.Size = new Size(300, 22);
            cbxOpen.Checked = true;
            bttnOK.Text = "Generate";
            bttnOK.Location = new Point(292, 94);
            bttnOK.Size = new Size(75, 25);
            bttnOK.Click += bttnOK_Click;
            bttnCancel.Text = "Cancel";
            bttnCancel.Location = new Point(373, 94);
            bttnCancel.Size = new Size(75, 25);
            bttnCancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { lblFile, txtFile, cbxOpen, bttnOK, bttnCancel });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
        }

        /// <summary>
        /// Generates the stored report of a saved visit's audit data (written to the reports
        /// folder, not opened).
        /// </summary>
        public static void generateReport(AuditedXMLData reportData)
        {
            string path = ReportPath("Encounter Detail Report", reportData.VisitID);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new EncounterDetailSpreadsheet().Write(path, "Encounter Detail Report", VisitRows(reportData));
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            string path = txtFile.Text.Trim();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new EncounterDetailSpreadsheet().Write(path, title, rows);
            if (cbxOpen.Checked)
            {
                try
                {
                    Process.Start(SystemOpener.StartInfo(path));
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    MessageBox.Show(this, "The report was written to " + path + " but could not be opened: " + ex.Message, title);
                }
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>The report file in the reports folder under the program's folder.</summary>
        private static string ReportPath(string title, string name)
        {
            return Path.Combine(MibemexVariables.MibemexDirectory, "Reports", title + " " + name + ".xlsx");
        }

        /// <summary>One row (section, item, value) for each value of the visit's audit data, its sick visit after it.</summary>
        private static List<string[]> VisitRows(AuditedXMLData reportData)
        {
            XElement visit = reportData.Data.Root;
            return visit.Descendants().Where(o => !o.HasElements)
                .Select(o => new[] { string.Join(" / ", o.Ancestors().TakeWhile(a => a != visit).Reverse().Select(a => a.Name.LocalName == "Visit" ? "Sick Visit" : a.Name.LocalName).Where(a => a != "ChildVisit")), o.Name.LocalName, o.Value })
                .Select(o => new[] { o[0] == "" ? "Visit" : o[0], o[1], o[2] }).ToList();
        }

        /// <summary>The visible columns' headers, then one row for each selected row of the grid.</summary>
        private static List<string[]> GridRows(DataGridView grid)
        {
            var columns = grid.Columns.Cast<DataGridViewColumn>().Where(o => o.Visible).OrderBy(o => o.DisplayIndex).ToList();
            var list = new List<string[]> { columns.Select(o => o.HeaderText).ToArray() };
            list.AddRange(grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(o => o.Index).Where(o => !o.IsNewRow).Select(r => columns.Select(c => Convert.ToString(r.Cells[c.Index].Value)).ToArray()));
            return list;
        }
    }
}
