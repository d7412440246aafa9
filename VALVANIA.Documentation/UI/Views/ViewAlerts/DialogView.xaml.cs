/*
 * Modal yes/no alert window: the constructor sets the title and message and parents the window to
 * a native handle, initialization plays a sound and defers focus to the message. Keyboard input is
 * swallowed except Escape, which closes the window; Yes sets DialogResult to true, while No or
 * Escape simply close it, so ShowDialog returns false.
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
    public partial class DialogView : Window
    {
        #region Public and private fields, properties, constructor

        public DialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the text under the title, owned by the given native window (Revit's main window).
        /// </summary>
        public DialogView(string title, string text, IntPtr owner) : this()
        {
            Title = title;
            TextBlockWarning.Text = text;
            // WindowInteropHelper lets a raw window handle own this WPF window, keeping it above
            // that window.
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

            // The null-conditional test stops this step from throwing when no HwndSource exists
            // for the handle; Owner then keeps whatever the constructor set.
            if (mainWindowSrc?.RootVisual is Window mainWindow)
            {
                Owner = mainWindow;
            }

            // Focus is queued at Input priority so it runs after the window has finished loading
            // rather than during initialization.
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
            // Marking every key handled in the preview phase keeps all keys, Enter and Space
            // included, from reaching the buttons.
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

        #region ButtonYes_Click

        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and makes ShowDialog return true.
            DialogResult = true;
        }

        #endregion

        #region ButtonNo_Click

        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #endregion
    }
}
