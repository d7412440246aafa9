using System.Collections.Generic;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;

namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

//Интерфейс занимается выгрузкой из документа revit
// данных таблицы количеств, а также проверкой наличия в нем предустановок и их загрузки если таковых нет
public interface IRevitService
{

    //Проверка загружена ли предустановка в открытый документ
    public bool IsProjectPresetLoaded(ProjectPresetDTO projectPresetDTO);

    #region LoadProjectPreset
    //Отправить в ревит запрос на загрузку предустановки
    public void LoadProjectPreset(ProjectPresetDTO projectPresetDTO, TransactionEventDTO transactionEventDTO = null);
    #endregion


    #region GetDataFromMainSchedule

    /// <summary>
    /// Works from a temporary copy of the document; the result comes through the callback, not a
    /// return value.
    /// </summary>
    public void GetDataFromMainSchedule(string tempDocumentFile, string scheduleName, TransactionEventDTO<MainScheduleInformationDTO> transactionEventDTO = null);

    #endregion


    #region GetDataFromSchedule

    //Получить стркоки из нужной таблицы
    public IEnumerable<IEnumerable<string>> GetDataFromSchedule(string scheduleName);

    #endregion


    #region SaveStockForVALVANIASchedule

    public void SaveStockForVALVANIASchedule(IEnumerable<(string kpsName, double value)> stocksToSave, TransactionEventDTO transactionEventDTO = null);

    #endregion


    #region GetSheets
    public IEnumerable<SheetDTO> GetSheets();
    #endregion

    #region GetSchedules

    /// <summary>
    /// Overload that keeps only the named schedules.
    /// </summary>
    public IEnumerable<ScheduleDTO> GetSchedules(IEnumerable<string> requiredScheduleNames);

    public IEnumerable<ScheduleDTO> GetSchedules();
    #endregion

    #region PlaceOnSheetSchedule
    /// <summary>
    /// The int result passed to the callback is delivered when Revit has finished placing the
    /// schedule.
    /// </summary>
    public void PlaceOnSheetSchedule(ScheduleDTO schedule, string annotationFamilyName, SheetDTO firstSheet, SheetDTO nextSheet, TransactionEventDTO<int> transactionEventDTO = null);
    #endregion



    /// <summary>
    /// Switches Revit to the view with the given id, such as the ViewId of a SheetDTO.
    /// </summary>
    public void ChangeActiveView(int viewId, TransactionEventDTO transactionEventDTO = null);
}
