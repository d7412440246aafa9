using VALVANIA.Filters.Models.DAL.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Adds a listing of filter types alongside the base operations, using the same model type.
    /// </summary>
    public interface IFilterTypeRepository : IBaseRepository<FilterTypeDataLayer>
    {
        /// <summary>
        /// Метод для получения типов фильтров
        /// </summary>
        List<FilterTypeDataLayer> GetFilterTypes();
    }
}
