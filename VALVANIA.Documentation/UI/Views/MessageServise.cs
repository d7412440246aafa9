/*
 * Shows errors, messages and yes/no prompts as modal windows owned by the given native window, and
 * asks the user for a save path. The constructor subscribes to the event aggregator, so exceptions
 * and messages raised elsewhere reach ThrowException and ShowMessage. Each call blocks until its
 * dialog closes.
 */
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.UI.Views.ViewAlerts;
using System;

namespace VALVANIA.Documentation.UI.Views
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
        /// Конструктор; ошибки и сообщения агрегатора показываются этим сервисом
        /// </summary>
        public MessageServise(IEventAggregator eventAggregator, IntPtr owner)
        {
            _owner = owner;
            eventAggregator.OnExceptionThrowned += ThrowException;
            // The lambda drops the sender because ShowMessage needs only the text.
            eventAggregator.OnShowMessage += (sender, message) => ShowMessage(message);
        }

        public void ThrowException(object sender, Exception ex)
        {
            new WarningView(Translation.FormExceptionMessageTitle, ex.Message, _owner).ShowDialog();
        }

        public void ShowMessage(string message)
        {
            new WarningView(Translation.FormMessageTitle, message, _owner).ShowDialog();
        }

        public void ShowDialogMessage(string message)
        {
            new DialogView(Translation.FormDialogMessageTitle, message, _owner).ShowDialog();
        }

        /// <summary>
        /// Путь для сохранения файла с расширением extension; null, если пользователь отказался
        /// </summary>
        public string SaveFileDialog(string extension)
        {
            // For extension "xlsx", DefaultExt becomes ".xlsx" and Filter becomes "*.xlsx|*.xlsx",
            // which uses the same pattern as its label.
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                DefaultExt = "." + extension,
                Filter = $"*.{extension}|*.{extension}"
            };

            // ShowDialog returns a nullable bool, so both a false and a null result give null.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
