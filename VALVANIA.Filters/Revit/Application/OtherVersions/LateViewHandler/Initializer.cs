/*
 * Keeps the add-in's startup state in static fields. It picks a UI language from Revit's language,
 * creates the ribbon tab and a ribbon service that listens for language changes, and stores the
 * active UIApplication each time a view is activated. CreateRibbonPanelFilters must run after
 * OnStartup, because it reads the service and tab name that OnStartup stores.
 * SetLanguageAndEventResetUi later switches the language and raises a private event so the ribbon
 * service can react.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.DI;
using System;

namespace VALVANIA.Filters.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        /// <summary>
        /// Only the ribbon service subscribes, in OnStartup. SetLanguageAndEventResetUi raises the
        /// event with a null sender.
        /// </summary>
        private static event EventHandler<Language> OnUpdateLanguage;

        private static readonly ServiceModule _di;

        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName;

        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            _tabName = string.Empty;
        }

        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            Result result = Result.Failed;
            _tabName = tabName ?? throw new ArgumentNullException(nameof(_tabName));
            // Revit's Russian maps to ru_RU, and every other Revit language falls back to En_US.
            var language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);
            // Any failure here, including an existing tab name, is swallowed, and startup then
            // reports Failed.
            try
            {
                _ribbonCreatorService = new RibbonCreatorService(application);
                OnUpdateLanguage += _ribbonCreatorService.EventAggregator_OnUpdateLanguage;
                application.CreateRibbonTab(_tabName);
                result = Result.Succeeded;
            }
            catch (Exception)
            {
            }

            // This is subscribed outside the try, so the handler is attached even when ribbon
            // setup throws.
            application.ViewActivated += OnApplication_ViewActivated;

            return result;
        }

        public static Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        private static void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            // Any sender that is not a UIApplication leaves the stored application unchanged.
            if (sender is UIApplication uiApplication)
            {
                _di.SetApplication(uiApplication);
            }
        }

        public static void CreateRibbonPanelFilters(UIControlledApplication application)
        {
            try
            {
                _ribbonCreatorService?.CreateRibbonPanelFilters(_tabName);
            }
            catch (Exception ex)
            {
                // The caught exception becomes the inner exception under a localized message
                // before it goes to the message service.
                _di.MessageService.ThrowException(nameof(Initializer), new Exception(Strings.ErroPluginPanelsCanNotCreated, ex));
            }
        }

        public static void TryAddConfigurationQuestion(Func<(bool, string, string, System.Collections.Generic.IEnumerable<int>, System.Collections.Generic.IEnumerable<int>)> question)
        {
            _di.ConfigurationManager.AddConfigurationQuestion(question);
        }

        public static void SetLanguageAndEventResetUi(string languageName)
        {
            var language = GetLanguageByName(languageName);
            _di.LocalizationService.SetLanguage(language);
            // Subscribers receive the same language that was just applied to the localization
            // service.
            OnUpdateLanguage?.Invoke(null, language);
        }

        private static Language GetLanguageByName(string name)
        {
            var russian = Language.ru_RU;
            // The name must match the enum name ru_RU exactly, case included. Any other value,
            // null included, yields En_US.
            return name == russian.ToString() ? Language.ru_RU : Language.En_US;
        }

        private static Language GetRevitLanguage(LanguageType language)
        {
            return language switch
            {
                LanguageType.Russian => Language.ru_RU,
                _ => Language.En_US,
            };
        }
    }
}
