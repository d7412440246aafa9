using System;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    /// <summary>
    /// A persisted link; CategoryId is a Guid here, unlike the integer CategoryDTO.Id.
    /// </summary>
    public class MappingSavedDTO
    {
        public bool AddToProject { get; set; }
        public Guid ParameterId { get; set; }
        public Guid CategoryId { get; set; }
        public int BindingTypeId { get; set; }
    }
}
