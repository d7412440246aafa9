using VALVANIA.Filters.Models.DAL.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// The contract does not restrict the red, green or blue values, so any range check is left to
    /// implementations. SetColorRGB returns void, so callers get no confirmation of the stored
    /// value.
    /// </summary>
    public interface IColorRepository : IBaseRepository<FilterColorDataLayer>
    {
        /// <summary>
        /// Метод для получения всех цветов
        /// </summary>
        List<FilterColorDataLayer> GetColors();

        /// <summary>
        /// Метод для сохранения RGB
        /// </summary>
        /// <param name="red">Красный</param>
        /// <param name="green">Зеленый</param>
        /// <param name="blue">Синий</param>
        /// <param name="color">Цвет</param>
        void SetColorRGB(int red, int green, int blue, FilterColorDataLayer color);
    }
}
