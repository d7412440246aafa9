using System.Windows.Controls;
using System.Windows;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;

namespace VALVANIA.Mapping.UI.Views.TemplateSelectors
{
    /// <summary>
    /// Селекетор шаблонов содержимого
    /// </summary>
    public class ContentTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Шаблон добавления сопоставлений категорий по параметру
        /// </summary>
        public DataTemplate AddParametersByCategory { get; set; }
        /// <summary>
        /// Шаблон добавления сопоставлений параметров по параметру
        /// </summary>
        public DataTemplate AddParametersByParameter { get; set; }
        /// <summary>
        /// Шаблон сопоставления настроек
        /// </summary>
        public DataTemplate ConfigureMapping { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not IContent become null and match none of the checks below.
            IContent content = item as IContent;
            // Checks run in this order, so an item implementing several content interfaces gets
            // the first match.
            if (content is IConfigureMappingContent)
            {
                return ConfigureMapping;
            }
            if (content is IAddMappingsByCategoryContent)
            {
                return AddParametersByCategory;
            }
            if (content is IAddMappingsByParameterContent)
            {
                return AddParametersByParameter;
            }
            // Null or unrecognised items fall back to the settings template.
            return ConfigureMapping;
        }
    }
}
