using VALVANIA.Filters.Models.DAL.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Adds a listing of packages. It returns the same model type as the base CRUD operations.
    /// </summary>
    public interface IPackageRepository : IBaseRepository<FilterPackageDataLayer>
    {
        /// <summary>
        /// Метод для получения всех упаковок
        /// </summary>
        List<FilterPackageDataLayer> GetPackages();
    }
}
