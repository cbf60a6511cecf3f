/*
 * Builds a two-sheet Excel workbook from a providerSummaryData object using the Open XML SDK.
 * CreatePackage stores the data in the report field and in the inherited baseReportData, then
 * passes two sheet-building callbacks and their titles to the inherited MakeSpreadsheet. The first
 * sheet shows a calculation note and a column header, then the standard data rows for each
 * provider (grouped under office headers when byOffice is set), and ends with summary comments.
 * The second sheet shows one totals row per provider under a header of 19 to 23 columns, then a
 * report-wide totals row. Each builder keeps a running 1-based row number, and cell references are
 * built from it, so it must advance for every appended row, including blank spacers.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ReportsGenerator.DataLoading;
using ReportsGenerator.DataLoading.OfficeInformation;
namespace ReportsGenerator.ExcelReports
{
/// <summary>
/// Cell, merge, view and part handling come from inherited helpers such as AddCell, AddMergedCell,
/// SetView and FinishSheet; this class decides which rows appear and what they hold.
/// </summary>
public class ProviderSummarySpreadSheet: BaseSpreadsheet
{
    /// <summary>
    /// Starts as an empty instance so the field is not null, but the sheet builders need the
    /// caller's data, which CreatePackage assigns.
    /// </summary>
    private providerSummaryData report = new providerSummaryData();
	/// <summary>
	/// The sheet builders read report whenever they run, so these assignments must stay ahead of
	/// the MakeSpreadsheet call that receives them.
	/// </summary>
	public void CreatePackage(string filePath, providerSummaryData a )
	{
	    // baseReportData gets the same object, so inherited code that reads it works on the same
	    // report as this class's report field.
	    baseReportData = a;
	    report = a;
        
        // The first sheet is named from the report's own title and the second has a fixed name;
        // titles and makeSheets are listed in matching order, so a new sheet needs an entry at the
        // same position in both arrays.
        var titles = new[] { report.reportData.title, "Provider and Report Totals" };
        // Method-group conversions to the MakeSheet delegate; each builder is given the
        // WorksheetPart it must fill.
        var makeSheets = new MakeSheet[]
        {
            GenerateWorksheetPart1Content,
            GenerateWorksheetPart2Content
        };
        MakeSpreadsheet(filePath, titles, makeSheets);
    }

	/*FIRST WORKSHEET AKA WOKSHEETPART1*/
	// Generates content of worksheetPart1.
	private void GenerateWorksheetPart1Content(WorksheetPart worksheetPart1)
	{
        // Lays out row 1 as the calculation note and row 2 as the column header, then the office
        // and provider blocks, then the summary comments.
        Worksheet worksheet = new Worksheet();
        AddContentPartNamespaces(worksheet);
        
        SheetData sheetData = new SheetData();
        
        /////////////////////////////////////////////////////////////////
        // Add comment line at top of Sheet.
        var calcUsed = "";
        // When calculationTypeIsEM is null, calcUsed stays empty, so row 1 holds an empty merged
        // cell and the procedure-only sentence is skipped even if ExcludeProcedureOnly is set.
        if (report.reportData.calculationTypeIsEM != null)
        {
            if ((bool)(report.reportData.calculationTypeIsEM))
            {
                calcUsed = "Calculations based on E/M Services";
            }
            else
            {
                calcUsed = "Calculations based on Total Services";
            }

            // Example: with E/M true and ExcludeProcedureOnly true, the note reads "Calculations
            // based on E/M Services. Procedure Only visits are excluded from visit accuracy
            // statistics."
            if (report.reportData.ExcludeProcedureOnly)
            {
                calcUsed = calcUsed + ". Procedure Only visits are excluded from visit accuracy statistics.";
            }
        }

        var topRow = new Row
                     {
                         StyleIndex = 0,
                         Height = 15, CustomHeight = true, 
                         ThickBot = true, DyDescent = 0.4
                     };
        int columnCount = 0;
        // The note is merged across headerColumns.Count columns so it spans the full header width;
        // columnCount is advanced by the call and is reset before the next row.
        AddMergedCell(topRow, calcUsed, report.headerColumns.Count, ref columnCount, 1, CellStyleType.Default,
            CellValues.String, false, false, false);
        sheetData.Append(topRow);
        
        columnCount = 0;
        
        // MakeHeaderRow fills row 2, which is why the data counter starts at 3.
        sheetData.Append(MakeHeaderRow(2, false, false, false));
        
        // topRowCount is the row number the next appended row will occupy; it must be incremented
        // after every sheetData.Append, or the references given to AddMergedCell and
        // AddStandardDataRows fall out of step with the real row positions.
        int topRowCount = 3;

        /////////////////////////////////////////////////////////////////
        // Add Rows for each Office and Provider...
        foreach (var officeInfo in report.officeData.dictOffices)
        {
	        // With byOffice off, no office headers or office spacers are written, and the
	        // providers of all offices follow one another directly.
	        if ((bool)(report.reportData.byOffice))
	        {
	            // Add Office name header row...
	            // Add spacer row first...
	            if (topRowCount != 3)
	            {
	                sheetData.Append(new Row {StyleIndex = 0, Height = 45,
	                    CustomHeight = true, ThickBot = false, DyDescent = 0.4});
	                topRowCount += 1;
	            }

	            Row nameRow = new Row {StyleIndex = 14, Height = 40, 
	                CustomHeight = true, ThickBot = true, DyDescent = 0.4};
	            columnCount = 0;
	            AddMergedCell(nameRow, "Office: " + officeInfo.Value.name, report.headerColumns.Count, ref columnCount, 
	                topRowCount, CellStyleType.ProviderHeaderCell,
	                CellValues.String, false, true, true);
	            sheetData.Append(nameRow);
	            topRowCount += 1;
	        }
	        // For every Provider under the Office...
	        foreach (var providerInfo in officeInfo.Value.providerVisitList)
	        {
	            // Explicit reference cast: an entry in providerVisitList that is not a
	            // providerTotalsClass throws InvalidCastException here.
	            var provider = (providerSummaryData.providerTotalsClass)providerInfo;
	            // Under byOffice the office header has already moved the counter past 3. For
	            // example, office header at row 3, then a 40-point spacer at row 4, then the
	            // provider name at row 5, so a spacer also separates each office header from its
	            // first provider.
	            if (topRowCount != 3)
	            {
	                sheetData.Append(new Row {StyleIndex = 0, Height = 40,
	                    CustomHeight = true, ThickBot = false, DyDescent = 0.4});
	                topRowCount += 1;
	            }

	            Row nameRow = new Row {StyleIndex = 14, Height = 30, 
	                CustomHeight = true, ThickBot = true, DyDescent = 0.4};
	            columnCount = 0;
	            AddMergedCell(nameRow, provider.ProviderDisplayName, report.headerColumns.Count, ref columnCount, topRowCount, 
	                CellStyleType.ProviderHeaderCell,
	                CellValues.String, false, true, true);
	            sheetData.Append(nameRow);
	            topRowCount += 1;

	            // AddStandardDataRows appends this provider's visit rows and advances topRowCount
	            // through its ref parameter, so the next block starts on the correct row.
	            AddStandardDataRows(sheetData, ref topRowCount, provider.visitList, true);
	        }
	    }

        /////////////////////////////////////////////////////////////////
        // Add footers...
        sheetData.Append(new Row());
        topRowCount += 1;
        
        Row footrow = new Row {StyleIndex = 15, Height = 30, 
            CustomHeight = true, ThickBot = false, DyDescent = 0.4};
        columnCount = 0;
        // The label is merged across a fixed 2 columns and the comment text below across a fixed
        // 10, regardless of headerColumns.Count.
        AddMergedCell(footrow, "Summary Comments:", 2, ref columnCount, topRowCount, 
            CellStyleType.ProviderHeaderCell,
            CellValues.String, false, false, false);
        sheetData.Append(footrow);
        topRowCount += 1;
        
        columnCount = 0;
        Row row = new Row {StyleIndex = 4, Height = 20, 
            CustomHeight = true, ThickBot = false, DyDescent = 0.4};
        AddMergedCell(row, report.summaryComments, 10, ref columnCount, topRowCount, CellStyleType.Default,
            CellValues.String, false, false, false);
        sheetData.Append(row);
        topRowCount += 1;

        #region additional sections for Spreadsheet

        // topRowCount is one past the last written row here. With no offices, rows 1 to 5 are
        // written (note, header, blank, label, comments) and 6 is passed.
        SetSheetDimensions(worksheet, topRowCount);

        // "A3" is the first cell below the note and header rows, and the 2 matches those two top
        // rows.
        SetView(worksheet, true, PaneValues.BottomRight, "A3", 2, -1);

        // SpreadsheetML fixes the order of worksheet children (dimension, sheetViews,
        // sheetFormatPr, then sheetData), so this append stays between SetView and FinishSheet.
        worksheet.Append(new SheetFormatProperties{ DefaultColumnWidth = 20, DefaultRowHeight = 21, DyDescent = 0.25});          
        #endregion     
        // sheetData is not attached to worksheet in this method; it is handed to FinishSheet
        // together with the part and the worksheet.
        FinishSheet(worksheetPart1, worksheet, sheetData, true);
    }
	
	
	/*SECOND WORKSHEET AKA WOKSHEETPART2*/
	// Generates content of worksheetPart1.
	private void GenerateWorksheetPart2Content(WorksheetPart worksheetPart1)
	{
        // Lays out row 1 as the totals header, then one totals row per provider (with optional
        // office headers), then a titled report-wide totals row.
        Worksheet worksheet = new Worksheet();
        AddContentPartNamespaces(worksheet);

        SheetData sheetData = new SheetData();
        
        // The header builder returns the sheet width through columnCount, and that width is used
        // as the merge span for every office, provider and totals title row. With RVUs and points
        // both shown, the width is 23.
        sheetData.Append(GenerateTotalsHeaderRow((bool)(report.reportData.displayWorkRVUTotals), 
            (bool)(report.reportData.displayPoints), out var columnCount));
        
        // Data starts at row 2 because this sheet has a single header row, and spacers are skipped
        // while the counter still equals 2.
        int topRowCount = 2;

        /////////////////////////////////////////////////////////////////
        // Add Rows for each Office and Provider...
        int columnCounter = 0;
        foreach (var officeInfo in report.officeData.dictOffices)
        {
            // Office header rows appear only when byOffice is true.
            if (report.reportData.byOffice == true)
            {
                // Add Office name header row...
                // Add spacer row first...
                if (topRowCount != 2)
                {
                    sheetData.Append(new Row {StyleIndex = 0, Height = 25,
                        CustomHeight = true, ThickBot = false, DyDescent = 0.4});
                    topRowCount += 1;
                    columnCounter = 0; // reset column counter
                }
                
                Row nameRow = new Row {StyleIndex = 14, Height = 30, 
                    CustomHeight = true, ThickBot = true, DyDescent = 0.4};
                // Merging across columnCount makes the office title span the whole header width.
                AddMergedCell(nameRow, "Office: " + officeInfo.Value.name, columnCount, ref columnCounter, topRowCount, 
                    CellStyleType.ProviderHeaderCell,
                    CellValues.String, false, true, false);
                sheetData.Append(nameRow);
                topRowCount += 1;
                columnCounter = 0; // reset column counter
            }
            // For every Provider under the Office...
            foreach (var providerInfo in officeInfo.Value.providerVisitList)
            {
                var provider = (providerSummaryData.providerTotalsClass)providerInfo;
                // The same spacer rule applies with a 25-point row; under byOffice, a spacer also
                // separates each office header from its first provider.
                if (topRowCount != 2)
                {
                    sheetData.Append(new Row {StyleIndex = 0, Height = 25,
                        CustomHeight = true, ThickBot = false, DyDescent = 0.4});
                    topRowCount += 1;
                }

                columnCounter = 0;
                Row nameRow = new Row {StyleIndex = 14, Height = 30, 
                    CustomHeight = true, ThickBot = true, DyDescent = 0.4};
                AddMergedCell(nameRow, provider.ProviderDisplayName, columnCount, ref columnCounter, topRowCount, 
                    CellStyleType.ProviderHeaderCell,
                    CellValues.String, false, false, false);
                sheetData.Append(nameRow);
                topRowCount += 1;

                columnCounter = 0; // reset column counter
                // Cell order must match GenerateTotalsHeaderRow: a single count under each
                // single-column header, and a count followed by its percentage under each merged
                // pair. Adding or moving a column means changing the header, these rows and
                // GenerateReportTotalsRow together.
                Row row = new Row {StyleIndex = 8, Height = 18, 
                    CustomHeight = true, ThickBot = false, DyDescent = 0.4};
                AddCell(row, provider.totalVisits,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, provider.totalAccuratelyCoded,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                // Percentages are written as fractions of 1 for the percent style; for example,
                // 87.5 becomes 0.875, which shows as 87.5%.
                AddCell(row, (provider.percentAccuratelyCoded / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalUnderCoded,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentUnderCoded / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalOverCoded,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentOverCoded / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalWrongCategory,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentWrongCategory / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalDiagnoses,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, provider.totalDiagnosesCorrect,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentDiagnosesCorrect / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalDiagnosesIncorrect,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentDiagnosesIncorrect / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalProcedures,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, provider.totalProceduresCorrect,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentProceduresCorrect / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                AddCell(row, provider.totalProceduresIncorrect,
                    ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                AddCell(row, (provider.percentProceduresIncorrect / 100f).ToString(),   
                    ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                // Both optional groups test the same reportData flags the header call used, so
                // data columns stay under their headings.
                if ((bool)(report.reportData.displayWorkRVUTotals))
                {
                    AddCell(row, provider.providerRVUs,
                        ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                    AddCell(row, provider.userRVUs,
                        ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.Number);
                }

                if ((bool)(report.reportData.displayPoints))
                {
                    // Points are written as text such as "45/60" (45 earned out of 60 possible),
                    // followed by the percentage; together they fill the two columns merged under
                    // "Total Points".
                    AddCell(row, provider.totalPoints + "/" + provider.totalPossiblePoints,
                        ref columnCounter, topRowCount, CellStyleType.Centered, CellValues.String);
                    AddCell(row, (provider.percentTotalPoints / 100f).ToString(),   
                        ref columnCounter, topRowCount, CellStyleType.PercentCentered, CellValues.Number);
                }
                sheetData.Append(row);
                topRowCount += 1;
            }
        }
        
        // Add totals...
        sheetData.Append(new Row {StyleIndex = 0, Height = 25,
            CustomHeight = true, ThickBot = false, DyDescent = 0.4});
        topRowCount += 1;
        
        Row totalrow = new Row {StyleIndex = 14, Height = 30, 
            CustomHeight = true, ThickBot = true, DyDescent = 0.4};
        columnCounter = 0;
        // The totals title is merged across the same columnCount width as the office and provider
        // titles.
        AddMergedCell(totalrow, "Totals for All Providers", columnCount, ref columnCounter, topRowCount, 
            CellStyleType.ProviderHeaderCell,
            CellValues.String, false, true, false);
        sheetData.Append(totalrow);
        topRowCount += 1;
        
        // GenerateReportTotalsRow addresses its cells to topRowCount, so the row must be appended
        // before the counter moves on.
        sheetData.Append(GenerateReportTotalsRow(topRowCount));
        topRowCount += 1;
        #region additional sections for Spreadsheet

        // As on sheet one, this value is one past the last written row.
        SetSheetDimensions(worksheet, topRowCount);

        // "A2" with 1 matches the single header row; the boolean differs from sheet one's call.
        SetView(worksheet, false, PaneValues.BottomRight, "A2", 1, -1);

        // Default columns are wider here (25) than on sheet one (20).
        worksheet.Append(new SheetFormatProperties{ DefaultColumnWidth = 25, DefaultRowHeight = 21, DyDescent = 0.25});        
        #endregion

        FinishSheet(worksheetPart1, worksheet, sheetData, true);	
    }

	/// <summary>
	/// Fills one row with the report-wide figures from reportData, in the same column order as the
	/// per-provider rows. dataRowCount is the 1-based row the cells are addressed to, and the
	/// caller must append the returned row at that position. The diagnosis and procedure totals
	/// come from totalDiagnosisAccuracy and totalProcedureAccuracy.
	/// </summary>
	Row GenerateReportTotalsRow(int dataRowCount)
	{
		var row1Speadsheet = new Row(){ StyleIndex = 8, Height = 18, CustomHeight = true, ThickBot = false, DyDescent = 0.4 };
        
        int columnCount = 0;
        AddCell(row1Speadsheet, report.reportData.totalVisits,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalAccuratelyCoded,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        // Each percentage is divided by 100 so the percent-styled cell shows it correctly.
        AddCell(row1Speadsheet, report.reportData.percentAccuratelyCoded/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalUnderCoded,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.percentUnderCoded/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalOverCoded,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.percentOverCoded/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalWrongCategory,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);            
        AddCell(row1Speadsheet, report.reportData.percentWrongCategory/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);            
        AddCell(row1Speadsheet, report.reportData.totalDiagnosisAccuracy,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalDiagnosisCorrect,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.percentDiagnosisCorrect/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalDiagnosisIncorrect,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        // The float cast makes this a floating-point division, so 12 becomes 0.12 rather than
        // being cut to 0 by integer division.
        AddCell(row1Speadsheet, (float)report.reportData.percentDiagnosisIncorrect/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalProcedureAccuracy,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, report.reportData.totalProceduresCorrect,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);        
        AddCell(row1Speadsheet, (float)report.reportData.percentProceduresCorrect/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);        
        AddCell(row1Speadsheet, report.reportData.totalProceduresIncorrect,
            ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        AddCell(row1Speadsheet, (float)report.reportData.percentProceduresIncorrect/100,
            ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);        
        // These optional cells depend on the same flags as the header, so this row stays as wide
        // as the header row.
        if ((bool)(report.reportData.displayWorkRVUTotals))
        {
            AddCell(row1Speadsheet, report.reportData.providerRVUTotal,
                ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
            AddCell(row1Speadsheet, report.reportData.userRVUTotal,
                ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.Number);
        }

        if ((bool)(report.reportData.displayPoints))
        {
            // The points cell uses the same "achieved/possible" text form as the provider rows,
            // stored as a string.
            AddCell(row1Speadsheet, report.reportData.totalPointsAchieved + "/" + report.reportData.totalPointsPossible,
                ref columnCount, dataRowCount, CellStyleType.Centered, CellValues.String );
            AddCell(row1Speadsheet, (float)report.reportData.percentPointsAchieved/100,   
                ref columnCount, dataRowCount, CellStyleType.PercentCentered, CellValues.Number);
        }        

        return row1Speadsheet;
    }
    
	/// <summary>
	/// Builds row 1 of sheet two and returns its width. Each merged pair advances the position by
	/// two: Total Visits gives 1, the four pairs bring it to 9, Total Diagnosis 10, two pairs 14,
	/// Total Procedures 15, two pairs 19. RVUs and points add 2 each, giving 19, 21 or 23.
	/// </summary>
	Row GenerateTotalsHeaderRow(bool showRVUs, bool showPoints, out int ColumnCount)
	{
        int columnCount = 0;
        var row = new Row() { StyleIndex = 3, Height = 35, CustomHeight = true, ThickBot = true, DyDescent = 0.4 };
        int headerRow = 1;
        AddCell(row, "Total Visits", ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        // Each merged heading sits above two data columns, a count and its percentage.
        AddMergedCell(row, "Accurately Coded*", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Under Coded/Billed*", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Over Coded/Billed*", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Wrong Category (WC)*", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddCell(row, "Total Diagnosis", ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Diagnosis Correct", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Diagnosis Incorrect", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddCell(row, "Total Procedures", ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Procedures Correct", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        AddMergedCell(row, "Procedures Incorrect", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        if (showRVUs)
        {
            // These two headings are single columns, one above each RVU figure.
            AddCell(row, "Provider RVUs", ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
            AddCell(row, "Reviewer RVUs", ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        }

        if (showPoints)
        {
            // "Total Points" spans both the points text and its percentage.
            AddMergedCell(row, "Total Points", 2, ref columnCount, headerRow, CellStyleType.Header, CellValues.String);
        }        

        // ColumnCount is assigned only after every heading has been added, so it reflects the
        // optional columns.
        ColumnCount = columnCount;

        return row;
    }
    
	
}
}
