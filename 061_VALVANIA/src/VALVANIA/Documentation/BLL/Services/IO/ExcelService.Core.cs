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
            => ReadExcelFileAsync(excelFile, saveFilePath, information);

        #endregion

        #region Private methods

        private static IEnumerable<Sheet> Sheets(SpreadsheetDocument document)
            => document.WorkbookPart.Workbook.Descendants<Sheet>();

        /// <summary>
        /// Стили заголовка и строк: отдельные стили не создаются, ячейки сохраняют стили шаблона.
        /// </summary>
        private (CellStyleData, CellStyleData)? GetDefaultStyleHeaderExcel() => null;

        #endregion
    }
}
