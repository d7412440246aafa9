/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Contents
{
    /// <summary>
    /// CollectScheduleContent.xaml 的交互逻辑
    /// </summary>
    public partial class CollectScheduleContent : UserControl
    {
        public CollectScheduleContent()
        {
            this.InitializeComponent();
        }
    }
}
