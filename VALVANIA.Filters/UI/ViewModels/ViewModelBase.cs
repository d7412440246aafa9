/*
 * Base for observable view models, with optional X and Y positions that start as null.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace VALVANIA.Filters.UI.ViewModels
{
    public class ViewModelBase : ObservableObject
    {
        public double? PositionX { get; set; } = default;

        public double? PositionY { get; set; } = default;
    }
}
