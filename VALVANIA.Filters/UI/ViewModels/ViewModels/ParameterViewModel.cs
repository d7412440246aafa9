/*
 * Describes one plugin parameter: the numeric id that saved rules are matched by, its key, its
 * display name and its storage type.
 */
using VALVANIA.Filters.BLL.Contracts.Enums;

namespace VALVANIA.Filters.UI.ViewModels.ViewModels
{
    public class ParameterViewModel
    {
        public long ParameterId { get; set; }
        public string ParameterKey { get; set; } = default!;
        public string ParameterName { get; set; } = default!;
        public ParameterStorageType StorageType { get; set; }
    }
}
