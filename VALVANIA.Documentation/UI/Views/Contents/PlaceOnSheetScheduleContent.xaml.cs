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
            // Loads the XAML layout: the sheet choices and the place and cancel buttons.
            this.InitializeComponent();
        }
    }
}
