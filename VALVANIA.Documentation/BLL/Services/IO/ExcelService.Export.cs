/*
 * Fills an Excel schedule from a workbook template and saves it to disk. WriteExcelFileAsync
 * copies the template bytes into a growable memory stream and hands it to ExportSchedule.
 * ExportSchedule opens that stream as an editable spreadsheet, adds a new sheet, and writes a
 * header row, then one line per group followed by one line per item in that group. The finished
 * package is written to the target path. Any failure is reported through the event aggregator
 * instead of being thrown.
 */
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using static VALVANIA.Documentation.BLL.Contracts.Enums.ScheduleTypeEnum;
using VALVANIA.Documentation.BLL.Contracts.Enums;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService : IExcelService
    {
        #region Public methods

        /// <summary>
        /// Returns true once the file is written, which overwrites any existing file at
        /// saveFilePath. Returns false after reporting an error, whether it came from opening,
        /// filling or saving.
        /// </summary>
        public async Task<bool> WriteExcelFileAsync(FileDTO excelFile, string saveFilePath, MainScheduleInformationDTO information)
        {
            // Only this await is asynchronous; all the export work after it runs synchronously.
            await Task.Delay(1);

            try
            {
                // An expandable stream is used because the package grows when a sheet is added,
                // and the template's byte array must stay unchanged.
                var stream = new MemoryStream(0);
                stream.Write(excelFile.Bytes, 0, excelFile.Bytes.Length);
                ExportSchedule(stream, information);
                // ToArray is called only after ExportSchedule has disposed the document, so the
                // stream already holds the saved sheet.
                File.WriteAllBytes(saveFilePath, stream.ToArray());
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, and the message carries
                // the schedule name and target path.
                var exception = new Exception(string.Format(Translation.ErrorExportSxhedule, information.Name, saveFilePath), ex);
                _eventAggregator.ThrowException(this, exception);
                return false;
            }

            return true;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Edits the package held in the stream in place. The template sheet stays in the workbook,
        /// and the filled sheet is added after it.
        /// </summary>
        private void ExportSchedule(MemoryStream stream, MainScheduleInformationDTO information)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(stream, true))
            {
                WorkbookPart workbookPart = document.WorkbookPart;

                Workbook workbook = workbookPart.Workbook;

                string sheetName = string.Format(Translation.ExcelSheetName, information.ScheduleType.GetDescription());

                // The template sheet is the one named as the formatted sheetName plus the copy suffix.
                Sheet copySheet = Sheets(document).FirstOrDefault(item => item.Name == sheetName + " (копия)");

                // A new worksheet part is added whether or not a template sheet exists.
                WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();

                if (copySheet != null)
                {
                    var copyWorkSheet = ((WorksheetPart)workbookPart.GetPartById(copySheet.Id)).Worksheet;
                    // The clone is a deep copy, so writing cells does not change the template
                    // sheet.
                    worksheetPart.Worksheet = (Worksheet)copyWorkSheet.Clone();
                }
                else
                {
                    worksheetPart.Worksheet = new Worksheet();
                    worksheetPart.Worksheet.Append(new SheetData());
                }

                Worksheet worksheet = worksheetPart.Worksheet;

                // The template's Sheets element is reused; a workbook holds only one.
                Sheets sheets = workbook.Sheets ?? workbook.AppendChild(new Sheets());

                // SheetId is one more than the count from Sheets(document) taken before the
                // append. With three sheets, for example, the new id is 4.
                Sheet sheet = new Sheet()
                {
                    Id = workbook.WorkbookPart.GetIdOfPart(worksheetPart),
                    SheetId = (uint)Sheets(document).Count() + 1,
                    Name = sheetName
                };
                sheets.Append(sheet);

                // First() throws if a cloned template has no SheetData; the exception then reaches
                // the catch in WriteExcelFileAsync and is reported as an export failure.
                SheetData sheetData = worksheet.Elements<SheetData>().First();

                (CellStyleData, CellStyleData)? headerExcelStyles = GetDefaultStyleHeaderExcel();

                // If no default styles are returned, GetValueOrDefault gives a pair of nulls, and
                // the group cells below are written with a null style.
                CellStyleData headerExcelGenerateStyle = headerExcelStyles.GetValueOrDefault().Item1;

                CellStyleData headerExcelStyle = headerExcelStyles.GetValueOrDefault().Item2;

                //Шапка таблицы
                InsertCellWithValue(sheetData, new CellData(2, 1), Translation.ExcelColumnNameNumber, CellValues.String, null);
                // The header occupies row 2, columns 1 to 6, and data starts at row 3.
                InsertCellWithValue(sheetData, new CellData(2, 2), Translation.ExcelColumnNameVendorCode, CellValues.String, null);
                InsertCellWithValue(sheetData, new CellData(2, 3), Translation.ExcelColumnNameNomination, CellValues.String, null);
                InsertCellWithValue(sheetData, new CellData(2, 4), Translation.ExcelColumnNameAmount, CellValues.String, null);
                InsertCellWithValue(sheetData, new CellData(2, 5), Translation.ExcelColumnNameUnits, CellValues.String, null);
                InsertCellWithValue(sheetData, new CellData(2, 6), Translation.ExcelColumnNameМass, CellValues.String, null);

                var startLine = 3;
                // Gives the last line that will be filled. For two groups of 3 and 4 items it is 2
                // + 7 + 3 - 1 = 11.
                var rowCount = information.Groups.Count() + information.Groups.SelectMany(el => el.Rows).Count() + startLine - 1;

                var groupEnumerator = information.Groups.GetEnumerator();

                while (groupEnumerator.MoveNext())
                {
                    // Each group takes one line: its name goes in column 3 and the other five
                    // cells are empty strings, all with the group style.
                    var group = groupEnumerator.Current;

                    //Строка группы
                    InsertCellWithValue(sheetData, new CellData(startLine, 1), "", CellValues.String, headerExcelGenerateStyle?.Number);
                    InsertCellWithValue(sheetData, new CellData(startLine, 2), "", CellValues.String, headerExcelGenerateStyle?.VendorCode);
                    InsertCellWithValue(sheetData, new CellData(startLine, 3), group.Name, CellValues.String, headerExcelGenerateStyle?.Nomination);
                    InsertCellWithValue(sheetData, new CellData(startLine, 4), "", CellValues.String, headerExcelGenerateStyle?.Amount);
                    InsertCellWithValue(sheetData, new CellData(startLine, 5), "", CellValues.String, headerExcelGenerateStyle?.Unit);
                    InsertCellWithValue(sheetData, new CellData(startLine, 6), "", CellValues.String, headerExcelGenerateStyle?.Mass);
                    startLine++;

                    var rowEnumerator = group.Rows.GetEnumerator();

                    while (rowEnumerator.MoveNext())
                    {
                        var row = rowEnumerator.Current;

                        CellStyleData cellStyle = null;

                        // Number and mass are written as numeric cells, so the sheet can calculate
                        // with them.
                        InsertCellWithValue(sheetData, new CellData(startLine, 1), row.Number, CellValues.Number, cellStyle?.Number);
                        InsertCellWithValue(sheetData, new CellData(startLine, 2), row.VendorCode, CellValues.String, cellStyle?.VendorCode);
                        InsertCellWithValue(sheetData, new CellData(startLine, 3), row.Nomination, CellValues.String, cellStyle?.Nomination);

                        // Штучные единицы (1, 2) - целое количество, длина и масса (3, 4) - с двумя знаками
                        InsertCellWithValue(sheetData, new CellData(startLine, 4), row.Amount, CellValues.Number, row.UnitType > ScheduleUnitTypeEnum.Packaging ? cellStyle?.AmountBitDeth : cellStyle?.Amount);
                        InsertCellWithValue(sheetData, new CellData(startLine, 5), row.Unit, CellValues.String, cellStyle?.Unit);
                        InsertCellWithValue(sheetData, new CellData(startLine, 6), row.Mass, CellValues.Number, cellStyle?.Mass);

                        // Each item advances the target line, as each group row does above.
                        startLine++;
                    }
                }

                // Writes the in-memory DOM of the new worksheet back into its part.
                worksheet.Save();

                // Disposing flushes the whole package into the stream. The using block disposes it
                // again afterwards.
                document.Dispose();
            }
        }

        #endregion
    }
}
