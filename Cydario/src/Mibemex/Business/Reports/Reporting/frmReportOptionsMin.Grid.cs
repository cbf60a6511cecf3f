/*
 * Builds a small dialog over an existing visits grid that writes the chosen report to an Excel
 * workbook. The constructor lays out every control in code. Create Report asks for a path, takes
 * the DataRow behind each grid row, turns those rows into provider summary data grouped by office
 * and then by attending provider, and passes that to ProviderSummarySpreadSheet. The grid must be
 * bound so that each row's DataBoundItem is a DataRowView with the columns the summary reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ReportsGenerator.DataLoading;
using ReportsGenerator.DataLoading.OfficeInformation;
using ReportsGenerator.ExcelReports;

namespace Mibemex.Business.Reports.Reporting
{
    /// <summary>The reports of the visits a grid shows (Visit Summaries' Reports button).</summary>
    public partial class frmReportOptionsMin
    {
        private DataGridView gridVisits;
        private ListBox lbxReports;
        private Label lblSaved;

        /// <summary>Lists the reports of the grid's visits; Create Report writes the chosen one.</summary>
        public frmReportOptionsMin(DataGridView grid, string title)
        {
            gridVisits = grid;
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // One chained assignment turns off all three, keeping the dialog a fixed, modal-style
            // window.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 220);
            lbxReports = new ListBox { Location = new Point(12, 12), Size = new Size(336, 120) };
            lbxReports.Items.Add("Provider Summary");
            // The list holds a single report, selected up front, so Create Report always has a
            // choice.
            lbxReports.SelectedIndex = 0;
            lblSaved = new Label { Location = new Point(12, 140), Size = new Size(336, 32) };
            Button bttnCreate = new Button { Text = "Create Report", Location = new Point(172, 180), Size = new Size(96, 28) };
            bttnCreate.Click += bttnCreate_Click;
            Button bttnClose = new Button { Text = "Close", Location = new Point(274, 180), Size = new Size(74, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lbxReports, lblSaved, bttnCreate, bttnClose });
            // Setting CancelButton lets Escape close the dialog through the Close button's Cancel
            // result.
            CancelButton = bttnClose;
        }

        private void bttnCreate_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Title = "Save Provider Summary", Filter = "Excel Workbook (*.xlsx)|*.xlsx", FileName = "Provider Summary.xlsx" })
            {
                // Cancelling the save dialog leaves the label and any earlier file untouched.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // Each grid row is cast to DataRowView, so every row, including any placeholder
                // row, must be data-bound. Rows are taken in the grid's current display order.
                List<DataRow> visits = gridVisits.Rows.Cast<DataGridViewRow>().Select(o => ((DataRowView)o.DataBoundItem).Row).ToList();
                new ProviderSummarySpreadSheet().CreatePackage(dialog.FileName, ProviderSummaryData(visits));
                lblSaved.Text = "Saved to " + dialog.FileName;
            }
        }

        private static decimal Number(object value) => (decimal)DataConversion.ToDouble(Convert.ToString(value).Replace("$", ""));

        /// <summary>The points a visit can earn at most in its office (its Accurate points, 10 without preferences).</summary>
        private static int PossiblePoints(string officeID)
        {
            // Reads the office's preferences on every call; ProviderSummaryData caches the result
            // per office ID.
            return DataAccess.Office.PointPreferences.clsPointPreferencesData.PointsFor(new DataAccess.Office.PointPreferences.PointPreferences().GetPointPreferences(officeID), "0");
        }

        /// <summary>
        /// The Provider Summary of the visits: by office and attending provider, each visit's row and
        /// the counts by variance (0 accurate, below 0 under, above 0 over, WC wrong category), the
        /// diagnoses, procedures, RVUs and points, with the providers' and the report's totals.
        /// </summary>
        private static providerSummaryData ProviderSummaryData(List<DataRow> visits)
        {
            // The comment line carries only the visit count, for example "Visits: 42".
            providerSummaryData data = new providerSummaryData { summaryComments = "Visits: " + visits.Count };
            providerSummaryData.reportDataClass report = data.reportData;
            report.title = "Provider Summary";
            // A single chained assignment sets all four report flags to true.
            report.calculationTypeIsEM = report.byOffice = report.displayWorkRVUTotals = report.displayPoints = true;
            data.headerColumns.AddRange(new[] { "Visit Dt.", "Patient", "Provider Code", "Reviewer Code", "Provider RVU", "Reviewer RVU", "Points" });
            // Possible points per office ID, so each office's preferences are read once, however
            // many of its visits the grid holds.
            Dictionary<string, int> possible = new Dictionary<string, int>();
            // A null office name groups under the empty string. GroupBy keeps the order in which
            // groups first appear in the grid.
            foreach (var office in visits.GroupBy(o => o["Office"] as string ?? ""))
            {
                officeInfo info = new officeInfo { name = office.Key };
                // Offices are keyed 1, 2, 3 and so on, in that first-appearance order.
                data.officeData.dictOffices.Add(data.officeData.dictOffices.Count + 1, info);
                foreach (var visitsOfProvider in office.GroupBy(o => o["Provider"] as string ?? ""))
                {
                    var p = new providerSummaryData.providerTotalsClass { ProviderDisplayName = visitsOfProvider.Key };
                    foreach (DataRow visit in visitsOfProvider)
                    {
                        // OfficeID is cast directly, so it must hold a string here.
                        string officeID = (string)visit["OfficeID"];
                        if (!possible.ContainsKey(officeID))
                            possible[officeID] = PossiblePoints(officeID);
                        // Any null, DBNull or non-int value in these columns counts as 0.
                        int points = visit["Points"] as int? ?? 0, dx = visit["DiagnosisTotal"] as int? ?? 0, dxRight = visit["DiagnosisAccurate"] as int? ?? 0;
                        int procedures = visit["ProceduresTotal"] as int? ?? 0, proceduresRight = visit["ProceduresAccurate"] as int? ?? 0;
                        decimal providerRVU = Number(visit["ProviderRVU"]), userRVU = Number(visit["UserRVU"]);
                        // The values follow headerColumns in order. A missing date or text becomes
                        // an empty string.
                        p.visitList.Add(new object[] { (visit["Visit Dt."] as DateTime?)?.ToString("yyyy-MM-dd") ?? "", visit["Pat. ID"] as string ?? "", visit["Provider Code"] as string ?? "", visit["Reviewer Code"] as string ?? "", providerRVU, userRVU, points });
                        p.totalVisits++;
                        string variance = visit["Var"] as string;
                        // "WC" is checked first and counts as wrong category. "-2" counts as
                        // under-coded and "1" as over-coded. "0", an empty value or any unparsable
                        // text counts as accurate.
                        int steps = int.TryParse(variance, out int s) ? s : 0;
                        if (variance == "WC") p.totalWrongCategory++;
                        else if (steps < 0) p.totalUnderCoded++;
                        else if (steps > 0) p.totalOverCoded++;
                        else p.totalAccuratelyCoded++;
                        p.totalDiagnoses += dx;
                        p.totalDiagnosesCorrect += dxRight;
                        // Incorrect is derived as total minus accurate, so 5 diagnoses with 3
                        // accurate add 2.
                        p.totalDiagnosesIncorrect += dx - dxRight;
                        p.totalProcedures += procedures;
                        p.totalProceduresCorrect += proceduresRight;
                        p.totalProceduresIncorrect += procedures - proceduresRight;
                        p.providerRVUs += providerRVU;
                        p.userRVUs += userRVU;
                        p.totalPoints += points;
                        // Each visit adds its office's maximum, so 4 visits in an office worth 10
                        // add 40 possible points.
                        p.totalPossiblePoints += possible[officeID];
                    }
                    info.providerVisitList.Add(p);
                }
            }
            // Report-wide totals are computed by SetTotals only after every provider's list is
            // filled.
            data.SetTotals();
            return data;
        }
    }
}
