/*
 * Bundles in one object every collection the mapping logic handles: parameters from shared,
 * project and VALVANIA sources, all categories and valid categories, default Guid pairs, and
 * mappings grouped as to connect, to delete, saved and not used.
 */
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class MappingSettingDTO
    {
        /// <summary>
        /// All four mapping lists use MappingDTO, so their entries have the same shape.
        /// </summary>
        public IEnumerable<MappingDTO> ForConnect { get; set; }
        public IEnumerable<MappingDTO> ForDelete { get; set; }
        public IEnumerable<ParameterDTO> SharedParameters { get; set; }
        public IEnumerable<ParameterDTO> ProjectParameters { get; set; }
        public IEnumerable<CategoryDTO> Categories { get; set; }
        public IEnumerable<MappingDefaultDTO> DefaultMappings { get; set; }
        public IEnumerable<ParameterDTO> VALVANIAParameters { get; set; }
        public IEnumerable<CategoryDTO> ValidCategories { get; set; }
        public IEnumerable<MappingDTO> SavedMappings { get; set; }
        public IEnumerable<MappingDTO> NotUsedMappings { get; set; }
    }
}
