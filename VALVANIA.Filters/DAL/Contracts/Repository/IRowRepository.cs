using VALVANIA.Filters.Models.DAL.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Adds a listing of rows alongside the base operations, using the same model type.
    /// </summary>
    public interface IRowRepository : IBaseRepository<RowOfFilterDataLayer>
    {
        /// <summary>
        /// Метод для получения всех рядов
        /// </summary>
        List<RowOfFilterDataLayer> GetRows();
    }
}
