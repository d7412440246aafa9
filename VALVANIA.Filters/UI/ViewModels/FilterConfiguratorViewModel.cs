using CommunityToolkit.Mvvm.Input;

using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Contracts.Interfaces;
using VALVANIA.Filters.UI.ViewModels.ViewModels;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace VALVANIA.Filters.UI.ViewModels
{
    /// <summary>
    /// Main view model of the filter configuration window: one row per configured filter.
    /// </summary>
    public class FilterConfiguratorViewModel : SemaphoreViewModelBase
    {
        private readonly IRevitService _revitService;

        private readonly ICollection<ConfigurationDTO> _configurations;

        private readonly IMessageService _messageService;

        private int _lastFilterId;

        public ObservableCollection<ConfigurationViewModel> Plugins { get; }

        public ObservableCollection<FilterViewModel> Filters { get; } = new ObservableCollection<FilterViewModel>();

        private FilterViewModel _selectedFilter;

        public FilterViewModel SelectedFilter
        {
            get => _selectedFilter;
            set => SetProperty(ref _selectedFilter, value);
        }

        public ICommand AddFilterCommand { get; }

        public ICommand DeleteFilterCommand { get; }

        public ICommand ApplyCommand { get; }

        public FilterConfiguratorViewModel(IRevitService revitService, ICollection<ConfigurationDTO> configurations, IMessageService messageService)
        {
            _revitService = revitService;
            _configurations = configurations;
            _messageService = messageService;
            // A row needs a plugin with at least one parameter (FilterViewModel calls First on
            // both), so plugins without filterable parameters are not offered.
            Plugins = new ObservableCollection<ConfigurationViewModel>(configurations
                .Select(CreatePlugin)
                .Where(plugin => plugin.Parameters.Count > 0));

            AddFilterCommand = new RelayCommand(
                () => Filters.Add(new FilterViewModel(++_lastFilterId, Plugins)),
                () => Plugins.Count > 0);
            DeleteFilterCommand = new AsyncRelayCommand(() => ExecuteWithSemaphore(DeleteFilter));
            ApplyCommand = new AsyncRelayCommand(() => ExecuteWithSemaphore(Apply));

            LoadFilters();
        }

        private ConfigurationViewModel CreatePlugin(ConfigurationDTO configuration)
        {
            var plugin = new ConfigurationViewModel(configuration);
            foreach (var parameter in _revitService.GetParametersForFilters(configuration.Categories))
            {
                plugin.Parameters.Add(new ParameterViewModel()
                {
                    ParameterId = parameter.Id,
                    ParameterName = parameter.Name,
                    StorageType = parameter.StorageType,
                });
            }
            return plugin;
        }

        /// <summary>
        /// Reads the configured filters of the document back into rows. Unique-run filters (string
        /// rule whose value is the filter name) are not configured filters and are left out.
        /// </summary>
        private void LoadFilters()
        {
            Filters.Clear();
            foreach (var filterRule in _revitService.GetExistingFilters(_configurations)
                .Where(rule => rule.StorageType != ParameterStorageType.STRING || rule.FilterName != (string)rule.ParameterValue))
            {
                var filter = new FilterViewModel(++_lastFilterId, Plugins);
                filter.SetSettings(filterRule);
                Filters.Add(filter);
            }
        }

        private Task DeleteFilter()
        {
            if (SelectedFilter != null)
            {
                // A row that was never applied has no filter in the document.
                if (SelectedFilter.FilterId > 0) _revitService.DeleteElementsEvent(new List<long> { SelectedFilter.FilterId });
                Filters.Remove(SelectedFilter);
            }
            return Task.CompletedTask;
        }

        private Task Apply()
        {
            // Rows are read back after the filters are written, so new rows get their FilterId.
            try
            {
                _revitService.CreateFiltersEvent(Filters.Select(CreateFilterRule).ToList(), LoadFilters);
            }
            catch (System.FormatException ex)
            {
                _messageService.ThrowException(this, ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The filter name is "prefix_parameter_value_copy": FilterService reads the plugin back
        /// from the text before the first "_" and the copy number from the text after the last.
        /// </summary>
        private static FilterRuleDTO CreateFilterRule(FilterViewModel filter)
        {
            var filterRule = new FilterRuleDTO()
            {
                PluginPrefix = filter.SelectedPlugin.PluginPrefix,
                ParameterId = filter.SelectedParameter.ParameterId,
                ParameterName = filter.SelectedParameter.ParameterName,
                StorageType = filter.CurrentValueStorageType,
                Color = filter.Color,
                Visibility = filter.Visibility,
                FilterId = filter.FilterId,
                CopyNumber = filter.CopyNumber,
                Categories = filter.SelectedPlugin.Categories,
            };
            string valueText = string.Empty;
            switch (filter.CurrentValueStorageType)
            {
                case ParameterStorageType.STRING:
                    filterRule.ParameterValue = filter.StringValue;
                    valueText = filter.StringValue;
                    break;
                case ParameterStorageType.INT:
                    filterRule.ParameterValue = int.Parse(filter.IntValue, CultureInfo.InvariantCulture);
                    valueText = filter.IntValue;
                    break;
                case ParameterStorageType.DOUBLE:
                    // Same culture as SetSettings uses to show the value.
                    filterRule.ParameterValue = double.Parse(filter.DoubleValue.Replace(',', '.'), CultureInfo.InvariantCulture);
                    valueText = filter.DoubleValue;
                    break;
                case ParameterStorageType.BOOL:
                    filterRule.ParameterValue = filter.BoolValue.Value;
                    valueText = filter.BoolValue.DisplayName;
                    break;
            }
            filterRule.FilterName = $"{filterRule.PluginPrefix}_{filterRule.ParameterName}_{valueText}_{filterRule.CopyNumber}";
            return filterRule;
        }
    }
}
