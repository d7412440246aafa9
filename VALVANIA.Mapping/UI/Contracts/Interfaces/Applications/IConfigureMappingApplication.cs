using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Applications
{
    /// <summary>
    /// Window flow: Fill once, then switch between the main view and the two add views.
    /// </summary>
    public interface IConfigureMappingApplication : IApplication
    {
        bool Save();

        void ChangeContentToAddParametersByParameter();

        void ChangeContentToAddParametersByCategory();

        /// <summary>
        /// Returns to the main view, adding any chosen category-parameter pairs.
        /// </summary>
        void ChangeContentToConfigureMapping(IEnumerable<(CategoryDTO, ParameterDTO)> selectedParameters);
    }
}
