/*
 * Exports a main schedule with ExcelService into a temporary .xlsx file and reads it back with the
 * Open XML SDK. The first test uses the shipped template. It checks captions, group and item rows,
 * and number text under a comma-decimal culture, plus the style of a group row's unit cell. The
 * second test builds a one-sheet template in memory. The export must end with a sheet of the plain
 * schedule sheet name that keeps the template sheet's content.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.DI;
using Xunit;

namespace VALVANIA.Tests.Documentation
{
    [Collection("Documentation")]
    public class ExcelExportTests
    {
        [Fact]
        public async Task ExportSchedule_WritesCaptionsGroupRowsAndItemValuesIntoTheTemplate()
        {
            var module = ServiceModule.GetInstance();
            var template = await module.DataService.GetExcelFileAsync();
            // A new GUID file name keeps the output separate for each run.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            var schedule = new MainScheduleInformationDTO
            {
                Name = "Main",
                Groups = new[]
                {
                    new GroupScheduleInformationDTO { Name = "Арматура", Rows = new[] { new RowScheduleInformationDTO { Number = "1", VendorCode = "V-15", Nomination = "Кран", Amount = 2, Unit = "шт.", UnitType = ScheduleUnitTypeEnum.Pieces, Mass = 0.5 } } },
                    new GroupScheduleInformationDTO { Name = "Трубы", Rows = new[] { new RowScheduleInformationDTO { Number = "2", VendorCode = "P-20", Nomination = "Труба", Amount = 12.5, Unit = "м", UnitType = ScheduleUnitTypeEnum.Length, Mass = 2.25 } } },
                }
            };

            // ru-RU uses a comma as the decimal separator. The expected texts 0.5, 12.5 and 2.25
            // show that numbers are written with a point whatever the thread culture. The finally
            // block restores the culture for the tests that follow.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            try
            {
                Assert.True(await module.ExcelService.ExportSchedule(path, template, schedule));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            using var document = SpreadsheetDocument.Open(path, false);
            var workbook = document.WorkbookPart.Workbook;
            // The workbook must hold exactly one Sheets collection.
            Assert.Single(workbook.Elements<Sheets>());
            var sheet = workbook.Descendants<Sheet>().Single(item => item.Name == string.Format(Translation.ExcelSheetName, ScheduleTypeEnum.Main.GetDescription()));
            var written = ((WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>().ToList();
            // Keys are cell references such as C3. Every written cell needs a CellValue for this
            // mapping to succeed.
            var cells = written.ToDictionary(cell => cell.CellReference.Value, cell => cell.CellValue.Text);
            // Reads columns A to F of one row in order. A missing cell throws
            // KeyNotFoundException.
            string[] Row(int row) => "ABCDEF".Select(column => cells[column.ToString() + row]).ToArray();

            // Captions sit on row 2. Each group then takes one row with its name in column C,
            // followed by its item rows: rows 3 and 4 for the first group, rows 5 and 6 for the
            // second.
            Assert.Equal(new[] { Translation.ExcelColumnNameNumber, Translation.ExcelColumnNameVendorCode, Translation.ExcelColumnNameNomination, Translation.ExcelColumnNameAmount, Translation.ExcelColumnNameUnits, Translation.ExcelColumnNameМass }, Row(2));
            Assert.Equal("Арматура", cells["C3"]);
            // Amount 2.0 is written as 2, while mass 0.5 keeps its decimal point.
            Assert.Equal(new[] { "1", "V-15", "Кран", "2", "шт.", "0.5" }, Row(4));
            Assert.Equal("Трубы", cells["C5"]);
            Assert.Equal(new[] { "2", "P-20", "Труба", "12.5", "м", "2.25" }, Row(6));

            // The group row's unit cell is empty, in the template's hidden font: white, size 1, on the unfilled cell
            Assert.Equal("", cells["E3"]);
            var styles = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
            // StyleIndex selects a cell format, and that format's FontId selects the font checked
            // below.
            var format = styles.CellFormats.Elements<CellFormat>().ElementAt((int)written.Single(cell => cell.CellReference == "E3").StyleIndex.Value);
            var font = styles.Fonts.Elements<Font>().ElementAt((int)format.FontId.Value);
            Assert.Equal(("FFFFFFFF", 1d, 0u), (font.Color.Rgb.Value, font.FontSize.Val.Value, format.FillId.Value));
        }

        [Fact]
        public async Task ExportSchedule_StartsFromTheTemplatesCopySheetNamedAfterTheSchedule()
        {
            var module = ServiceModule.GetInstance();
            var name = string.Format(Translation.ExcelSheetName, ScheduleTypeEnum.Main.GetDescription());
            // The package is written into the stream when the using block disposes the document,
            // so its bytes are read only after the block ends.
            var template = new MemoryStream();
            using (var created = SpreadsheetDocument.Create(template, SpreadsheetDocumentType.Workbook))
            {
                var workbookPart = created.AddWorkbookPart();
                var worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                // A1 holds marker text that must still be there in the exported sheet.
                worksheetPart.Worksheet = new Worksheet(new SheetData(new Row(new Cell { CellReference = "A1", DataType = CellValues.String, CellValue = new CellValue("Шапка") }) { RowIndex = 1 }));
                // The template's only sheet is named after the schedule sheet plus a suffix.
                workbookPart.Workbook = new Workbook(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = 1, Name = name + " (копия)" }));
            }
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            // With no groups, the schedule gives the export no rows to write.
            var schedule = new MainScheduleInformationDTO { Name = "Main", Groups = new GroupScheduleInformationDTO[0] };

            Assert.True(await module.ExcelService.ExportSchedule(path, new FileDTO { Bytes = template.ToArray() }, schedule));

            using var document = SpreadsheetDocument.Open(path, false);
            // The output has a sheet with the plain name, and its A1 carries the marker from the
            // suffixed template sheet.
            var sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().Single(item => item.Name == name);
            var cell = ((WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>().Single(item => item.CellReference == "A1");
            Assert.Equal("Шапка", cell.CellValue.Text);
        }
    }
}
