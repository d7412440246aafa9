using System.Collections.Generic;
using System.Linq;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;

namespace Documentation.BLL.Mocks
{
    /// <summary>
    /// In-memory stand-in for the project, used to run the windows without Revit: a main schedule
    /// with two groups, one placeable schedule and two title blocks. Stock values are kept in
    /// memory; the preset counts as loaded and placing changes nothing.
    /// </summary>
    public class MockRevitService : IRevitService
    {
        /// <summary>
        /// Keyed by group name. A group with no saved entry shows a stock of 0.
        /// </summary>
        private readonly Dictionary<string, double> _stocks = new Dictionary<string, double>();

        /// <summary>
        /// GroupBy keeps first-appearance order, so the groups come out as "Арматура" (rows 1 and
        /// 2), then "Трубы" (row 3).
        /// </summary>
        private readonly List<RowScheduleInformationDTO> _rows = new List<RowScheduleInformationDTO>
        {
            new RowScheduleInformationDTO { Number = "1", VendorCode = "VLV-15", Nomination = "Кран шаровой DN15", Amount = 4, Unit = "шт.", UnitType = ScheduleUnitTypeEnum.Pieces, Mass = 0.3, GroupName = "Арматура", Level = "Уровень 1" },
            new RowScheduleInformationDTO { Number = "2", VendorCode = "VLV-20", Nomination = "Кран шаровой DN20", Amount = 2, Unit = "шт.", UnitType = ScheduleUnitTypeEnum.Pieces, Mass = 0.45, GroupName = "Арматура", Level = "Уровень 2" },
            new RowScheduleInformationDTO { Number = "3", VendorCode = "PPR-20", Nomination = "Труба PPR 20", Amount = 12.5, Unit = "м", UnitType = ScheduleUnitTypeEnum.Length, Mass = 2.1, GroupName = "Трубы", Level = "Уровень 1" },
        };

        /// <summary>
        /// Always reports the preset as loaded.
        /// </summary>
        public bool IsProjectPresetLoaded(ProjectPresetDTO projectPresetDTO) => true;

        public void LoadProjectPreset(ProjectPresetDTO projectPresetDTO, TransactionEventDTO transactionEventDTO = null) { }

        /// <summary>
        /// The groups are rebuilt from the rows on every call, so stock saved earlier appears in
        /// the next result. tempDocumentFile is not read.
        /// </summary>
        public void GetDataFromMainSchedule(string tempDocumentFile, string scheduleName, TransactionEventDTO<MainScheduleInformationDTO> transactionEventDTO = null)
        {
            var schedule = new MainScheduleInformationDTO
            {
                Name = scheduleName,
                Groups = _rows.GroupBy(row => row.GroupName).Select(group => new GroupScheduleInformationDTO
                {
                    Name = group.Key,
                    Stock = _stocks.TryGetValue(group.Key, out double stock) ? stock : 0,
                    Rows = group.ToList()
                }).ToList()
            };
            // The result is delivered only through OnComplete, and synchronously. With a null
            // event or handler the data is dropped.
            transactionEventDTO?.OnComplete?.Invoke(this, schedule);
        }

        /// <summary>
        /// scheduleName is ignored. Amount.ToString uses the current culture, so 12.5 may read
        /// "12,5".
        /// </summary>
        public IEnumerable<IEnumerable<string>> GetDataFromSchedule(string scheduleName)
            => _rows.Select(row => new[] { row.Number, row.VendorCode, row.Nomination, row.Amount.ToString(), row.Unit }).ToList();

        /// <summary>
        /// A repeated name keeps the last value. The transaction event is never raised.
        /// </summary>
        public void SaveStockForVALVANIASchedule(IEnumerable<(string kpsName, double value)> stocksToSave, TransactionEventDTO transactionEventDTO = null)
        {
            foreach (var (kpsName, value) in stocksToSave)
            {
                _stocks[kpsName] = value;
            }
        }

        public IEnumerable<SheetDTO> GetSheets() => new List<SheetDTO>
        {
            new SheetDTO { Id = 101, Name = "Основная надпись : Первый лист" },
            new SheetDTO { Id = 102, Name = "Основная надпись : Следующий лист" },
        };

        /// <summary>
        /// Names must match exactly, including case. Unknown names give an empty list.
        /// </summary>
        public IEnumerable<ScheduleDTO> GetSchedules(IEnumerable<string> requiredScheduleNames)
            => GetSchedules().Where(schedule => requiredScheduleNames.Contains(schedule.Name)).ToList();

        public IEnumerable<ScheduleDTO> GetSchedules() => new List<ScheduleDTO>
        {
            new ScheduleDTO { Id = 201, Name = "VALVANIA_Спецификация" },
        };

        /// <summary>
        /// Places nothing and never raises the completion event.
        /// </summary>
        public void PlaceOnSheetSchedule(ScheduleDTO schedule, string annotationFamilyName, SheetDTO firstSheet, SheetDTO nextSheet, TransactionEventDTO<int> transactionEventDTO = null) { }

        public void ChangeActiveView(int viewId, TransactionEventDTO transactionEventDTO = null) { }
    }
}
