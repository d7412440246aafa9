/*
 * Code-behind for a user control whose constructor does nothing but load its XAML-defined layout.
 */
using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Controls
{
    /// <summary>
    /// ScheduleDataGridControl.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleDataGridControl : UserControl
    {
        public ScheduleDataGridControl()
        {
            InitializeComponent();
        }
    }
}
