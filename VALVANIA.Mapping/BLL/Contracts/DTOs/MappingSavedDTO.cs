using System;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    /// <summary>
    /// A persisted link; CategoryId is the category's element id value, like CategoryDTO.Id.
    /// </summary>
    public class MappingSavedDTO
    {
        public bool IsOn { get; set; }
        public Guid VALVANIA { get; set; }
        public Guid Shared { get; set; }
        public long CategoryId { get; set; }
        public int BindingTypeId { get; set; }
    }
}
