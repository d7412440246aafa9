using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Contents
{
    /// <summary>
    /// PlaceOnSheetScheduleContent.xaml 的交互逻辑
    /// </summary>
    public partial class PlaceOnSheetScheduleContent : UserControl
    {
        public PlaceOnSheetScheduleContent()
        {
            // Loads the XAML layout, which is an empty grid.
            this.InitializeComponent();
        }
    }
}
