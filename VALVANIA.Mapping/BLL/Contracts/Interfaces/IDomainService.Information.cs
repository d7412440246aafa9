/*
 * Adds the member returning mapping settings for the current localization.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public partial interface IDomainService
    {
        MappingSettingDTO GetInformation();
    }
}
