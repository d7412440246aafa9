/*
 * Gives every content contract a Fill method that takes mapping settings.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Contents
{
    public partial interface IContent
    {
        void Fill(MappingSettingDTO mappingSettings);
    }
}
