using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    /// <summary>
    /// Сервис составления расписания производства в Excel-формате.
    /// </summary>
    public partial class ExcelService : IExcelService
    {
        /// <summary>
        /// Returns the worksheet with the given name, creating and registering an empty one if it
        /// is absent; the matching Sheet entry is returned through the out parameter.
        /// </summary>
        private Worksheet GetWorksheetPart(string worksheetName, WorkbookPart workbookPart, out Sheet? sheet)
        {
            Sheet? temSheet = null;
            // Sheets must already be set on the workbook, as CreateSchedule does before calling
            // this.
            foreach (Sheet s in workbookPart.Workbook.Sheets!)
            {
                if (s.Name == worksheetName)
                {
                    temSheet = s;
                    break;
                }
            }

            if (temSheet == null)
            {
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet = new Worksheet(new SheetData());
                temSheet = new Sheet()
                {
                    Id = workbookPart.GetIdOfPart(worksheetPart),
                    SheetId = (uint)workbookPart.Workbook.Sheets.ChildElements.Count + 1u,
                    Name = worksheetName,
                };

                workbookPart.Workbook.Sheets.AppendChild(temSheet);
            }

            sheet = temSheet;
            // The part is resolved through the Sheet's relationship id, so it works both for a
            // found and for a newly created sheet.
            return ((WorksheetPart)workbookPart.GetPartById(temSheet.Id!)).Worksheet;
        }

        private void InsertCellWithValue(SheetData sheetData, CellData cellData, string value, CellValues cellValues, uint? id)
        {
            Cell cell = GetCell(sheetData, cellData);
            bool flag = id.HasValue;
            if (flag)
            {
                cell.StyleIndex = id.Value;
            }

            cell.DataType = cellValues;
            cell.CellValue = new CellValue(value);
        }

        private void SetCellFormula(Cell cell, CellValues cellValues, string formula)
        {
            cell.DataType = cellValues;
            cell.CellFormula = new CellFormula(formula);
        }

        /// <summary>
        /// Finds or creates the row and cell for the given reference, so writing the same cell
        /// twice overwrites it instead of duplicating it.
        /// </summary>
        private Cell GetCell(SheetData sheetData, CellData cellData)
        {
            string cellReference = cellData.cellReference;
            // Rows are only ever appended, so rows must be requested in ascending row index or the
            // sheet XML ends up out of order.
            Row? currentRow = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex?.Value == cellData.rowIndex);
            bool rowExists = currentRow != null;
            if (!rowExists)
            {
                currentRow = new Row() { RowIndex = (uint)cellData.rowIndex };
                sheetData.Append(currentRow);
            }

            Cell? cell = currentRow!.Elements<Cell>().FirstOrDefault(c => c.CellReference?.Value == cellReference);
            bool cellExists = cell != null;
            if (!cellExists)
            {
                cell = new Cell() { CellReference = cellReference };
                // Inserting before null appends at the end of the row, so cells must be written
                // left to right by column for a valid row.
                currentRow.InsertBefore(cell, null);
            }

            return cell!;
        }

        private void InsertCellWithValue(SheetData sheetData, CellData cellData, object value, CellValues cellValues, uint? id)
        {
            Cell cell = GetCell(sheetData, cellData);
            if (id.HasValue)
            {
                cell.StyleIndex = id.Value;
            }

            SetCellValue(cell, value, cellValues);
        }

        /// <summary>
        /// Decimal, double and int are stored as numbers. Any other value, including null, becomes
        /// its text (null gives an empty string) and is forced to String whatever type the caller
        /// passed.
        /// </summary>
        private void SetCellValue(Cell cell, object value, CellValues cellValues)
        {
            if (value is decimal decimalValue)
            {
                cell.CellValue = new CellValue(decimalValue);
            }
            else if (value is double doubleValue)
            {
                cell.CellValue = new CellValue(doubleValue);
            }
            else if (value is int intValue)
            {
                cell.CellValue = new CellValue(intValue);
            }
            else
            {
                cell.CellValue = new CellValue(value?.ToString() ?? string.Empty);
                cellValues = CellValues.String;
            }

            cell.DataType = cellValues;
        }
    }
}
