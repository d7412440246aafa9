/*
 * Pairs a display label with the bool value it stands for.
 */
namespace VALVANIA.Filters.UI.ViewModels.ViewModels
{
    public class BoolViewModel
    {
        public string DisplayName { get; set; } = default!;

        public bool Value { get; set; } = default!;
    }
}
