/*
 * View model for the mapping window that holds three content views and switches the observable
 * Content between them. Fill loads mapping settings once through the domain service, hands them to
 * each view, and shows the configure view. Until Fill succeeds or a change method runs, Content
 * stays null. The change methods only swap Content, except that returning to the configure view
 * first passes any selected pairs to it. Content and the window size raise property change
 * notifications, so a bound window follows them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Applications;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using VALVANIA.Mapping.UI.ViewModels.Contents;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Mapping.UI.ViewModels.Application
{
    public class ConfigureMappingApplication : ObservableObject, IConfigureMappingApplication
    {
        private readonly IDomainService _domainService;

        private readonly IAddMappingsByCategoryContent _addMappingsByCategory;

        private readonly IAddMappingsByParameterContent _addMappingsByParameter;

        private readonly IConfigureMappingContent _configureMapping;

        private IContent content;

        private int widthWindow;

        private int heightWindow;

        /// <summary>
        /// Takes ready-made contents and rejects any null argument with ArgumentNullException.
        /// </summary>
        public ConfigureMappingApplication(in IDomainService? domainService, IConfigureMappingContent? configureMapping,
            IAddMappingsByCategoryContent? addMappingsByCategory, in IAddMappingsByParameterContent? addMappingsByParameter)
        {
            _domainService = domainService ?? throw new ArgumentNullException($"{nameof(IDomainService)} ({nameof(domainService)}) is <null>.");

            _configureMapping = configureMapping ?? throw new ArgumentNullException($"{nameof(IConfigureMappingContent)} ({nameof(configureMapping)}) is <null>.");

            _addMappingsByCategory = addMappingsByCategory ?? throw new ArgumentNullException($"{nameof(IAddMappingsByCategoryContent)} ({nameof(addMappingsByCategory)}) is <null>.");

            _addMappingsByParameter = addMappingsByParameter ?? throw new ArgumentNullException($"{nameof(IAddMappingsByParameterContent)} ({nameof(addMappingsByParameter)}) is <null>.");
        }

        /// <summary>
        /// Creates the three contents over this application, as the window uses them.
        /// </summary>
        public ConfigureMappingApplication(IDomainService domainService)
        {
            _domainService = domainService;

            // Each content receives this instance as its application.
            _configureMapping = new ConfigureMappingContent(domainService, this);

            _addMappingsByCategory = new AddMappingsByCategoryContent(domainService, this);

            _addMappingsByParameter = new AddMappingsByParameterContent(domainService, this);
        }

        public IContent Content 
        { get => content; 
            // SetProperty raises PropertyChanged only when the new view differs from the current
            // one.
            set => SetProperty(ref content, value); 
        }

        

        public int WidthWindow
        {
            get => widthWindow; set => SetProperty(ref widthWindow, value);
        }

        public int HeightWindow
        {
            get => heightWindow; set => SetProperty(ref heightWindow, value);
        }

        /// <summary>
        /// Returns true once the views are filled and the configure view is shown.
        /// </summary>
        public bool Fill()
        {
            MappingSettingDTO mappingSetting = _domainService.GetInformation();

            // With no settings it returns false and leaves Content and every view unfilled.
            if (mappingSetting == null)
            {
                return false;
            }

            // All three views get the same settings object before the configure view is shown.
            _configureMapping.Fill(mappingSetting);

            _addMappingsByCategory.Fill(mappingSetting);

            _addMappingsByParameter.Fill(mappingSetting);

            Content = _configureMapping;

            return true;
        }

        public bool Save()
        {
            return false;
        }

        public void ChangeContentToConfigureMapping(IEnumerable<(CategoryDTO, ParameterDTO)> selectedParameters)
        {
            // Selected pairs are added only when there is at least one; null or empty input just
            // switches back without adding.
            if (selectedParameters != null && selectedParameters.Any())
            {
                _configureMapping.AddMappings(selectedParameters);

                Content = _configureMapping;

                return;
            }

            Content = _configureMapping;
        }

        /// <summary>
        /// Switches to the by-category view; it keeps whatever Fill filled in.
        /// </summary>
        public void ChangeContentToAddParametersByCategory() => Content = _addMappingsByCategory;

        /// <summary>
        /// Switches to the by-parameter view, which keeps what Fill put into it.
        /// </summary>
        public void ChangeContentToAddParametersByParameter() => Content = _addMappingsByParameter;
    }
}
