/*
 * Marks the add-by-parameter view; it adds no members to IContent.
 */
namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    public interface IAddMappingsByParameterContent : IContent
    {
    }
}
