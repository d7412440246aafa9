/*
 * Shows a one-button notice owned by the window behind the given handle, whose text is a title and
 * a message joined by two separators. Escape and OK both just close it.
 */
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows;
using System.Media;

namespace VALVANIA.Mapping.UI.Views.ViewAlerts
{
    /// <summary>
    /// Логика взаимодействия для WarningView.xaml
    /// </summary>
    public partial class WarningView : Window
    {
        public WarningView(string title, string warning, IntPtr owner)
        {
            InitializeComponent();

            Rect workingArea = SystemParameters.WorkArea;

            // A handle with no HwndSource gives null, and the notice then opens without an owner.
            Owner = HwndSource.FromHwnd(owner)?.RootVisual as Window;

            TextBlockWarning.Text = title + Translation.Separator + Translation.Separator + warning;

            SoundPlayer player = new SoundPlayer();
            player.Play();
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Marking Tab as handled stops it from moving keyboard focus inside the notice.
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        private void Window_Initialized(object sender, EventArgs e)
        {
            // Registered on the window itself, this preview handler sees keys pressed in any child
            // control before that control does.
            AddHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(Window_PreviewKeyDown));
        }
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
