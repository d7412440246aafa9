/*
 * A view model that lists the parameters of one chosen category as checkable items, lets the user
 * flip their name order, and passes the checked ones to the mapping configuration content. Fill
 * has to run first: it loads every parameter and the valid categories, then selects the first
 * category, and that setter builds the visible list. Apply hands on the checked items and Cancel
 * hands on null. Both then clear the check marks on the items still shown.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using VALVANIA.Mapping.UI.ViewModels.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.ViewModels.Contents
{
    public class AddMappingsByCategoryContent : ObservableObject, IAddMappingsByCategoryContent
    {
        #region Fields
        private readonly IDomainService _domainService;
        private readonly ConfigureMappingApplication _configureMappingApplication;
        /// <summary>
        /// Full parameter list loaded by Fill, which the Category setter filters by category id.
        /// </summary>
        private IEnumerable<ParameterDTO> _allParameterCollection;

        private ObservableCollection<CategoryDTO> _categoryCollection;
        private CategoryDTO _category;
        /// <summary>
        /// A new collection is assigned on each category change and each sort, so bindings see a
        /// changed property rather than reordered items.
        /// </summary>
        private ObservableCollection<CheckableItem<ParameterDTO>> _parameterCollection;
        #endregion

        #region ExposedProperties
        #endregion

        #region Constructor
        public AddMappingsByCategoryContent(IDomainService domainService, ConfigureMappingApplication configureMappingApplication)
        {
            _domainService = domainService;
            _configureMappingApplication = configureMappingApplication;

            ApplyCommand = new RelayCommand(Apply);
            // FilterCommand runs SortParameters, which flips the name order and removes no items.
            FilterCommand = new RelayCommand(SortParameters);
            CancelCommand = new RelayCommand(Cancel);
        }
        #endregion

        #region Properties
        public CategoryDTO Category
        {
            get => _category;
            set
            {
                SetProperty(ref _category, value);
                // Runs even when the same category is set again, so any change of category
                // rebuilds the list with every box unchecked and drops any name sort. A null
                // category gives an empty list. Before Fill has run, a non-null
                // category would hit an unloaded parameter list.
                ParameterCollection = _category == null ? new ObservableCollection<CheckableItem<ParameterDTO>>() :
                                                          new ObservableCollection<CheckableItem<ParameterDTO>>(_allParameterCollection.Where(i => i.Categories.Any(j => j.Id == _category.Id)).Select(i => new CheckableItem<ParameterDTO>(i, false)));
            }
        }
        public ObservableCollection<CheckableItem<ParameterDTO>> ParameterCollection
        {
            get => _parameterCollection;
            private set => SetProperty(ref _parameterCollection, value);
        }
        public ObservableCollection<CategoryDTO> CategoryCollection
        {
            get => _categoryCollection;
            private set => SetProperty(ref _categoryCollection, value);
        }
        #endregion

        #region Commands
        public ICommand ApplyCommand { get; set; }
        public ICommand FilterCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        #endregion

        #region Methods
        public void Fill(MappingSettingDTO mappingSetting)
        {
            // Parameters are sorted by name here, so each category's list starts out ascending and
            // the first sort flips it to descending.
            _allParameterCollection = new ObservableCollection<ParameterDTO>(mappingSetting.VALVANIAParameters.OrderBy(i => i.Name));
            CategoryCollection = new ObservableCollection<CategoryDTO>(mappingSetting.ValidCategories.OrderBy(i => i.Name));
            // With no valid categories this gives null, and the setter then leaves an empty
            // parameter list.
            Category = CategoryCollection.FirstOrDefault();
        }
        private void Apply()
        {
            // Each checked item is paired with the currently selected Category, in the order the
            // list is shown.
            _configureMappingApplication.ChangeContentToConfigureMapping(ParameterCollection.Where(i => i.IsChecked).Select(i => (Category, i?.Item)));
            // The items stay in place and are only unchecked, so the category and the sort order
            // are kept.
            ParameterCollection.ToList().ForEach(i => i.IsChecked = false);
        }
        private void SortParameters()
        {
            IEnumerable<string> names = ParameterCollection.Select(i => i.Item.Name);
            IEnumerable<string> sortedNames = names.OrderBy(i => i);
            // Unless the names already run ascending, the list is sorted ascending, otherwise
            // descending. For example, B,A becomes A,B and then B,A. An empty or one-item list
            // always takes the descending branch, which leaves it unchanged.
            if (!names.SequenceEqual(sortedNames))
                ParameterCollection = new ObservableCollection<CheckableItem<ParameterDTO>>(ParameterCollection.OrderBy(i => i.Item.Name));
            else
                ParameterCollection = new ObservableCollection<CheckableItem<ParameterDTO>>(ParameterCollection.OrderByDescending(i => i.Item.Name));
        }
        public void Cancel()
        {
            // Null tells the mapping configuration content that nothing was chosen.
            _configureMappingApplication.ChangeContentToConfigureMapping(null);
            ParameterCollection.ToList().ForEach(i => i.IsChecked = false);
        }
        #endregion
    }
}
