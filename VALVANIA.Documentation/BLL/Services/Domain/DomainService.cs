/*
 * Routes requests from windows and commands to the data, file, Excel, Revit and dialog services.
 * Results come back through callbacks and the event aggregator, not through return values. Most
 * public methods catch their own exceptions and pass them to EventAggregator.ThrowException, so a
 * caller usually learns of a failure from that event or from the Exception argument of a callback.
 * Revit work starts with a TransactionEventDTO whose OnComplete holds the next step, so any
 * follow-up work runs from that callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;

namespace VALVANIA.Documentation.BLL.Services.Domain
{
    /// <summary>
    /// Связывает данные плагина, Revit, Excel и сообщения для окон и команд
    /// </summary>
    public class DomainService : IDomainService
    {
        public IIOService IOService { get; }
        public IExcelService ExcelService { get; }
        public IDataService DataService { get; }
        public IEventAggregator EventAggregator { get; }
        public ILocalizationService LocalizationService { get; }
        public IRevitService RevitService { get; }
        public IMessageServise MessageServise { get; }

        public DomainService(IIOService ioService, IExcelService excelService, IDataService dataService, IEventAggregator eventAggregator, ILocalizationService localizationService, IRevitService revitService, IMessageServise messageServise)
        {
            IOService = ioService;
            ExcelService = excelService;
            DataService = dataService;
            EventAggregator = eventAggregator;
            LocalizationService = localizationService;
            RevitService = revitService;
            MessageServise = messageServise;
        }

        /// <summary>
        /// Загружает семейство аннотации, если его нет в документе, затем выполняет action
        /// </summary>
        public async Task CheckAndLoadProjectPreset(Action action = null)
        {
            // Everything up to the LoadProjectPreset call is inside this try, so a missing
            // annotation file or a failed save goes to ThrowException and action is never run.
            try
            {
                FileDTO annotationFile = await DataService.GetAnnotationFileAsync();
                ProjectPresetDTO projectPreset = new ProjectPresetDTO
                {
                    AnnotationFamilyName = Path.GetFileNameWithoutExtension(annotationFile.Name),
                    AnnotationFilePath = await IOService.SaveFile(annotationFile)
                };

                // If the family is already in the document, no transaction is started. In both
                // branches ProjectPresetLoaded is raised before action runs, so subscribers see
                // the event first.
                if (RevitService.IsProjectPresetLoaded(projectPreset))
                {
                    EventAggregator.ProjectPresetLoaded(this, EventArgs.Empty);
                    action?.Invoke();
                    return;
                }

                // Here the event and the action move into OnComplete, so they depend on Revit
                // reporting the load as finished. A failure inside the transaction goes to
                // OnException instead.
                RevitService.LoadProjectPreset(projectPreset, new TransactionEventDTO
                {
                    OnComplete = (sender, e) =>
                    {
                        EventAggregator.ProjectPresetLoaded(this, EventArgs.Empty);
                        action?.Invoke();
                    },
                    OnException = EventAggregator.ThrowException
                });
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
            }
        }

        /// <summary>
        /// Читает ведущую спецификацию (первая из обязательных) из шаблона проекта
        /// </summary>
        public async Task GetMainScheduleData(Action<MainScheduleInformationDTO> action)
        {
            try
            {
                FileDTO projectFile = await DataService.GetProjectFileAsync();
                string tempDocumentFile = await IOService.SaveFile(projectFile);
                // First() throws InvalidOperationException when no required schedules are stored.
                // The catch below handles it, and action is then never called.
                string scheduleName = (await DataService.GetRequiredScheduleNamesAsync()).First().Name;

                RevitService.GetDataFromMainSchedule(tempDocumentFile, scheduleName, new TransactionEventDTO<MainScheduleInformationDTO>
                {
                    OnComplete = (sender, information) => action?.Invoke(information),
                    OnException = EventAggregator.ThrowException
                });
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
            }
        }

        /// <summary>
        /// Запрос на сохранение запаса; true - запрос передан в Revit
        /// </summary>
        public Task<bool> SaveStockForSchedule(IEnumerable<(string kpsName, double value)> stocksToSave, Action action = null)
        {
            try
            {
                // This method is not async. The returned bool only tells whether this call threw;
                // true does not mean the stock has been saved.
                RevitService.SaveStockForVALVANIASchedule(stocksToSave, new TransactionEventDTO
                {
                    OnComplete = (sender, e) => action?.Invoke(),
                    OnException = EventAggregator.ThrowException
                });
                return Task.FromResult(true);
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
                return Task.FromResult(false);
            }
        }

        public async Task ExportSchedule(MainScheduleInformationDTO information)
        {
            try
            {
                // A null or empty path counts as a cancelled dialog. The method then returns
                // quietly, with no event and no template read.
                string saveFilePath = MessageServise.SaveFileDialog("xlsx");
                if (string.IsNullOrEmpty(saveFilePath))
                {
                    return;
                }

                FileDTO excelFile = await DataService.GetExcelFileAsync();
                // The saved file is opened only when the Excel export reports success.
                if (await ExcelService.ExportSchedule(saveFilePath, excelFile, information))
                {
                    await IOService.TryOpenFile(saveFilePath);
                }
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
            }
        }

        /// <summary>
        /// Unlike the callback overload, this has no try and no ToList. Because the method is not
        /// async, an exception from RevitService.GetSheets is thrown straight to the caller.
        /// </summary>
        public Task<IEnumerable<SheetDTO>> GetSheets() => Task.FromResult(RevitService.GetSheets());

        public Task GetSheets(Action<IEnumerable<SheetDTO>, Exception> action)
        {
            IEnumerable<SheetDTO> sheets;
            try
            {
                // ToList runs inside the try, so errors raised while the sequence is enumerated
                // are caught here and not later in the caller.
                sheets = RevitService.GetSheets().ToList();
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
                // On failure action gets null sheets and the exception, and on success it gets a
                // list and a null exception, so exactly one argument is non-null.
                action?.Invoke(null, ex);
                return Task.CompletedTask;
            }

            // action is called outside the try, so an exception thrown by the callback itself
            // reaches the caller and not ThrowException.
            action?.Invoke(sheets, null);
            return Task.CompletedTask;
        }

        public Task<IEnumerable<ScheduleDTO>> GetSchedules() => Task.FromResult(RevitService.GetSchedules());

        public Task GetPlaceOnSheetData(Action<IEnumerable<ScheduleDTO>, Exception> action)
        {
            IEnumerable<ScheduleDTO> schedules;
            try
            {
                schedules = RevitService.GetSchedules().ToList();
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
                action?.Invoke(null, ex);
                return Task.CompletedTask;
            }

            action?.Invoke(schedules, null);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Строки групп ведущей спецификации (номер, код, наименование, количество, единицы, масса) размещаются на листах
        /// </summary>
        public async Task PlaceOnSheetMainSchedule(MainScheduleInformationDTO schedule, SheetDTO firstSheet, SheetDTO nextSheet)
        {
            // Groups are flattened in order and their boundaries are dropped; for example, two
            // groups of 3 and 2 rows give 5 rows. This code is outside any try, so a null
            // schedule, group list or row faults the returned Task instead of reaching
            // ThrowException.
            ScheduleDTO scheduleData = new ScheduleDTO
            {
                Name = schedule.Name,
                Data = schedule.Groups
                    .SelectMany(group => group.Rows)
                    .Select(row => new List<string> { row.Number, row.VendorCode, row.Nomination, row.Amount.ToString(), row.Unit, row.Mass.ToString() })
                    .ToList()
            };

            await PlaceOnSheet(scheduleData, firstSheet, nextSheet);
        }

        public async Task PlaceOnSheetSchedule(ScheduleDTO schedule, SheetDTO firstSheet, SheetDTO nextSheet)
        {
            try
            {
                // The caller's DTO is changed in place: its Data is replaced with the rows read
                // from the Revit schedule of that name.
                schedule.Data = RevitService.GetDataFromSchedule(schedule.Name);
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
                return;
            }

            await PlaceOnSheet(schedule, firstSheet, nextSheet);
        }

        /// <summary>
        /// Размещает строки на листах и открывает первый созданный лист
        /// </summary>
        private async Task PlaceOnSheet(ScheduleDTO schedule, SheetDTO firstSheet, SheetDTO nextSheet)
        {
            try
            {
                FileDTO annotationFile = await DataService.GetAnnotationFileAsync();

                // OnComplete receives an int view id and switches the active view to it in a
                // second transaction, which has only an exception handler.
                RevitService.PlaceOnSheetSchedule(schedule, Path.GetFileNameWithoutExtension(annotationFile.Name), firstSheet, nextSheet, new TransactionEventDTO<int>
                {
                    OnComplete = (sender, viewId) => RevitService.ChangeActiveView(viewId, new TransactionEventDTO { OnException = EventAggregator.ThrowException }),
                    OnException = EventAggregator.ThrowException
                });
            }
            catch (Exception ex)
            {
                EventAggregator.ThrowException(this, ex);
            }
        }
    }
}
