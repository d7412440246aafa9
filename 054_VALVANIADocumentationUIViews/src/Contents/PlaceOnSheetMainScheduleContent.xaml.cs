using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Contents
{
    /// <summary>
    /// PlaceOnSheetMainScheduleContent.xaml 的交互逻辑
    /// </summary>
    public partial class PlaceOnSheetMainScheduleContent : UserControl
    {
        public PlaceOnSheetMainScheduleContent()
        {
            // Loads the XAML layout, which is an empty grid.
            this.InitializeComponent();
        }
    }
}
