using System.Globalization;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Localization.Resx;

namespace VALVANIA.Filters.BLL.Services.Localization
{
    /// <summary>
    /// Сервис локализации
    /// </summary>
    public class LocalizationService
    {
        /// <summary>
        /// Установить локализацию строк плагина
        /// </summary>
        /// <param name="language">Язык</param>
        public void SetLanguage(Language language)
        {
            Strings.Culture = CultureInfo.GetCultureInfo(language == Language.ru_RU ? "ru-RU" : "en");
        }
    }
}
