/*
 * Presents a schedule and two sheet lists so the user can choose a first sheet and a following
 * sheet, and then places the schedule on them through the domain service. A caller supplies the
 * data with SetSchedule and SetSheets. SetSheets keeps earlier choices by name or picks defaults.
 * MoveFirstSheetCommand passes the three chosen values to IDomainService.PlaceOnSheetMainSchedule
 * and closes the view through the event aggregator, while GoBackCommand only closes it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheet;
using VALVANIA.Documentation.UI.ViewModels.Applications;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace VALVANIA.Documentation.UI.ViewModels.Contents
{
    public class PlaceOnSheetMainScheduleContent : ObservableObject, IPlaceOnSheetMainScheduleContent
    {
        private readonly IDomainService _domainService;
        private readonly PlaceOnSheetMainScheduleApplication _placeOnSheetMainScheduleApplication;
        private ICommand _goBackCommand;
        private ICommand _moveFirstSheetCommand;
        private MainScheduleInformationDTO _schedule;
        private ObservableCollection<SheetDTO> _firstSheetCollection;
        private SheetDTO _firstSheet;
        private ObservableCollection<SheetDTO> _nextSheetCollection;
        private SheetDTO _nextSheet;
        public MainScheduleInformationDTO Schedule
        {
            get => _schedule;
            set => SetProperty(ref _schedule, value);
        }
        public ObservableCollection<SheetDTO> FirstSheetCollection
        {
            get => _firstSheetCollection;
            set => SetProperty(ref _firstSheetCollection, value);
        }
        public SheetDTO FirstSheet { get => _firstSheet; set => SetProperty(ref _firstSheet, value); }

        public ObservableCollection<SheetDTO> NextSheetCollection
        {
            get => _nextSheetCollection;
            set => SetProperty(ref _nextSheetCollection,value);
        }        
        public SheetDTO NextSheet { get => _nextSheet; set => SetProperty(ref _nextSheet, value); }

        /// <summary>
        /// Starts the schedule and both collections as empty, non-null objects, so bindings have
        /// something to read before SetSchedule and SetSheets are called.
        /// </summary>
        public PlaceOnSheetMainScheduleContent(IDomainService domainService, PlaceOnSheetMainScheduleApplication placeOnSheetMainScheduleApplication)
        {
            _domainService = domainService;
            _placeOnSheetMainScheduleApplication = placeOnSheetMainScheduleApplication;
            _schedule = new MainScheduleInformationDTO();
            _firstSheetCollection = new ObservableCollection<SheetDTO>();
            _nextSheetCollection = new ObservableCollection<SheetDTO>();
        }

        /// <summary>
        /// Each command is created on first access and the same instance is returned after that.
        /// </summary>
        public ICommand GoBackCommand => _goBackCommand ??= new RelayCommand(GoBack);
        public ICommand MoveFirstSheetCommand => _moveFirstSheetCommand ??= new RelayCommand(MoveFirstSheet);

        public void SetSchedule(MainScheduleInformationDTO schedule)
        {
            Schedule = schedule;
        }

        /// <summary>
        /// Replaces both lists with the given sheets sorted by Name. It keeps each earlier choice
        /// if a sheet with the same name is still present. Otherwise it picks the single sheet, or
        /// the first sheet whose name holds a fixed substring. For example, if sheets B and A
        /// arrive and the old first sheet was named B, the new B is chosen. An empty input leaves
        /// both lists empty and both choices null.
        /// </summary>
        public void SetSheets(IEnumerable<SheetDTO> sheets)
        {
            // The old choices are saved before they are cleared, because the lookups below need
            // their names.
            SheetDTO oldFirstSheet = _firstSheet;
            SheetDTO oldNextSheet = _nextSheet;
            // The choices are cleared before the collections are swapped, so they never point at
            // items from the old lists.
            NextSheet = null;
            FirstSheet = null;
            // This query is deferred and runs once for each collection, so each list gets its own
            // sorted copy.
            IEnumerable<SheetDTO> sortedSheets = sheets.OrderBy(x => x.Name);
            FirstSheetCollection = new ObservableCollection<SheetDTO>(sortedSheets);
            NextSheetCollection = new ObservableCollection<SheetDTO>(sortedSheets);
            // Matching is by Name and not by reference, because the new lists hold the newly
            // supplied objects.
            if (oldFirstSheet != null)
            {
                FirstSheet = _firstSheetCollection.FirstOrDefault(x => x.Name == oldFirstSheet.Name);
            }
            // The chosen sheets are set through the properties, so bound views show them.
            if (_firstSheet == null)
            {
                if (_firstSheetCollection.Count == 1)
                {
                    FirstSheet = _firstSheetCollection.First();
                }
                else if (_firstSheetCollection.Count > 1)
                {
                    // Names are lowercased first, so the substring match ignores case. If no name
                    // matches, FirstSheet stays null.
                    FirstSheet = _firstSheetCollection.FirstOrDefault(x => x.Name.ToLowerInvariant().Contains("перв"));
                }
            }
            // Same restore-then-default steps as for the first sheet, using a different substring.
            if (oldNextSheet != null)
            {
                NextSheet = _nextSheetCollection.FirstOrDefault(x => x.Name == oldNextSheet.Name);
            }
            if (_nextSheet == null)
            {
                if (_nextSheetCollection.Count == 1)
                {
                    NextSheet = _nextSheetCollection.First();
                }
                else if (_nextSheetCollection.Count > 1)
                {
                    NextSheet = _nextSheetCollection.FirstOrDefault(x => x.Name.ToLowerInvariant().Contains("след"));
                }
            }
        }
       
        private void MoveFirstSheet()
        {
            // The schedule and both sheets must all be set. If any is missing, an error dialog is
            // shown and the view stays open.
            if (_schedule == null || _firstSheet == null || _nextSheet == null)
            {
                _domainService.MessageServise.ShowDialogMessage("Error");
                return;
            }
            // The view is closed only after placement is requested, and it passes this instance as
            // the sender.
            _domainService.PlaceOnSheetMainSchedule(_schedule,_firstSheet, _nextSheet);
            _domainService.EventAggregator.ClosePlaceOnSheetMainScheduleView(this, EventArgs.Empty);
        }
        private void GoBack()
        {
            _domainService.EventAggregator.ClosePlaceOnSheetMainScheduleView(this, EventArgs.Empty);
        }
    }
}
