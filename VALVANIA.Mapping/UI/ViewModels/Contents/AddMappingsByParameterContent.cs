/*
 * Lets the user select a parameter and check some of its categories, then hands the chosen pairs
 * to the configure-mapping content. Fill loads the parameters sorted by name and selects the first
 * one. Each assignment to Parameter rebuilds CategoryCollection from that parameter's categories.
 * The sort command flips the categories between ascending and descending name order. The add and
 * back commands both call ChangeContentToConfigureMapping on the shared application object and
 * then uncheck every category.
 */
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
        #region Public Members
        private ObservableCollection<CheckableItem<CategoryDTO>> _categoryCollection;

        public ObservableCollection<CheckableItem<CategoryDTO>> CategoryCollection
        {
            get => _categoryCollection;
            set => SetProperty(ref _categoryCollection, value, nameof(CategoryCollection));
        }

        private ObservableCollection<ParameterDTO> _parameterCollection;

        public ObservableCollection<ParameterDTO> ParameterCollection
        {
            get => _parameterCollection;
            set => SetProperty(ref _parameterCollection, value, nameof(ParameterCollection));
        }

        private ParameterDTO _parameter;

        public ParameterDTO Parameter
        {
            get => _parameter;
            set
            {
                SetProperty(ref _parameter, value, nameof(Parameter));

                // This runs after SetProperty even when the value is unchanged, so reassigning the
                // same parameter still replaces every wrapper with a new one. A null parameter
                // yields an empty list rather than null, which the commands' Select and ToList
                // calls need.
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

            SortCategoriesCommand = new RelayCommand(
    () =>
    {
        IEnumerable<string> currentCategoryNames = CategoryCollection.Select(c => c.Item.Name);
        IEnumerable<string> orderedCategoryNames = currentCategoryNames.OrderBy(n => n);
        // Example: names C, A, B are not ascending, so they are sorted to A, B, C. Pressing again
        // finds them already ascending and reverses them to C, B, A, so the command toggles.
        bool needToOrganize = !currentCategoryNames.SequenceEqual(orderedCategoryNames);
        if (needToOrganize)
        {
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
        // Only checked rows are passed, each paired with the currently selected Parameter as a
        // tuple.
        _configureMappingApplication.ChangeContentToConfigureMapping(
            CategoryCollection.Where(p => p.IsChecked).Select(
                (checkableCategory) => (checkableCategory?.Item, Parameter)));
        CategoryCollection.ToList().ForEach(item => item.IsChecked = false);
    });

            BackToConfigureMappingCommand = new RelayCommand(
    () =>
    {
        // Passes null in place of pairs, but still resets the checks like the add command does.
        _configureMappingApplication.ChangeContentToConfigureMapping(null);
        CategoryCollection.ToList().ForEach(item => item.IsChecked = false);
    });
        }

        public void Fill(MappingSettingDTO mappingSetting)
        {
            // Throws if mappingSetting is null. With no parameters, Parameter becomes null and the
            // setter leaves CategoryCollection empty.
            ParameterCollection = new ObservableCollection<ParameterDTO>(mappingSetting.VALVANIAParameters.OrderBy(p => p.Name));
            Parameter = ParameterCollection.FirstOrDefault();
        }
    }
}
