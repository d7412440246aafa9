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
            if (id.HasValue)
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
                currentRow = new Row() { RowIndex = cellData.rowIndex };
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

#if false // Kept out of the build (see README): another version of the export; Resources, GetCellStyles and the DTO members Style and WorkshopName exist nowhere
        /// <summary>
        /// Counts item rows across all groups; caption rows are not included. A group whose Rows is
        /// null throws here.
        /// </summary>
        private int GetRowsCount(ICollection<GroupScheduleInformationDTO> groups)
        {
            int result = 0;
            foreach (GroupScheduleInformationDTO itrGroup in groups)
            {
                result += itrGroup.Rows!.Count;
            }

            return result;
        }

        public void Test(MemoryStream memoryStream, MainScheduleInformationDTO mainScheduleInformationDTO) =>
            CreateSchedule(memoryStream, mainScheduleInformationDTO);

        private void CreateSchedule(MemoryStream memoryStream,
            MainScheduleInformationDTO mainScheduleInformationDTO)
        {
            string worksheetName = Resources.GetText("WorksheetNameForScheduling");

            using var excel = SpreadsheetDocument.Create(memoryStream, SpreadsheetDocumentType.Workbook);
            var workbookPart = excel.AddWorkbookPart();
            workbookPart.Workbook = new Workbook();
            var workbook = workbookPart.Workbook;
            workbook.Sheets = new Sheets();

            var worksheet = GetWorksheetPart(worksheetName, workbookPart, out _);

            // Header cells use the main style, while caption rows use the last style of the data
            // set; when that is null the caption cells keep the default style.
            var (mainStyle, dataStyle) = GetCellStyles(memoryStream, mainScheduleInformationDTO.Style);

            var sheetData = worksheet.GetFirstChild<SheetData>()!;
            var position = 0;

            // With no item rows at all, nothing is written and an empty sheet is saved; groups
            // that exist but are all empty also produce no header.
            position = GetRowsCount(mainScheduleInformationDTO.Groups!);
            if (position > 0)
            {
                InsertCellWithValue(sheetData, new CellData(1u, 1), Resources.GetText("ScheduleName"),
                    CellValues.String, mainStyle.Number);
                InsertCellWithValue(sheetData, new CellData(1u, 2),
                    Resources.GetText("WorkshopName"), CellValues.String, mainStyle.VendorCode);
                InsertCellWithValue(sheetData, new CellData(1u, 3),
                    Resources.GetText("NominationName"),
                    CellValues.String, mainStyle.Nomination);
                InsertCellWithValue(sheetData, new CellData(1u, 4), Resources.GetText("AmountName"),
                    CellValues.String, mainStyle.Amount);
                InsertCellWithValue(sheetData, new CellData(1u, 5), Resources.GetText("UnitName"),
                    CellValues.String, mainStyle.Unit);
                InsertCellWithValue(sheetData, new CellData(1u, 6),
                    Resources.GetText("MassName"), CellValues.String,
                    mainStyle.Mass);

                // Row 1 holds the header, so data starts at row 2.
                var indexOfRow = 1 + 1;

                foreach (var group in mainScheduleInformationDTO.Groups!)
                {
                    // Each group gets a caption row with its name in the nomination column,
                    // written before its items.
                    var captionStyle = dataStyle.LastStyle;
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 1), "",
                        CellValues.String, captionStyle?.Number);
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 2), "",
                        CellValues.String, captionStyle?.VendorCode);
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 3),
                        group.Name!, CellValues.String, captionStyle?.Nomination);
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 4), "",
                        CellValues.String, captionStyle?.Amount);
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 5), "",
                        CellValues.String, captionStyle?.Unit);
                    InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 6), "",
                        CellValues.String, captionStyle?.Mass);

                    indexOfRow += 1;

                    foreach (var row in group.Rows!)
                    {
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 1),
                            row.Number!, CellValues.Number, mainStyle.Number);
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 2), mainScheduleInformationDTO.WorkshopName!,
                            CellValues.String, mainStyle.VendorCode);
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 3), group.Name!,
                            CellValues.String, mainStyle.Nomination);
                        // Amount and mass are boxed so the object overload stores them as numbers
                        // when they are decimal, double or int.
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 4), (object)row.Amount,
                            CellValues.Number, mainStyle.Amount);
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 5), row.Unit!,
                            CellValues.String, mainStyle.Unit);
                        InsertCellWithValue(sheetData, new CellData((uint)indexOfRow, 6), (object)row.Mass,
                            CellValues.Number, mainStyle.Mass);

                        indexOfRow += 1;
                    }
                }
            }

            // The workbook is saved before the using block disposes the document, which flushes
            // the package into the stream.
            workbook.Save();
        }
#endif
    }
}
