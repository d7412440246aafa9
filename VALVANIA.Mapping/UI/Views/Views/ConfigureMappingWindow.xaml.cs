using VALVANIA.Mapping.UI.Contracts.Interfaces.Applications;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Views;
using System.Windows.Interop;
using System.Windows;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using System;
using System.Windows.Input;
using System.ComponentModel;

namespace VALVANIA.Mapping.UI.Views.Views
{
    /// <summary>
    /// Логика взаимодействия для ConfigureMappingWindow.xaml
    /// </summary>
    public partial class ConfigureMappingWindow : Window, IConfigureMappingView
    {
        /// <summary>
        /// Ссылка на приложение
        /// </summary>
        private readonly IApplication _application;
        /// <summary>
        /// Агрегатор событий
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public ConfigureMappingWindow(IntPtr owner, IConfigureMappingApplication application, IEventAggregator eventAggregator)
        {
            InitializeComponent();
            SetOwner(owner);
            _application = application;
            _eventAggregator = eventAggregator;
            DataContext = application;
            _eventAggregator.OnWindowClose += Aggregator_OnWindowClose;
        }
        /// <summary>
        /// Показ через интерфейс: окно сначала заполняется
        /// </summary>
        void IView.Show() => Aggregator_OnShow(this, EventArgs.Empty);
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Unsubscribing on close stops the aggregator from keeping a reference to this window
            // and calling back into it after it is gone.
            _eventAggregator.OnWindowClose -= Aggregator_OnWindowClose;
        }
        private void Aggregator_OnWindowClose(object sender, EventArgs e)
        {
            // Only a loaded window is closed, so the broadcast is ignored while this window has
            // never been displayed.
            if (IsLoaded)
            {
                Close();
            }
        }
        private void Aggregator_OnShow(object sender, EventArgs e)
        {
            // When Fill reports false, the window stays hidden and no WindowShow event is raised.
            bool isFilled = _application.Fill();
            if (isFilled == false)
            {
                return;
            }
            Show();
            _eventAggregator.WindowShow(this, EventArgs.Empty);
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Tab is swallowed so focus cannot move between controls with the keyboard.
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <inheritdoc/>
        public IntPtr WindowHandle
        {
            get
            {
                // The handle is zero until the window's native source has been created, for
                // example by Show.
                return new WindowInteropHelper(this).Handle;
            }
        }
        /// <inheritdoc/>
        public new bool? ShowDialog()
        {
            return base.ShowDialog();
        }
        /// <inheritdoc/>
        public void SetOwner(IntPtr windowHandle)
        {
            // With a zero or foreign handle, FromHwnd gives null and the window opens without an
            // owner instead of throwing.
            Owner = HwndSource.FromHwnd(windowHandle)?.RootVisual as Window;
        }
        /// <inheritdoc/>
        public IntPtr GetIntPtr() => WindowHandle;
        /// <inheritdoc/>
        public void ShowAndHide()
        {
            // The window is created and shown, then hidden at once, so it can be shown again.
            Show();
            Hide();
        }
    }
}
