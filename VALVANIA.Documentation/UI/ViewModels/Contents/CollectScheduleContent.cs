using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.CollectSchedule;
using VALVANIA.Documentation.UI.ViewModels.Applications;
using VALVANIA.Documentation.UI.ViewModels.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace VALVANIA.Documentation.UI.ViewModels.Contents
{
    /// <summary>
    /// Собранная ведущая спецификация: выбор групп и уровней, резерв по группам, экспорт в Excel и размещение на листах.
    /// </summary>
    public class CollectScheduleContent : ObservableObject, ICollectScheduleContent
    {
        private readonly IDomainService _domainService;
        private readonly CollectScheduleApplication _collectScheduleApplication;
        /// <summary>
        /// Must be set by SetSchedule before GetSchedule runs, since its Name and ScheduleType are
        /// read there.
        /// </summary>
        private MainScheduleInformationDTO _schedule;
        private ObservableCollection<GroupModel> _groups = new ObservableCollection<GroupModel>();
        private ObservableCollection<CheckableItem<string>> _levels = new ObservableCollection<CheckableItem<string>>();
        private ICommand _selectAllGroupsCommand;
        private ICommand _deselectAllGroupsCommand;
        private ICommand _selectAllLevelsCommand;
        private ICommand _deselectAllLevelsCommand;
        private ICommand _exportExcelCommand;
        private ICommand _placeOnSheetCommand;

        public CollectScheduleContent(IDomainService domainService, CollectScheduleApplication collectScheduleApplication)
        {
            _domainService = domainService;
            _collectScheduleApplication = collectScheduleApplication;
        }

        public ObservableCollection<GroupModel> Groups
        {
            get => _groups;
            set => SetProperty(ref _groups, value);
        }

        public ObservableCollection<CheckableItem<string>> Levels
        {
            get => _levels;
            set => SetProperty(ref _levels, value);
        }

        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public ICommand SelectAllGroupsCommand => _selectAllGroupsCommand ??= new RelayCommand(() => CheckAll(Groups, true));
        public ICommand DeselectAllGroupsCommand => _deselectAllGroupsCommand ??= new RelayCommand(() => CheckAll(Groups, false));
        public ICommand SelectAllLevelsCommand => _selectAllLevelsCommand ??= new RelayCommand(() => CheckAll(Levels, true));
        public ICommand DeselectAllLevelsCommand => _deselectAllLevelsCommand ??= new RelayCommand(() => CheckAll(Levels, false));
        public ICommand ExportExcelCommand => _exportExcelCommand ??= new RelayCommand(ExportExcel);
        public ICommand PlaceOnSheetCommand => _placeOnSheetCommand ??= new RelayCommand(PlaceOnSheet);

        public void SetSchedule(MainScheduleInformationDTO schedule)
        {
            _schedule = schedule;
            // Both lists are replaced with new items, so earlier ticks are not carried over.
            Groups = new ObservableCollection<GroupModel>(schedule.Groups.Select(group => new GroupModel { Item = group }));
            // A null level becomes "" so level-less rows share one entry. GetSchedule matches rows
            // through the same mapping.
            Levels = new ObservableCollection<CheckableItem<string>>(schedule.Groups
                .SelectMany(group => group.Rows)
                .Select(row => row.Level ?? string.Empty)
                .Distinct()
                .OrderBy(level => level)
                .Select(level => new CheckableItem<string> { Item = level }));
        }

        /// <summary>
        /// Спецификация для экспорта и размещения: отмеченные группы, строки отмеченных уровней,
        /// количество с резервом группы.
        /// </summary>
        private MainScheduleInformationDTO GetSchedule()
        {
            // With no level checked, every checked group comes out with no rows.
            var levels = Levels.Where(level => level.IsChecked).Select(level => level.Item).ToList();
            // Output groups get no Stock, because the reserve is already added into each Amount.
            return new MainScheduleInformationDTO
            {
                Name = _schedule.Name,
                ScheduleType = _schedule.ScheduleType,
                Groups = Groups
                    .Where(group => group.IsChecked)
                    .Select(group => new GroupScheduleInformationDTO
                    {
                        Name = group.Item.Name,
                        Rows = group.Item.Rows
                            .Where(row => levels.Contains(row.Level ?? string.Empty))
                            .Select(row => new RowScheduleInformationDTO
                            {
                                Number = row.Number,
                                VendorCode = row.VendorCode,
                                Nomination = row.Nomination,
                                Amount = AddStock(row.Amount, group.Stock, row.UnitType),
                                Unit = row.Unit,
                                UnitType = row.UnitType,
                                Mass = row.Mass
                            })
                            .ToList()
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// Количество с резервом по правилу таблицы окна (StockMultiConverter): штуки и упаковки
        /// округляются вверх до целого, длина и масса - до сотых, а если округление ушло вниз,
        /// к сумме добавляется 0.01 и она округляется до сотых, как окно показывает ее (f2).
        /// </summary>
        private static double AddStock(double amount, double stock, ScheduleUnitTypeEnum unitType)
        {
            // Rounding to 9 digits trims floating-point noise, so a sum that should be whole is
            // not pushed up a unit by Ceiling. Example: 4 pieces with stock 10 gives 4.4, then 5.
            double total = Math.Round(amount + amount * stock * 0.01, 9);
            switch (unitType)
            {
                case ScheduleUnitTypeEnum.Pieces:
                case ScheduleUnitTypeEnum.Packaging:
                    return Math.Ceiling(total);
                case ScheduleUnitTypeEnum.Length:
                case ScheduleUnitTypeEnum.Mass:
                    double rounded = Math.Round(total, 2);
                    // Applies only when rounding went down. Example: 12.5 m with stock 5 gives
                    // 13.125, Round gives 13.12 (to even), and 13.12 < 13.125.
                    if (rounded < total)
                    {
                        // Continuing the example, 13.125 + 0.01 = 13.135, which as decimal rounded
                        // away from zero gives 13.14.
                        rounded = (double)Math.Round((decimal)(total + 0.01), 2, MidpointRounding.AwayFromZero);
                    }
                    return rounded;
                default:
                    // Any other unit type gets the amount without the reserve.
                    return amount;
            }
        }

        private static void CheckAll<T>(IEnumerable<CheckableItem<T>> items, bool isChecked)
        {
            foreach (var item in items)
            {
                item.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// Резерв групп сохраняется в проекте и восстанавливается при следующем сборе.
        /// </summary>
        private void SaveStock()
        {
            // Every group's stock is saved, checked or not.
            _domainService.SaveStockForSchedule(Groups.Select(group => (group.Item.Name, group.Stock)).ToList());
        }

        private void ExportExcel()
        {
            // Stock is saved for all groups first, then only the filtered schedule is exported.
            SaveStock();
            _domainService.ExportSchedule(GetSchedule());
        }

        private void PlaceOnSheet()
        {
            SaveStock();
            // Does nothing unless the application has a place handler attached.
            _collectScheduleApplication.Place(GetSchedule());
        }
    }
}
