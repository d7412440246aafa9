namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService
        : VALVANIA.Documentation.BLL.Contracts.Interfaces.IExcelService
    {
        #region Methods

        /// <summary>
        /// Applies a stored style index to a cell and then sets its formula.
        /// </summary>
        private static void ApplyStyleAndFormula(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.Cell cell, ref bool hasStyle, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref System.Nullable<uint> styleIndex, string formula, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType)
        {
            // Nullable.Value throws InvalidOperationException when styleIndex has no value, so
            // this step must only be reached after a HasValue check such as the one in
            // GetCellForValue.
            cell.StyleIndex = styleIndex.Value;
            // The style is assigned before the formula, so the formula and its data type are set
            // on an already styled cell.
            service.SetCellFormula(cell, formula, dataType);
            // Clearing exitFlag ends the current run of steps for this cell.
            exitFlag = 0;
        }

        /// <summary>
        /// Hands back the cell stored in result by an earlier step and clears exitFlag to end the
        /// lookup.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Cell ReturnFoundCell(ref int nextState, ref int exitFlag, ref int handlerState, ref ExcelService.CellLookupClosure closure, ref DocumentFormat.OpenXml.Spreadsheet.Row row, ref bool rowMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell foundCell, ref bool cellMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell result, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            exitFlag = 0;
            return result;
        }

        /// <summary>
        /// Writes a value as cell text together with its data type, then moves on to step 89.
        /// </summary>
        private static void WriteCellValueAndType(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            // Every value is turned into text with ToString before it is stored, so a null value
            // throws NullReferenceException here. For double and decimal values ToString follows
            // the current culture. Hexadecimal symbols are replaced before the text becomes the
            // CellValue.
            cell.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(service.ReplaceHexadecimalSymbols(value.ToString()));
            // The data type is set from the dataType argument, not worked out from the runtime
            // type of value.
            cell.DataType = dataType;
            nextState = 89;
        }

        /// <summary>
        /// Gets the target cell for cellData and picks the next step by whether a style index was
        /// given: 51 with a style, 52 without.
        /// </summary>
        private static void GetCellForValue(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.Cell cell, ref bool hasStyle, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref System.Nullable<uint> styleIndex, object value, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType)
        {
            // GetCell is called even when no style is applied, so the cell exists before either
            // branch runs.
            cell = service.GetCell(sheetData, cellData);
            hasStyle = styleIndex.HasValue;
            nextState = hasStyle ? 51 : 52;
        }

        /// <summary>
        /// Chooses the step for an item row from its unit type. Unit values 1 and 2 go to step 26,
        /// and all others go to step 23.
        /// </summary>
        private static void SelectStateForFirstUnitTypes(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            // The enum is compared through its underlying int, so these checks depend on the
            // numeric values of ScheduleUnitTypeEnum, not on its member names.
            int unitValue = (int)unitType;
            nextState = unitValue == 1 || unitValue == 2 ? 26 : 23;
        }

        /// <summary>
        /// Moves on to step 71 with no change to any other state.
        /// </summary>
        private static void ContinueAfterValueCheck(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            nextState = 71;
        }

        /// <summary>
        /// Copies the requested data type and branches on it. Number goes to step 74, and every
        /// other CellValues kind goes to step 70.
        /// </summary>
        private static void SelectStateForDataType(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            currentDataType = dataType;
            dataTypeToCheck = currentDataType;
            nextState = dataTypeToCheck == DocumentFormat.OpenXml.Spreadsheet.CellValues.Number ? 74 : 70;
        }

        /// <summary>
        /// Picks step 33 when the row has no style and step 34 when it has one, so later steps can
        /// rely on rowStyle being non-null on the second path.
        /// </summary>
        private static void SelectStateForRowStyle(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            nextState = rowStyle == null ? 33 : 34;
        }

        /// <summary>
        /// Returns the header and body style pair kept in result and clears exitFlag. The result is
        /// nullable, so callers must handle a missing pair.
        /// </summary>
        private static System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> ReturnCellStyles(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Packaging.WorkbookStylesPart stylesPart, ref bool stylesCondition, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> existingStyles, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> result, ref DocumentFormat.OpenXml.Spreadsheet.Stylesheet stylesheet, ref DocumentFormat.OpenXml.Spreadsheet.Fonts fonts, ref DocumentFormat.OpenXml.Spreadsheet.Fills fills, ref DocumentFormat.OpenXml.Spreadsheet.NumberingFormats numberingFormats, ref DocumentFormat.OpenXml.Spreadsheet.Borders borders, ref DocumentFormat.OpenXml.Spreadsheet.CellFormats cellFormats, ref DocumentFormat.OpenXml.Spreadsheet.Font font1, ref uint font1Id, ref DocumentFormat.OpenXml.Spreadsheet.Font font2, ref uint font2Id, ref DocumentFormat.OpenXml.Spreadsheet.Font font3, ref uint font3Id, ref DocumentFormat.OpenXml.Spreadsheet.Fill fill1, ref uint fill1Id, ref DocumentFormat.OpenXml.Spreadsheet.Fill fill2, ref uint fill2Id, ref uint numberingFormat1Id, ref uint numberingFormat2Id, ref DocumentFormat.OpenXml.Spreadsheet.Border defaultBorder, ref DocumentFormat.OpenXml.Spreadsheet.Border border1, ref uint border1Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border2, ref uint border2Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border3, ref uint border3Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border4, ref uint border4Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border5, ref uint border5Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border6, ref uint border6Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border7, ref uint border7Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border8, ref uint border8Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border9, ref uint border9Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border10, ref uint border10Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border11, ref uint border11Id, ref DocumentFormat.OpenXml.Spreadsheet.Border border12, ref uint border12Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat1, ref uint cellFormat1Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat2, ref uint cellFormat2Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat3, ref uint cellFormat3Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat4, ref uint cellFormat4Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat5, ref uint cellFormat5Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat6, ref uint cellFormat6Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat7, ref uint cellFormat7Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat8, ref uint cellFormat8Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat9, ref uint cellFormat9Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat10, ref uint cellFormat10Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat11, ref uint cellFormat11Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat12, ref uint cellFormat12Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat13, ref uint cellFormat13Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat14, ref uint cellFormat14Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat15, ref uint cellFormat15Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat16, ref uint cellFormat16Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat17, ref uint cellFormat17Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat18, ref uint cellFormat18Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat19, ref uint cellFormat19Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat20, ref uint cellFormat20Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat21, ref uint cellFormat21Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat22, ref uint cellFormat22Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat23, ref uint cellFormat23Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat24, ref uint cellFormat24Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat25, ref uint cellFormat25Id, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat cellFormat26, ref uint cellFormat26Id, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart)
        {
            exitFlag = 0;
            return result;
        }

        /// <summary>
        /// Second unit-type check, reached when the first one did not match. Unit values 3 and 4 go
        /// to step 29, and all others go to step 25.
        /// </summary>
        private static void SelectStateForSecondUnitTypes(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            int unitValue = (int)unitType;
            nextState = unitValue == 3 || unitValue == 4 ? 29 : 25;
        }

        /// <summary>
        /// Setting exitFlag to 1 marks the sequence as finished for the caller.
        /// </summary>
        private static void SetExitFlag(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            exitFlag = 1;
        }

        /// <summary>
        /// Writes one group header row across columns 1 to 6 at rowIndex, then prepares to walk the
        /// group's item rows.
        /// </summary>
        private static void WriteGroupHeaderRow(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            // styleIndex is cleared only when the group has no style. With a style present, it
            // keeps whatever value it already had.
            if (groupStyle == null)
                styleIndex = null;

            // When groupStyle is null, every ?. access below passes null, so the header cells are
            // written with no style index.
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 1), "", DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.Number);
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 2), "", DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.VendorCode);
            // Only column 3 carries group data: the group name in the Nomination style. The other
            // columns get empty text so the header spans all six item columns.
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 3), group.Name, DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.Nomination);
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 4), "", DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.Amount);
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 5), "", DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.Unit);
            // Columns 1, 2, 4, 5 and 6 are written as empty strings, not skipped, so every column of
            // the header row holds a String cell that can carry its style.
            service.InsertCellWithValue(sheetData, new VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData(rowIndex, 6), "", DocumentFormat.OpenXml.Spreadsheet.CellValues.String, groupStyle?.Mass);

            // Advancing rowIndex here makes the group's first item land on the row just below its
            // header.
            rowIndex++;
            // A new enumerator is taken for each group, so item rows always start from the first
            // row of the current group. A null group.Rows throws here.
            rowEnumerator = group.Rows.GetEnumerator();
            // Step 15 continues by walking the items of this group.
            nextState = 15;
        }

        /// <summary>
        /// Stores the matched cell in result and goes on to step 61. The real output travels
        /// through result, and the default return value is not used.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Cell KeepFoundCell(ref int nextState, ref int exitFlag, ref int handlerState, ref ExcelService.CellLookupClosure closure, ref DocumentFormat.OpenXml.Spreadsheet.Row row, ref bool rowMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell foundCell, ref bool cellMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell result, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            result = foundCell;
            nextState = 61;
            return default;
        }

        /// <summary>
        /// Looks in an existing row for the cell that matches closure.IsRequestedCell and picks step
        /// 59 when none is found or 60 when one is.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Cell FindCellInRow(ref int nextState, ref int exitFlag, ref int handlerState, ref ExcelService.CellLookupClosure closure, ref DocumentFormat.OpenXml.Spreadsheet.Row row, ref bool rowMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell foundCell, ref bool cellMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell result, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            // The predicate closure.IsRequestedCell runs on parallel worker threads, so it must not
            // change shared state. FirstOrDefault gives null when no cell in the row matches.
            foundCell = System.Linq.ParallelEnumerable.FirstOrDefault(System.Linq.ParallelEnumerable.AsParallel(row.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>()), new System.Func<DocumentFormat.OpenXml.Spreadsheet.Cell, bool>(closure.IsRequestedCell));
            // A null match goes to the path that handles a missing cell, so callers never receive
            // a null from this lookup step alone.
            cellMissing = foundCell == null;
            nextState = cellMissing ? 59 : 60;
            // The match is passed on through foundCell, and the default return value is not used.
            return default;
        }

        #endregion Methods

        #region Fields

        private readonly VALVANIA.Documentation.BLL.Contracts.Interfaces.IEventAggregator _eventAggregator;

        private static nint[] _handlerAddresses;

        #endregion Fields
    }
}
