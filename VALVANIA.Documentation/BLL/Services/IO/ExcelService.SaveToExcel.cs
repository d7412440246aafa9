using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Extensions;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using VALVANIA.Documentation.DAL.IO.Files;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    /// <summary>
    /// Provides functionality for exporting information to Excel spreadsheets.
    /// </summary>
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Saves the main schedule information into an Excel file.
        /// </summary>
        /// <param name="mainScheduleDTO">The DTO containing main schedule information.</param>
        /// <param name="filePath">The path where the Excel file will be saved.</param>
        public void SaveToExcel(MainScheduleInformationDTO mainScheduleDTO, string filePath)
        {
            byte[] excelBytes = GetSaveToExcelArray(mainScheduleDTO);
            File.WriteAllBytes(filePath, excelBytes);
        }

        /// <summary>
        /// Exports the main schedule information to an Excel file and returns the byte array.
        /// </summary>
        /// <param name="mainScheduleDTO">The DTO containing main schedule information.</param>
        /// <returns>A byte array representing the Excel file.</returns>
        public byte[] SaveToExcelArray(MainScheduleInformationDTO mainScheduleDTO)
        {
            return GetSaveToExcelArray(mainScheduleDTO);
        }

        private byte[] GetSaveToExcelArray(MainScheduleInformationDTO mainScheduleDTO)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(DataBaseStorage.Excel_Template_, 0, DataBaseStorage.Excel_Template_.Length);
                SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(stream, true) ?? throw new ArgumentNullException("spreadsheetDocument");

                // Get the first WorkbookPart (xl/workbook.xml)
                var workbookPart = spreadsheetDocument.WorkbookPart ?? throw new ArgumentNullException("workbookPart");

                // Get first worksheet containing the cells - the worksheet that already have styles
                var workbook = workbookPart.Workbook ?? throw new ArgumentNullException("workbook");
                var firstSheet = workbook.GetFirstChild<Sheets>()?.Elements<Sheet>()?.FirstOrDefault() ?? throw new ArgumentNullException("firstSheet");

                string? worksheetName = null;

                if (!string.IsNullOrEmpty(worksheetName))
                {
                    firstSheet.Name = worksheetName;
                }

                InsertDataOnlyCell(workbookPart, firstSheet, mainScheduleDTO);

                spreadsheetDocument.Save();
                spreadsheetDocument.Dispose();

                return stream.ToArray();
            }
        }

        private void InsertDataOnlyCell(WorkbookPart workbookPart, Sheet sheet, MainScheduleInformationDTO mainScheduleDTO)
        {
            uint? styleIndex;
            int rowIndex = ExcelEnum.GROUP_ROW_INITIAL_POSITION.GetIntegerValue();

            #region Table Formulas

            // Get first worksheet
            var worksheetPart = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
            var worksheet = worksheetPart!.Worksheet;

            // Get first SheetData to write the rows on excel
            var sheetData = worksheet.GetFirstChild<SheetData>()!;

            #endregion

            #region Load First Lines Of Header

            #region Main Schedule Name

            if (!string.IsNullOrEmpty(mainScheduleDTO.Name))
            {
                InsertCellWithValue(sheetData, new CellData(ExcelEnum.MAIN_SCHEDULE_NAME_ROW.GetIntegerValue(), ExcelEnum.MAIN_SCHEDULE_NAME_COLUMN.GetIntegerValue()), mainScheduleDTO.Name, CellValues.String);
            }

            #endregion

            #endregion

            #region Group Row Schedule

            if (mainScheduleDTO.Children is not null && mainScheduleDTO.Children.Count > 0)
            {
                foreach (var groupSchedule in mainScheduleDTO.Children)
                {
                    using (IEnumerator<RowScheduleInformationDTO> rowScheduleEnumerator = groupSchedule.Children.GetEnumerator())
                    {
                        while (rowScheduleEnumerator.MoveNext())
                        {
                            #region Fields

                            // Fields
                            RowScheduleInformationDTO rowScheduleInformation = rowScheduleEnumerator.Current;
                            CellStyleData? cellStyleData = new CellStyleData(mainScheduleDTO.Children!.SelectMany(g => g.Children, (g, i) => i.Style).OfType<ushort>().FirstOrDefault());

                            #endregion

                            styleIndex = null;
                            if (cellStyleData is not null)
                            {
                                styleIndex = cellStyleData.Unit;
                            }

                            InsertCellWithValue(sheetData, new CellData(rowIndex, 5), rowScheduleInformation.Unit, CellValues.String, styleIndex);

                            styleIndex = null;
                            if (cellStyleData is not null)
                            {
                                styleIndex = cellStyleData.Mass;
                            }

                            InsertCellWithValue(sheetData, new CellData(rowIndex, 6), rowScheduleInformation.Mass, CellValues.Number, styleIndex);

                            // Increment Index - the next row is written one line below
                            rowIndex++;
                        }
                    }
                }
            }

            #endregion
        }

        private void InsertCellWithValue(SheetData sheetData, CellData cellData, object? cellValue, CellValues cellValues = CellValues.String, uint? styleIndex = null)
        {
            try
            {
                // Select row - The row record you want to add the cell can already exists or will be considered for a new one
                var row = GetRow(sheetData, cellData.Row);

                #region Select cell to insert

                // Select cell record to replace or insert - The cell record your cell will be stored can yet exists or will be stored as a new cell
                var column = PositionToName(cellData.Column);
                string currentRefInRow = $"{column}{cellData.Row}";

                // At first, get the exact cell in the row. If null, get the first next cell which reference occurs later in the sequence
                // based on the column number
                Cell? cell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference! == currentRefInRow)
                    ?? row.Elements<Cell>().Where(c => string.Compare(c.CellReference!.Value, currentRefInRow, StringComparison.OrdinalIgnoreCase) > 0).FirstOrDefault();
                #endregion

                if (cellValue is not null)
                {
                    // New cell to reference in the sequence of the row element - the cell with have the same cell reference
                    var cellToInsert = new Cell(new DocumentFormat.OpenXml.Spreadsheet.CellValue())
                    {
                        // Cell position number and index number of the column
                        CellReference = $"{column}{cellData.Row}",

                        DataType = new EnumValue<CellValues>(cellValues),

                        StyleIndex = styleIndex.HasValue ? new UInt32Value(styleIndex.Value) : null,
                    };

                    // Cell value
                    cellToInsert.CellValue = new DocumentFormat.OpenXml.Spreadsheet.CellValue(ReplaceHexadecimalSymbols(cellValue.ToString()!));
                    cellToInsert.DataType = new EnumValue<CellValues>(cellValues);

                    // If cell already exists and we will replace it
                    if (cell is not null && cell.CellReference?.Value == currentRefInRow)
                    {
                        row.ReplaceChild(cellToInsert, cell);
                    }
                    else
                    {
                        // If it is not a existent cell to replace, it means we will insert it in the row sequence
                        row.InsertBefore(cellToInsert, cell);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine($"InsertCellWithValue exception: {exception.Message}");
                throw;
            }
        }

        private static Row GetRow(SheetData sheetData, int rowIndex)
        {
            // Select the existing row with the requested index
            Row? rowSelected = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex is not null && r.RowIndex.Value == (uint)rowIndex);

            if (rowSelected is null)
            {
                // Create a new row and keep the rows ordered by their index
                rowSelected = new Row { RowIndex = (uint)rowIndex };

                Row? nextRow = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex is not null && r.RowIndex.Value > (uint)rowIndex);
                sheetData.InsertBefore(rowSelected, nextRow);
            }

            return rowSelected;
        }

        /// <summary>
        /// Converts a column position number to its corresponding column name.
        /// Column position numbers: 1 -> A, 26 -> Z, 27 -> AA, etc.
        /// </summary>
        /// <param name="position">The column position number.</param>
        /// <returns>The column name corresponding to the position number.</returns>
        private static string PositionToName(int position)
        {
            string result = "";
            while (position > 0)
            {
                position--;
                result = (char)('A' + position % 26) + result;
                position /= 26;
            }

            return result;
        }

        /// <summary>
        /// Removes characters that are not allowed in a cell value from a string.
        /// </summary>
        /// <param name="text">The input string.</param>
        /// <returns>The string without the removed characters.</returns>
        private string ReplaceHexadecimalSymbols(string? text)
        {
            text ??= "";
            var pattern = "[\x00-\x08\x0B\x0C\x0E-\x1F]";

            return Regex.Replace(text, pattern, "", RegexOptions.Compiled);
        }
    }
}
