using System.Collections.Generic;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.DAL.Contracts.Repositories
{
    /// <summary>
    /// Read access to one stored collection.
    /// </summary>
    public interface IRepository<T>
    {
        Task<IEnumerable<T>> GetAllAsync();
    }
}
