/*
 * Holds single steps of ExcelService's routines for finding cells, writing cell values and
 * formulas, returning style pairs and writing schedule group rows, each a private static method
 * that does one small piece of work on the OpenXml spreadsheet. The steps share their working
 * values through ref parameters, so a cell, style index, row index or enumerator set by one step
 * is what the next step sees. A step usually picks its successor by writing a number into
 * nextState. Others set exitFlag to 0 or 1 instead, and ReturnFoundCell and ReturnCellStyles also
 * hand back a result another step left behind. Branch steps test one value (a data type, a unit
 * type, a null style or a missing cell) and choose between two step numbers.
 */
namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService
        : VALVANIA.Documentation.BLL.Contracts.Interfaces.IExcelService
    {
        #region Methods

        /// <summary>
        /// Stamps the style on the cell held in the shared cell parameter, then lets SetCellFormula
        /// fill in the formula and its type. Only cell, styleIndex, formula and dataType are read;
        /// the other parameters pass through untouched.
        /// </summary>
        private static void ApplyStyleAndFormula(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.Cell cell, ref bool hasStyle, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref System.Nullable<uint> styleIndex, string formula, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType)
        {
            // styleIndex.Value throws InvalidOperationException when the nullable is empty, so
            // this step needs a style index to be present; GetCellForValue records that test in
            // hasStyle.
            cell.StyleIndex = styleIndex.Value;
            // The formula text and dataType go straight to SetCellFormula, which receives the same
            // Cell object that now carries the style.
            service.SetCellFormula(cell, formula, dataType);
            // exitFlag becomes 0 and nextState keeps its value, the same pattern the returning
            // steps ReturnFoundCell and ReturnCellStyles follow.
            exitFlag = 0;
        }

        /// <summary>
        /// Hands back the cell that an earlier step of the lookup left in result, for example the
        /// one KeepFoundCell copied from foundCell; none of the other ref values is read or changed
        /// here.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Cell ReturnFoundCell(ref int nextState, ref int exitFlag, ref int handlerState, ref ExcelService.CellLookupClosure closure, ref DocumentFormat.OpenXml.Spreadsheet.Row row, ref bool rowMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell foundCell, ref bool cellMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell result, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            // Same exitFlag value as the other returning steps in this file, with nextState left
            // as it was.
            exitFlag = 0;
            return result;
        }

        /// <summary>
        /// Writes a value into a cell as text plus an explicit data type, then moves on to step 89.
        /// The parsed-number parameters (intValue, doubleValue, decimalValue and their flags) are
        /// neither read nor changed here, so the value is written from its ToString form in every
        /// case.
        /// </summary>
        private static void WriteCellValueAndType(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            // value.ToString() throws NullReferenceException for a null value. Its result passes
            // through ReplaceHexadecimalSymbols before it becomes the CellValue, so the cell gets
            // that method's output, not the raw string. Example: an int 42 becomes the text "42"
            // before that call.
            cell.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(service.ReplaceHexadecimalSymbols(value.ToString()));
            // The declared type comes from the dataType argument, not from the value itself, so
            // the caller decides how the text is typed.
            cell.DataType = dataType;
            // Step 89 follows whatever the data type is.
            nextState = 89;
        }

        /// <summary>
        /// Fetches the cell at cellData's position through GetCell and branches on whether the
        /// caller passed a style index.
        /// </summary>
        private static void GetCellForValue(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.Cell cell, ref bool hasStyle, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref System.Nullable<uint> styleIndex, object value, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType)
        {
            // GetCell receives both the sheet data and the position; the cell it returns goes into
            // the shared cell parameter, which the following steps write into.
            cell = service.GetCell(sheetData, cellData);
            // hasStyle is a ref parameter, so the decision stays available after this step.
            hasStyle = styleIndex.HasValue;
            // Example: a styleIndex of 3 gives hasStyle true and step 51; a null styleIndex gives
            // hasStyle false and step 52.
            nextState = hasStyle ? 51 : 52;
        }

        /// <summary>
        /// Branches on the unit type of the current row, using the enum's underlying integer.
        /// </summary>
        private static void SelectStateForFirstUnitTypes(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            // Casting to int compares the underlying numbers, so the test depends on the values 1
            // and 2, not on member names; renumbering the enum would change which step is chosen.
            int unitValue = (int)unitType;
            // Example: underlying value 2 gives step 26, value 3 gives step 23.
            // SelectStateForSecondUnitTypes tests 3 and 4 the same way.
            nextState = unitValue == 1 || unitValue == 2 ? 26 : 23;
        }

        /// <summary>
        /// Reads none of its parameters and always continues at step 71.
        /// </summary>
        private static void ContinueAfterValueCheck(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            nextState = 71;
        }

        /// <summary>
        /// Branches on whether the requested data type is Number.
        /// </summary>
        private static void SelectStateForDataType(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues currentDataType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataTypeToCheck, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value)
        {
            // The data type is copied into two shared ref values, currentDataType and
            // dataTypeToCheck, and the branch reads the second copy; both hold the same value when
            // this step ends.
            currentDataType = dataType;
            dataTypeToCheck = currentDataType;
            // Example: CellValues.Number goes to step 74; String, Boolean or any other type goes
            // to step 70.
            nextState = dataTypeToCheck == DocumentFormat.OpenXml.Spreadsheet.CellValues.Number ? 74 : 70;
        }

        /// <summary>
        /// Chooses between two steps on whether the current schedule row has a style.
        /// </summary>
        private static void SelectStateForRowStyle(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            // A null rowStyle picks step 33 and any non-null style picks step 34; rowStyle is the
            // only value read.
            nextState = rowStyle == null ? 33 : 34;
        }

        /// <summary>
        /// Ends the style lookup by returning the header and body CellStyleData pair held in
        /// result. The long list of fonts, fills, borders and cell formats with their ids is passed
        /// by ref, but this step reads none of them.
        /// </summary>
        private static System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> ReturnCellStyles(ref int nextState, ref int exitFlag, ref int handlerState, ref DocumentFormat.OpenXml.Packaging.WorkbookStylesPart stylesPart, ref bool stylesCondition, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> existingStyles, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> result, ref DocumentFormat.OpenXml.Spreadsheet.Stylesheet stylesheet, ref DocumentFormat.OpenXml.Spreadsheet.Fonts fonts, ref DocumentFormat.OpenXml.Spreadsheet.Fills fills, ref DocumentFormat.OpenXml.Spreadsheet.NumberingFormats numberingFormats, ref DocumentFormat.OpenXml.Spreadsheet.Borders borders, ref DocumentFormat.OpenXml.Spreadsheet.CellFormats cellFormats, ref DocumentFormat.OpenXml.Spreadsheet.Font boldFont, ref uint boldFontId, ref DocumentFormat.OpenXml.Spreadsheet.Font regularFont, ref uint regularFontId, ref DocumentFormat.OpenXml.Spreadsheet.Font hiddenFont, ref uint hiddenFontId, ref DocumentFormat.OpenXml.Spreadsheet.Fill grayFill, ref uint grayFillId, ref DocumentFormat.OpenXml.Spreadsheet.Fill whiteFill, ref uint whiteFillId, ref uint integerFormatId, ref uint decimalFormatId, ref DocumentFormat.OpenXml.Spreadsheet.Border border, ref DocumentFormat.OpenXml.Spreadsheet.Border dottedBorder, ref uint dottedBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border leftMediumBorder, ref uint leftMediumBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border rightMediumBorder, ref uint rightMediumBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border bottomMediumBorder, ref uint bottomMediumBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border leftBottomMediumBorder, ref uint leftBottomMediumBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border rightBottomMediumBorder, ref uint rightBottomMediumBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border middleBorder, ref uint middleBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border leftEdgeBorder, ref uint leftEdgeBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border rightEdgeBorder, ref uint rightEdgeBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border leftEdgeBottomBorder, ref uint leftEdgeBottomBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border middleBottomBorder, ref uint middleBottomBorderId, ref DocumentFormat.OpenXml.Spreadsheet.Border rightEdgeBottomBorder, ref uint rightEdgeBottomBorderId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerNumberCellFormat, ref uint headerNumberCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastNumberCellFormat, ref uint headerLastNumberCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerVendorCodeCellFormat, ref uint headerVendorCodeCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastVendorCodeCellFormat, ref uint headerLastVendorCodeCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerNominationCellFormat, ref uint headerNominationCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastNominationCellFormat, ref uint headerLastNominationCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerAmountCellFormat, ref uint headerAmountCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastAmountCellFormat, ref uint headerLastAmountCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerUnitCellFormat, ref uint headerUnitCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastUnitCellFormat, ref uint headerLastUnitCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerMassCellFormat, ref uint headerMassCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat headerLastMassCellFormat, ref uint headerLastMassCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyNumberCellFormat, ref uint bodyNumberCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastNumberCellFormat, ref uint bodyLastNumberCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyVendorCodeCellFormat, ref uint bodyVendorCodeCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastVendorCodeCellFormat, ref uint bodyLastVendorCodeCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyNominationCellFormat, ref uint bodyNominationCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastNominationCellFormat, ref uint bodyLastNominationCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyAmountCellFormat, ref uint bodyAmountCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastAmountCellFormat, ref uint bodyLastAmountCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyAmountBitDepthCellFormat, ref uint bodyAmountBitDepthCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastAmountBitDepthCellFormat, ref uint bodyLastAmountBitDepthCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyUnitCellFormat, ref uint bodyUnitCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastUnitCellFormat, ref uint bodyLastUnitCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyMassCellFormat, ref uint bodyMassCellFormatId, ref DocumentFormat.OpenXml.Spreadsheet.CellFormat bodyLastMassCellFormat, ref uint bodyLastMassCellFormatId, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart)
        {
            exitFlag = 0;
            // If result was never given a value, the nullable tuple is empty and the caller
            // receives null rather than a pair.
            return result;
        }

        /// <summary>
        /// Second unit-type branch, testing the underlying values 3 and 4.
        /// </summary>
        private static void SelectStateForSecondUnitTypes(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            int unitValue = (int)unitType;
            // Example: underlying value 4 gives step 29, and value 1 or 5 gives step 25. Values 1
            // and 2 are the ones SelectStateForFirstUnitTypes sends to step 26.
            nextState = unitValue == 3 || unitValue == 4 ? 29 : 25;
        }

        /// <summary>
        /// Sets exitFlag to 1 and nothing else; nextState keeps whatever value it held, and the
        /// exception parameter is not read.
        /// </summary>
        private static void SetExitFlag(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            exitFlag = 1;
        }

        /// <summary>
        /// Writes the title row of one schedule group across columns 1 to 6, then prepares the
        /// shared state for that group's item rows.
        /// </summary>
        private static void WriteGroupHeaderRow(ref int nextState, ref int exitFlag, ref int handlerState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool sheetCondition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> cellStyles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData headerStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData bodyStyle, ref System.Nullable<uint> styleIndex, ref int rowIndex, ref int columnIndex, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupStyle, ref bool groupCondition, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object cellValue, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule)
        {
            // A group without a style also clears the shared styleIndex, so a value left by an
            // earlier step does not reach later ones. The cells below do not use styleIndex; they
            // take their style from groupStyle directly.
            if (groupStyle == null)
                styleIndex = null;

            // Each call passes rowIndex first and the column number second. With a null groupStyle
            // the ?. operator yields null, so the cell is written with no style index. group
            // itself must not be null, since group.Name is read for column 3.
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

            // rowIndex advances only after all six cells are written, so they share one row and
            // the group's first item goes on the next one. Example: a header written on row 5
            // leaves rowIndex at 6.
            rowIndex++;
            // The shared rowEnumerator is replaced with one over this group's Rows, so walking it
            // starts at the group's first row.
            rowEnumerator = group.Rows.GetEnumerator();
            // Step 15 comes next, with rowIndex and rowEnumerator both set for it.
            nextState = 15;
        }

        /// <summary>
        /// Records the matched cell as the lookup result and moves to step 61.
        /// </summary>
        private static DocumentFormat.OpenXml.Spreadsheet.Cell KeepFoundCell(ref int nextState, ref int exitFlag, ref int handlerState, ref ExcelService.CellLookupClosure closure, ref DocumentFormat.OpenXml.Spreadsheet.Row row, ref bool rowMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell foundCell, ref bool cellMissing, ref DocumentFormat.OpenXml.Spreadsheet.Cell result, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData)
        {
            // The cell travels in the ref parameter result, not in the return value;
            // ReturnFoundCell is the step that hands result back.
            result = foundCell;
            nextState = 61;
            // The return value of this step is default, which is null for Cell, and carries
            // nothing.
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
            // cellMissing is a ref parameter, so the match test stays available after this step
            // together with foundCell, which holds null when nothing matched.
            cellMissing = foundCell == null;
            nextState = cellMissing ? 59 : 60;
            return default;
        }

        #endregion Methods

        #region Fields

        /// <summary>
        /// Readonly and per instance, so it can be assigned only in a constructor or initializer;
        /// the static steps can reach it only through the service parameter they receive.
        /// </summary>
        private readonly VALVANIA.Documentation.BLL.Contracts.Interfaces.IEventAggregator _eventAggregator;

        /// <summary>
        /// Static, so one array of native-sized integers is shared by every ExcelService instance
        /// and every thread.
        /// </summary>
        private static nint[] _handlerAddresses;

        #endregion Fields
    }
}
