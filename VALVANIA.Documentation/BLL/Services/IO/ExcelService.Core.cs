using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.IO.Excels.Datas;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.BLL.Services.IO
{
    public partial class ExcelService : IExcelService
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;

        #endregion Fields

        public ExcelService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        #region Public methods

        /// <summary>
        /// Записывает спецификацию в копию шаблона Excel и сохраняет ее по пути saveFilePath.
        /// </summary>
        public Task<bool> ExportSchedule(string saveFilePath, FileDTO excelFile, MainScheduleInformationDTO information)
            => WriteExcelFileAsync(excelFile, saveFilePath, information);

        #endregion

        #region Private methods

        private static IEnumerable<Sheet> Sheets(SpreadsheetDocument document)
            => document.WorkbookPart.Workbook.Descendants<Sheet>();

        /// <summary>
        /// Стили строк групп и заголовка - форматы ячеек шаблона Excel_Template.xlsx: 0 - обычный,
        /// 1 - скрытый шрифт (белый, размер 1), им единицы строки группы не видны.
        /// </summary>
        private (CellStyleData, CellStyleData)? GetDefaultStyleHeaderExcel() => (new CellStyleData { Unit = 1 }, new CellStyleData());

        #endregion
    }
}
