/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace VALVANIA.Documentation.UI.Views.Contents
{
    /// <summary>
    /// NullableContent.xaml 的交互逻辑
    /// </summary>
    public partial class NullableContent : UserControl
    {
        public NullableContent()
        {
            this.InitializeComponent();
        }
    }
}
