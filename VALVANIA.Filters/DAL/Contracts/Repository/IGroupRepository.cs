/*
 * Repository contract for GroupOfFilterDataLayer records: it inherits create, get, update, delete
 * and count, and adds GetGroupsOfFilter, which returns the records as a list.
 */
using VALVANIA.Filters.Models.DAL.Filters;
using VALVANIA.Filters.Models.Entities.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    public interface IGroupRepository : IBaseRepository<GroupOfFilterDataLayer>
    {
        /// <summary>
        /// Метод для выборки типов фильтров
        /// </summary>
        List<GroupOfFilterDataLayer> GetGroupsOfFilter();
    }
}
