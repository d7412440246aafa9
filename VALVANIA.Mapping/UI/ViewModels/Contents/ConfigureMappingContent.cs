/*
 * Backs a mapping editor in which each row links a VALVANIA parameter and a category to a shared
 * parameter. Fill must run first. It stores the default mappings and the sorted parameter and
 * category lists, and it builds the saved rows; AddMappings, the order commands and the apply
 * command all read what it sets. AddMappings appends new rows whose shared-parameter choices are
 * narrowed to the row's category and to parameters not already used in that category, preselecting
 * a default when one fits. ApplySettings turns complete rows into saved DTOs, closes the window
 * and hands them to the event aggregator and the domain service, while the order commands toggle
 * between ascending and descending sorts on one column.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.ViewModels.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace VALVANIA.Mapping.UI.ViewModels.Contents
{
    public class ConfigureMappingContent : ObservableObject, IConfigureMappingContent
    {
        private readonly IDomainService _domainService;
        private readonly ConfigureMappingApplication _configureMappingApplication;

        private ObservableCollection<IMappingControl> _mappingCollection;

        public ConfigureMappingContent(IDomainService domainService, ConfigureMappingApplication configureMappingApplication)
        {
            _domainService = domainService;
            _configureMappingApplication = configureMappingApplication;

            // Both apply commands run the same ApplySettings, the reset command calls the
            // application's Fill rather than this class's, and AddedByCompanyCheck switches to the
            // add-by-parameter content.
            AddMapingCommand = new RelayCommand(AddParametersByCategory);
            AddedByCompanyCheck = new RelayCommand(AddParametersByParameter);
            ApplyPersonalSettingCommand = new RelayCommand(ApplySettings);
            ApplyCompanySettingCommand = new RelayCommand(ApplySettings);
            ResetCompanySettingCommand = new RelayCommand(() => _configureMappingApplication.Fill());
            OrderByVALVANIACommand = new RelayCommand(OrderByIsOn);
            OrderBySubscriptionParameterCommand = new RelayCommand(OrderByVALVANIAParameter);
            OrderBySharedParameterCommand = new RelayCommand(OrderBySharedParameter);
            OrderByCategoryCommand = new RelayCommand(OrderByCategory);
            OrderByCustomCommand = new RelayCommand(OrderByIsSaved);
            // The generic command passes the bound row to DeleteMappings, which ignores a null
            // argument.
            DeleteMappingsCommand = new RelayCommand<IMappingControl>(DeleteMappings);
        }

        public ICommand AddMapingCommand { get; set; }

        public ICommand ApplyPersonalSettingCommand { get; set; }

        public ICommand ApplyCompanySettingCommand { get; set; }

        public ICommand ResetCompanySettingCommand { get; set; }

        public ICommand OrderByVALVANIACommand { get; set; }

        public ICommand OrderBySubscriptionParameterCommand { get; set; }

        public ICommand OrderBySharedParameterCommand { get; set; }

        public ICommand OrderByCategoryCommand { get; set; }

        public ICommand OrderByCustomCommand { get; set; }

        public ICommand AddedByCompanyCheck { get; set; }

        public ICommand DeleteMappingsCommand { get; set; }

        /// <summary>
        /// These lookup sources are set only by Fill and are null until then; AddMappings calls
        /// FirstOrDefault on them, which throws on a null source, so Fill must come first.
        /// </summary>
        private IEnumerable<MappingDefaultDTO> _defaultMappings { get; set; }

        private IEnumerable<ParameterDTO> _valvaNiaParameters { get; set; }

        private IEnumerable<ParameterDTO> _sharedParameters { get; set; }

        private IEnumerable<CategoryDTO> _validCategories { get; set; }

        public ObservableCollection<IMappingControl> MappingCollection
        {
            get => _mappingCollection;
            set => SetProperty(ref _mappingCollection, value);
        }

        /// <summary>
        /// Replaces the whole list with saved rows sorted by VALVANIA name; the backing field is
        /// set directly, so the change is raised by hand below.
        /// </summary>
        public void Fill(MappingSettingDTO mappingSetting)
        {
            _mappingCollection = new ObservableCollection<IMappingControl>();

            _defaultMappings = mappingSetting.DefaultMappings;
            // The ordered lists are stored as deferred LINQ queries over the DTO's collections, so
            // each later enumeration sorts again and sees those collections as they are at that
            // time.
            _valvaNiaParameters = mappingSetting.VALVANIAParameters.OrderBy(p => p.Name);
            _sharedParameters = mappingSetting.SharedParameters.OrderBy(p => p.Name);
            _validCategories = mappingSetting.ValidCategories.OrderBy(p => p.Name);

            foreach (MappingDTO mapping in mappingSetting.SavedMappings.OrderBy(p => p.VALVANIAParameter.Name))
            {
                _mappingCollection.Add(new SavedMappingModel()
                {
                    IsOn = mapping.IsOn,
                    Category = mapping.Category,
                    VALVANIAParameter = mapping.VALVANIAParameter,
                    SharedParameter = mapping.SharedParameter
                });
            }

            OnPropertyChanged(nameof(MappingCollection));
        }

        private void ApplySettings()
        {
            // A row without a shared parameter makes the user confirm; declining cancels the whole
            // apply, and accepting lets the filter below drop such rows.
            if (_mappingCollection.Any(c => c.SharedParameter == null))
            {
                if (!_domainService.MessageServise.ShowDialog(Translation.FormDialogMessageUnspecifiedSettings))
                {
                    return;
                }
            }

            // Rows lacking a category are dropped as well, without any prompt. Both queries are
            // deferred, so each consumer that enumerates mappingSavedDTOs rebuilds the DTOs from
            // the current row list.
            IEnumerable<MappingDTO> mappingDTOs = _mappingCollection.Where(c => c.SharedParameter != null && c.Category != null).Select(c => new MappingDTO()
            {
                IsOn = c.IsOn,
                VALVANIAParameter = c.VALVANIAParameter,
                SharedParameter = c.SharedParameter,
                Category = c.Category
            });
            // The saved form keeps only identifiers: the VALVANIA and shared parameter Guids and
            // the category Id.
            IEnumerable<MappingSavedDTO> mappingSavedDTOs = mappingDTOs.Select(c => new MappingSavedDTO()
            {
                IsOn = c.IsOn,
                VALVANIA = c.VALVANIAParameter.Guid,
                Shared = c.SharedParameter.Guid,
                CategoryId = c.Category.Id
            });

            _domainService.EventAggregator.WindowClose(this, EventArgs.Empty);
            _domainService.EventAggregator.AddMappings(this, mappingSavedDTOs);

            _domainService.RefreshMappings(mappingSavedDTOs);
        }

        private void DeleteMappings(IMappingControl mapping)
        {
            if (mapping != null)
            {
                _mappingCollection.Remove(mapping);
            }
        }

        public void AddMappings(IEnumerable<(CategoryDTO, ParameterDTO)> mappings)
        {
            foreach ((CategoryDTO, ParameterDTO) mapping in mappings)
            {
                // Category and VALVANIA parameter are resolved by Id and Guid against the lists
                // from Fill, so the row holds those instances; either one is null when nothing
                // matches.
                CategoryDTO category = _validCategories.FirstOrDefault(c => c.Id == mapping.Item1.Id);
                ParameterDTO valvaniaParameter = _valvaNiaParameters.FirstOrDefault(p => p.Guid == mapping.Item2.Guid);
                // A default mapping is looked up by the VALVANIA parameter only, not by category.
                MappingDefaultDTO defaultMapping = _defaultMappings.FirstOrDefault(m => m.VALVANIA == mapping.Item2.Guid);
                ParameterDTO sharedParameter = null;

                if (defaultMapping != null)
                {
                    // The ADSK Guid of the default mapping is matched against shared parameter
                    // Guids; sharedParameter stays null when there is no default or no match.
                    sharedParameter = _sharedParameters.FirstOrDefault(p => p.Guid == defaultMapping.ADSK);
                }

                // The full shared list given here is replaced straight away by the UpdateValues
                // call below.
                NewMappingModel newMapping = new NewMappingModel()
                {
                    IsOn = true,
                    Category = category,
                    VALVANIAParameter = valvaniaParameter,
                    SharedParameterCollection = new ObservableCollection<ParameterDTO>(_sharedParameters)
                };

                // UpdateValues rebuilds newMapping's choice list for the row passed in. The list
                // is first emptied and stays empty for a null model. Otherwise it holds the shared
                // parameters assigned to the model's category, minus those already chosen by other
                // rows of that category. Example: if another category-5 row uses G1, a new
                // category-5 row is offered every category-5 shared parameter except G1.
                newMapping.UpdateValues = model =>
                {
                    newMapping.SharedParameterCollection = new ObservableCollection<ParameterDTO>();

                    if (model == null)
                    {
                        return;
                    }

                    // exeptParameters is deferred, so it is evaluated again against the current
                    // rows for each candidate tested below.
                    IEnumerable<Guid> exeptParameters = _mappingCollection
                        .Where(m => m != model && m.Category.Id == model.Category.Id)
                        .Where(m => m.SharedParameter != null)
                        .Select(m => m.SharedParameter.Guid);
                    IEnumerable<ParameterDTO> sharedParameters = _sharedParameters
                        .Where(p => p.Categories.Select(c => c.Id).Contains(model.Category.Id))
                        .Where(p => !exeptParameters.Contains(p.Guid));

                    newMapping.SharedParameterCollection = new ObservableCollection<ParameterDTO>(sharedParameters);
                };
                // At this first call the new row is not yet in _mappingCollection, so only the
                // rows already present exclude parameters.
                newMapping.UpdateValues(newMapping);
                // The default is preselected only if it survived the filter; with no default, the
                // Guid is compared with null, which never matches, and the row is left without a
                // shared parameter.
                newMapping.SharedParameter = newMapping.SharedParameterCollection.FirstOrDefault(p => p.Guid == sharedParameter?.Guid);

                _mappingCollection.Add(newMapping);
            }
        }

        private void OrderByCategory()
        {
            // Sorting toggles on each press: if the category names are not already in ascending
            // order the rows are sorted ascending, otherwise descending. Example: names B, A
            // become A, B, and a second press gives B, A. Assigning MappingCollection swaps in a
            // new collection and raises the change notification.
            IEnumerable<string> names = _mappingCollection.Select(c => c.Category.Name);
            IEnumerable<string> orderedNames = names.OrderBy(n => n);

            if (!names.SequenceEqual(orderedNames))
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderBy(c => c.Category.Name));
            }
            else
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderByDescending(c => c.Category.Name));
            }
        }

        private void OrderByIsOn()
        {
            // Order is first by IsOn (false before true), then by name; the rows are compared to
            // decide whether the list is already in that order. Example: rows (on "A", off "B")
            // become (off "B", on "A").
            IEnumerable<IMappingControl> orderedRows = _mappingCollection.OrderBy(c => c.IsOn).ThenBy(c => c.VALVANIAParameter.Name);

            if (!_mappingCollection.SequenceEqual(orderedRows))
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderBy(c => c.IsOn).ThenBy(c => c.VALVANIAParameter.Name));
            }
            else
            {
                // When the rows are already in that order, on rows come first instead, with names
                // still ascending inside each group.
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderByDescending(c => c.IsOn).ThenBy(c => c.VALVANIAParameter.Name));
            }
        }

        private void OrderByIsSaved()
        {
            // This is the same toggle as OrderByIsOn, keyed on IsSaved: unsaved rows (false) come
            // first, and when already so ordered, saved rows lead.
            IEnumerable<IMappingControl> orderedRows = _mappingCollection.OrderBy(c => c.IsSaved).ThenBy(c => c.VALVANIAParameter.Name);

            if (!_mappingCollection.SequenceEqual(orderedRows))
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderBy(c => c.IsSaved).ThenBy(c => c.VALVANIAParameter.Name));
            }
            else
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderByDescending(c => c.IsSaved).ThenBy(c => c.VALVANIAParameter.Name));
            }
        }

        private void OrderByVALVANIAParameter()
        {
            IEnumerable<string> names = _mappingCollection.Select(c => c.VALVANIAParameter.Name);
            IEnumerable<string> orderedNames = names.OrderBy(n => n);

            // The names are compared with the default string ordering, so an ascending list
            // switches to descending and any other order switches to ascending.
            if (!names.SequenceEqual(orderedNames))
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderBy(c => c.VALVANIAParameter.Name));
            }
            else
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderByDescending(c => c.VALVANIAParameter.Name));
            }
        }

        private void OrderBySharedParameter()
        {
            // Rows without a shared parameter yield null names, which the default string comparer
            // places before any name, so they lead in ascending order and trail in descending
            // order.
            IEnumerable<string> names = _mappingCollection.Select(c => c.SharedParameter?.Name);
            IEnumerable<string> orderedNames = names.OrderBy(n => n);

            if (!names.SequenceEqual(orderedNames))
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderBy(c => c.SharedParameter?.Name));
            }
            else
            {
                MappingCollection = new ObservableCollection<IMappingControl>(_mappingCollection.OrderByDescending(c => c.SharedParameter?.Name));
            }
        }

        private void AddParametersByCategory()
        {
            // Both add commands do nothing here except ask the application object to change the
            // content.
            _configureMappingApplication.ChangeContentToAddParametersByCategory();
        }

        private void AddParametersByParameter()
        {
            _configureMappingApplication.ChangeContentToAddParametersByParameter();
        }
    }
}
