/*
 * Marks the add-by-category view; it adds no members to IContent.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    public interface IAddMappingsByCategoryContent : IContent
    {
    }
}
