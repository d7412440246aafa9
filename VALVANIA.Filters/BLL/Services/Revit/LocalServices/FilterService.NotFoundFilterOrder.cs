using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Services.Revit.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices
{
    internal partial class FilterService
    {
        /// <summary>
        /// Filters higher in the view's list take precedence, so the plugin filters are moved below
        /// the not-found filter: each is removed and added again at the end with its settings.
        /// </summary>
        private void SetNotFoundFilterInOrder(View view, ICollection<ConfigurationDTO> pluginConfigurations)
        {
            var pluginFilterIds = GetExistingFilterElements(pluginConfigurations).Select(x => x.Id.InvariantValue()).ToList();
            var filtersToMove = view.GetOrderedFilters().Where(x => pluginFilterIds.Contains(x.InvariantValue())).ToList();
            foreach(var filterId in filtersToMove)
            {
                var overrides = view.GetFilterOverrides(filterId);
                var visibility = view.GetFilterVisibility(filterId);
                var enabled = view.GetIsFilterEnabled(filterId);
                view.RemoveFilter(filterId);
                view.AddFilter(filterId);
                view.SetFilterOverrides(filterId, overrides);
                view.SetFilterVisibility(filterId, visibility);
                view.SetIsFilterEnabled(filterId, enabled);
            }
        }
    }
}
