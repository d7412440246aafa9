/*
 * Picks a WPF data template for a content item by testing, in a fixed order, which contract
 * interface the item implements and returning the matching template property assigned from XAML.
 * Anything else, including null, gets the Nullable template.
 */
using System.Windows;
using System.Windows.Controls;

using VALVANIA.Documentation.UI.Contracts.Interfaces;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.CollectSchedule;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheet;
using VALVANIA.Documentation.UI.Contracts.Interfaces.Contents.PlaceOnSheetSchedule;

namespace VALVANIA.Documentation.UI.Views.TemplateSelectors
{
    public class ContentTemplateSelector : DataTemplateSelector
    {
        #region Public and private fields, properties

        public DataTemplate CollectSchedule { get; set; }

        public DataTemplate PlaceOnSheetSchedule { get; set; }

        public DataTemplate PlaceOnSheetMainSchedule { get; set; }

        /// <summary>
        /// Returned for null and for any item matching none of the three interfaces; if it is left
        /// unset the selector returns null.
        /// </summary>
        public DataTemplate Nullable { get; set; }

        #endregion

        #region Commands

        #region SelectTemplate

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            bool containsCollectScheduleContent =
            item is ICollectScheduleContent;

            if (containsCollectScheduleContent)
            {
                return CollectSchedule;
            }

            // The main-schedule test runs before the plain schedule test, so an item implementing
            // both interfaces gets PlaceOnSheetMainSchedule; swapping the two checks would change
            // that.
            bool containsPlaceOnSheetMainScheduleContent =
            item is IPlaceOnSheetMainScheduleContent;

            if (containsPlaceOnSheetMainScheduleContent)
            {
                return PlaceOnSheetMainSchedule;
            }

            bool containsPlaceOnSheetScheduleContent =
            item is IPlaceOnSheetScheduleContent;

            if (containsPlaceOnSheetScheduleContent)
            {
                return PlaceOnSheetSchedule;
            }

            return Nullable;
        }

        #endregion

        #endregion
    }
}
