/*
 * Static startup helper for a host that supplies the tab name. OnStartup sets the language, stores
 * the tab name, and creates the ribbon service and tab, but inserts no panels.
 * CreateDocumentationPanel later uses that stored state, so it does nothing until OnStartup has
 * created the service. SelectLanguage publishes a language chosen by name through the event
 * aggregator. Each view activation passes the UIApplication to the service module.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;

using System;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName = string.Empty;

        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            // A null tab name throws before any other state changes; an empty string is accepted.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            var messageService = _di.MessageService(application.MainWindowHandle);
            var lang = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(lang);

            // An exception here is swallowed. If the constructor throws, the service field keeps
            // its previous value, which is null on the first call.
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

        public static void CreateDocumentationPanel()
        {
            try
            {
                // The null-conditional operator turns this call into a no-op when no ribbon
                // service exists.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                var wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                // A static class has no instance, so the class name is passed as the sender.
                _di.EventAggregator.ThrowException(nameof(Initializer), wrapped);
            }
        }

        public static void SelectLanguage(string languageName)
        {
            var lang = GetLanguageByName(languageName);
            // The choice is published as an event instead of calling SetLanguage, unlike
            // OnStartup.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), lang);
        }

        public static Result OnShutdown(UIControlledApplication application)
        {
            _ = Task.Run(() => _di.CloseApplication()).Result;

            return Result.Succeeded;
        }

        private static Language GetLanguageByName(string languageName)
        {
            Language language;
            // The comparison is exact and case-sensitive against "Russian", so "russian", null or
            // any other name yields English.
            if (languageName == Language.Russian.ToString())
            {
                language = Language.Russian;
            }
            else
            {
                language = Language.English;
            }

            return language;
        }

        private static Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;
            switch (languageType)
            {
                case LanguageType.Russian:
                    language = Language.Russian;
                    break;
                default:
                    language = Language.English;
                    break;
            }

            return language;
        }

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // There is no first-time flag here, so RevitService runs on every view activation.
            if (sender is UIApplication uiApp)
            {
                _di.RevitService(uiApp);
            }
        }
    }
}
