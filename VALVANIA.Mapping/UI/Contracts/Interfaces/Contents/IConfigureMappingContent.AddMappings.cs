/*
 * Lets configure-mapping content take a batch of category and parameter pairs as tuples.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System.Collections.Generic;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    public partial interface IConfigureMappingContent : IContent
    {
        void AddMappings(IEnumerable<(CategoryDTO, ParameterDTO)> mappings);
    }
}
