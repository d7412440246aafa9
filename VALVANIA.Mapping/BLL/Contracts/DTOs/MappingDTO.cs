/*
 * Links a shared parameter to a VALVANIA parameter within one category, with an on/off flag.
 */
namespace VALVANIA.Mapping.BLL.Contracts.DTOs
{
    public class MappingDTO
    {
        public ParameterDTO SharedParameter { get; set; }
        public ParameterDTO VALVANIAParameter { get; set; }
        public CategoryDTO Category { get; set; }
        public bool IsOn { get; set; }
    }
}
