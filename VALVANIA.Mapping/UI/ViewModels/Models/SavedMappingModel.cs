/*
 * Represents an already saved mapping row: IsSaved is fixed at true, and only the IsOn toggle
 * raises change notifications, so reassigning the parameters or category later won't refresh
 * bindings.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Services.Localization;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;

namespace VALVANIA.Mapping.UI.ViewModels.Models
{
    internal class SavedMappingModel : ObservableObject, IMappingControl
    {
        private readonly bool _isSaved = true;
        private bool _isOn;

        public ParameterDTO? VALVANIAParameter { get; set; }

        public ParameterDTO? SharedParameter { get; set; }

        public CategoryDTO? Category { get; set; }

        public bool IsSaved => _isSaved;

        public bool IsOn { get => _isOn; set => SetProperty(ref _isOn, value); }
    }
}
