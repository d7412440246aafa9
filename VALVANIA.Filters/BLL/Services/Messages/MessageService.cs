using System;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.Interfaces;
using VALVANIA.Filters.BLL.Services.Localization.Resx;

namespace VALVANIA.Filters.BLL.Services.Messages
{
    /// <summary>
    /// Сервис сообщений: показывает ошибки пользователю в окне Revit
    /// </summary>
    public class MessageService : IMessageService
    {
        /// <summary>
        /// Показать исключение
        /// </summary>
        /// <param name="sender">Источник исключения</param>
        /// <param name="ex">Исключение</param>
        public void ThrowException(object sender, Exception ex)
        {
            TaskDialog.Show(Strings.MessageTitle, $"{sender}\n\n{ex.Message}");
        }
    }
}
