/*
 * Picks a WPF data template per item: IMappingControl items get SavedMapping or NewMapping
 * according to their IsSaved flag.
 */
using System.Windows;
using System.Windows.Controls;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
namespace VALVANIA.Mapping.UI.Views.TemplateSelectors;

public class MappingTemplateSelector : DataTemplateSelector
{
	public DataTemplate SavedMapping { get; set; }

	public DataTemplate NewMapping { get; set; }

	public override DataTemplate SelectTemplate(object item, DependencyObject container)
	{
		DataTemplate template;
		if (item is IMappingControl mappingControl)
		{
			template = mappingControl.IsSaved ? SavedMapping : NewMapping;
		}
		else
		{
			// Any item that is not an IMappingControl, null included, falls back to SavedMapping.
			template = SavedMapping;
		}
		return template;
	}
}
