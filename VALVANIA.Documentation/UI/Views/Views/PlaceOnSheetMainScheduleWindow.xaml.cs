using System;
using System.Windows;
using System.Windows.Interop;
using System.Collections.Generic;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Views;

namespace VALVANIA.Documentation.UI.Views.Views
{
    /// <summary>
    /// Окно показывает содержимое своего приложения; закрывается по запросу агрегатора событий.
    /// </summary>
    public partial class PlaceOnSheetMainScheduleWindow : Window, IPlaceOnSheetMainSheduleView
    {
        private readonly IEventAggregator _eventAggregator;

        public PlaceOnSheetMainScheduleWindow(nint ownerHandle, IPlaceOnSheetMainScheduleApplication application, IEventAggregator eventAggregator, string documentTitle = null, IEnumerable<SheetDTO> sheets = null)
        {
            InitializeComponent();

            _eventAggregator = eventAggregator;
            DataContext = application;
            // Only null gives the bare name. An empty title still gets the " - " suffix.
            Title = documentTitle == null ? Translation.ViewWindowNamePlaceOnSheetMainSchedule : Translation.ViewWindowNamePlaceOnSheetMainSchedule + " - " + documentTitle;

            // Null leaves the application's sheets unchanged. Otherwise they replace what the
            // content holds before the window is shown.
            if (sheets != null)
            {
                application.SetSheets(sheets);
            }

            // The native owner is set in the constructor, before the window is shown.
            SetOwner(ownerHandle);

            // Removed in Window_Closed so the aggregator does not keep a closed window alive.
            _eventAggregator.OnClosePlaceOnSheetMainScheduleView += Aggregator_OnClose;
        }

        private void Aggregator_OnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The show notification is sent only once the window is loaded.
            _eventAggregator.PlaceOnSheetMainScheduleViewShow(this, EventArgs.Empty);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unsubscribes before announcing the close, so handlers of that notification cannot
            // route a close request back to this window.
            _eventAggregator.OnClosePlaceOnSheetMainScheduleView -= Aggregator_OnClose;
            _eventAggregator.PlaceOnSheetMainScheduleViewClose(this, EventArgs.Empty);
        }

        public void SetOwner(IntPtr intPtr)
        {
            // The owner is a native window (Revit's main window), so it is set through the interop helper.
            new WindowInteropHelper(this).Owner = intPtr;
        }

        /// <summary>
        /// Zero until the window's native handle has been created.
        /// </summary>
        public IntPtr GetIntPtr() => new WindowInteropHelper(this).Handle;
    }
}
