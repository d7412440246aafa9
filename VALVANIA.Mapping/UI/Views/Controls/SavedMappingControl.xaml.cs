/*
 * WPF user control code-behind; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;
namespace VALVANIA.Mapping.UI.Views.Controls
{
	public partial class SavedMappingControl : UserControl
	{
		public SavedMappingControl()
		{
			InitializeComponent();
		}
	}
}
