/*
 * Reads a CSV of audited visits and writes a Provider Summary workbook from them. Main checks its
 * arguments, and Load turns each data line into a visit row and running totals for that row's
 * office and provider. ProviderSummarySpreadSheet.CreatePackage then writes the data to the output
 * path. The column order is fixed: office, provider, visit date, patient, provider code, reviewer
 * code, diagnoses, correct diagnoses, procedures, correct procedures, provider RVU, reviewer RVU,
 * points, possible points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ReportsGenerator.DataLoading;
using ReportsGenerator.DataLoading.OfficeInformation;
using ReportsGenerator.ExcelReports;

namespace ProviderSummary
{
    // Example: writes the Provider Summary workbook for the audited visits in a CSV file (visits.csv by default).
    public static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ProviderSummary.exe out.xlsx [visits.csv]");
                return 1;
            }
            // Without a second argument, the CSV is looked for next to the executable, not in the
            // working directory.
            var csv = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "visits.csv");
            new ProviderSummarySpreadSheet().CreatePackage(args[0], Load(csv));
            Console.WriteLine("wrote " + args[0]);
            return 0;
        }

        /// <summary>Groups the visits by office and provider and computes each provider's and the report's totals.</summary>
        public static providerSummaryData Load(string csvPath)
        {
            var data = new providerSummaryData { summaryComments = "Example visits from " + Path.GetFileName(csvPath) };
            var r = data.reportData;
            r.title = "Provider Summary";
            r.calculationTypeIsEM = true;
            r.byOffice = r.displayWorkRVUTotals = r.displayPoints = true;
            data.headerColumns.AddRange(new[] { "Visit Dt.", "Patient", "Provider Code", "Reviewer Code", "Provider RVU", "Reviewer RVU", "Points" });
            var providers = new Dictionary<string, providerSummaryData.providerTotalsClass>();
            // Skip(1) drops the header line, and blank lines are ignored.
            foreach (var line in File.ReadAllLines(csvPath).Skip(1).Where(l => l.Trim() != ""))
            {
                var f = line.Split(',');
                // Invariant culture makes "1.25" parse the same on any locale; a malformed field
                // throws and ends the run.
                int N(int i) => int.Parse(f[i], CultureInfo.InvariantCulture);
                decimal D(int i) => decimal.Parse(f[i], CultureInfo.InvariantCulture);
                var office = data.officeData.dictOffices.Values.FirstOrDefault(o => o.name == f[0]);
                // Offices are keyed 1, 2, 3 and so on, in the order their names first appear.
                if (office == null)
                    data.officeData.dictOffices.Add(data.officeData.dictOffices.Count + 1, office = new officeInfo { name = f[0] });
                // The key joins office and provider, so the same provider name in two offices
                // keeps separate totals.
                if (!providers.TryGetValue(f[0] + "|" + f[1], out var p))
                {
                    providers.Add(f[0] + "|" + f[1], p = new providerSummaryData.providerTotalsClass { ProviderDisplayName = f[1] });
                    office.providerVisitList.Add(p);
                }
                // The values follow the order of headerColumns above.
                p.visitList.Add(new object[] { f[2], f[3], f[4], f[5], D(10), D(11), N(12) });
                p.totalVisits++;
                // Same code: accurate. Same category (all but the last digit): under or over by level. Else wrong category.
                if (f[4] == f[5]) p.totalAccuratelyCoded++;
                else if (f[4].Substring(0, 4) != f[5].Substring(0, 4)) p.totalWrongCategory++;
                else if (string.CompareOrdinal(f[4], f[5]) < 0) p.totalUnderCoded++;
                else p.totalOverCoded++;
                p.totalDiagnoses += N(6);
                p.totalDiagnosesCorrect += N(7);
                // For example, 3 diagnoses with 2 correct adds 1 to the incorrect count.
                p.totalDiagnosesIncorrect += N(6) - N(7);
                p.totalProcedures += N(8);
                p.totalProceduresCorrect += N(9);
                p.totalProceduresIncorrect += N(8) - N(9);
                p.providerRVUs += D(10);
                p.userRVUs += D(11);
                p.totalPoints += N(12);
                p.totalPossiblePoints += N(13);
            }
            // This runs after the loop, once every provider's totals are complete.
            data.SetTotals();
            return data;
        }

    }
}
