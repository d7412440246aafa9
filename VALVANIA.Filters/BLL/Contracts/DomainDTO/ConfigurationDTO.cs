using System.Collections.Generic;

namespace VALVANIA.Filters.BLL.Contracts.DomainDTO
{
    /// <summary>
    /// Конфигурация плагина, элементы которого отмечаются префиксом
    /// </summary>
    public class ConfigurationDTO
    {
        public string PluginName { get; set; }

        public string PluginPrefix { get; set; }

        /// <summary>
        /// Категории (BuiltInCategory) фильтров плагина
        /// </summary>
        public ICollection<int> Categories { get; set; }

        public IEnumerable<int> AdditionalCategories { get; set; }
    }
}
