/*
 * Sets up the plugin when Revit starts. It picks the UI language from Revit's language, tracks the
 * current UIApplication on each view activation, and creates the ribbon service and tab. State is
 * kept in static fields, so OnStartup must run before CreateRibbonPanelFilters. Language changes
 * are passed through a private event to the ribbon service.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Localization;
using VALVANIA.Filters.DI;

using System;
using System.Collections.Generic;

namespace VALVANIA.Filters.Revit.Application
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName = string.Empty;
        private static event EventHandler<Language> OnUpdateLanguage;

        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            Result result = Result.Failed;

            try
            {
                // A null tab name throws here and lands in the empty catch, so startup reports
                // Failed.
                _tabName = tabName ?? throw new ArgumentNullException(nameof(_tabName));

                Language revitLanguage = GetRevitLanguage(application.ControlledApplication.Language);
                _di.LocalizationService.SetLanguage(revitLanguage);

                application.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);

                _ribbonCreatorService = new RibbonCreatorService(application);
                // The event is private, so this is its only subscriber; it gets each language
                // change raised by OnLanguageChanged.
                OnUpdateLanguage += new EventHandler<Language>(_ribbonCreatorService.EventAggregator_OnUpdateLanguage);
                application.CreateRibbonTab(_tabName);
                result = Result.Succeeded;
            }
            catch (Exception)
            {
            }

            return result;
        }

        public static void CreateRibbonPanelFilters(UIControlledApplication application)
        {
            try
            {
                // Stays null when OnStartup failed before creating the service, and then no panel
                // is made.
                if (_ribbonCreatorService != null)
                    _ribbonCreatorService.CreateRibbonPanelFilters(_tabName);
            }
            catch (Exception ex)
            {
                // Panel failures are wrapped with a localized message and handed to the message
                // service rather than swallowed.
                System.Exception exception = new System.Exception(Resx.Strings.ErroPluginPanelsCanNotCreated, ex);
                _di.MessageService.ThrowException(nameof(Initializer), exception);
            }
        }

        public static Result OnShutdown(UIControlledApplication arg)
        {
            return Result.Succeeded;
        }

        public static void AddConfigurationQuestion(Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)> question)
        {
            _di.ConfigurationManager.AddConfigurationQuestion(question);
        }

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs args)
        {
            if (sender is UIApplication uiApplication)
                _di.SetApplication(uiApplication);
        }

        private static Language GetRevitLanguage(LanguageType applicationLanguage)
        {
            // Russian Revit maps to RuRu; every other language, German for example, falls back to
            // EnUs.
            return applicationLanguage switch
            {
                LanguageType.Russian => Language.RuRu,
                _ => Language.EnUs,
            };
        }

        private static Language GetLanguageByName(string language)
        {
            // Compares against the enum's name, so only the exact string "RuRu" selects Russian;
            // anything else, null included, gives EnUs.
            if (language == Language.RuRu.ToString())
                return Language.RuRu;

            return Language.EnUs;
        }

        private static void OnLanguageChanged(object sender, string language)
        {
            Language verifiedLanguage = GetLanguageByName(language);
            _di.LocalizationService.SetLanguage(verifiedLanguage);

            // Before OnStartup there are no subscribers, and invoking a null event would throw, so
            // the method returns after setting the language.
            if (OnUpdateLanguage is null)
                return;

            OnUpdateLanguage(null, verifiedLanguage);
        }
    }
}
