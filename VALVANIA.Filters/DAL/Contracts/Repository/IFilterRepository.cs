/*
 * Gives FilterDataLayer records only the inherited base repository operations and adds nothing.
 */
using VALVANIA.Filters.Models.DAL.Filters;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    public interface IFilterRepository : IBaseRepository<FilterDataLayer>
    {

    }
}
