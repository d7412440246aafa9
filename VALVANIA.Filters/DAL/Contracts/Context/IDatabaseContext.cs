using System.Data;

namespace VALVANIA.Filters.DAL.Contracts.Context
{
    /// <summary>
    /// Repositories obtain connections through this contract. The returned connection is already
    /// open, so callers should not open it again, and it is an IDisposable the caller can dispose.
    /// </summary>
    public interface IDatabaseContext
    {
        /// <summary>
        /// Метод для получения открытого подключения к БД
        /// </summary>
        /// <returns>Открытое подключение к БД</returns>
        IDbConnection GetOpenConnection();
    }
}
