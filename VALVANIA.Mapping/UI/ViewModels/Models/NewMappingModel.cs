/*
 * Represents an unsaved mapping row: a parameter and category, an on/off toggle, and a chosen
 * shared parameter with its list of options, with IsSaved always false. Opening the drop-down
 * calls the UpdateValues callback with this row, letting the owner refresh the options before they
 * show.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Services.Localization;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
using System;
using System.Collections.ObjectModel;

namespace VALVANIA.Mapping.UI.ViewModels.Models
{
    internal class NewMappingModel : ObservableObject, IMappingControl
    {
        private readonly bool _isSaved;
        private bool _isOn;
        private ParameterDTO _sharedParameter;
        private ObservableCollection<ParameterDTO> _sharedParameterCollection;
        private bool isDropDownOpen;

        /// <summary>
        /// Assigned by the owning code; while it is null, opening the drop-down only raises the
        /// property change.
        /// </summary>
        public Action<NewMappingModel>? UpdateValues { get; set; }

        /// <summary>
        /// Plain properties: changing VALVANIAParameter or Category later does not update bindings.
        /// </summary>
        public ParameterDTO? VALVANIAParameter { get; set; }

        public CategoryDTO? Category { get; set; }

        public bool IsSaved => _isSaved;

        public bool IsOn { get => _isOn; set => SetProperty(ref _isOn, value); }

        public ParameterDTO SharedParameter { get => _sharedParameter; set => SetProperty(ref _sharedParameter, value); }

        public ObservableCollection<ParameterDTO> SharedParameterCollection { get => _sharedParameterCollection; set => SetProperty(ref _sharedParameterCollection, value); }

        public bool IsDropDownOpen
        {
            get => isDropDownOpen;
            set
            {
                SetProperty(ref isDropDownOpen, value);

                // The refresh runs after the flag is stored and only on opening; closing the
                // drop-down calls nothing.
                if (value)
                {
                    UpdateValues?.Invoke(this);
                }
            }
        }
    }
}
