/*
 * Single-button warning window built like DialogView: the constructor fills in the title and
 * message and ties the window to a native owner handle, and initialization plays a sound and
 * queues focus onto the message. Every key is swallowed; only Escape, like the OK button, closes
 * the window.
 */
using System.Media;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows.Threading;

namespace VALVANIA.Documentation.UI.Views.ViewAlerts
{
    public partial class WarningView : Window
    {
        #region Public and private fields, properties, constructor

        public WarningView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the text under the title, owned by the given native window (Revit's main window).
        /// </summary>
        public WarningView(string title, string text, IntPtr owner) : this()
        {
            Title = title;
            TextBlockWarning.Text = text;
            // The native handle becomes this window's owner, so the warning stays above that
            // window.
            new WindowInteropHelper(this).Owner = owner;
        }

        #endregion

        #region Commands

        #region Window_Initialized

        private void Window_Initialized(object sender, EventArgs e)
        {
            SoundPlayer player = new SoundPlayer();
            player.Play();

            IntPtr mainWindowPtr = new WindowInteropHelper(this).Handle;
            HwndSource mainWindowSrc = HwndSource.FromHwnd(mainWindowPtr);

            if (mainWindowSrc?.RootVisual is Window mainWindow)
            {
                Owner = mainWindow;
            }

            // Focus is deferred to Input priority so the message receives it once the window is
            // ready.
            Dispatcher.BeginInvoke(DispatcherPriority.Input,
                new Action(delegate ()
                {
                    TextBlockWarning.Focus();

                }));
        }

        #endregion

        #region Window_PreviewKeyDown

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handling every key here blocks Tab navigation and keeps keys from pressing OK.
            e.Handled = true;

            bool containsEscape =
            e.Key == Key.Escape;

            if (containsEscape)
            {
                Close();
                return;
            }

            bool containsTab =
            e.Key == Key.Tab;

            if (containsTab)
            {
                return;
            }
        }

        #endregion

        #region ButtonOK_Click

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // No DialogResult is set, so a ShowDialog call returns false.
            Close();
        }

        #endregion

        #endregion
    }
}
