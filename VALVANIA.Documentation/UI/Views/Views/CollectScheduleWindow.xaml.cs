using System;
using System.Windows;
using System.Windows.Interop;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Applications;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Views;

namespace VALVANIA.Documentation.UI.Views.Views
{
    /// <summary>
    /// Окно показывает содержимое своего приложения; закрывается по запросу агрегатора событий.
    /// </summary>
    public partial class CollectScheduleWindow : Window, ICollectScheduleView
    {
        private readonly IEventAggregator _eventAggregator;

        public CollectScheduleWindow(nint ownerHandle, ICollectScheduleApplication application, IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _eventAggregator = eventAggregator;
            DataContext = application;
            Title = Translation.ViewWindowNameCollectSchedule;

            // The native owner is set in the constructor, before the window is shown.
            SetOwner(ownerHandle);

            // Removed in Window_Closed so the aggregator does not keep a closed window alive.
            _eventAggregator.OnCloseCollectScheduleView += Aggregator_OnClose;
        }

        private void Aggregator_OnClose(object sender, EventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The show notification is sent only once the window is loaded.
            _eventAggregator.CollectScheduleViewShow(this, EventArgs.Empty);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Unsubscribes before announcing the close, so handlers of that notification cannot
            // route a close request back to this window.
            _eventAggregator.OnCloseCollectScheduleView -= Aggregator_OnClose;
            _eventAggregator.CollectScheduleViewClose(this, EventArgs.Empty);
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
