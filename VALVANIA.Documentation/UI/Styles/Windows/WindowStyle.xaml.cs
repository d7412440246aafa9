/*
 * Gives windows styled by this resource dictionary working minimise, maximise/restore and close
 * behaviour, and keeps the max/restore button in step with the window state. Each private static
 * method is one step of a larger routine: it shares that routine's locals through ref parameters,
 * writes the next step number into d and ends by setting e. The button steps reach the window
 * through the TemplatedParent of the element passed in. The StateChanged steps find the button
 * named "MaxRestoreButton" in the window's template and change its text. Connection steps attach
 * the close handler and the StateChanged handler, and the InitializeComponent steps load the XAML
 * once.
 */
#nullable enable
namespace VALVANIA.Documentation.UI.Styles.Windows
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    public partial class WindowStyle : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private bool _contentLoaded;
        private static nint[] ICustomMarshalerReadOnlyPermissionSetEnumerator;

        /// <summary>
        /// g is an element inside the window template. Its TemplatedParent is the Window that the
        /// template is applied to, and that window is minimised.
        /// </summary>
        private static void MinimizeWindow(ref int d, ref int e, ref int f, object g)
        {
            ((Window)((FrameworkElement)g).TemplatedParent).WindowState = WindowState.Minimized;
            e = 0;
        }

        /// <summary>
        /// Connection id 1 gives (1 * 1) + 13 = 14, and any other id gives 13.
        /// </summary>
        private static void StyleConnectCheckId(ref int d, ref int e, ref int f, ref int g, ref int h, int i, object j, WindowStyle k)
        {
            int l = i;
            g = l;
            int m = g;
            h = m;
            int n = ((h == 1 ? 1 : 0) * 1) + 13;
            d = n;
        }

        private static void StateChangedExit(ref int d, ref int e, ref int f, ref Window g, ref Button h, ref bool i, object j)
        {
            e = 0;
        }

        /// <summary>
        /// Load guard: an instance already loaded goes to step 8, and one not yet loaded goes to
        /// step 9.
        /// </summary>
        private static void InitializeComponentCheckLoaded(ref int d, ref int e, ref int f, ref bool g, ref Uri h, WindowStyle i)
        {
            bool j = i._contentLoaded;
            g = j;
            int l;
            if (g)
            {
                l = 0;
            }
            else
            {
                l = 1;
            }

            int k = (l * 1) + 8;
            d = k;
        }

        private static void StyleConnectSkip(ref int d, ref int e, ref int f, ref int g, ref int h, int i, object j, WindowStyle k)
        {
            d = 15;
        }

        /// <summary>
        /// Wires the Button in the template to CloseWndButton_Click, then moves to the final step
        /// 15.
        /// </summary>
        private static void StyleConnectAttachCloseClick(ref int d, ref int e, ref int f, ref int g, ref int h, int i, object j, WindowStyle k)
        {
            ((Button)j).Click += new RoutedEventHandler(k.CloseWndButton_Click);
            d = 15;
        }

        private static void InitializeComponentSkip(ref int d, ref int e, ref int f, ref bool g, ref Uri h, WindowStyle i)
        {
            d = 10;
        }

        private static void InitializeComponentExit(ref int d, ref int e, ref int f, ref bool g, ref Uri h, WindowStyle i)
        {
            e = 0;
        }

        private static void StateChangedUpdateButton(ref int d, ref int e, ref int f, ref Window g, ref Button h, ref bool i, object j)
        {
            // The button text follows the window state: "2" while maximised and "1" in any other
            // state, minimised included.
            h.Content = g.WindowState == WindowState.Maximized ? "2" : "1";
            e = 0;
        }

        /// <summary>
        /// Toggles between Normal and Maximized. Any state other than Normal, Minimized included,
        /// becomes Normal.
        /// </summary>
        private static void MaxRestoreWindow(ref int d, ref int e, ref int f, object g)
        {
            ((Window)((FrameworkElement)g).TemplatedParent).WindowState = (((Window)((FrameworkElement)g).TemplatedParent).WindowState == WindowState.Normal) ? WindowState.Maximized : WindowState.Normal;
            e = 0;
        }

        /// <summary>
        /// Looks up "MaxRestoreButton" in the window's template. A missing element, or one that is
        /// not a Button, leaves h null and gives step 3. A Button found gives step 2.
        /// </summary>
        private static void StateChangedFindButton(ref int d, ref int e, ref int f, ref Window g, ref Button h, ref bool i, object j)
        {
            Window k = (Window)j;
            g = k;
            Button l = g.Template.FindName("MaxRestoreButton", g) as Button;
            h = l;
            bool m = h != null;
            i = m;
            int o;
            if (i)
            {
                o = 0;
            }
            else
            {
                o = 1;
            }

            int n = (o * 1) + 2;
            d = n;
        }

        private static void CloseWindow(ref int d, ref int e, ref int f, object g)
        {
            ((Window)((FrameworkElement)g).TemplatedParent).Close();
            e = 0;
        }

        /// <summary>
        /// Subscribes the window to Window_StateChanged and ends with e = 1, unlike the steps that
        /// end with 0.
        /// </summary>
        private static void ComponentConnectAttachStateChanged(ref int d, ref int e, ref int f, object g, WindowStyle h)
        {
            ((Window)g).StateChanged += new EventHandler(h.Window_StateChanged);
            e = 1;
        }

        private static void ComponentConnectSetContentLoaded(ref int d, ref int e, ref int f, WindowStyle g)
        {
            g._contentLoaded = true;
            e = 0;
        }

        private static void StyleConnectExit(ref int d, ref int e, ref int f, ref int g, ref int h, int i, object j, WindowStyle k)
        {
            e = 0;
        }

        /// <summary>
        /// The flag is raised before loading, so the guard sees this instance as loaded. The
        /// dictionary is then filled from its compiled XAML.
        /// </summary>
        private static void InitializeComponentLoad(ref int d, ref int e, ref int f, ref bool g, ref Uri h, WindowStyle i)
        {
            i._contentLoaded = true;
            Uri j = new Uri("/VALVANIA.Documentation.UI.Styles;V0.1.0.5;component/windows/windowstyle.xaml", UriKind.Relative);
            h = j;
            Application.LoadComponent(i, h);
            e = 0;
        }

        static WindowStyle()
        {
            FileSystemSecurityDenyOnlyPrimarySid();
        }
    }
}
