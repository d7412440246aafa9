using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using VALVANIA.Documentation.BLL.Services.Revit.Datas;
using VALVANIA.Documentation.BLL.Services.Revit.ExtensionMethods;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal
{
    /// <summary>
    /// Название: ViewSheetService
    /// Описание: Сервис для работы с листами
    /// </summary>
    internal class ViewSheetService
    {
        /// <summary>
        /// Поле "Отступ первого листа"
        /// </summary>
        private readonly SizeData _defaultFirstSheetMargin;

        /// <summary>
        /// Поле "Отступ следующих листов"
        /// </summary>
        private readonly SizeData _defaultNextSheetMargin;

        /// <summary>
        /// Поле "Ширина запаса(для выгрузки)"
        /// </summary>
        internal const double _widthReserve = 1;

        /// <summary>
        /// Поле "Высота запаса(для выгрузки)"
        /// </summary>
        internal const double _heightReserve = 1.01;

        /// <summary>
        /// Поле "Кол-во линий по сметной оценке"
        /// </summary>
        private readonly int _lineEstimate;

        /// <summary>
        /// Поле "Высота строки по умолчанию"
        /// </summary>
        private readonly double _defaultRowHeight;

        /// <summary>
        /// Поле "Высота линии по умолчанию"
        /// </summary>
        private readonly double _defaultLineHeight;

        /// <summary>
        /// Поле "Высота между линиями по умолчанию"
        /// </summary>
        private readonly double _defaultBetweenLineHeight;

        /// <summary>
        /// Поле "Отступ линии по умолчанию"
        /// </summary>
        private readonly double _defaultLineIndentation;

        /// <summary>
        /// Значения раскладки в футах (из миллиметров): поля листа, высоты строк и линий
        /// </summary>
        public ViewSheetService()
        {
            _defaultFirstSheetMargin = new SizeData(20.ToFt(), 10.ToFt(), 5.ToFt(), 60.ToFt());
            _defaultNextSheetMargin = new SizeData(20.ToFt(), 10.ToFt(), 5.ToFt(), 20.ToFt());
            _lineEstimate = 40;
            _defaultRowHeight = 8.ToFt();
            _defaultLineHeight = 3.ToFt();
            _defaultBetweenLineHeight = 1.ToFt();
            _defaultLineIndentation = 2.ToFt();
        }

        /// <summary>
        /// Метод "RemoveRevitProhibitedSymbols"
        /// </summary>
        /// <param name="value">Строка</param>
        /// <returns>Строка без запрещённых символов</returns>
        internal string RemoveRevitProhibitedSymbols(string value)
        {
            // Null and empty input come back unchanged, so a null name still reaches the caller as
            // null.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Characters Revit rejects in sheet names and numbers are swapped for the nearest
            // allowed look-alike, so brackets become parentheses and separators become dashes or
            // commas.
            string result = value.Replace("\\", "-");
            result = result.Replace(":", "-");
            result = result.Replace("{", "(");
            result = result.Replace("}", ")");
            result = result.Replace("[", "(");
            result = result.Replace("]", ")");
            result = result.Replace("|", "-");
            result = result.Replace(";", ",");
            result = result.Replace("<", " ");
            result = result.Replace(">", " ");
            result = result.Replace("?", " ");
            result = result.Replace("`", " ");
            result = result.Replace("~", "-");

            // Replacing <, >, ? and ` with spaces can leave runs of spaces, so they are collapsed
            // one step at a time until no double space remains.
            while (result.Contains("  "))
            {
                result = result.Replace("  ", " ");
            }

            // Trimming last removes any spaces the replacements left at the ends.
            return result.Trim();
        }

        /// <summary>
        /// Метод "CreateViewSheet"
        /// </summary>
        /// <param name="document">Проект</param>
        /// <param name="viewSheetType">Тип листа</param>
        /// <param name="sheetName">Имя</param>
        /// <param name="sheetNumber">Номер</param>
        /// <returns>Лист</returns>
        internal ViewSheet CreateViewSheet(
            Document document,
            ElementId viewSheetType,
            string sheetName,
            string sheetNumber)
        {
            // Both name and number are cleaned first, because setting a value with a forbidden
            // character would be rejected.
            var sheet = ViewSheet.Create(document, viewSheetType);
            sheet.Name = RemoveRevitProhibitedSymbols(sheetName);
            sheet.SheetNumber = RemoveRevitProhibitedSymbols(sheetNumber);
            return sheet;
        }

        /// <summary>
        /// Метод "GetFirstSheetGeometry"
        /// </summary>
        /// <param name="viewSheet">Лист</param>
        /// <param name="indents">Отступы</param>
        /// <param name="width">Ширина</param>
        /// <param name="height">Высота</param>
        /// <returns>Геометрия листа</returns>
        internal SheetScheduleGeometryData GetFirstSheetGeometry(ViewSheet viewSheet, SizeData indents, double width, double height)
        {
            // Null indents fall back to the default first-sheet margin. The width and height
            // arguments are passed on as the reserve factors.
            return GetSheetGeometry(viewSheet, indents ?? _defaultFirstSheetMargin, width, height);
        }

        /// <summary>
        /// Метод "GetNextSheetGeometry"
        /// </summary>
        /// <param name="viewSheet">Лист</param>
        /// <param name="indents">Отступы</param>
        /// <param name="width">Ширина</param>
        /// <param name="height">Высота</param>
        /// <returns>Геометрия листа</returns>
        internal SheetScheduleGeometryData GetNextSheetGeometry(ViewSheet viewSheet, SizeData indents, double width, double height)
        {
            return GetSheetGeometry(viewSheet, indents ?? _defaultNextSheetMargin, width, height);
        }

        /// <summary>
        /// Метод "GetSheetGeometry"
        /// </summary>
        /// <param name="sheet">Лист</param>
        /// <param name="margin">Отступы</param>
        /// <param name="widthReserve">Запас по ширине</param>
        /// <param name="heightReserve">Запас по высоте</param>
        /// <returns>Геометрия листа</returns>
        internal SheetScheduleGeometryData GetSheetGeometry(ViewSheet sheet, SizeData margin, double widthReserve, double heightReserve)
        {
            // Only the first title block placed on this sheet is used to measure the usable area.
            var titleBlock = new FilteredElementCollector(sheet.Document).OwnedByView(sheet.Id)
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .OfClass(typeof(FamilyInstance))
                .OfType<FamilyInstance>()
                .FirstOrDefault();

            // A sheet without a title block has no area to measure; the callers report the null.
            if (titleBlock == null)
            {
                return null;
            }

            var box = titleBlock.get_BoundingBox(sheet);

            // Revit's sheet Y axis points up, so the start point is the top-left corner: left
            // margin in from Min.X, top margin down from Max.Y.
            var minPoint = new XYZ(box.Min.X + margin.Left, box.Max.Y - margin.Top, 0);

            // The end point is the bottom-right corner. Filling stops when CurrentPoint.Y would
            // drop below this Y.
            var maxPoint = new XYZ(box.Max.X - margin.Right, box.Min.Y + margin.Bottom, 0);

            // The span is scaled by the reserve factor. For example, a 0.5 ft span times 1.01
            // gives 0.505 ft.
            var width = Math.Abs(maxPoint.X - minPoint.X) * widthReserve;

            var height = Math.Abs(maxPoint.Y - minPoint.Y) * heightReserve;

            return new SheetScheduleGeometryData(minPoint, maxPoint, width, height);
        }

        /// <summary>
        /// Метод "CreateViewSheetHeader"
        /// </summary>
        /// <param name="document">Проект</param>
        /// <param name="sheet">Лист</param>
        /// <param name="symbol">Семейство заполнения</param>
        /// <param name="geometry">Геометрия</param>
        internal void CreateViewSheetHeader(
            Document document,
            ViewSheet sheet,
            FamilySymbol symbol,
            ref SheetScheduleGeometryData geometry)
        {
            var annotationHeader = document.Create.NewFamilyInstance(geometry.CurrentPoint, symbol, sheet)
                ?? throw new ArgumentNullException("annotationHeader");
            // Pinning keeps the placed annotations from being moved by accident, which would break
            // the row spacing.
            annotationHeader.Pinned = true;

            var header = annotationHeader.LookupParameter("Header");
            if (header != null)
            {
                header.Set(1);
            }

            // The next row starts 15 units lower, converted to feet by ToFt, below the header's
            // insertion point.
            geometry.CurrentPoint -= XYZ.BasisY * 15.ToFt();
        }

        /// <summary>
        /// Метод "FillSheet"
        /// </summary>
        /// <param name="document">Проект</param>
        /// <param name="sheet">Лист</param>
        /// <param name="symbol">Семейство</param>
        /// <param name="data">Данные</param>
        /// <param name="geometry">Геометрия</param>
        /// <param name="i">Строка: Данные</param>
        /// <returns>Строка, на которой остановилось заполнение</returns>
        /// <exception cref="ArgumentNullException">Не найден элемент</exception>
        internal int FillSheet(
            Document document,
            ViewSheet sheet,
            FamilySymbol symbol,
            IEnumerable<IEnumerable<string>> data,
            SheetScheduleGeometryData geometry,
            int i)
        {
            // Each row is copied to a list so its second cell can be rewritten with the wrapped
            // text.
            var rows = data.Select(x => x.ToList()).ToList();

            // Every call places a header first, so each sheet begins with its own header row.
            CreateViewSheetHeader(document, sheet, symbol, ref geometry);

            // Filling resumes from the caller's index.
            for (; i < rows.Count(); i++)
            {
                var row = rows[i];
                // Rows with fewer than two cells, or an empty second cell, are skipped, and
                // nothing is placed for them.
                if (row.Count() < 2 || string.IsNullOrEmpty(row[1]))
                {
                    continue;
                }

                var annotationRow = document.Create.NewFamilyInstance(geometry.CurrentPoint, symbol, sheet)
                    ?? throw new ArgumentNullException("annotationRow");
                annotationRow.Pinned = true;

                var column = row[1];
                // This also rewrites the text with line breaks, so the wrapped text is what
                // SetData writes.
                var row_height = GetApproximateHeight(ref column);
                row[1] = column;

                SetData(annotationRow, row);

                var dataHeight = annotationRow.LookupParameter("Data Height");
                if (dataHeight != null)
                {
                    dataHeight.Set(row_height);
                }

                geometry.CurrentPoint -= XYZ.BasisY * row_height;

                // The look-ahead estimates the next row's height. Skipped or last rows count as
                // the default height.
                var next_row_height = _defaultRowHeight;
                if (i + 1 < rows.Count())
                {
                    var next_row = rows[i + 1];
                    if (next_row.Count() >= 2 && !string.IsNullOrEmpty(next_row[1]))
                    {
                        var next_column = next_row[1];
                        next_row_height = GetApproximateHeight(ref next_column);
                    }
                }

                // The returned value is the index of the next row to place.
                if (geometry.CurrentPoint.Y - next_row_height < geometry.EndPoint.Y)
                {
                    i++;
                    break;
                }
            }

            return i;
        }

        /// <summary>
        /// Метод "GetApproximateHeight"
        /// </summary>
        /// <param name="column">Колонка</param>
        /// <returns>Примерная высота строки</returns>
        internal double GetApproximateHeight(ref string column)
        {
            double height;
            try
            {
                if (string.IsNullOrEmpty(column))
                {
                    height = _defaultRowHeight;
                }
                else
                {
                    var count_new_lines = GetLineCount(ref column);

                    // Height = indentation + n lines x line height + (n - 1) gaps + half an
                    // indentation on top. For n = 1 there is no gap.
                    var need_offset = _defaultLineIndentation + count_new_lines * _defaultLineHeight
                                      + (count_new_lines - 1) * _defaultBetweenLineHeight + _defaultLineIndentation / 2;

                    // The default row height is the minimum, so short text never gets a thinner
                    // row.
                    height = need_offset > _defaultRowHeight ? need_offset : _defaultRowHeight;
                }
            }
            catch (Exception)
            {
                // Any failure while wrapping falls back to the default row height.
                height = _defaultRowHeight;
            }
            return height;
        }

        /// <summary>
        /// Метод "GetLineCount"
        /// </summary>
        /// <param name="column">Данные</param>
        /// <returns>Количество найденных линий</returns>
        internal int GetLineCount(ref string column)
        {
            // Words are split only on single spaces, so a word longer than the limit still stays
            // on one line.
            var words = column.Split(' ');
            var i = 0;
            var count_lines = 1;
            var current_length = 0;
            var new_column = string.Empty;

            while (i < words.Length)
            {
                // A word joins the current line while the line length plus the word is under
                // _lineEstimate. For example, with a limit of 10 and "ab cde fghij": 0+2 gives
                // length 3, then 3+3 gives 7, then 7+5=12 is not under 10, so "fghij" starts line
                // 2.
                if (current_length + words[i].Length < _lineEstimate)
                {
                    // Each appended word is preceded by a space, including the first one.
                    new_column = new_column + " " + words[i];
                    current_length = current_length + words[i].Length + 1;
                }
                else
                {
                    count_lines++;
                    new_column += "\n" + words[i];
                    // A new line starts at the word's length with no trailing space counted.
                    current_length = words[i].Length;
                }
                i++;
            }

            column = new_column;
            return count_lines;
        }

        /// <summary>
        /// Метод "SetData"
        /// </summary>
        /// <param name="instance">Родительский объект</param>
        /// <param name="data">Данные</param>
        internal void SetData(FamilyInstance instance, List<string> data)
        {
            for (var j = 0; j < data.Count; j++)
            {
                try
                {
                    // Parameters are named "Data 1", "Data 2" and so on, matching the list index
                    // plus one. Cells with no matching parameter are skipped.
                    var info = instance.LookupParameter($"Data {j + 1}");
                    if (info == null)
                    {
                        continue;
                    }
                    info.Set(data[j]);
                }
                catch (Exception)
                {
                    // The first failing Set stops the remaining cells from being written.
                    return;
                }
            }
        }
    }
}
