using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using System;

namespace VALVANIA.Documentation.BLL.Services.Localization
{
    /// <summary>
    /// Сервис локализации
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private readonly IEventAggregator _eventAggregator;

        private Language _currenLanguage;
        /// <summary>
        /// Текущий язык
        /// </summary>
        public Language Language => _currenLanguage;

        /// <summary>
        /// Конструктор класса сервиса локализции
        /// </summary>
        /// <param name="eventAggregator">Реализация агрегатора событий</param>
        public LocalizationService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            // The handler is attached before the initial SetLanguage, so a LanguageSelected raised
            // by a listener during that first UpdateLanguge call re-enters SetLanguage.
            _eventAggregator.OnLangugeSelected += Aggregator_OnLangugeSelected;

            _currenLanguage = Language.English;
            SetLanguage(_currenLanguage);
        }

        /// <summary>
        /// Установить локализацию
        /// </summary>
        /// <param name="language">Перечисление идентификаторов языка</param>
        /// <returns>True - если установка языка запрошена и выполнена; False - если порпытка установки локализации закончилась исключеним</returns>
        public bool SetLanguage(Language language)
        {
            try
            {
                _currenLanguage = language;

                Translation.Culture = System.Globalization.CultureInfo.CreateSpecificCulture(GetCultureString(_currenLanguage));
                // Listeners are notified only after Translation.Culture is set, so strings they
                // read in response are already in the new language.
                _eventAggregator.UpdateLanguge(this, _currenLanguage);
                return true;
            }
            catch (Exception ex)
            {
                // Fallback resets to English before reporting, so Language, Translation.Culture
                // and listeners agree even when the requested culture failed; the error text is
                // then read in English.
                _currenLanguage = Language.English;

                Translation.Culture = System.Globalization.CultureInfo.CreateSpecificCulture(GetCultureString(_currenLanguage));
                _eventAggregator.UpdateLanguge(this, _currenLanguage);

                // The original exception is kept as InnerException; the caller only sees false,
                // and the details reach subscribers of ThrowException.
                Exception exception = new Exception(Translation.ErrorSetLanguage, ex);
                _eventAggregator.ThrowException(this, exception);
                return false;
            }
        }

        /// <summary>
        /// Получить строку задания языка
        /// </summary>
        /// <param name="language">Перечисление идентификаторов языка</param>
        /// <returns>Строка задания языка</returns>
        private string GetCultureString(Language language)
        {
            switch (language)
            {
                case Language.Russian:
                    return "ru-RU";
                case Language.English:
                default:
                    // Any unlisted Language value falls back to the neutral "en" culture, so only
                    // Russian selects Russian resources.
                    return "en";
            }
        }

        /// <summary>
        /// Вызов метода локализации с агрегатора событий
        /// </summary>
        /// <param name="sender">Объект - инициатор события</param>
        /// <param name="language">Перечисление идентификаторов языка</param>
        private void Aggregator_OnLangugeSelected(object sender, Language language) => SetLanguage(language);
    }
}
