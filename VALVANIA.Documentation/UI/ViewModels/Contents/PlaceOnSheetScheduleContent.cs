/*
 * Holds the user's choices for placing a schedule onto output sheets: a schedule, a first sheet
 * and a next sheet, each picked from its own sorted observable collection. The host fills the
 * lists through SetSchedules and SetSheets. These keep an earlier pick when its name is still
 * present and otherwise preselect a default. ResolveCommand passes the three picks to the domain
 * service and then asks the event aggregator to close the view. Cancel, CancelCommand and Dispose
 * only raise that close request.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using System.Linq;
using System.Windows.Input;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheetSchedule;
using VALVANIA.Documentation.UI.ViewModels.Applications;

namespace VALVANIA.Documentation.UI.ViewModels.Contents;

/// <summary>
/// Представляет класс, реализующий логику UI-содержимого, опрелеяющего данные, 
/// необходимые для размещения задания по спецификации в коллекцию листов вывода на лист.
/// </summary>
public class PlaceOnSheetScheduleContent : ObservableObject, IPlaceOnSheetScheduleContent, IContent, IDisposable
{
    private readonly PlaceOnSheetScheduleApplication _placeOnSheetScheduleApplication;
    private readonly IDomainService _domainService;
    private ScheduleDTO? _schedule;
    private SheetDTO? _firstSheet;
    private SheetDTO? _nextSheet;
    /// <summary>
    /// In this class the three collections start empty and are only ever replaced as a whole, so
    /// each refill raises one property change.
    /// </summary>
    private ObservableCollection<ScheduleDTO> _scheduleCollection;
    private ObservableCollection<SheetDTO> _firstSheetCollection;
    private ObservableCollection<SheetDTO> _nextSheetCollection;

    /// <summary>
    /// Инициализирует экземпляр класса <see cref="PlaceOnSheetScheduleContent"/>
    /// </summary>
    /// <param name="domainService"> Cервиса доменного слоя, необходимый для работы контента.
    /// доменного слоя. </param>
    /// <param name="placeOnSheetScheduleApplication"> Приложение, необходимое для работы контента. </param>
    public PlaceOnSheetScheduleContent(IDomainService domainService, PlaceOnSheetScheduleApplication placeOnSheetScheduleApplication)
    {
        _domainService = domainService;
        _placeOnSheetScheduleApplication = placeOnSheetScheduleApplication;

        _scheduleCollection = [];
        _firstSheetCollection = [];
        _nextSheetCollection = [];
    }

    /// <summary>
    /// Выбранный пользователем первый лист.
    /// </summary>
    public SheetDTO? FirstSheet
    {
        get => _firstSheet;
        set => SetProperty(ref _firstSheet, value);
    }

    public SheetDTO? NextSheet
    {
        get => _nextSheet;
        set => SetProperty(ref _nextSheet, value);
    }

    public ScheduleDTO? Schedule
    {
        get => _schedule;
        set => SetProperty(ref _schedule, value);
    }

    public ObservableCollection<ScheduleDTO> ScheduleCollection
    {
        get => _scheduleCollection;
        set => SetProperty(ref _scheduleCollection, value);
    }

    public ObservableCollection<SheetDTO> FirstSheetCollection
    {
        get => _firstSheetCollection;
        set => SetProperty(ref _firstSheetCollection, value);
    }

    public ObservableCollection<SheetDTO> NextSheetCollection
    {
        get => _nextSheetCollection;
        set => SetProperty(ref _nextSheetCollection, value);
    }

    /// <summary>
    /// Команда добавления задания по спецификации точек учета в коллекцию листов вывода.
    /// </summary>
    public ICommand? ResolveCommand => _resolveCommand ??= new RelayCommand(() =>
    {
        // All three picks are required; if any is null, an error dialog is shown and nothing is
        // placed or closed.
        if (Schedule is null || FirstSheet is null || NextSheet is null)
        {
            _domainService.MessageServise.ShowDialogMessage("Error");
            return;
        }
        _domainService.PlaceOnSheetSchedule(Schedule, FirstSheet, NextSheet);
        _domainService.EventAggregator.ClosePlaceOnSheetScheduleView(this, EventArgs.Empty);
    });

    /// <summary>
    /// The command is created lazily on first access and reused after that.
    /// </summary>
    private ICommand? _resolveCommand;

    public ICommand? CancelCommand => _cancelCommand ??= new RelayCommand(Cancel);

    private ICommand? _cancelCommand;

    /// <summary>
    /// Вызывается приложением перед завершением работы контента в ходе закрытия окна.
    /// </summary>
    public void Cancel()
    {
        _domainService.EventAggregator.ClosePlaceOnSheetScheduleView(this, EventArgs.Empty);
    }

    public void SetSchedules(IEnumerable<ScheduleDTO> schedules)
    {
        // Sorting by Name fixes the display order, and the default picks below rely on it, because
        // FirstOrDefault takes the earliest match in that order.
        var items = schedules.OrderBy(n => n.Name);
        var oldSchedule = _schedule;
        // The selection is cleared before the list is swapped, so a DTO from the old list is never
        // left selected.
        Schedule = null;
        ScheduleCollection = new ObservableCollection<ScheduleDTO>(items);
        if (oldSchedule is not null)
        {
            // Matching is by Name, not by reference, because the new list holds different DTO
            // instances.
            Schedule = _scheduleCollection.FirstOrDefault(s => s.Name == oldSchedule.Name);
            // For example, with an old pick "A" and new input "B", "A", the list sorts to "A",
            // "B"; "A" is found and the defaults are skipped.
            if (_schedule is not null)
            {
                return;
            }
        }
        // With no restored pick, a single item is chosen outright. With several, the first whose
        // lowercased name contains "valvania" is chosen, or none if no name matches.
        if (_scheduleCollection.Count == 1)
        {
            Schedule = _scheduleCollection.First();
        }
        else if (_scheduleCollection.Count > 1)
        {
            Schedule = _scheduleCollection.FirstOrDefault(s => s.Name.ToLowerInvariant().Contains("valvania"));
        }
    }

    public void SetSheets(IEnumerable<SheetDTO> sheets)
    {
        // The ordered query is enumerated twice below, once per collection. This yields two
        // separate lists with the same sorted items, so picking in one does not change the other.
        var items = sheets.OrderBy(n => n.Name);
        var oldFirstSheet = _firstSheet;
        var oldNextSheet = _nextSheet;

        NextSheet = null;
        FirstSheet = null;
        FirstSheetCollection = new ObservableCollection<SheetDTO>(items);
        NextSheetCollection = new ObservableCollection<SheetDTO>(items);

        if (oldFirstSheet is not null)
        {
            FirstSheet = _firstSheetCollection.FirstOrDefault(sheet => sheet.Name == oldFirstSheet.Name);
        }
        // The first sheet falls back to defaults when it had no previous pick or its name is gone.
        // Unlike SetSchedules, this does not return, because the next sheet must still be
        // resolved.
        if (_firstSheet is null)
        {
            if (_firstSheetCollection.Count == 1)
            {
                FirstSheet = _firstSheetCollection.First();
            }
            else if (_firstSheetCollection.Count > 1)
            {
                // With several sheets, the first name containing "перв" after lowercasing wins; if
                // none matches, FirstSheet stays null.
                FirstSheet = _firstSheetCollection.FirstOrDefault(sheet => sheet.Name.ToLowerInvariant().Contains("перв"));
            }
        }

        if (oldNextSheet is not null)
        {
            NextSheet = _nextSheetCollection.FirstOrDefault(sheet => sheet.Name == oldNextSheet.Name);
            if (_nextSheet is not null)
            {
                // A restored next sheet ends the method and skips its defaults.
                return;
            }
        }
        if (_nextSheetCollection.Count == 1)
        {
            NextSheet = _nextSheetCollection.First();
        }
        else if (_nextSheetCollection.Count > 1)
        {
            // The same rule as for the first sheet applies, using the substring "след".
            NextSheet = _nextSheetCollection.FirstOrDefault(sheet => sheet.Name.ToLowerInvariant().Contains("след"));
        }
    }

    public void Dispose()
    {
        // Disposing raises the same close request as Cancel.
        _domainService.EventAggregator.ClosePlaceOnSheetScheduleView(this, EventArgs.Empty);
    }
}
