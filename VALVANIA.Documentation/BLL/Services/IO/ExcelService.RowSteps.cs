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
        /// Writes the number, vendor code and name cells of one item row, then copies the amount
        /// cell, its value and unit type into the shared target fields for the later amount and
        /// unit steps.
        /// </summary>
        private static void WriteRowCells(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            int isActive = 1;
            ExcelService numberService = service;
            SheetData numberSheetData = sheetData;
            CellData numberCell = new CellData(rowIndex, 1);
            object number = row.Number;
            CellValues numberType = CellValues.Number;
            uint? numberStyle;
            // With no row style, styleIndex is also cleared, so steps that read styleIndex see
            // null rather than a style left from the previous cell.
            if (rowStyle == null)
            {
                styleIndex = null;
                numberStyle = styleIndex;
            }
            else
                numberStyle = new uint?(rowStyle.Number);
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
            // The amount cell is not written here: its value and style depend on unitType, so only
            // the target fields are set and the next state picks the style.
            targetSheetData = sheetData;
            CellData amountCell = new CellData(rowIndex, 4);
            targetCell = amountCell;
            object amount = row.Amount;
            targetValue = amount;
            ScheduleUnitTypeEnum rowUnitType = row.UnitType;
            unitType = rowUnitType;
            // isActive is always 1 at this point, so the next state is always 22.
            int nextState = ((isActive != 0) ? 1 : 0) * 1 + 21;
            state = nextState;
        }

        /// <summary>
        /// Final step of the column-name loop: hands back the letters collected in result and
        /// clears active so the driving loop stops.
        /// </summary>
        private static string ReturnColumnName(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            string name = result;
            active = 0;
            return name;
        }

        /// <summary>
        /// One step of turning a 1-based column number into letters, building the name from the
        /// right. Example: 28 gives remainder 1, letter "B", rest (28 - 1) / 26 = 1; the next pass
        /// gives remainder 0, letter "A", rest 0, so the name is "AB".
        /// </summary>
        private static string PrependColumnLetter(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            // Subtracting 1 first keeps the range 1..26 mapped to 0..25, so 26 gives "Z" rather
            // than wrapping to "A"; a column number of zero or below is not supported by this
            // step.
            int modulo = (columnNumber - 1) % 26;
            remainder = modulo;
            char currentLetter = Convert.ToChar(65 + remainder);
            letter = currentLetter;
            string name = letter.ToString() + columnName;
            columnName = name;
            // Subtracting the remainder before dividing takes off the digit just written. Example:
            // 52 gives remainder 25 ("Z") and rest (52 - 25) / 26 = 1 ("A"), so the name is "AZ".
            int rest = (columnNumber - remainder) / 26;
            columnNumber = rest;
            bool more = columnNumber > 0;
            hasMore = more;
            // While columnNumber is still above zero the state drops to 64 so another letter is
            // prepended; once it reaches zero it goes to 66 to finish.
            int nextState = (hasMore ? 1 : 0) * -2 + 66;
            state = nextState;
            return default(string);
        }

        /// <summary>
        /// Writes the heading row of one group. Only the name column holds content; the other
        /// columns get empty strings so every column of the row exists and can take a style.
        /// </summary>
        private static void WriteGroupHeaderCells(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            // The group style is set to null on purpose, so every heading cell below is written
            // with a null style index.
            CellStyleData noStyle = null;
            groupStyle = noStyle;
            ExcelService numberService = service;
            SheetData numberSheetData = sheetData;
            CellData numberCell = new CellData(rowIndex, 1);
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
            CellValues unitType2 = CellValues.String;
            uint? unitStyle;
            if (groupStyle == null)
            {
                styleIndex = null;
                unitStyle = styleIndex;
            }
            else
                unitStyle = new uint?(groupStyle.Unit);
            unitService.InsertCellWithValue(unitSheetData, unitCell, unitText, unitType2, unitStyle);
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
            // The heading uses one row, so item rows begin on the next row index. The enumerator
            // for the group's items is taken only after the heading is written.
            int nextRowIndex = rowIndex + 1;
            rowIndex = nextRowIndex;
            IEnumerator<RowScheduleInformationDTO> groupRows = scheduleGroup.Rows.GetEnumerator();
            rows = groupRows;
            state = 15;
        }

        /// <summary>
        /// Only handles values that were already recognised as decimal; the conversion is done in
        /// earlier states.
        /// </summary>
        private static void SetDecimalCellValue(ref int state, ref int active, ref int reserved, ref CellValues dataType, ref CellValues resolvedType, ref int intValue, ref bool isInt, ref double doubleValue, ref bool isDouble, ref decimal decimalValue, ref bool isDecimal, CellValues requestedType, Cell cell, ExcelService service, object value)
        {
            cell.CellValue = new CellValue(decimalValue);
            state = 87;
        }

        private static void GoToFinishState(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            state = 44;
        }

        /// <summary>
        /// Chooses the amount style from AmountBitDeth for the current row. This reads rowStyle
        /// directly, so it only works when a row style exists.
        /// </summary>
        private static void SelectAmountStyle(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            uint? amountStyle = new uint?(rowStyle.AmountBitDeth);
            styleIndex = amountStyle;
            state = 35;
        }

        /// <summary>
        /// StyleIndex is set before the value. styleIndex.Value throws when it is null, so this
        /// step must only be reached when a style is present.
        /// </summary>
        private static void ApplyStyleAndSetValue(ref int state, ref int active, ref int reserved, ref Cell cell, ref bool hasStyle, ExcelService service, SheetData sheetData, CellData cellData, ref uint? styleIndex, object value, CellValues dataType)
        {
            cell.StyleIndex = styleIndex.Value;
            service.SetCellValue(cell, value, dataType);
            active = 0;
        }

        /// <summary>
        /// Copies the built name into result before moving to state 67, which reads result back;
        /// changing this order would return a name that is not yet set.
        /// </summary>
        private static string StoreColumnName(ref int state, ref int active, ref int reserved, ref string columnName, ref int remainder, ref char letter, ref bool hasMore, ref string result, ref int columnNumber)
        {
            string name = columnName;
            result = name;
            state = 67;
            return default(string);
        }

        /// <summary>
        /// A null Id and an empty Id are treated the same. A missing id leads to state 5, and a
        /// present id leads to state 6.
        /// </summary>
        private static void ReadSheetId(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            string id = sheet.Id?.Value;
            sheetId = id;
            bool missing = string.IsNullOrEmpty(sheetId);
            sheetIdMissing = missing;
            int nextState = ((!sheetIdMissing) ? 1 : 0) * 1 + 5;
            state = nextState;
        }

        private static void MoveToNextGroup(ref int state, ref int active, ref int reserved, Exception exception, ref SpreadsheetDocument document, ref WorkbookPart workbookPart, ref Workbook workbook, ref Sheet sheet, ref string sheetId, ref bool sheetIdMissing, ref WorksheetPart worksheetPart, ref Worksheet worksheet, ref SheetData sheetData, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? styles, ref CellStyleData headerStyle, ref CellStyleData scheduleStyle, ref uint? styleIndex, ref int rowIndex, ref int counter, ref ICollection<string> headers, ref IEnumerator<GroupScheduleInformationDTO> groups, ref GroupScheduleInformationDTO scheduleGroup, ref CellStyleData groupStyle, ref bool hasGroup, ref IEnumerator<RowScheduleInformationDTO> rows, ref RowScheduleInformationDTO row, ref CellStyleData rowStyle, ref bool hasRow, ref SheetData targetSheetData, ref CellData targetCell, ref object targetValue, ref ScheduleUnitTypeEnum unitType, ref uint? targetStyleIndex, MemoryStream stream, ExcelService service, MainScheduleInformationDTO information)
        {
            // When another group is available the state becomes 10 and that group is written. When
            // the groups run out it becomes 45, which leaves the group loop.
            int nextState = (groups.MoveNext() ? 1 : 0) * -35 + 45;
            state = nextState;
        }

        /// <summary>
        /// Clears result and the value to return before any style parts are read, so a stop before
        /// styles are built gives null rather than stale data.
        /// </summary>
        private static (CellStyleData HeaderData, CellStyleData ScheduleData)? ResetStyleResult(ref int state, ref int active, ref int reserved, ref WorkbookStylesPart stylesPart, ref bool hasStylesPart, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? result, ref (CellStyleData HeaderData, CellStyleData ScheduleData)? returnValue, ref Stylesheet stylesheet, ref Fonts fonts, ref Fills fills, ref NumberingFormats numberingFormats, ref Borders borders, ref CellFormats cellFormats, ref Font font1, ref uint font1Id, ref Font font2, ref uint font2Id, ref Font font3, ref uint font3Id, ref Fill fill1, ref uint fill1Id, ref Fill fill2, ref uint fill2Id, ref uint fill3Id, ref uint fill4Id, ref Border defaultBorder, ref Border border1, ref uint border1Id, ref Border border2, ref uint border2Id, ref Border border3, ref uint border3Id, ref Border border4, ref uint border4Id, ref Border border5, ref uint border5Id, ref Border border6, ref uint border6Id, ref Border border7, ref uint border7Id, ref Border border8, ref uint border8Id, ref Border border9, ref uint border9Id, ref Border border10, ref uint border10Id, ref Border border11, ref uint border11Id, ref Border border12, ref uint border12Id, ref CellFormat cellFormat1, ref uint cellFormat1Id, ref CellFormat cellFormat2, ref uint cellFormat2Id, ref CellFormat cellFormat3, ref uint cellFormat3Id, ref CellFormat cellFormat4, ref uint cellFormat4Id, ref CellFormat cellFormat5, ref uint cellFormat5Id, ref CellFormat cellFormat6, ref uint cellFormat6Id, ref CellFormat cellFormat7, ref uint cellFormat7Id, ref CellFormat cellFormat8, ref uint cellFormat8Id, ref CellFormat cellFormat9, ref uint cellFormat9Id, ref CellFormat cellFormat10, ref uint cellFormat10Id, ref CellFormat cellFormat11, ref uint cellFormat11Id, ref CellFormat cellFormat12, ref uint cellFormat12Id, ref CellFormat cellFormat13, ref uint cellFormat13Id, ref CellFormat cellFormat14, ref uint cellFormat14Id, ref CellFormat cellFormat15, ref uint cellFormat15Id, ref CellFormat cellFormat16, ref uint cellFormat16Id, ref CellFormat cellFormat17, ref uint cellFormat17Id, ref CellFormat cellFormat18, ref uint cellFormat18Id, ref CellFormat cellFormat19, ref uint cellFormat19Id, ref CellFormat cellFormat20, ref uint cellFormat20Id, ref CellFormat cellFormat21, ref uint cellFormat21Id, ref CellFormat cellFormat22, ref uint cellFormat22Id, ref CellFormat cellFormat23, ref uint cellFormat23Id, ref CellFormat cellFormat24, ref uint cellFormat24Id, ref CellFormat cellFormat25, ref uint cellFormat25Id, ref CellFormat cellFormat26, ref uint cellFormat26Id, ref CellStyleData headerData, ref CellStyleData scheduleData, WorkbookPart workbookPart)
        {
            result = default((CellStyleData, CellStyleData)?);
            (CellStyleData HeaderData, CellStyleData ScheduleData)? current = result;
            returnValue = current;
            state = 95;
            return default((CellStyleData, CellStyleData)?);
        }
    }
}
