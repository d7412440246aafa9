/*
 * Holds the editable state of one filter rule: the available plugins, the chosen plugin and
 * parameter, a value field for each storage type, and color and visibility. Choosing a plugin
 * replaces Parameters with that plugin's list and selects its first entry. Choosing a parameter
 * copies its storage type into CurrentValueStorageType, which marks the value field that applies.
 * The constructor picks the first plugin and parameter. SetSettings then loads a saved rule
 * through the same setters, so their cascade runs again.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Localization.Resx;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace VALVANIA.Filters.UI.ViewModels.ViewModels
{
    public class FilterViewModel : ObservableObject
    {
        public int Id { get; }

        /// <summary>
        /// Stays -1 until SetSettings copies the id from a saved rule.
        /// </summary>
        public long FilterId { get; set; } = -1;

        private ObservableCollection<ConfigurationViewModel> _plugins;

        private ConfigurationViewModel _selectedPlugin;

        public ObservableCollection<ConfigurationViewModel> Plugins 
        { 
            get => _plugins;
            set => SetProperty(ref _plugins, value);
        }

        public ConfigurationViewModel SelectedPlugin
        {
            get
            {
                return _selectedPlugin;
            }
            set
            {
                // Runs only when the plugin really changes. A null plugin throws on the Parameters
                // read, and an empty parameter list makes First throw.
                if (SetProperty(ref _selectedPlugin, value))
                {
                    Parameters = _selectedPlugin.Parameters;
                    // Going through the setter also updates CurrentValueStorageType.
                    SelectedParameter = Parameters.First();
                }
            }
        }

        private ObservableCollection<ParameterViewModel> _parameters;

        private ParameterViewModel _selectedParameter;

        private ParameterStorageType _currentValueStorageType;

        public ObservableCollection<ParameterViewModel> Parameters
        {
            get => _parameters;
            set => SetProperty(ref _parameters, value);
        }

        public ParameterViewModel SelectedParameter
        {
            get => _selectedParameter;
            set
            {
                if (SetProperty(ref _selectedParameter, value))
                {
                    // Clearing the selection to null keeps the previous storage type.
                    if (value != null) CurrentValueStorageType = value.StorageType;
                }
            }
        }

        public ParameterStorageType CurrentValueStorageType
        {
            get => _currentValueStorageType;
            set => SetProperty(ref _currentValueStorageType, value);
        }


        /// <summary>
        /// Typed values are held as text; SetSettings fills only the field that matches the rule's
        /// storage type.
        /// </summary>
        private string _stringValue = string.Empty;

        private string _intValue = string.Empty;

        private string _doubleValue = string.Empty;

        private ObservableCollection<BoolViewModel> _boolValues;

        /// <summary>
        /// Always one of the BoolValues instances, because the constructor and SetSettings both
        /// pick from that list.
        /// </summary>
        private BoolViewModel _boolValue;

        public string StringValue
        {
            get => _stringValue;
            set => SetProperty(ref _stringValue, value);
        }

        public string IntValue
        {
            get => _intValue;
            set => SetProperty(ref _intValue, value);
        }

        public string DoubleValue
        {
            get => _doubleValue;
            set => SetProperty(ref _doubleValue, value);
        }

        public ObservableCollection<BoolViewModel> BoolValues
        {
            get => _boolValues;
            set => SetProperty(ref _boolValues, value);
        }
        
        public BoolViewModel BoolValue
        {
            get => _boolValue;
            set => SetProperty(ref _boolValue, value);
        }

        private Color _color;

        private bool _visibility;

        public Color Color
        {
            get => _color;
            set => SetProperty(ref _color, value);
        }

        public bool Visibility
        {
            get => _visibility;
            set => SetProperty(ref _visibility, value);
        }

        /// <summary>
        /// Plain auto-property: changing it raises no change notification.
        /// </summary>
        public int CopyNumber { get; set; }

        /// <summary>
        /// True until SetSettings loads a saved color.
        /// </summary>
        private bool _isColorNotSet;

        public bool IsColorNotSet
        {
            get => _isColorNotSet;
            set => SetProperty(ref _isColorNotSet, value);
        }

        public FilterViewModel(
            int id,
            IEnumerable<ConfigurationViewModel> plugins)
        {
            // The plugin sequence must not be empty, and the first plugin must have at least one
            // parameter, or a First call below throws.
            _plugins = new ObservableCollection<ConfigurationViewModel>(plugins);
            // Fields are set directly, so no notifications fire and the plugin-to-parameter
            // cascade is set up by hand here.
            _selectedPlugin = _plugins.First();
            _boolValues = new ObservableCollection<BoolViewModel>()
            {
                new BoolViewModel()
                {
                    DisplayName = Strings.FormButtonYes,
                    Value = true,
                },
                new BoolViewModel()
                {
                    DisplayName = Strings.FormButtonNo,
                    Value = false,
                },
            };

            // Defaults to the Yes option.
            _boolValue = _boolValues.First();
            _parameters = _selectedPlugin.Parameters;
            _selectedParameter = _parameters.First();
            _currentValueStorageType = _selectedParameter.StorageType;
            _color = Color.White;
            _visibility = true;
            _isColorNotSet = true;
            Id = id;
        }

        public void SetSettings(FilterRuleDTO filterRuleDTO)
        {
            // Order matters: the plugin setter swaps Parameters, so the parameter lookup must come
            // after it. Either First call throws if no prefix or id matches.
            SelectedPlugin = Plugins.First(x => x.PluginPrefix == filterRuleDTO.PluginPrefix);
            SelectedParameter = Parameters.First(x => x.ParameterId == filterRuleDTO.ParameterId);
            CopyNumber = filterRuleDTO.CopyNumber;
            Color = filterRuleDTO.Color;
            Visibility = filterRuleDTO.Visibility;
            FilterId = filterRuleDTO.FilterId;
            IsColorNotSet = false;
            // Only the field for the rule's storage type is written; the other value fields keep
            // whatever they held before.
            switch (filterRuleDTO.StorageType)
            {
                case ParameterStorageType.STRING:
                    // Throws if the stored value is not a string.
                    StringValue = (string)filterRuleDTO.ParameterValue;
                    break;
                case ParameterStorageType.INT:
                    IntValue = filterRuleDTO.ParameterValue.ToString()!;
                    break;
                case ParameterStorageType.DOUBLE:
                    // Rounds to four decimals with invariant culture, then drops trailing zeros
                    // and a bare point: 2.5 gives "2.5000", then "2.5"; 3.0 gives "3.0000", then
                    // "3."; then "3"; 1.23456 gives "1.2346".
                    DoubleValue = filterRuleDTO.ParameterValue.ToString("F4", System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0').TrimEnd('.');
                    break;
                case ParameterStorageType.BOOL:
                    // Picks the matching option instance, not a new one, so the selection binds to
                    // an item in BoolValues.
                    BoolValue = BoolValues.First(x => x.Value == Convert.ToBoolean(filterRuleDTO.ParameterValue));
                    break;
                // Any other storage type leaves all value fields unchanged.
                default:
                    break;
            }
        }
    }
}
