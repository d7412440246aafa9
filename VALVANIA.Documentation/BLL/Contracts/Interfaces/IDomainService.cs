/*
 * Single entry point for the windows, exposing the helper services and wrapping the schedule
 * workflows as tasks. Results come back either as task values or through callback actions, and
 * sheets are offered in both forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
namespace VALVANIA.Documentation.BLL.Contracts.Interfaces;

//Этот интерфейс объеденяет все вспомогательные компоненты системы и прячет кухню за ненадобностью для окна
public interface IDomainService
{
    public IIOService IOService { get; }
    public IExcelService ExcelService { get; }
    public IDataService DataService { get; }
    public IEventAggregator EventAggregator { get; }
    public ILocalizationService LocalizationService { get; }
    public IRevitService RevitService { get; }
    public IMessageServise MessageServise { get; }

    /// <summary>
    /// The action parameter defaults to null, so callers may leave out the completion callback.
    /// </summary>
    public Task CheckAndLoadProjectPreset(Action action = null);
    /// <summary>
    /// Returns a plain Task, so the schedule data reaches the caller only through the action
    /// argument.
    /// </summary>
    public Task GetMainScheduleData(Action<MainScheduleInformationDTO> action);
    /// <summary>
    /// Takes kpsName and value pairs plus an optional completion action, and returns a bool as its
    /// task result.
    /// </summary>
    public Task<bool> SaveStockForSchedule(IEnumerable<(string kpsName, double value)> stocksToSave, Action action = null);

    public Task ExportSchedule(MainScheduleInformationDTO information);

    public Task<IEnumerable<SheetDTO>> GetSheets();

    /// <summary>
    /// Delivers the sheets, or the exception that stopped reading them, through the action.
    /// </summary>
    public Task GetSheets(Action<IEnumerable<SheetDTO>, Exception> action);

    /// <summary>
    /// Like the callback form of GetSheets, this callback receives a result sequence and an
    /// Exception together.
    /// </summary>
    public Task GetPlaceOnSheetData(Action<IEnumerable<ScheduleDTO>, Exception> action);

    public Task<IEnumerable<ScheduleDTO>> GetSchedules();
    /// <summary>
    /// IRevitService.PlaceOnSheetSchedule also needs an annotation family name, which this
    /// signature does not take.
    /// </summary>
    public Task PlaceOnSheetMainSchedule(MainScheduleInformationDTO schedule, SheetDTO firstSheet, SheetDTO nextSheet);

    public Task PlaceOnSheetSchedule(ScheduleDTO schedule, SheetDTO firstSheet, SheetDTO nextSheet);
}
