/*
 * Builds a bindable view of one plugin configuration from its DTO, copying the name, prefix and
 * categories, and starts with an empty parameter list for callers to fill.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using VALVANIA.Filters.BLL.Contracts.DomainDTO;

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VALVANIA.Filters.UI.ViewModels.ViewModels
{
    public class ConfigurationViewModel : ObservableObject
    {        
        public string PluginName { get; set; }

        public string PluginPrefix { get; set; }

        public ICollection<int> Categories { get; set; }

        public ObservableCollection<ParameterViewModel> Parameters { get; set; } = default!;

        public ConfigurationViewModel(ConfigurationDTO configurationDTO)
        {
            PluginName = configurationDTO.PluginName;
            PluginPrefix = configurationDTO.PluginPrefix;
            // Holds the DTO's own collection reference, so changes made through either object are
            // seen by both.
            Categories = configurationDTO.Categories;
            // Must be filled before a FilterViewModel uses this plugin, since it calls First on
            // this list.
            Parameters = new ObservableCollection<ParameterViewModel>();
        }
    }
}
