using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    /// <summary>
    /// The main view, which receives pairs chosen in the add views.
    /// </summary>
    public interface IConfigureMappingContent : IContent
    {
        /// <summary>
        /// Called only with a non-empty sequence of pairs.
        /// </summary>
        void AddMappings(IEnumerable<(CategoryDTO, ParameterDTO)> selectedParameters);
    }
}
