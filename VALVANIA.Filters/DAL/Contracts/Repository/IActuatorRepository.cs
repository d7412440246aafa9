using VALVANIA.Filters.Models.DAL.Filters;
using System.Collections.Generic;

namespace VALVANIA.Filters.DAL.Contracts.Repository
{
    /// <summary>
    /// Adds a listing of actuators alongside the base operations, using the same model type.
    /// </summary>
    public interface IActuatorRepository : IBaseRepository<ActuatorDataLayer>
    {
        /// <summary>
        /// Метод для получения всех приводов
        /// </summary>
        List<ActuatorDataLayer> GetActuators();
    }
}
