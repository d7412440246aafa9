using VALVANIA.Mapping.BLL.Contracts.DTOs;
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.Interfaces
{
    public interface IRevitService
    {
        IEnumerable<ParameterDTO> GetVALVANIAParameters(IEnumerable<VALVANIAParameterDTO> valvaNiaParameterDTOs);

        /// <summary>
        /// Returns only shared parameters whose Guids are not in the first list, limited to the given
        /// category ids.
        /// </summary>
        IEnumerable<ParameterDTO> GetShareParameters(IEnumerable<Guid> valvaNiaParameterGuids, IEnumerable<long> validCategories);

        CategoryDTO GetCategoryByCategoryId(long categoryId);

        IEnumerable<MappingSavedDTO> GetSavedMappings();

        /// <summary>
        /// The callbacks argument is optional and may be left null.
        /// </summary>
        void SaveMappings(IEnumerable<MappingSavedDTO> savedMappings, TransactionEventDTO transactionEventDTO = null);
    }
}
