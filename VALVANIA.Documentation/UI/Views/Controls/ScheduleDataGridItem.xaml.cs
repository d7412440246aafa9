/*
 * A user control that exposes one bindable Stock dependency property, stored through the WPF
 * property system, beside its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Controls
{
    /// <summary>
    /// ScheduleDataGridItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScheduleDataGridItem : UserControl
    {
        /// <summary>
        /// Registered as object with an empty-string default, so an unbound Stock reads as ""
        /// rather than null.
        /// </summary>
        public static readonly DependencyProperty StockProperty = DependencyProperty.Register("Stock", typeof(object), typeof(ScheduleDataGridItem), new PropertyMetadata(string.Empty));

        public object Stock
        {
            get { return this.GetValue(StockProperty); }
            set { this.SetValue(StockProperty, value); }
        }

        public ScheduleDataGridItem()
        {
            this.InitializeComponent();
        }
    }
}
