/*
 * Raw VALVANIA parameter definition: categories are plain strings, and it carries possible values;
 * IRevitService.GetVALVANIAParameters turns these into ParameterDTOs.
 */
using System;
using System.Collections.Generic;

namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class VALVANIAParameterDTO
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public IEnumerable<string> PossibleValues { get; set; }
        public IEnumerable<string> Categories { get; set; }
    }
}
