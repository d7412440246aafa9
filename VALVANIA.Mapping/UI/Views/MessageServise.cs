using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.UI.Views.ViewAlerts;
using System;
using System.Windows.Interop;
using System.Windows;

namespace VALVANIA.Mapping.UI.Views
{
    /// <summary>
    /// Сервис сообщений
    /// </summary>
    public class MessageServise : IMessageServise
    {
        /// <summary>
        /// Ручка родительского окна
        /// </summary>
        private readonly IntPtr _owner;
        /// <summary>
        /// Агрегатор событий
        /// </summary>
        private readonly IEventAggregator _aggregator;

        public MessageServise(IEventAggregator aggregator, IntPtr owner)
        {
            _aggregator = aggregator;
            _owner = owner;
            _aggregator.OnExceptionThrowned += ThrowException;
            _aggregator.OnShowMessage += (sender, message) => ShowMessage(message);
        }

        /// <summary>
        /// Обработать исключение
        /// </summary>
        /// <param name="from">Источник обращения к обработчику</param>
        /// <param name="ex">Ошибка</param>
        public void ThrowException(object from, Exception ex)
        {
            // The source's ToString() text goes above the exception message, separated by blank
            // lines. A null source throws here before the window is shown.
            var view = new WarningView(Translation.FormExceptionMessageTitle, from.ToString() + "\n\n\n" + ex.Message, _owner);
            view.ShowDialog();
        }
        /// <summary>
        /// Вывести оповещение пользователю
        /// </summary>
        /// <param name="description">Информация об оповещении</param>
        public void ShowMessage(string description)
        {
            var view = new WarningView(Translation.FormMessageTitle, description, _owner);
            view.ShowDialog();
        }
        /// <summary>
        /// Получить ответ от пользователя
        /// </summary>
        /// <param name="description">ИНформация для запроса у пользователя</param>
        /// <returns>Boolean результат задания вопроса</returns>
        public bool ShowDialog(string description)
        {
            DialogView dialogView = new DialogView(Translation.FormDialogMessageTitle, description, _owner);
            // The dialog is modal, so the call blocks until the user closes it.
            bool? result = dialogView.ShowDialog();

            // ShowDialog returns false or null unless Yes set DialogResult. Closing with No,
            // Escape or the window frame counts as "no".
            if (result.HasValue && result.Value)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Вывести сообщение в окне диалога
        /// </summary>
        /// <param name="description">Текст сообщения</param>
        public void ShowDialogMessage(string description)
        {
            var view = new WarningView(Translation.FormDialogMessageTitle, description, _owner);
            view.ShowDialog();
        }
    }
}
