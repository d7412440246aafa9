/*
 * Shows a yes/no question built from a title and text, owned by the window behind the given
 * handle. The caller reads the answer from ShowDialog, which is true only after the Yes button.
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
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : Window
    {
        public DialogView(string title, string warning, IntPtr owner)
        {
            InitializeComponent();


            Rect workingArea = SystemParameters.WorkArea;

            // A handle with no HwndSource gives null, so the dialog then opens without an owner.
            Owner = HwndSource.FromHwnd(owner)?.RootVisual as Window;

            TextBlockWarning.Text = title + Translation.Separator + warning;

            SoundPlayer player = new SoundPlayer();
            player.Play();
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Tab as handled keeps it from moving keyboard focus between the controls.
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
        private void Window_Initialized(object sender, EventArgs e)
        {
            AddHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(Window_PreviewKeyDown));
        }
        private void ButtonNo_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so Escape and No
            // both count as a refusal.
            Close();
        }
        private void ButtonYes_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
