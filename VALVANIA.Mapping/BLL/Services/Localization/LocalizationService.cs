/*
 * Switches the Translation resource culture when a language is selected and rebroadcasts the
 * change as a language update.
 */
using System;
using System.Globalization;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;

namespace VALVANIA.Mapping.BLL.Services.Localization
{
    /// <summary>
    /// Sets the culture of the Translation resources and tells the listeners that the language changed.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        private readonly IEventAggregator _eventAggregator;

        public Language Language { get; private set; } = Language.Unknown;

        public LocalizationService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.OnLangugeSelected += (sender, language) => SetLanguage(language);
        }

        public bool SetLanguage(Language language)
        {
            try
            {
                // Russian maps to ru-RU; every other value, Unknown included, uses the neutral en
                // culture.
                Translation.Culture = CultureInfo.GetCultureInfo(language == Language.Russian ? "ru-RU" : "en");
                Language = language;
                // Raised after Culture and Language are set, so listeners reading Translation get
                // the new texts.
                _eventAggregator.UpdateLanguge(this, language);
                return true;
            }
            catch (Exception ex)
            {
                // If an UpdateLanguge listener threw, the culture and Language stay changed
                // despite false.
                _eventAggregator.ThrowException(this, ex);
                return false;
            }
        }
    }
}
