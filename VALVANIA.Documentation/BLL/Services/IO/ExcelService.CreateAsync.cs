/*
 * Fills a schedule into a copy of an Excel template and saves the result to disk. CreateAsync
 * copies the template bytes into a memory stream and opens the first sheet. It then replaces the
 * workbook stylesheet with the one CreateCellStyles builds, and walks every group and each of its
 * rows, writing one sheet row per schedule row from row 7 downward. Each cell goes through
 * InsertCellWithValue, which builds an A1 reference with GetExcelCellReference and
 * GetExcelColumnName and slots the cell into an existing template row in column order. Style
 * indexes passed to it are positions in the cell format list that CreateCellStyles appends, so
 * that append order and the numbers in CellStyleData must stay in step. Failures are reported as
 * false, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using CellFormat = DocumentFormat.OpenXml.Spreadsheet.CellFormat;

namespace VALVANIA.Documentation.BLL.Services.IO;

/// <summary>
/// Создает excel документ
/// </summary>
public class ExcelService : IExcelService
{
    
    /// <summary>
    /// Создает excel документ
    /// </summary>
    /// <param name="saveFilePath">Путь к файлу</param>
    /// <param name="excelFile">Информация об excel документе</param>
    /// <param name="information">Информация об графике</param>
    /// <returns>Был ли создан excel документ</returns>
    public async Task<bool> CreateAsync(string saveFilePath, FileDTO excelFile, MainScheduleInformationDTO information)
    {
        // Every failure path ends in false: missing parts give an early return, and the
        // ArgumentNullException throws below, like any library or file error, land in the catch.
        // Nothing is awaited, so the method runs to completion before the already-finished task is
        // returned.
        try
        {
            using MemoryStream memoryStream = new();
            // The template bytes are copied into a growable MemoryStream so the package can be
            // opened for editing while the caller's byte array is only read. Bytes that are not a
            // valid package make Open throw, which ends in false.
            memoryStream.Write(excelFile.File, 0, excelFile.File.Length);
            using SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(memoryStream, true);
            // Only the first sheet listed in the workbook is filled. Its Id is the relationship id
            // used below to find the worksheet part.
            Sheet? spreadSheet = spreadsheetDocument.WorkbookPart?.Workbook
                .GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.Sheets>()
                ?.GetFirstChild<Sheet>();
            // A workbook with no sheets, or a first sheet without a relationship id, gives false
            // before anything in the package is changed.
            if (spreadSheet?.Id?.Value == null)
                return false;

            string id = spreadSheet.Id.Value;
            WorkbookPart? workbookPart = spreadsheetDocument.WorkbookPart;
            if (workbookPart == null)
                return false;
            Workbook workbook = workbookPart.Workbook;

            // GetPartById throws when the id is unknown, and a part that is not a worksheet
            // becomes the ArgumentNullException here. Both reach the catch and return false.
            WorksheetPart worksheetPart = 
                workbookPart.GetPartById(id) as WorksheetPart 
                ?? throw new ArgumentNullException("worksheetPart");
            Worksheet worksheet = worksheetPart.Worksheet ?? throw new ArgumentNullException("worksheet");
            // Rows are looked up inside this SheetData and never created, so the template must
            // already hold every row element that data will reach.
            SheetData sheetData = worksheet.GetFirstChild<SheetData>() ?? throw new ArgumentNullException("sheetData");
        
            (CellStyleData start, CellStyleData end)? styles = CreateCellStyles(workbookPart);
            if (styles is null)
                return false;

            CellStyleData startCellStyles = styles.Value.start;
            CellStyleData endOfCellStyles = styles.Value.end;
            uint? styleIndex = null;
            // Data starts at sheet row 7, and this counter runs on across groups with no gap. For
            // example, a first group of 3 rows fills rows 7 to 9, and the next group starts at row
            // 10.
            int rowIndex = 7;
            int position = 0;
            ICollection<string> vendorCodes = new List<string>();
            // ToList takes a snapshot of the groups. Each group is then enumerated for its rows in
            // the inner loop.
            IEnumerator<GroupScheduleInformationDTO>? groupEnumerator = information.ToList().GetEnumerator();
            while (groupEnumerator.MoveNext())
            {
                GroupScheduleInformationDTO? current = groupEnumerator.Current;
                // Every row of every group uses the start style set. The cell format indexes 45 to
                // 48 pick the grey-filled, bordered formats.
                CellStyleData cellStyles = startCellStyles;
                bool isFirstWasBlack = false;
                // The rows of the current group are copied to a list and written in their own
                // order.
                IEnumerator<RowScheduleInformationDTO>? rowEnumerator = groupEnumerator.Current.ToList().GetEnumerator();
                while (rowEnumerator.MoveNext())
                {
                    RowScheduleInformationDTO? row = rowEnumerator.Current;
                    // Columns 1 to 3 (A to C) take Number, VendorCode and Nomination as inline
                    // string cells. Their formats 45, 46 and 47 all have the thin four-sided
                    // border and grey fill. The third also carries the dd.mm.yyyy number format,
                    // which does not change string cells.
                    InsertCellWithValue(sheetData, new CellData(rowIndex, 1), row.Number, CellValues.String,
                        cellStyles?.Number);
                    InsertCellWithValue(sheetData, new CellData(rowIndex, 2), row.VendorCode, CellValues.String,
                        cellStyles?.VendorCode);
                    InsertCellWithValue(sheetData, new CellData(rowIndex, 3), row.Nomination, CellValues.String,
                        cellStyles?.Nomination);
                    SheetData amountSheetData = sheetData;
                    CellData cellData = new CellData(rowIndex, 4);
                    // Amount goes to column 4 (D) as a numeric cell. Its stored text is whatever
                    // ToString gives for the value.
                    object amount = row.Amount;
                    CellValues type = CellValues.Number;
                    uint? amountStyle;
                    // Amount and all unit-type cells use format 48, which has no fill and border
                    // 2, drawing thin right, top and bottom edges with no left edge.
                    if (cellStyles == null)
                    {
                        amountStyle = null;
                        styleIndex = amountStyle;
                    } 
                    else amountStyle = new uint?(cellStyles.Amount);
                    InsertCellWithValue(amountSheetData, cellData, amount, type, amountStyle);
                    ScheduleUnitTypeEnum scheduleUnitTypeEnum = row.UnitType;
                    // Columns 5 to 7 (E to G) depend on the unit type. PositiveInfinity puts
                    // ПОСТОЯННО in E and empty text in F and G. Months and Days leave E empty, put
                    // UnitTypeTimeValue as a number in F and the unit word in G. Any other value
                    // creates no cells in E to G for this row.
                    switch (scheduleUnitTypeEnum)
                    {
                        case ScheduleUnitTypeEnum.PositiveInfinity:
                            InsertCellWithValue(sheetData, new CellData(rowIndex, 5), "ПОСТОЯННО", CellValues.String,
                                cellStyles?.UnitType);
                            // Empty strings still create styled cells, so borders appear on F and
                            // G. ReplaceHexadecimalSymbols turns the empty text into null before
                            // it reaches CellValue.
                            InsertCellWithValue(sheetData, new CellData(rowIndex, 6), "", CellValues.String,
                                cellStyles?.UnitType);
                            InsertCellWithValue(sheetData, new CellData(rowIndex, 7), "", CellValues.String,
                                cellStyles?.UnitType);
                            break;
                        case ScheduleUnitTypeEnum.Months:
                            InsertCellWithValue(sheetData, new CellData(rowIndex, 5), "", CellValues.String,
                                cellStyles?.UnitType);
                            SheetData monthsSheetData = sheetData;
                            CellData monthsCell;
                            cellData = monthsCell = new CellData(rowIndex, 6);
                            // For a row with UnitType Months and UnitTypeTimeValue 6, this branch
                            // leaves E empty, writes 6 in F and МЕСЯЦЕВ in G.
                            object monthsValue = row.UnitTypeTimeValue;
                            CellValues monthsType = CellValues.Number;
                            uint? monthsStyle;
                            if (cellStyles == null)
                            {
                                monthsStyle = null;
                                styleIndex = monthsStyle;
                            }
                            else monthsStyle = new uint?(cellStyles.UnitType);
                            InsertCellWithValue(monthsSheetData, cellData, monthsValue, monthsType, monthsStyle);
                            // The row of monthsCell equals rowIndex, so the unit word lands in the
                            // same row as the count.
                            InsertCellWithValue(sheetData, new CellData(monthsCell.Row, 7), "МЕСЯЦЕВ", CellValues.String,
                                cellStyles?.UnitType);
                            break;
                        case ScheduleUnitTypeEnum.Days:
                            InsertCellWithValue(sheetData, new CellData(rowIndex, 5), "", CellValues.String,
                                cellStyles?.UnitType);
                            SheetData daysSheetData = sheetData;
                            CellData daysCell;
                            cellData = daysCell = new CellData(rowIndex, 6);
                            // Same layout as Months with ДНЕЙ as the unit word, so a value of 30
                            // gives 30 in F and ДНЕЙ in G.
                            object daysValue = row.UnitTypeTimeValue;
                            CellValues daysType = CellValues.Number;
                            uint? daysStyle;
                            if (cellStyles == null)
                            {
                                daysStyle = null;
                                styleIndex = daysStyle;
                            }
                            else daysStyle = new uint?(cellStyles.UnitType);
                            InsertCellWithValue(daysSheetData, cellData, daysValue, daysType, daysStyle);
                            InsertCellWithValue(sheetData, new CellData(daysCell.Row, 7), "ДНЕЙ", CellValues.String,
                                cellStyles?.UnitType);
                            break;
                    }

                    isFirstWasBlack = !isFirstWasBlack;
                    // Each schedule row takes exactly one sheet row, and the counter is not reset
                    // between groups.
                    rowIndex += 1;
                }

                rowEnumerator.Dispose();
            }

            groupEnumerator.Dispose();
            // The document is closed first, so the stream holds the whole filled package.
            spreadsheetDocument.Dispose();
            // WriteAllBytes creates the file, or overwrites an existing one, at saveFilePath with
            // the finished package bytes.
            File.WriteAllBytes(saveFilePath, memoryStream.ToArray());
            return true;
        }
        catch (Exception ex)
        {
            // The message goes only to debug output, which is compiled in only for builds that
            // define DEBUG. The caller sees just false.
            System.Diagnostics.Debug.WriteLine($"Ошибка при создании Excel: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Вставляет значение в ячейку
    /// </summary>
    /// <param name="sheetData">Лист где вставлять</param>
    /// <param name="cellIndex">Индекс ячейки</param>
    /// <param name="value">Она же значение</param>
    /// <param name="dataType">Тип значения</param>
    /// <param name="styleIndex">Стиль значения</param>
    private void InsertCellWithValue(SheetData sheetData, 
        CellData cellIndex, 
        object value, 
        CellValues dataType,
        uint? styleIndex)
    {
        // Column 4 of row 7 gives the reference D7.
        string cellReference = GetExcelCellReference(cellIndex);
        // Try to find row.
        Row? row = sheetData.Elements<Row>().AsParallel().FirstOrDefault(r => r.RowIndex == cellIndex.Row);
        // If the sheet has no row element with this index, the call writes nothing and signals
        // nothing. This is why the template has to pre-create every row the data can reach.
        if (row is null)
            return;

        // The scan keeps the last cell whose reference sorts at or before the new one and stops at
        // the first that sorts after it. Within one row the digits match, so ordinal order is
        // column-letter order for one-letter columns. For example, inserting C7 into A7, B7, D7
        // sets refCell to B7, and C7 lands between B7 and D7.
        Cell? refCell = null;
        foreach (Cell cell in row.Descendants<Cell>())
        {
            // A cell with exactly the same reference compares as 0 and counts as earlier. An
            // existing template cell is therefore not replaced, and the new cell is placed
            // directly after it.
            if (string.CompareOrdinal(cell.CellReference?.Value, cellReference) <= 0)
            {
                refCell = cell;
                continue;
            }
            break;
        }

        // When styleIndex is null the cell gets no style attribute and shows with format 0.
        Cell newCell = new()
        {
            CellReference = cellReference, 
            StyleIndex = styleIndex
        };
        // Вставляем новую ячейку после найденной, что позволит идти по порядку
        row.InsertAfter(newCell, refCell);

        // Задаем тип ячейки
        newCell.DataType = dataType;

        // Задаем содержимое ячейки
        switch (value)
        {
            // A null value leaves the cell with a type and style but no value element.
            case null:
                break;
            default:
                // Numbers and strings alike are stored as their ToString text, passed through
                // ReplaceHexadecimalSymbols, so each literal _x0009_ becomes four spaces.
                newCell.CellValue = new CellValue(ReplaceHexadecimalSymbols(value.ToString()!));
                newCell.DataType = dataType;
                break;
        }
    }
    
    /// <summary>
    /// Получить имя колонки для ячейки
    /// </summary>
    /// <param name="cellIndex">Ячейка</param>
    /// <returns>Имя колонки</returns>
    private string GetExcelCellReference(CellData cellIndex)
    {
        // GetExcelColumnName turns the 1-based column number into letters, and the row number is
        // appended unchanged. For example, column 28 in row 9 gives AB9.
        string columnName = GetExcelColumnName(cellIndex.Column);
        int row = cellIndex.Row;
        return columnName + row;
    }

    /// <summary>
    /// Форматирует символы ТАКОГО ВИДА "_x0009_" в "    ", для красивого вывода абзацов
    /// </summary>
    /// <param name="source">Исходный текст</param>
    /// <returns>Строка с отформатированными тексты</returns>
    private string ReplaceHexadecimalSymbols(string source) =>
        string.IsNullOrEmpty(source) ? null : source.Replace("_x0009_", "    ");
    
    /// <summary>
    /// Создает стили
    /// </summary>
    /// <param name="workbookPart">Рабочая книга</param>
    /// <returns>Стили</returns>
    private (CellStyleData start, CellStyleData end)? CreateCellStyles(WorkbookPart workbookPart)
    {
        // The new Stylesheet is stored in the existing styles part. A workbook without that part
        // gets null and no styles at all.
        WorkbookStylesPart? workbookStylesPart = workbookPart.WorkbookStylesPart;
        if (workbookStylesPart == null)
            return null;

        // This fresh stylesheet drops everything the template's styles held once it is assigned
        // below. Fonts, fills, borders and cell formats are all addressed by position, so each
        // Append order fixes the ids that later formats and CellStyleData rely on.
        Stylesheet stylesheet = new();

        // Font ids follow append order: id 0 is size 7, and id n is size 7 + n, up to id 29 at
        // size 36. The bold size-36 font is id 30.
        Fonts fonts = new() { Count = 2 };

        // Шрифты размеров 7..36
        for (int i = 7; i < 37; i++)
            fonts.Append(new Font(new FontSize { Val = i }));

        // Жирный шрифт
        fonts.Append(new Font(new Bold(), new FontSize { Val = 36 }));
        stylesheet.Append(fonts);

        // Fill ids are 0 for none, 1 for gray125 and 2 for the solid grey. Cell formats choose the
        // grey with FillId 2.
        Fills fills = new() { Count = 3 };

        // Добавляем обязательные заливки, которые всегда должны быть.
        fills.Append(new Fill(new PatternFill { PatternType = PatternValues.None }));
        fills.Append(new Fill(new PatternFill { PatternType = PatternValues.Gray125 }));
        // фоновый цвет: серый
        fills.Append(new Fill(new PatternFill(new ForegroundColor { Rgb = HexBinaryValue.FromString("C0C0C0") })
            { PatternType = PatternValues.Solid }));
        stylesheet.Append(fills);

        // 169 is a custom number format id that shows values as dd.mm.yyyy. Formats pick it with
        // NumberFormatId 169, while the others use the built-in id 1.
        NumberingFormats numberingFormats = new();

        numberingFormats.Append(new NumberingFormat
        {
            NumberFormatId = 169,
            FormatCode = @"dd\.mm\.yyyy"
        });
        stylesheet.Append(numberingFormats);

        // Border ids follow append order from 0, and the cell formats below draw ids 0 to 3.
        // Inserting an entry ahead of id 3 would shift the borders that formats 42 to 52 show.
        Borders borders = new() { Count = 50u };
        // Id 0 draws no edges.
        Border emptyBorder = new() { LeftBorder = new LeftBorder(), RightBorder = new RightBorder(), TopBorder = new TopBorder(), BottomBorder = new BottomBorder(), DiagonalBorder = new DiagonalBorder() };
        borders.Append(emptyBorder);
        // Id 1 is thin on all four sides and is drawn by formats 42 to 47.
        Border allThinBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(allThinBorder);
        // Id 2 is thin on the right, top and bottom with no left edge, and is drawn by formats 48
        // to 51.
        Border noLeftBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(noLeftBorder);
        // Id 3 is thin on the left, top and bottom with no right edge, and is drawn by format 52.
        Border noRightBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(noRightBorder);
        // Id 4 leaves out the bottom edge, and id 5 below leaves out the top.
        Border noBottomBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(noBottomBorder);
        Border noTopBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(noTopBorder);
        // Id 6 is thin on the right and top only.
        Border bottomNoLeftBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomNoLeftBorder);
        // Id 7 is thin on the left and bottom only.
        Border leftNoBottomBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(leftNoBottomBorder);
        // Id 8 is thin on the left and top only.
        Border leftNoTopBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(leftNoTopBorder);
        // Id 9 is thin on the right and bottom only.
        Border rightNoBottomBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(rightNoBottomBorder);
        // Id 10 is thin on the right and top, matching id 6.
        Border rightNoTopBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(rightNoTopBorder);
        // Ids 11 to 14 each draw a single thin edge: top, bottom, left, then right.
        Border topNoBottomRightLeftBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(topNoBottomRightLeftBorder);
        Border bottomNoTopRightLeftBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomNoTopRightLeftBorder);
        Border leftNoBottomTopRightBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(leftNoBottomTopRightBorder);
        Border rightNoBottomTopLeftBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(rightNoBottomTopLeftBorder);
        // Id 15 is medium on all four sides. From here on, medium edges mix with thin ones.
        Border groupBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Medium },
            RightBorder = new RightBorder { Style = BorderStyleValues.Medium },
            TopBorder = new TopBorder { Style = BorderStyleValues.Medium },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Medium },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(groupBorder);
        // Id 16 has medium left and bottom edges.
        Border bottomLeftGroupBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Medium },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Medium },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomLeftGroupBorder);
        // Id 17 has medium right and top edges.
        Border topRightBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Medium },
            TopBorder = new TopBorder { Style = BorderStyleValues.Medium },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(topRightBorder);
        // Id 18 has medium right and top edges with thin left and bottom edges.
        Border topRightGroupNumberBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Medium },
            TopBorder = new TopBorder { Style = BorderStyleValues.Medium },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(topRightGroupNumberBorder);
        // Id 19 has a medium right edge only.
        Border middleRightBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Medium },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(middleRightBorder);
        // Id 20 has a medium right edge and thin left, top and bottom edges.
        Border middleRightGroupNumberBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Medium },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(middleRightGroupNumberBorder);
        // Id 21 has a medium top edge only, and id 22 below adds thin edges on the other three
        // sides.
        Border middleTopBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder { Style = BorderStyleValues.Medium },
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(middleTopBorder);
        Border middleTopNumberBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Medium },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(middleTopNumberBorder);
        // Id 23 has a medium bottom edge only, and id 24 below adds thin edges on the other three
        // sides.
        Border bottomGroupBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Medium },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomGroupBorder);
        Border bottomNumberGroupBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder { Style = BorderStyleValues.Thin },
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Medium },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomNumberGroupBorder);
        // Ids 25 to 28 are thin only: left and bottom, right and bottom, right alone, then left
        // alone.
        Border bottomLeftDirectorBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomLeftDirectorBorder);
        Border bottomNoLeftDirectorBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder { Style = BorderStyleValues.Thin },
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(bottomNoLeftDirectorBorder);
        Border rightDirectorBorder = new()
        {
            LeftBorder = new LeftBorder(),
            RightBorder = new RightBorder { Style = BorderStyleValues.Thin },
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(rightDirectorBorder);
        Border leftDirectorBorder = new()
        {
            LeftBorder = new LeftBorder { Style = BorderStyleValues.Thin },
            RightBorder = new RightBorder(),
            TopBorder = new TopBorder(),
            BottomBorder = new BottomBorder(),
            DiagonalBorder = new DiagonalBorder()
        };
        borders.Append(leftDirectorBorder);
        stylesheet.Append(borders);

        // Cell format ids follow append order and are the StyleIndex values written into cells.
        // The trailing numbers mark each id, which runs from 0 to 52 in all.
        CellFormats cellFormats = new() { Count = 50u };
        // Id 0 is the default format with text wrapping turned off.
        CellFormat nowrapCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 0u,
            FontId = 0u,
            Alignment = new Alignment { WrapText = false },
            ApplyAlignment = true
        };
        cellFormats.Append(nowrapCellFormat);   // 0
        // Id 1 uses font 1, which is the size-8 font in the list above, with number format 1.
        CellFormat boldHeader = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 1u,
            ApplyFont = true
        };
        cellFormats.Append(boldHeader);     // 1
        // Id 2 points at grey fill 2 but does not set ApplyFill.
        CellFormat redTextCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 2
        };
        cellFormats.Append(redTextCellFormat);  // 2
        // Размеры.
        for (int i = 7; i < 37; i++)
        {
            // The loop adds ids 3 to 32, one per font size. For example, i = 7 gives id 3 with
            // font 0 at size 7, and i = 36 gives id 32 with font 29 at size 36.
            CellFormat fontCellFormat = new()
            {
                FormatId = 0u,
                NumberFormatId = 1u,
                FontId = Convert.ToUInt32(i - 7u),
                ApplyFont = true
            };
            cellFormats.Append(fontCellFormat);
        }

        // Ids 33 to 37 pair date format 169 or number format 1 with alignment settings. Ids 34 to
        // 37 turn wrapping off, and 36 and 37 also align text left.
        CellFormat dateCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u
        };  // 33
        cellFormats.Append(dateCellFormat);
        CellFormat dateNoWrapCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            Alignment = new Alignment { ShrinkToFit = false, WrapText = false },
            ApplyAlignment = true
        };  // 34
        cellFormats.Append(dateNoWrapCellFormat);
        CellFormat numberNoWrapCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            Alignment = new Alignment { ShrinkToFit = false, WrapText = false },
            ApplyAlignment = true
        };  // 35
        cellFormats.Append(numberNoWrapCellFormat);
        CellFormat numberLeftNoWrapCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left, ShrinkToFit = false, WrapText = false },
            ApplyAlignment = true
        };  // 36
        cellFormats.Append(numberLeftNoWrapCellFormat);
        CellFormat dateLeftNoWrapCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Left, ShrinkToFit = false, WrapText = false },
            ApplyAlignment = true
        };  // 37
        cellFormats.Append(dateLeftNoWrapCellFormat);
        // Ids 38 to 41 add the edgeless border 0, and 40 and 41 also set ApplyBorder.
        CellFormat dateFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            BorderId = 0u
        };  // 38
        cellFormats.Append(dateFormat);
        CellFormat numberFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            BorderId = 0u
        };  // 39
        cellFormats.Append(numberFormat);
        CellFormat dateFormatNoBorder = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            BorderId = 0u,
            ApplyBorder = true
        }; // 40
        cellFormats.Append(dateFormatNoBorder);
        CellFormat numberFormatNoBorder = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            BorderId = 0u,
            ApplyBorder = true
        };  // 41
        cellFormats.Append(numberFormatNoBorder);
        // Ids 42 to 44 use thin box border 1 with no fill, for numbers (42, 43) and dates (44).
        CellFormat blackNumberCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 0u,
            BorderId = 1u,
            ApplyBorder = true
        }; // 42
        cellFormats.Append(blackNumberCellFormat);
        CellFormat blackTextCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            BorderId = 1u,
            ApplyBorder = true
        };  // 43
        cellFormats.Append(blackTextCellFormat);
        CellFormat blackDateCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            BorderId = 1u,
            ApplyBorder = true
        }; // 44
        cellFormats.Append(blackDateCellFormat);
        // Ids 45 to 47 lay thin box border 1 over grey fill 2, and CreateAsync styles columns A, B
        // and C with them.
        CellFormat greyNumberCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 2u,
            BorderId = 1u,
            ApplyFill = true,
            ApplyBorder = true
        }; // 45
        cellFormats.Append(greyNumberCellFormat);
        CellFormat greyTextCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 2u,
            BorderId = 1u,
            ApplyFill = true,
            ApplyBorder = true
        }; // 46
        cellFormats.Append(greyTextCellFormat);
        CellFormat greyDateCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            FillId = 2u,
            BorderId = 1u,
            ApplyFill = true,
            ApplyBorder = true
        };  // 47
        cellFormats.Append(greyDateCellFormat);
        // Ids 48 to 51 use border 2, which has no left edge. Ids 48 and 49 have no fill and ids 50
        // and 51 are grey. Id 48 is what Amount and the unit-type cells receive.
        CellFormat blackNumberWithoutBordersCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 0u,
            BorderId = 2u,
            ApplyBorder = true
        };  // 48
        cellFormats.Append(blackNumberWithoutBordersCellFormat);
        CellFormat blackDateWithoutBordersCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            FillId = 0u,
            BorderId = 2u,
            ApplyBorder = true
        }; // 49
        cellFormats.Append(blackDateWithoutBordersCellFormat);
        CellFormat greyNumberWithoutBordersCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            FillId = 2u,
            BorderId = 2u,
            ApplyFill = true,
            ApplyBorder = true
        }; // 50
        cellFormats.Append(greyNumberWithoutBordersCellFormat);
        CellFormat greyDateWithoutBordersCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 169u,
            FontId = 0u,
            FillId = 2u,
            BorderId = 2u,
            ApplyFill = true,
            ApplyBorder = true
        }; // 51
        cellFormats.Append(greyDateWithoutBordersCellFormat);
        // Id 52 combines border 3, which has no right edge, with centred text.
        CellFormat centeredCellFormat = new()
        {
            FormatId = 0u,
            NumberFormatId = 1u,
            FontId = 0u,
            BorderId = 3u,
            Alignment = new Alignment { Horizontal = HorizontalAlignmentValues.Center },
            ApplyBorder = true,
            ApplyAlignment = true
        };  // 52
        cellFormats.Append(centeredCellFormat);
        stylesheet.Append(cellFormats);
        // Assigning the stylesheet replaces the part's content, so every StyleIndex in the sheet,
        // template cells included, now resolves against the lists above.
        workbookPart.WorkbookStylesPart.Stylesheet = stylesheet;
        // start holds the ids CreateAsync writes: 45 to 47 for columns A to C, and 48 for Amount
        // and the unit-type columns. Its LastStyle carries a second set, ids 39 to 43.
        CellStyleData start = new()
        {
            Number = 45u,
            VendorCode = 46u,
            Nomination = 47u,
            Amount = 48u,
            UnitType = 48u,
            LastStyle = new CellStyleData
            {
                Number = 39u,
                VendorCode = 40u,
                Nomination = 41u,
                Amount = 42u,
                UnitType = 43u
            }
        };
        // end holds ids 0 to 4 and a LastStyle of ids 34 to 38. By position, these are the no-wrap
        // default, id 1, grey-fill id 2 and the size-7 and size-8 font formats.
        CellStyleData end = new()
        {
            Number = 0u,
            VendorCode = 1u,
            Nomination = 2u,
            Amount = 3u,
            UnitType = 4u,
            LastStyle = new CellStyleData
            {
                Number = 34u,
                VendorCode = 35u,
                Nomination = 36u,
                Amount = 37u,
                UnitType = 38u
            }
        };

        // Both sets are returned as a tuple. A null result comes only from a missing styles part.
        return (start, end);
    }

    /// <summary>
    /// Получает имя колонки
    /// </summary>
    /// <param name="columnNumber">Номер колонки</param>
    /// <returns>Имя колонки</returns>
    private string GetExcelColumnName(int columnNumber)
    {
        // This is bijective base 26: A to Z stand for 1 to 26 with no zero digit, so each step
        // takes (n - 1) % 26 as the lowest letter.
        int dividend = columnNumber;
        string columnName = String.Empty;

        while (dividend > 0)
        {
            // For 28, modulo 1 gives B and dividend becomes 1, then modulo 0 gives A and dividend
            // 0, so the name is AB. For 26, modulo 25 gives Z and (26 - 25) / 26 is 0, so the name
            // is Z alone.
            int modulo = (dividend - 1) % 26;
            // 65 is the character code of A. Letters are prepended because the lowest digit comes
            // out first.
            columnName = Convert.ToChar(65 + modulo) + columnName;
            dividend = ((dividend - modulo) / 26);
        }

        // A column of zero or below skips the loop and returns an empty string, so the reference
        // is just the row number.
        return columnName;
    }
}
