using System;

namespace VALVANIA.Filters.BLL.Contracts.Interfaces
{
    /// <summary>
    /// Сервис сообщений
    /// </summary>
    public interface IMessageService
    {
        /// <summary>
        /// Показать исключение пользователю
        /// </summary>
        /// <param name="sender">Источник исключения</param>
        /// <param name="ex">Исключение</param>
        void ThrowException(object sender, Exception ex);
    }
}
