/*
 * Code-behind for the filter settings window: it binds the window to its view model, can be owned
 * by a native window handle, and lets each filter's colour button open the Windows Forms colour
 * dialog to write the picked colour back to that filter's view model.
 */
using System;
using System.Windows;
using System.Windows.Interop;

using VALVANIA.Filters.UI.Contracts.Views;
using VALVANIA.Filters.UI.ViewModels;
using VALVANIA.Filters.UI.ViewModels.ViewModels;

namespace VALVANIA.Filters.UI.Views
{
    /// <summary>
    /// Окно настройки фильтров
    /// </summary>
    public partial class FilterConfiguratorWindow : Window, IView
    {
        public FilterConfiguratorWindow(FilterConfiguratorViewModel viewModel)
        {
            InitializeComponent();
            // XAML bindings resolve against this view model.
            DataContext = viewModel;
        }

        /// <inheritdoc/>
        public void SetOwner(IntPtr intPtr)
        {
            // Revit's main window is no WPF window, so it is set as the native owner.
            new WindowInteropHelper(this).Owner = intPtr;
        }

        private void ColorButton_Click(object sender, RoutedEventArgs e)
        {
            // The button must sit in a FilterViewModel item template; any other DataContext makes
            // this cast throw.
            var filter = (FilterViewModel)((FrameworkElement)sender).DataContext;
            // The dialog opens on the filter's current colour and is disposed when the handler
            // ends.
            using var colorDialog = new System.Windows.Forms.ColorDialog() { Color = filter.Color };
            // Cancelling leaves both the colour and the not-set flag unchanged.
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filter.Color = colorDialog.Color;
                // The flag is cleared only after an actual pick.
                filter.IsColorNotSet = false;
            }
        }
    }
}
