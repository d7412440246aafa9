using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.ViewModels.Constrains;
using VALVANIA.Mapping.UI.ViewModels.Models;

namespace VALVANIA.Mapping.UI.ViewModels.Contents
{
    public class AddMappingsByParameterContent : ObservableObject, IAddMappingsByParameterContent
    {
        #region Private properties
        private readonly IDomainService _domainService;
        private readonly ConfigureMappingApplication _configureMappingApplication;
        #endregion

        #region Commands
        public ICommand SortCategoriesCommand { get; private set; }
        public ICommand AddMappingsCommand { get; private set; }
        public ICommand BackToConfigureMappingCommand { get; private set; }
        #endregion

        #region Properties
        #region Private Members
        private ObservableCollection<CheckableItem<CategoryDTO>> _categoryCollection;
        private ObservableCollection<ParameterDTO> _parameterCollection;
        private ParameterDTO _parameter;
        #endregion
        #region Public Members

        public ObservableCollection<CheckableItem<CategoryDTO>> CategoryCollection
        {
            get => _categoryCollection;
            set => SetProperty(ref _categoryCollection, value, nameof(CategoryCollection));
        }

        public ObservableCollection<ParameterDTO> ParameterCollection
        {
            get => _parameterCollection;
            set => SetProperty(ref _parameterCollection, value, nameof(ParameterCollection));
        }

        public ParameterDTO Parameter
        {
            get => _parameter;
            set
            {
                SetProperty(ref _parameter, value, nameof(Parameter));

                // Replacing the parameter rebuilds the category items, so any checks belonging to
                // the old parameter are lost. A null parameter yields an empty collection rather
                // than null, which keeps the commands able to enumerate it.
                CategoryCollection = Parameter is not null ?
                    new( Parameter.Categories.Select( c => new CheckableItem<CategoryDTO>(c) ) ) : new();
            }
        }
        #endregion
        #endregion

        public AddMappingsByParameterContent(IDomainService domainService, ConfigureMappingApplication configureMappingApplication)
        {
            _domainService = domainService;
            _configureMappingApplication = configureMappingApplication;

            // Flips the ordering. A list not already ascending by name is sorted ascending, and an
            // ascending one is reversed to descending. For example, C,A,B becomes A,B,C and then
            // C,B,A. Empty and single-item lists count as ascending.
            SortCategoriesCommand = new RelayCommand(
    () =>
    {
        IEnumerable<string> currentCategoryNames = CategoryCollection.Select(c => c.Item.Name);
        IEnumerable<string> orderedCategoryNames = currentCategoryNames.OrderBy(n => n);
        bool needToOrganize = !currentCategoryNames.SequenceEqual(orderedCategoryNames);
        if (needToOrganize)
        {
            // Assigning a new collection raises the change notification for the view. The existing
            // items are kept, so checked states stay as they were.
            CategoryCollection = new ObservableCollection<CheckableItem<CategoryDTO>>(CategoryCollection.OrderBy(p => p.Item.Name));
        }
        else
        {
            CategoryCollection = new ObservableCollection<CheckableItem<CategoryDTO>>(CategoryCollection.OrderByDescending(p => p.Item.Name));
        }
    });

            AddMappingsCommand = new RelayCommand(
    () =>
    {
        // Each checked category is paired with the current parameter and handed to the mapping
        // setup.
        _configureMappingApplication.ChangeContentToConfigureMapping(
            CategoryCollection.Where(p => p.IsChecked).Select(
                (checkableCategory) => (checkableCategory?.Item, Parameter)));
        // Clearing the checks means a later visit starts with nothing selected.
        CategoryCollection.ToList().ForEach(item => item.IsChecked = false);
    });

            BackToConfigureMappingCommand = new RelayCommand(
    () =>
    {
        // Passing null returns to the setup without adding mappings.
        _configureMappingApplication.ChangeContentToConfigureMapping(null);
        CategoryCollection.ToList().ForEach(item => item.IsChecked = false);
    });

            // Parameters are shown sorted by name. The first is selected by default, and an empty
            // source leaves Parameter null and the category list empty.
            ParameterCollection = new ObservableCollection<ParameterDTO>(_domainService.VALVANIAParameters.OrderBy(p => p.Name));
            Parameter = ParameterCollection.FirstOrDefault();
        }
    }
}
