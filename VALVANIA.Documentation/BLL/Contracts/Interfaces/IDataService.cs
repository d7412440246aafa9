using System.Collections.Generic;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;
/// <summary>
/// Source of the stored files and required schedule names the add-in works from.
/// </summary>
public interface IDataService
{
    //Получить файл ревита с предустановкой
    Task<FileDTO> GetProjectFileAsync();

    //Получить заполненный таблицами документ
    Task<FileDTO> GetExcelFileAsync();

    //Получить файл ревита аннотации
    Task<FileDTO> GetAnnotationFileAsync();

    //Получить имена обязательных спецификаций
    Task<IEnumerable<RequiredScheduleDTO>> GetRequiredScheduleNamesAsync();
}
