/*
 * Exposes a mapping control's category, its VALVANIA and shared parameters, a settable on flag and
 * a read-only saved flag.
 */
using VALVANIA.Mapping.BLL.Contracts.DTOs;

namespace VALVANIA.Mapping.UI.Contracts.Interfaces.Controls
{
    public interface IMappingControl
    {
        bool IsSaved { get; }
        bool IsOn { get; set; }
        ParameterDTO VALVANIAParameter { get; set; }
        ParameterDTO SharedParameter { get; set; }
        CategoryDTO Category { get; set; }
    }
}
