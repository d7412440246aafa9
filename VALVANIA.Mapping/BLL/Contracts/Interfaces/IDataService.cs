/*
 * Asynchronously supplies VALVANIA parameter definitions and the default ADSK-to-VALVANIA Guid
 * pairs, the same type MappingSettingDTO.DefaultMappings holds.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface IDataService
    {
        Task<IEnumerable<VALVANIAParameterDTO>> GetAllVALVANIAParameters();
        Task<IEnumerable<MappingDefaultDTO>> GetDefaultMappings();
    }
}
