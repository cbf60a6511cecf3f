/*
 * Writes Excel workbooks with the Open XML SDK for report subclasses. MakeSpreadsheet creates the
 * file and its stylesheet, then hands each title's new worksheet part to a MakeSheet delegate.
 * That delegate builds rows with MakeHeaderRow, AddCell, AddMergedCell and AddStandardDataRows and
 * ends with FinishSheet. The cell helpers record merged ranges and the column count in two fields
 * that are cleared before each sheet and read by SetSheetDimensions and FinishSheet, so those
 * calls belong in the same maker, after its cells. The schema orders dimension, sheet views, sheet
 * data, merges, margins and page setup, so SetSheetDimensions precedes SetView, both before
 * FinishSheet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.ExcelReports
{
    /// <summary>
    /// Holds per-sheet state in fields, so one instance should write one workbook at a time; two at
    /// once would mix their merged ranges and widths.
    /// </summary>
    public class BaseSpreadsheet
    {
        /// <summary>
        /// A maker must end by assigning worksheetPart.Worksheet, as FinishSheet does, or the part
        /// is left without a worksheet.
        /// </summary>
        public delegate void MakeSheet(WorksheetPart worksheetPart);

        /// <summary>
        /// Its headerColumns feeds MakeHeaderRow, so a subclass sets it before building a header
        /// row.
        /// </summary>
        protected providerSummaryData baseReportData;

        // Merged ranges and width of the sheet being made.
        private readonly List<string> mergedRanges = new List<string>();
        /// <summary>
        /// One past the highest zero-based column written on the current sheet, which is the
        /// sheet's column count.
        /// </summary>
        private int sheetColumns;

        /// <summary>Writes the workbook at path with one sheet per title, each filled by the maker of the same index.</summary>
        protected void MakeSpreadsheet(string path, string[] titles, MakeSheet[] makers)
        {
            // Disposing the document at the end of the using block saves the package to path.
            using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook(new BookViews(new WorkbookView()));
                workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = MakeStylesheet();
                var sheets = workbookPart.Workbook.AppendChild(new Sheets());
                // makers needs an entry for every title; extra makers are never called.
                for (int i = 0; i < titles.Length; i++)
                {
                    // Cleared per sheet so that ranges and width from the previous sheet do not
                    // leak into this one.
                    mergedRanges.Clear();
                    sheetColumns = 0;
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    makers[i](worksheetPart);
                    // SheetId counts from 1 in title order, and a sheet is listed only after its
                    // maker has returned.
                    sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = (uint)(i + 1), Name = titles[i] });
                }
            }
        }

        // Cell format index: CellStyleType * 8 + italic 1 + bold 2 + thick bottom border 4.
        private static uint StyleIndex(CellStyleType style, bool italic, bool bold, bool thickBottom)
            => (uint)style * 8 + (italic ? 1u : 0) + (bold ? 2u : 0) + (thickBottom ? 4u : 0);

        /// <summary>
        /// Builds 40 cell formats, eight per CellStyleType in enum order, laid out exactly as
        /// StyleIndex counts them: ProviderHeaderCell (4) with a thick bottom gives 4 * 8 + 4 = 36,
        /// and Header (1) in bold italic gives 8 + 3 = 11.
        /// </summary>
        private static Stylesheet MakeStylesheet()
        {
            var fonts = new Fonts();
            // The font index equals the flag bits: 0 plain, 1 italic, 2 bold, 3 bold italic, which
            // is how FontId below is computed.
            for (int f = 0; f < 4; f++) // bit 0 italic, bit 1 bold
            {
                var font = new Font();
                if ((f & 2) != 0) font.Append(new Bold());
                if ((f & 1) != 0) font.Append(new Italic());
                font.Append(new FontSize { Val = 11 }, new FontName { Val = "Calibri" });
                fonts.Append(font);
            }
            // Fills 0 and 1 are the pair spreadsheet readers expect first (none and gray125), so
            // the solid fills start at index 2.
            var fills = new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }),
                new Fill(new PatternFill { PatternType = PatternValues.Gray125 }));
            // Appended as fills 2 and 3, the indexes fillIds gives Header and ProviderHeaderCell.
            foreach (var rgb in new[] { "FFBDD7EE", "FFD9D9D9" }) // header, provider header
                fills.Append(new Fill(new PatternFill(new ForegroundColor { Rgb = rgb }) { PatternType = PatternValues.Solid }));
            var borders = new Borders();
            // Index 2 (only bit 1) leaves the sides unstyled with just a thick bottom; index 3 is
            // a thin box whose bottom is thick.
            for (int b = 0; b < 4; b++) // bit 0 thin box, bit 1 thick bottom
            {
                var thin = (b & 1) != 0 ? new EnumValue<BorderStyleValues>(BorderStyleValues.Thin) : null;
                borders.Append(new Border(new LeftBorder { Style = thin }, new RightBorder { Style = thin }, new TopBorder { Style = thin },
                    new BottomBorder { Style = (b & 2) != 0 ? new EnumValue<BorderStyleValues>(BorderStyleValues.Thick) : thin }, new DiagonalBorder()));
            }
            // Per CellStyleType: bold, fill, thin box, horizontal alignment.
            var bolds = new[] { false, true, false, false, true };
            var fillIds = new uint[] { 0, 2, 0, 0, 3 };
            var boxes = new[] { false, true, true, true, false };
            var aligns = new[] { HorizontalAlignmentValues.General, HorizontalAlignmentValues.Center, HorizontalAlignmentValues.Center,
                HorizontalAlignmentValues.Center, HorizontalAlignmentValues.Left };
            var cellFormats = new CellFormats();
            for (int s = 0; s < 5; s++)
                for (int flags = 0; flags < 8; flags++)
                    cellFormats.Append(new CellFormat(new Alignment { Horizontal = aligns[s], Vertical = VerticalAlignmentValues.Center, WrapText = s == (int)CellStyleType.Header })
                    {
                        // Bold comes from the style itself or from the bold flag; Header and
                        // ProviderHeaderCell are always bold, so their bold flag changes nothing.
                        FontId = (uint)((flags & 1) | (bolds[s] || (flags & 2) != 0 ? 2 : 0)),
                        FillId = fillIds[s],
                        BorderId = (uint)((boxes[s] ? 1 : 0) | ((flags & 4) != 0 ? 2 : 0)),
                        NumberFormatId = s == (int)CellStyleType.PercentCentered ? 10u : 0u, // 10 = 0.00%
                        FormatId = 0, ApplyFont = true, ApplyFill = true, ApplyBorder = true, ApplyAlignment = true, ApplyNumberFormat = true
                    });
            // The single cell style format makes FormatId 0 on every cell format valid.
            return new Stylesheet(fonts, fills, borders,
                new CellStyleFormats(new CellFormat { NumberFormatId = 0, FontId = 0, FillId = 0, BorderId = 0 }),
                cellFormats, new CellStyles(new CellStyle { Name = "Normal", FormatId = 0, BuiltinId = 0 }));
        }

        /// <summary>
        /// Declares the relationship, markup-compatibility and x14ac prefixes and marks x14ac
        /// ignorable, so readers that do not know x14ac attributes, such as the rows' DyDescent,
        /// skip them.
        /// </summary>
        protected void AddContentPartNamespaces(Worksheet worksheet)
        {
            worksheet.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            worksheet.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            worksheet.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            worksheet.MCAttributes = new MarkupCompatibilityAttributes { Ignorable = "x14ac" };
        }

        /// <summary>Writes text at column col of row rowIdx merged across span columns; col moves past them.</summary>
        protected void AddMergedCell(Row row, string text, int span, ref int col, int rowIdx, CellStyleType style,
            CellValues type, bool italic = false, bool bold = false, bool thickBottom = false)
        {
            uint styleIndex = StyleIndex(style, italic, bold, thickBottom);
            // Taken before col moves: at col 2, row 5 and span 3 the cells are C5, D5 and E5, the
            // range is C5:E5 and col ends at 5.
            string first = ColumnName(col) + rowIdx;
            AddStyledCell(row, text, ref col, rowIdx, styleIndex, type);
            // The covered cells carry the same style so fills and borders run the whole width.
            for (int i = 1; i < span; i++)
                AddStyledCell(row, null, ref col, rowIdx, styleIndex, type);
            // A span of 1 or less still writes the first cell but records no merge.
            if (span > 1) mergedRanges.Add(first + ":" + ColumnName(col - 1) + rowIdx);
        }

        protected void AddCell(Row row, object value, ref int col, int rowIdx, CellStyleType style, CellValues type)
            => AddStyledCell(row, value, ref col, rowIdx, StyleIndex(style, false, false, false), type);

        private void AddStyledCell(Row row, object value, ref int col, int rowIdx, uint styleIndex, CellValues type)
        {
            var cell = new Cell { CellReference = ColumnName(col) + rowIdx, StyleIndex = styleIndex };
            // A null value leaves the cell with only its style, no type and no value; this is how
            // the covered cells of a merge stay blank.
            if (value != null)
            {
                cell.DataType = type;
                // Formattable values use the invariant culture, so 12.5 is written as 12.5
                // whatever the machine's culture.
                cell.CellValue = new CellValue(value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value.ToString());
            }
            // Set again for each cell; row indexes are one-based, so callers pass 1 for the first
            // row.
            row.RowIndex = (uint)rowIdx;
            row.Append(cell);
            col++;
            // col has already moved past this cell, so the maximum is a column count.
            sheetColumns = Math.Max(sheetColumns, col);
        }

        /// <summary>
        /// Turns a zero-based index into letters in bijective base 26: 0 gives A and 25 gives Z; 26
        /// becomes 27 in the loop, gives A, then (27 - 1) / 26 = 1 gives another A, so AA.
        /// </summary>
        private static string ColumnName(int index)
        {
            string name = "";
            for (index++; index > 0; index = (index - 1) / 26)
                name = (char)('A' + (index - 1) % 26) + name;
            return name;
        }

        /// <summary>The row of headerColumns titles, placed at rowIdx.</summary>
        protected Row MakeHeaderRow(int rowIdx, bool italic, bool bold, bool thickBottom)
        {
            // The fixed 35-point height, with CustomHeight set, leaves room for the titles the
            // Header style wraps.
            var row = new Row { StyleIndex = 3, Height = 35, CustomHeight = true, ThickBot = true, DyDescent = 0.4 };
            int col = 0;
            // One string cell per title, from column A, all in the Header style with the given
            // flags.
            foreach (var title in baseReportData.headerColumns)
                AddStyledCell(row, title, ref col, rowIdx, StyleIndex(CellStyleType.Header, italic, bold, thickBottom), CellValues.String);
            return row;
        }

        /// <summary>Appends one row per visit (values in headerColumns order) from row rowIdx on; rowIdx moves past them.</summary>
        protected void AddStandardDataRows(SheetData sheetData, ref int rowIdx, IEnumerable<object[]> visitList, bool centered)
        {
            foreach (var visit in visitList)
            {
                var row = new Row { StyleIndex = 8, Height = 18, CustomHeight = true, DyDescent = 0.4 };
                int col = 0;
                foreach (var value in visit)
                {
                    // SByte through Decimal are contiguous in TypeCode, so every .NET numeric type
                    // is written as a number. Booleans, chars, strings and DateTime values become
                    // text, a DateTime in its invariant form. A null is not IConvertible and
                    // leaves a blank cell.
                    var code = value is IConvertible c ? c.GetTypeCode() : TypeCode.Object;
                    AddCell(row, value, ref col, rowIdx, centered ? CellStyleType.Centered : CellStyleType.Default,
                        code >= TypeCode.SByte && code <= TypeCode.Decimal ? CellValues.Number : CellValues.String);
                }
                sheetData.Append(row);
                rowIdx++;
            }
        }

        /// <summary>nextRow is the row after the last one written.</summary>
        protected void SetSheetDimensions(Worksheet worksheet, int nextRow)
            => worksheet.Append(new SheetDimension { Reference = "A1:" + ColumnName(Math.Max(sheetColumns, 1) - 1) + Math.Max(nextRow - 1, 1) });

        /// <summary>Freezes ySplit rows and xSplit columns (below 1: none) with scrolling from topLeftCell.</summary>
        protected void SetView(Worksheet worksheet, bool tabSelected, PaneValues pane, string topLeftCell, int ySplit, int xSplit)
        {
            // ySplit goes into the pane's vertical split (rows above) and xSplit into its
            // horizontal split (columns to the left); ySplit 1, xSplit 0 and topLeftCell A2 freeze
            // just the first row.
            var frozen = new Pane { TopLeftCell = topLeftCell, ActivePane = pane, State = PaneStateValues.Frozen };
            if (ySplit > 0) frozen.VerticalSplit = ySplit;
            if (xSplit > 0) frozen.HorizontalSplit = xSplit;
            var selection = new Selection { Pane = pane, ActiveCell = topLeftCell, SequenceOfReferences = new ListValue<StringValue> { InnerText = topLeftCell } };
            worksheet.Append(new SheetViews(new SheetView(frozen, selection) { TabSelected = tabSelected, WorkbookViewId = 0 }));
        }

        protected void FinishSheet(WorksheetPart worksheetPart, Worksheet worksheet, SheetData sheetData, bool landscape)
        {
            // Sheet data goes after whatever the maker has already appended, so SetSheetDimensions
            // and SetView must come before this call to keep the schema order.
            worksheet.Append(sheetData);
            // A merge cells element needs at least one entry, so it is written only when a merge
            // was recorded.
            if (mergedRanges.Count > 0)
                worksheet.Append(new MergeCells(mergedRanges.Select(r => new MergeCell { Reference = r })));
            worksheet.Append(new PageMargins { Left = 0.7, Right = 0.7, Top = 0.75, Bottom = 0.75, Header = 0.3, Footer = 0.3 });
            if (landscape) worksheet.Append(new PageSetup { Orientation = OrientationValues.Landscape });
            worksheetPart.Worksheet = worksheet;
        }
    }
}
