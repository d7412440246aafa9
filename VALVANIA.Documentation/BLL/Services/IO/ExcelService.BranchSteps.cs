/*
 * Small static steps that together build a worksheet from a schedule and write typed values into
 * its cells. Each step takes its working variables by ref and does one small piece of work, such
 * as a null test, an enumerator advance, a type test or a cell write. It then stores the number of
 * the step that should run next in state, or a marker in handlerState. None of these steps calls
 * another, so the order is carried only by those stored numbers, and a step that reads an
 * enumerator's Current relies on the enumerator having been advanced first. Four parameter shapes
 * appear: the worksheet-building set, the typed cell-value set with its int, double and decimal
 * flags, the single cell-write set and a string-building set.
 */
#nullable enable
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.IO;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Picks one of two successor numbers with the same branch formula the other steps use,
        /// branch times a step plus a base. Here the test reads a local value instead of any
        /// parameter, so the result does not depend on the document, the groups or the schedule
        /// passed in.
        /// </summary>
        private static void StepConstantBranch(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            // flag is fixed at 1 on entry, so the comparison with 0 below fails and the else arm
            // runs.
            int flag = 1;
            int branch;
            if (flag == 0) branch = 0; else
            {
                branch = 1;
            }

            // With branch at 1 this gives 1 * 1 + 36 = 37. The 0 arm would give 36, so the two
            // possible successors sit next to each other.
            int next = branch * 1 + 36;
            state = next;
        }

        /// <summary>
        /// Advances the row enumerator by one position and folds the result of MoveNext straight
        /// into the next step number, with no separate branch variable.
        /// </summary>
        private static void StepMoveNextRow(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            // MoveNext returning true gives 1 * -23 + 39 = 16, the successor taken while rows
            // remain. Returning false gives 0 * -23 + 39 = 39, the successor taken once the rows
            // are exhausted. A null rowEnumerator throws NullReferenceException here, because
            // nothing checks it inside this step.
            int next = (rowEnumerator.MoveNext() ? 1 : 0) * -23 + 39;
            state = next;
        }

        /// <summary>
        /// Chooses the next step by whether a group enumerator is present, before any step that
        /// reads from it.
        /// </summary>
        private static void StepCheckGroupEnumerator(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            int branch;
            // A non-null enumerator gives branch 0, the reverse of the usual true-is-1 reading, so
            // the present case takes the lower number.
            if (groupEnumerator != null) branch = 0; else
            {
                branch = 1;
            }

            // Non-null gives 0 * 1 + 47 = 47 and null gives 1 * 1 + 47 = 48.
            int next = branch * 1 + 47;
            state = next;
        }

        /// <summary>
        /// Writes the number already held in doubleValue into the cell. The boxed value parameter
        /// is not read again here, so doubleValue has to be filled before this step runs.
        /// </summary>
        private static void SetDoubleCellValue(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            // The CellValue constructor that takes a double is used instead of a string, so no
            // text formatting happens in this step. Assigning the property replaces any value
            // object the cell already held rather than editing it.
            cell.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(doubleValue);
            // The successor is fixed at 87 whatever number was written, so this step never
            // branches.
            state = 87;
        }

        /// <summary>
        /// Hands the actual write to the SetCellValue instance method of the passed service, giving
        /// it the target cell, the raw object value and the requested data type.
        /// </summary>
        private static void StepSetCellValue(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.Cell cell, ref bool isNew, ExcelService service, DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref System.Nullable<uint> styleIndex, object value, DocumentFormat.OpenXml.Spreadsheet.CellValues dataType) {
            // If SetCellValue throws, the assignment below is skipped and handlerState keeps the
            // value it had before this step.
            service.SetCellValue(cell, value, dataType);
            // Clears handlerState only after a successful write. state is left as it was, so this
            // step does not choose its own successor.
            handlerState = 0;
        }

        /// <summary>
        /// Routes on whether rowCellStyle holds a style for the current row.
        /// </summary>
        private static void StepCheckRowStyle(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            int branch;
            // A null style gives branch 0 and next 0 * 1 + 30 = 30. A present style gives 1 * 1 +
            // 30 = 31.
            if (rowCellStyle == null) branch = 0; else
            {
                branch = 1;
            }

            int next = branch * 1 + 30;
            state = next;
        }

        /// <summary>
        /// Clears the decimal flag and then branches on that same flag, so the outcome is settled
        /// by the assignment rather than by the value being written.
        /// </summary>
        private static void StepDecimalDisabled(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            // isDecimal is false when the test below reads it, so branch becomes 1 and next is 1 *
            // 1 + 85 = 86.
            isDecimal = false;
            int branch;
            if (isDecimal) branch = 0; else
            {
                branch = 1;
            }

            int next = branch * 1 + 85;
            state = next;
        }

        /// <summary>
        /// Throws ArgumentNullException named firstSheetId as soon as the step is reached. It
        /// stores no successor in state and changes none of its ref arguments, so control leaves
        /// only through the exception.
        /// </summary>
        private static void ThrowMissingFirstSheetId(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) => throw new System.ArgumentNullException("firstSheetId");

        /// <summary>
        /// Routes on whether the second style of the pair is present.
        /// </summary>
        private static void StepCheckSecondStyle(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            int branch;
            // A null secondStyle gives branch 0 and next 0 * 1 + 18 = 18. A present one gives 1 *
            // 1 + 18 = 19.
            if (secondStyle == null) branch = 0; else
            {
                branch = 1;
            }

            int next = branch * 1 + 18;
            state = next;
        }

        /// <summary>
        /// Compares the data type held in dataType with CellValues.String. The requestedType
        /// parameter is not part of the test.
        /// </summary>
        private static void StepCheckStringType(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            // Here the flag is 1 for a match, unlike the steps that set branch 0 when their test
            // holds. String gives 1 * 1 + 72 = 73 and any other type gives 0 * 1 + 72 = 72.
            int next = (dataType == DocumentFormat.OpenXml.Spreadsheet.CellValues.String ? 1 : 0) * 1 + 72;
            state = next;
        }

        /// <summary>
        /// Chooses the next step by whether a row enumerator is present, the row-level counterpart
        /// of the group enumerator check.
        /// </summary>
        private static void StepCheckRowEnumerator(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            int branch;
            // A non-null enumerator gives branch 0 and a null one gives branch 1.
            if (rowEnumerator != null) branch = 0; else
            {
                branch = 1;
            }

            // Non-null gives 0 * 1 + 41 = 41 and null gives 1 * 1 + 41 = 42.
            int next = branch * 1 + 41;
            state = next;
        }

        /// <summary>
        /// Loads the group the enumerator currently points at, gives it a starting cell style and
        /// works out whether it is the final group.
        /// </summary>
        private static void StepReadCurrentGroup(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            // Current is meaningful only after MoveNext has returned true on this enumerator. A
            // null groupEnumerator throws NullReferenceException here.
            VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO current = groupEnumerator.Current;
            group = current;
            // Every group starts with firstStyle as its cell style. secondStyle is not consulted
            // in this step.
            VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData style = firstStyle;
            groupCellStyle = style;
            // The final group is recognised only when groupIndex equals groupCount, so the index
            // has to count the current group already. For example, with groupCount 3 the third
            // group must read groupIndex 3. If the index reaches only 2 at that group, the final
            // group is not flagged.
            bool isLast = groupIndex == groupCount;
            isLastGroup = isLast;
            int branch;
            if (isLastGroup) branch = 0; else
            {
                branch = 1;
            }

            // The multiplier 3 places the two successors three apart. The last group gives 0 * 3 +
            // 11 = 11 and any other group gives 1 * 3 + 11 = 14.
            int next = branch * 3 + 11;
            state = next;
        }

        /// <summary>
        /// Resets the accumulating result through its ref parameter and moves to step 65. The
        /// string returned is default, which is null for a string, so callers get their output from
        /// result and not from the return value.
        /// </summary>
        private static string ResetResultString(ref int state, ref int handlerState, ref int auxState, ref string result, ref int index, ref char character, ref bool condition, ref string text, ref int length) {
            string empty = "";
            result = empty;
            state = 65;
            // The return value is produced only to satisfy the string return type and carries no
            // data.
            string returnValue = default;
            return returnValue;
        }

        /// <summary>
        /// Unconditional jump that stores 38 in state and changes no other variable.
        /// </summary>
        private static void StepJumpToState38(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            state = 38;
        }

        /// <summary>
        /// Changes only the handler marker. state keeps whatever successor an earlier step stored,
        /// so the next step to run is not decided here.
        /// </summary>
        private static void StepEnterHandler(ref int state, ref int handlerState, ref int auxState, System.Exception exception, ref DocumentFormat.OpenXml.Packaging.SpreadsheetDocument document, ref DocumentFormat.OpenXml.Packaging.WorkbookPart workbookPart, ref DocumentFormat.OpenXml.Spreadsheet.Workbook workbook, ref DocumentFormat.OpenXml.Spreadsheet.Sheet sheet, ref string sheetName, ref bool condition, ref DocumentFormat.OpenXml.Packaging.WorksheetPart worksheetPart, ref DocumentFormat.OpenXml.Spreadsheet.Worksheet worksheet, ref DocumentFormat.OpenXml.Spreadsheet.SheetData sheetData, ref System.Nullable<System.ValueTuple<VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData, VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData>> styles, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData firstStyle, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData secondStyle, ref System.Nullable<uint> styleIndex, ref int groupIndex, ref int groupCount, ref System.Collections.Generic.ICollection<string> headers, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO> groupEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.GroupScheduleInformationDTO group, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData groupCellStyle, ref bool isLastGroup, ref System.Collections.Generic.IEnumerator<VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO> rowEnumerator, ref VALVANIA.Documentation.BLL.Contracts.DTOs.RowScheduleInformationDTO row, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellStyleData rowCellStyle, ref bool rowCondition, ref DocumentFormat.OpenXml.Spreadsheet.SheetData rowSheetData, ref VALVANIA.Documentation.BLL.Services.IO.Excels.Datas.CellData cellData, ref object value, ref VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleUnitTypeEnum unitType, ref System.Nullable<uint> rowStyleIndex, System.IO.MemoryStream stream, ExcelService service, VALVANIA.Documentation.BLL.Contracts.DTOs.MainScheduleInformationDTO schedule) {
            // 1 is the value that the cell-write step StepSetCellValue later puts back to 0 in its
            // own handlerState after a successful write.
            handlerState = 1;
        }

        /// <summary>
        /// Clears the double flag and then branches on it, so the result is fixed by the assignment
        /// and not by the incoming value.
        /// </summary>
        private static void StepDoubleDisabled(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            // With isDouble false when tested, branch is 1 and next is 1 * 1 + 81 = 82.
            isDouble = false;
            int branch;
            if (isDouble) branch = 0; else
            {
                branch = 1;
            }

            int next = branch * 1 + 81;
            state = next;
        }

        /// <summary>
        /// Unboxes the incoming value as an int, records it together with its flag, and branches on
        /// that flag.
        /// </summary>
        private static void StepReadIntValue(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            // The cast is an unbox, so value must hold a boxed int exactly. A boxed long, short,
            // double or decimal throws InvalidCastException, and a null value throws
            // NullReferenceException.
            int number = (int)value;
            intValue = number;
            // isInt is set true just before the test, so branch is 0 and next is 0 * 1 + 77 = 77
            // whenever the unbox succeeds.
            isInt = true;
            int branch;
            if (isInt) branch = 0; else
            {
                branch = 1;
            }

            int next = branch * 1 + 77;
            state = next;
        }

        /// <summary>
        /// Type test that decides whether the value goes down the decimal path.
        /// </summary>
        private static void StepCheckDecimalValue(ref int state, ref int handlerState, ref int auxState, ref DocumentFormat.OpenXml.Spreadsheet.CellValues cellType, ref DocumentFormat.OpenXml.Spreadsheet.CellValues dataType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, DocumentFormat.OpenXml.Spreadsheet.CellValues requestedType, DocumentFormat.OpenXml.Spreadsheet.Cell cell, ExcelService service, object value) {
            int branch;
            // The is test neither unboxes nor stores the value, so decimalValue keeps what it held
            // before this step. A null value fails the test like any other type that is not
            // decimal.
            if (value is decimal) branch = 0; else
            {
                branch = 1;
            }

            // A boxed decimal gives 0 * 1 + 83 = 83. Anything else, null included, gives 1 * 1 +
            // 83 = 84.
            int next = branch * 1 + 83;
            state = next;
        }
    }
}
