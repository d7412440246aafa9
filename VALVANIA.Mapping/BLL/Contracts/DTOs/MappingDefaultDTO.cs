/*
 * Pairs one ADSK Guid with one VALVANIA Guid as a default mapping entry.
 */
using System;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class MappingDefaultDTO
    {
        public Guid ADSK { get; set; }
        public Guid VALVANIA { get; set; }
    }
}
