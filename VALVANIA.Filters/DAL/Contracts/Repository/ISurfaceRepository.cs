using VALVANIA.Filters.Models.DAL.Filters;
using VALVANIA.Filters.Models.Entities.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Lists surfaces either in full or filtered by group. The filter takes the GroupsOfFilters
    /// entity type rather than the data-layer model, so callers pass the entity value.
    /// </summary>
    public interface ISurfaceRepository : IBaseRepository<FilterSurfaceDataLayer>
    {
        /// <summary>
        /// Метод для получения всех поверхностей
        /// </summary>
        List<FilterSurfaceDataLayer> GetSurfaces();

        /// <summary>
        /// Метод для получения поверхностей по определенной группе
        /// </summary>
        /// <param name="group">Группа, соответствующая поверхности</param>
        /// <returns>Список поверхностей</returns>
        List<FilterSurfaceDataLayer> GetSurfacesByGroup(GroupsOfFilters group);
    }
}
