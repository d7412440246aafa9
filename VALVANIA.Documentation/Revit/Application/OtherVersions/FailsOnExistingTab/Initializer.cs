/*
 * Static entry point that keeps one shared ServiceModule instance, the tab name and the ribbon
 * creator across calls. InitializeApplication must run first: it stores the tab name, sets the
 * language, builds the ribbon service, creates the tab and subscribes to view activation.
 * InsertRibbonPanels later adds the documentation panels into that stored tab and does nothing if
 * no ribbon service was stored. NoAccess runs the close routine. SetLanguage publishes a language
 * chosen by name through the event aggregator.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Extentions;
using VALVANIA.Documentation.Revit.Application;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;

using System;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName = string.Empty;

        public static Result InitializeApplication(UIControlledApplication application, string tabName)
        {
            // A null tab name throws before any service is touched, and the value is kept for
            // InsertRibbonPanels.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            _di.MessageService(application.MainWindowHandle);

            var language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            try
            {
                // The service is built before the tab, so it stays stored even when
                // CreateRibbonTab throws below.
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                application.CreateRibbonTab(_tabName);
            }
            catch (Exception ex)
            {
                Exception appEx = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                // A static class has no instance to pass, so its type is used as the sender.
                _di.EventAggregator.ThrowException(typeof(Initializer), appEx);

                return Result.Failed;
            }

            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        public static void InsertRibbonPanels()
        {
            try
            {
                // If the ribbon service was never stored, the null-conditional call skips panel
                // creation silently.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                Exception appEx = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                // Errors are reported, not rethrown, so the caller carries on; here the sender is
                // a string name.
                _di.EventAggregator.ThrowException("Initializer", appEx);
            }
        }

        public static Result NoAccess()
        {
            // Blocks until the close task completes and returns Succeeded whatever its result.
            var result = Task.Run(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        public static void SetLanguage(string name)
        {
            var language = GetLanguageByName(name);
            // The choice is broadcast as an event instead of being applied to LocalizationService
            // directly, as startup does.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (sender is not UIApplication uiApplication)
            {
                return;
            }
            _di.RevitService(uiApplication);
        }

        /// <summary>
        /// Russian maps to Russian and every other Revit language falls back to English.
        /// </summary>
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

        private static Language GetLanguageByName(string name)
        {
            Language language;
            // Compares against the enum name, so only the exact, case-sensitive "Russian" selects
            // Russian; "russian", null or any other text yields English.
            if (name == Language.Russian.ToString())
            {
                language = Language.Russian;
            }
            else
            {
                language = Language.English;
            }

            return language;
        }
    }
}
