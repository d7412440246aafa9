/*
 * Holds step methods of a state machine that writes a schedule into a spreadsheet with the Open
 * XML SDK. Each step reads and updates the shared locals passed by reference and stores in state
 * the number of the step to run next. The steps here check the sheet id, advance the group
 * enumerator, write a group heading row and the first cells of a schedule row, pick the amount
 * style and give a cell its style and value. A separate chain of steps turns a 1-based column
 * number into column letters, and another clears the result of the stylesheet setup. Each step
 * relies on locals filled by earlier steps, such as row, rowStyle, scheduleGroup and sheetData.
 */
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Contracts.Responses;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.IO;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    /// <summary>
    /// Описывает в себе методы работы с Excel
    /// </summary>
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Writes columns 1 to 3 of the current schedule row at rowIndex, then prepares column 4
        /// for a later step instead of writing it. rowIndex is not advanced here, so a later step
        /// must move it on before the next row. row must be set and not null.
        /// </summary>
        private static void WriteRowCells(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            // isActive is fixed at 1, so the state computed at the end of this step is 22.
            int isActive = 1;
            ExcelService numberService = service;
            SheetData numberSheetData = sheetData;
            CellData numberCell = new CellData(rowIndex, 1);
            object number = row.Number;
            CellValues numberType = CellValues.Number;
            uint? numberStyle;
            // With no row style, styleIndex is cleared and the cell is written with a null style
            // index. Otherwise the Number index from rowStyle is used. Columns 2 and 3 below make
            // the same choice with their own indexes from rowStyle.
            if (rowStyle == null)
            {
                styleIndex = null;
                numberStyle = styleIndex;
            }
            else
                numberStyle = new uint?(rowStyle.Number);
            // The position number is written as a numeric cell, while the vendor code and
            // nomination below are written as strings.
            numberService.InsertCellWithValue(numberSheetData, numberCell, number, numberType, numberStyle);
            ExcelService vendorCodeService = service;
            SheetData vendorCodeSheetData = sheetData;
            CellData vendorCodeCell = new CellData(rowIndex, 2);
            string vendorCode = row.VendorCode;
            CellValues vendorCodeType = CellValues.String;
            uint? vendorCodeStyle;
            if (rowStyle == null)
            {
                styleIndex = null;
                vendorCodeStyle = styleIndex;
            }
            else
                vendorCodeStyle = new uint?(rowStyle.VendorCode);
            vendorCodeService.InsertCellWithValue(vendorCodeSheetData, vendorCodeCell, vendorCode, vendorCodeType, vendorCodeStyle);
            ExcelService nominationService = service;
            SheetData nominationSheetData = sheetData;
            CellData nominationCell = new CellData(rowIndex, 3);
            string nomination = row.Nomination;
            CellValues nominationType = CellValues.String;
            uint? nominationStyle;
            if (rowStyle == null)
            {
                styleIndex = null;
                nominationStyle = styleIndex;
            }
            else
                nominationStyle = new uint?(rowStyle.Nomination);
            nominationService.InsertCellWithValue(nominationSheetData, nominationCell, nomination, nominationType, nominationStyle);
            // The amount cell is not written here. Its sheet data, cell position, value and the
            // row's unit type go into the shared target locals, so the next step can choose a
            // style from the unit type and then write the value.
            targetSheetData = sheetData;
            CellData amountCell = new CellData(rowIndex, 4);
            targetCell = amountCell;
            object amount = row.Amount;
            targetValue = amount;
            ScheduleUnitTypeEnum rowUnitType = row.UnitType;
            unitType = rowUnitType;
            // Worked: isActive is 1, so state = 1 * 1 + 21 = 22.
            int nextState = ((isActive != 0) ? 1 : 0) * 1 + 21;
            state = nextState;
        }

        /// <summary>
        /// Last step of the column-name chain: returns the letters kept in result and clears
        /// active, so no further step runs for this conversion.
        /// </summary>
        private static string ReturnColumnName(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            string name = result;
            active = 0;
            return name;
        }

        /// <summary>
        /// One pass of the loop that turns a 1-based column number into letters, adding one letter
        /// to the front of columnName on each pass. columnNumber must be at least 1 on the first
        /// pass.
        /// </summary>
        private static string PrependColumnLetter(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            // Shifts to 0-based so the remainder runs from 0 to 25, with 0 for A and 25 for Z.
            int modulo = (columnNumber - 1) % 26;
            remainder = modulo;
            // 65 is the ASCII code of 'A', so adding the remainder gives a letter from A to Z.
            char currentLetter = Convert.ToChar(65 + remainder);
            letter = currentLetter;
            string name = letter.ToString() + columnName;
            columnName = name;
            // Subtracting the remainder before dividing handles the base-26 system that has no
            // zero digit. Worked: 28 gives remainder 1 and letter B, then (28 - 1) / 26 = 1; the
            // next pass gives remainder 0 and letter A, then 0, so the name is AB. 26 gives Z and
            // then 0, so the name is just Z.
            int rest = (columnNumber - remainder) / 26;
            columnNumber = rest;
            bool more = columnNumber > 0;
            hasMore = more;
            // While digits remain, state becomes 64 to run another pass. Once columnNumber reaches
            // 0 it becomes 66.
            int nextState = (hasMore ? 1 : 0) * -2 + 66;
            state = nextState;
            // The chain's real output is result, which ReturnColumnName returns. This return value
            // is only a placeholder default.
            return default(string);
        }

        /// <summary>
        /// Writes the heading row of one group. Only the name column holds content; the other
        /// columns get empty strings so every column of the row exists and can take a style.
        /// </summary>
        private static void WriteGroupHeaderCells(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            // groupStyle is set to null here, so each of the six style checks below takes the null
            // branch, clears styleIndex and writes its cell without a style index.
            CellStyleData noStyle = null;
            groupStyle = noStyle;
            ExcelService numberService = service;
            SheetData numberSheetData = sheetData;
            CellData numberCell = new CellData(rowIndex, 1);
            // Columns 1, 2, 4, 5 and 6 of a heading row get an empty string as a string cell.
            string numberText = "";
            CellValues numberType = CellValues.String;
            uint? numberStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                numberStyle = styleIndex;
            }
            else
                numberStyle = new uint?(groupStyle.Number);
            numberService.InsertCellWithValue(numberSheetData, numberCell, numberText, numberType, numberStyle);
            ExcelService vendorCodeService = service;
            SheetData vendorCodeSheetData = sheetData;
            CellData vendorCodeCell = new CellData(rowIndex, 2);
            string vendorCodeText = "";
            CellValues vendorCodeType = CellValues.String;
            uint? vendorCodeStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                vendorCodeStyle = styleIndex;
            }
            else
                vendorCodeStyle = new uint?(groupStyle.VendorCode);
            vendorCodeService.InsertCellWithValue(vendorCodeSheetData, vendorCodeCell, vendorCodeText, vendorCodeType, vendorCodeStyle);
            ExcelService nominationService = service;
            SheetData nominationSheetData = sheetData;
            CellData nominationCell = new CellData(rowIndex, 3);
            // The group's name is the only real content and goes into column 3, the nomination
            // column.
            string groupName = scheduleGroup.Name;
            CellValues nominationType = CellValues.String;
            uint? nominationStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                nominationStyle = styleIndex;
            }
            else
                nominationStyle = new uint?(groupStyle.Nomination);
            nominationService.InsertCellWithValue(nominationSheetData, nominationCell, groupName, nominationType, nominationStyle);
            ExcelService amountService = service;
            SheetData amountSheetData = sheetData;
            CellData amountCell = new CellData(rowIndex, 4);
            string amountText = "";
            CellValues amountType = CellValues.String;
            uint? amountStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                amountStyle = styleIndex;
            }
            else
                amountStyle = new uint?(groupStyle.Amount);
            amountService.InsertCellWithValue(amountSheetData, amountCell, amountText, amountType, amountStyle);
            ExcelService unitService = service;
            SheetData unitSheetData = sheetData;
            CellData unitCell = new CellData(rowIndex, 5);
            string unitText = "";
            CellValues unitCellType = CellValues.String;
            uint? unitStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                unitStyle = styleIndex;
            }
            else
                unitStyle = new uint?(groupStyle.Unit);
            unitService.InsertCellWithValue(unitSheetData, unitCell, unitText, unitCellType, unitStyle);
            ExcelService massService = service;
            SheetData massSheetData = sheetData;
            CellData massCell = new CellData(rowIndex, 6);
            string massText = "";
            CellValues massType = CellValues.String;
            uint? massStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                massStyle = styleIndex;
            }
            else
                massStyle = new uint?(groupStyle.Mass);
            massService.InsertCellWithValue(massSheetData, massCell, massText, massType, massStyle);
            // The heading takes one row, so rowIndex moves to the row where the group's first
            // schedule row goes.
            int nextRowIndex = rowIndex + 1;
            rowIndex = nextRowIndex;
            // Starts the enumerator over this group's Rows and replaces the one kept from the
            // previous group. State 15 is the next step, which works through these rows.
            // scheduleGroup and its Rows must not be null.
            IEnumerator<RowScheduleInformationDTO> groupRows = scheduleGroup.Rows.GetEnumerator();
            rows = groupRows;
            state = 15;
        }

        /// <summary>
        /// Writes the decimal form of the value into the cell. decimalValue must already be set by
        /// an earlier step that matched the value as a decimal, and the other parameters are not
        /// used here.
        /// </summary>
        private static void SetDecimalCellValue(ref int state, ref int active, ref int reserved, ref CellValues dataType, ref CellValues resolvedType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, CellValues requestedType, Cell cell, ExcelService service, object value)
        {
            cell.CellValue = new CellValue(decimalValue);
            // State 87 is the step that runs after the value has been stored.
            state = 87;
        }

        /// <summary>
        /// Moves the machine to state 44 without touching any of the shared locals.
        /// </summary>
        private static void GoToFinishState(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            state = 44;
        }

        /// <summary>
        /// Picks the style for an amount cell from the AmountBitDeth index of the row style and
        /// stores it in styleIndex. rowStyle must not be null here, or reading its index throws a
        /// NullReferenceException.
        /// </summary>
        private static void SelectAmountStyle(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            uint? amountStyle = new uint?(rowStyle.AmountBitDeth);
            styleIndex = amountStyle;
            // State 35 is the next step, which uses the chosen styleIndex.
            state = 35;
        }

        /// <summary>
        /// Gives an existing cell its style index and then writes the value with the requested data
        /// type through SetCellValue, ending the insertion by clearing active.
        /// </summary>
        private static void ApplyStyleAndSetValue(ref int state, ref int active, ref int reserved, ref Cell cell, ref bool hasStyle, ExcelService service, SheetData sheetData, CellData cellData, ref uint? styleIndex, object value, CellValues dataType)
        {
            // Reading .Value throws InvalidOperationException when styleIndex has no value, so
            // this step only fits the path where a style was given.
            cell.StyleIndex = styleIndex.Value;
            service.SetCellValue(cell, value, dataType);
            active = 0;
        }

        /// <summary>
        /// Copies the letters built by the loop into result so ReturnColumnName can return them.
        /// State 67 is the step that does so.
        /// </summary>
        private static string StoreColumnName(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            string name = columnName;
            result = name;
            state = 67;
            return default(string);
        }

        /// <summary>
        /// Reads the sheet's relationship id and records whether it is null or empty, so the next
        /// step can branch on it.
        /// </summary>
        private static void ReadSheetId(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            // The null-conditional read leaves sheetId null when the sheet has no Id attribute.
            // IsNullOrEmpty then treats that the same as an empty id.
            string id = sheet.Id?.Value;
            sheetId = id;
            bool missing = string.IsNullOrEmpty(sheetId);
            sheetIdMissing = missing;
            // Worked: an id that is present gives state 1 * 1 + 5 = 6, while a missing or empty id
            // gives 0 * 1 + 5 = 5.
            int nextState = ((!sheetIdMissing) ? 1 : 0) * 1 + 5;
            state = nextState;
        }

        /// <summary>
        /// Advances the enumerator over the schedule groups and branches on the result. Worked:
        /// when another group exists, state = 1 * -35 + 45 = 10, so a step for that group runs
        /// next. When the groups are used up, state = 0 * -35 + 45 = 45.
        /// </summary>
        private static void MoveToNextGroup(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            int nextState = (groups.MoveNext() ? 1 : 0) * -35 + 45;
            state = nextState;
        }

        /// <summary>
        /// Clears both the working result and the value to return from the stylesheet setup, so the
        /// setup yields no style pair, and moves on to state 95. Every other parameter is left
        /// untouched.
        /// </summary>
        private static (CellStyleData HeaderData, CellStyleData ScheduleData)? ResetStyleResult(ref int state, ref int active, ref int reserved, ref WorkbookStylesPart stylesPart, ref bool hasStylesPart, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? result, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? returnValue, ref Stylesheet stylesheet, ref Fonts fonts, ref Fills fills, ref NumberingFormats numberingFormats, ref Borders borders, ref CellFormats cellFormats, ref Font boldFont, ref uint boldFontId, ref Font regularFont, ref uint regularFontId, ref Font hiddenFont, ref uint hiddenFontId, ref Fill grayFill, ref uint grayFillId, ref Fill whiteFill, ref uint whiteFillId, ref uint integerFormatId, ref uint decimalFormatId, ref Border border, ref Border dottedBorder, ref uint dottedBorderId, ref Border leftMediumBorder, ref uint leftMediumBorderId, ref Border rightMediumBorder, ref uint rightMediumBorderId, ref Border bottomMediumBorder, ref uint bottomMediumBorderId, ref Border leftBottomMediumBorder, ref uint leftBottomMediumBorderId, ref Border rightBottomMediumBorder, ref uint rightBottomMediumBorderId, ref Border middleBorder, ref uint middleBorderId, ref Border leftEdgeBorder, ref uint leftEdgeBorderId, ref Border rightEdgeBorder, ref uint rightEdgeBorderId, ref Border leftEdgeBottomBorder, ref uint leftEdgeBottomBorderId, ref Border middleBottomBorder, ref uint middleBottomBorderId, ref Border rightEdgeBottomBorder, ref uint rightEdgeBottomBorderId, ref CellFormat headerNumberCellFormat, ref uint headerNumberCellFormatId, ref CellFormat headerLastNumberCellFormat, ref uint headerLastNumberCellFormatId, ref CellFormat headerVendorCodeCellFormat, ref uint headerVendorCodeCellFormatId, ref CellFormat headerLastVendorCodeCellFormat, ref uint headerLastVendorCodeCellFormatId, ref CellFormat headerNominationCellFormat, ref uint headerNominationCellFormatId, ref CellFormat headerLastNominationCellFormat, ref uint headerLastNominationCellFormatId, ref CellFormat headerAmountCellFormat, ref uint headerAmountCellFormatId, ref CellFormat headerLastAmountCellFormat, ref uint headerLastAmountCellFormatId, ref CellFormat headerUnitCellFormat, ref uint headerUnitCellFormatId, ref CellFormat headerLastUnitCellFormat, ref uint headerLastUnitCellFormatId, ref CellFormat headerMassCellFormat, ref uint headerMassCellFormatId, ref CellFormat headerLastMassCellFormat, ref uint headerLastMassCellFormatId, ref CellFormat bodyNumberCellFormat, ref uint bodyNumberCellFormatId, ref CellFormat bodyLastNumberCellFormat, ref uint bodyLastNumberCellFormatId, ref CellFormat bodyVendorCodeCellFormat, ref uint bodyVendorCodeCellFormatId, ref CellFormat bodyLastVendorCodeCellFormat, ref uint bodyLastVendorCodeCellFormatId, ref CellFormat bodyNominationCellFormat, ref uint bodyNominationCellFormatId, ref CellFormat bodyLastNominationCellFormat, ref uint bodyLastNominationCellFormatId, ref CellFormat bodyAmountCellFormat, ref uint bodyAmountCellFormatId, ref CellFormat bodyLastAmountCellFormat, ref uint bodyLastAmountCellFormatId, ref CellFormat bodyAmountBitDepthCellFormat, ref uint bodyAmountBitDepthCellFormatId, ref CellFormat bodyLastAmountBitDepthCellFormat, ref uint bodyLastAmountBitDepthCellFormatId, ref CellFormat bodyUnitCellFormat, ref uint bodyUnitCellFormatId, ref CellFormat bodyLastUnitCellFormat, ref uint bodyLastUnitCellFormatId, ref CellFormat bodyMassCellFormat, ref uint bodyMassCellFormatId, ref CellFormat bodyLastMassCellFormat, ref uint bodyLastMassCellFormatId, ref CellStyleData headerData, ref CellStyleData scheduleData, WorkbookPart workbookPart)
        {
            // result and returnValue both become null rather than a pair of CellStyleData objects.
            result = default((CellStyleData, CellStyleData)?);
            (CellStyleData HeaderData, CellStyleData ScheduleData)? current = result;
            returnValue = current;
            state = 95;
            // The method's own return value is null as well. The value used later is the one kept
            // in returnValue.
            return default((CellStyleData, CellStyleData)?);
        }
    }
}
