/*
 * Describes a parameter by name and Guid, with the categories it applies to as CategoryDTO
 * objects.
 */
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class ParameterDTO
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public IEnumerable<CategoryDTO> Categories { get; set; }
    }
}
