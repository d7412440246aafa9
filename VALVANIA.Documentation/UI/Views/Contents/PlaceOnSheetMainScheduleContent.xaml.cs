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
            // Loads the XAML layout: the sheet choices and the place and cancel buttons.
            this.InitializeComponent();
        }
    }
}
