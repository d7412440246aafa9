using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Contents;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Applications
{
    /// <summary>
    /// Window flow: Load once, then switch between the main view and the two add views.
    /// </summary>
    public interface IConfigureMappingApplication : IApplication
    {
        bool Load();

        bool Save();

        void NewContentByParameter();

        void NewContentByCategory();

        /// <summary>
        /// Returns to the main view, adding any chosen category-parameter pairs.
        /// </summary>
        void NewContentByCategory(IEnumerable<(CategoryDTO, ParameterDTO)> selectedParameters);
    }
}
