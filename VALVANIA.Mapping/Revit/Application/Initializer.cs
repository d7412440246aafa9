/*
 * Static setup entry points that let a host drive the add-in in steps, sharing the service module
 * and two static fields between calls. Startup stores the tab name, configures the message service
 * and language, builds the ribbon creator and creates the tab. Asing then uses that stored state
 * to add the documentation panel, so it must follow Startup. Initialize blocks on the module's
 * async close, and SelectLanguage publishes a language choice as an event.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static VALVANIA.Mapping.DI.ServiceModule;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        /// <summary>
        /// Stays null until Startup builds it, and also if its constructor throws; Asing then does
        /// nothing.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService;
        /// <summary>
        /// Written by Startup and read by Asing, which uses it as the tab to add the documentation
        /// panel to.
        /// </summary>
        private static string _tabName = string.Empty;

        public static Result Startup(string tabName, UIControlledApplication application)
        {
            // A null name throws before any service is touched.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            IMessageServise messageService = _di.MessageService(application.MainWindowHandle);

            var lang = GetRevitLanguage(application.ControlledApplication.Language);

            _di.LocalizationService.SetLanguage(lang);

            // A constructor failure and a failed tab creation, such as an existing tab, are both
            // ignored here, so Startup always returns Succeeded.
            try
            {
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

                application.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        public static void Asing()
        {
            try
            {
                if (_ribbonCreatorService != null)
                {
                    _ribbonCreatorService.CreateRibbonPanelDocumentation(_tabName);
                }
            }
            catch (Exception ex)
            {
                // Reported with the class name as sender; the exception is not rethrown.
                _di.EventAggregator.ThrowException(nameof(Initializer), new Exception(Translation.ErroPluginPanelsCanNotCreated, ex));
            }
        }

        public static Result Initialize()
        {
            // Blocks the caller until the service module's async close completes, then always
            // reports success.
            var result = Task.Run(async () => await _di.CloseApplication()).Result;

            return Result.Succeeded;
        }

        public static void SelectLanguage(string languageName)
        {
            var language = GetLanguageByName(languageName);

            // Published with the type as sender; subscribers decide how to apply the language.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            var uiApp = sender as UIApplication;

            // Runs on every view activation, not only the first.
            if (uiApp != null)
            {
                _di.RevitService(uiApp);
            }
        }

        private static Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;

            if (languageType == LanguageType.Russian)
            {
                language = Language.Russian;
            }
            else
            {
                language = Language.English;
            }

            return language;
        }

        private static Language GetLanguageByName(string languageName)
        {
            Language result;

            // The name is compared case-sensitively with "Russian", the enum's name. Anything
            // else, including "russian" or null, yields English.
            if (languageName == Language.Russian.ToString())
            {
                result = Language.Russian;
            }
            else
            {
                result = Language.English;
            }

            return result;
        }
    }
}
