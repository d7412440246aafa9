using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;

namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

//Интерфейс занимается передачей параметров для ExcelHelper. 
//Так же передает необходимые таблицы для сохранения в бд
public interface IExcelService
{
    /// <summary>
    /// Writes the information into the given workbook file and saves it at saveFilePath; the bool
    /// reports success.
    /// </summary>
    Task<bool> ExportSchedule(string saveFilePath, FileDTO excelFile, MainScheduleInformationDTO information);
}
