/*
 * WPF user control code-behind; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;
namespace VALVANIA.Mapping.UI.Views.Contents
{
	public partial class ConfigureMappingContent : UserControl
	{
		public ConfigureMappingContent()
		{
			InitializeComponent();
		}
	}
}
