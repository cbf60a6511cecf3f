/*
 * Writes a report as a one-sheet Excel workbook: Write gives MakeSpreadsheet a single sheet named
 * "Report", and MakeSheet fills it with a bold title merged over three columns, followed by the
 * given rows.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ReportsGenerator.ExcelReports;

namespace Mibemex.Business.Reports.Reporting
{
    /// <summary>
    /// A report as one Excel sheet: its title, then its rows (the first row of a grid report holds
    /// the column headers).
    /// </summary>
    public class EncounterDetailSpreadsheet : BaseSpreadsheet
    {
        public void Write(string path, string title, List<string[]> rows)
        {
            MakeSpreadsheet(path, new[] { "Report" }, new MakeSheet[] { part => MakeSheet(part, title, rows) });
        }

        private void MakeSheet(WorksheetPart worksheetPart, string title, List<string[]> rows)
        {
            var worksheet = new Worksheet();
            AddContentPartNamespaces(worksheet);
            var sheetData = new SheetData();
            // Sheet rows are numbered from 1; col is passed by reference so AddMergedCell can move
            // it.
            int rowIdx = 1, col = 0;
            var titleRow = new Row();
            AddMergedCell(titleRow, title, 3, ref col, rowIdx, CellStyleType.Header, CellValues.String, bold: true);
            sheetData.Append(titleRow);
            // The report's rows start on row 2, under the title.
            rowIdx++;
            AddStandardDataRows(sheetData, ref rowIdx, rows, false);
            // rowIdx is passed by reference to AddStandardDataRows, which can move it before it
            // sizes the sheet.
            SetSheetDimensions(worksheet, rowIdx);
            FinishSheet(worksheetPart, worksheet, sheetData, false);
        }
    }
}
