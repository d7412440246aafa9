using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Shared CRUD and count contract for every catalogue repository. Records are addressed by an
    /// int id. Create and Update return the model rather than void, so callers can read back the
    /// stored state. Delete returns an int, not the removed model. GetAll returns a List, so
    /// callers can modify the result. GetCount reports the number of records without loading them.
    /// </summary>
    public interface IBaseRepository<TModel>
    {
        /// <summary>
        /// Метод для создания записи
        /// </summary>
        /// <param name="model">Тип при создании</param>
        /// <returns>Тип после создания</returns>
        TModel Create(TModel model);

        /// <summary>
        /// Метод для удаления записи
        /// </summary>
        /// <param name="id">Id записи, которая будет удалена</param>
        /// <returns>Id записи, которая будет удалена</returns>
        int Delete(int id);

        /// <summary>
        /// Метод для получения записи
        /// </summary>
        /// <param name="id">Id записи, которая будет получена</param>
        /// <returns>Запись, которая была получена</returns>
        TModel Get(int id);

        /// <summary>
        /// Метод для получения всех записей
        /// </summary>
        /// <returns>Коллекция всех записей</returns>
        List<TModel> GetAll();

        /// <summary>
        /// Метод для получения количества всех записей
        /// </summary>
        /// <returns>Количество всех записей</returns>
        int GetCount();

        /// <summary>
        /// Метод для обновления записей
        /// </summary>
        /// <param name="model">Запись, используемая для обновления</param>
        /// <returns>Обновленная запись</returns>
        TModel Update(TModel model);
    }
}
