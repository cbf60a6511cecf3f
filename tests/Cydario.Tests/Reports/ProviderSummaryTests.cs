/*
 * Builds a two-sheet workbook from the visits.csv example through Program.Load and CreatePackage,
 * reopens it read-only with the Open XML SDK, and checks the sheet names and chosen rows by the
 * text of their cells.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ReportsGenerator.ExcelReports;
using Xunit;

namespace Cydario.Tests.Reports
{
    public class ProviderSummaryTests
    {
        [Fact]
        public void WorkbookHoldsVisitRowsAndTotalsComputedFromTheInput()
        {
            var path = Path.Combine(Path.GetTempPath(), "ProviderSummaryTest.xlsx");
            // visits.csv (examples/ProviderSummary): Ann Adams (North) 3 visits, Bob Baker (South) 2 visits.
            var csv = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "visits.csv");
            new ProviderSummarySpreadSheet().CreatePackage(path, ProviderSummary.Program.Load(csv));
            using (var doc = SpreadsheetDocument.Open(path, false))
            {
                var sheets = doc.WorkbookPart.Workbook.Sheets.Cast<Sheet>().ToList();
                Assert.Equal(new[] { "Provider Summary", "Provider and Report Totals" }, sheets.Select(s => s.Name.Value));
                // Row takes the row-th Row element of a sheet in document order, counting from 1,
                // and joins its cell values with spaces.
                string Row(int sheet, int row) => string.Join(" ", ((WorksheetPart)doc.WorkbookPart.GetPartById(sheets[sheet].Id))
                    .Worksheet.Descendants<Row>().ElementAt(row - 1).Descendants<CellValue>().Select(v => v.Text));
                Assert.Equal("Calculations based on E/M Services", Row(0, 1));
                Assert.Equal("Office: North", Row(0, 3));
                Assert.Equal("Ann Adams", Row(0, 5));
                Assert.Equal("2024-01-06 P002 99214 99213 1.50 0.97 7", Row(0, 7));
                Assert.Equal("Bob Baker", Row(0, 12));
                // Each ratio is a count over the provider's total, so for three visits 1 gives
                // 0.3333, and 24/30 gives 0.8.
                Assert.Equal("3 1 0.3333 1 0.3333 1 0.3333 0 0 6 5 0.8333 1 0.1667 4 3 0.75 1 0.25 3.17 2.91 24/30 0.8", Row(1, 5));
                Assert.Equal("2 1 0.5 0 0 0 0 1 0.5 6 5 0.8333 1 0.1667 3 2 0.6667 1 0.3333 4.40 3.77 15/20 0.75", Row(1, 10));
                Assert.Equal("Totals for All Providers", Row(1, 12));
                // The all-provider row adds both providers: 3 + 2 gives 5 visits, and 24 + 15 over
                // 30 + 20 gives 39/50, which is 0.78.
                Assert.Equal("5 2 0.4 1 0.2 1 0.2 1 0.2 12 10 0.8333 2 0.1667 7 5 0.7143 2 0.2857 7.57 6.68 39/50 0.78", Row(1, 13));
            }
            File.Delete(path);
        }
    }
}
