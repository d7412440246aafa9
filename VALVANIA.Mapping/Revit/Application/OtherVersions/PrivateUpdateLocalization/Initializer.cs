/*
 * Provides a static form of the add-in startup that keeps its state in static fields, so OnStartup
 * must run before CreateDocumentationPanel. OnStartup stores the tab name, sets the localization
 * language, builds the ribbon creator and creates the tab. The documentation panel is added later
 * on request, language choices are published through the event aggregator, and every view
 * activation passes the UIApplication to the Revit service.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.DI;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace VALVANIA.Mapping.Revit.Application
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di;
        private static RibbonCreatorService _ribbonCreatorService;
        /// <summary>
        /// Set empty by the static constructor, then replaced by the tab name given to OnStartup,
        /// which CreateDocumentationPanel reuses.
        /// </summary>
        private static string _tabName;

        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            _tabName = string.Empty;
        }

        public static Autodesk.Revit.UI.Result OnStartup(string tabName, UIControlledApplication application)
        {
            // A null tab name throws before any service or language is touched.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));
            var messageServise = _di.MessageService(application.MainWindowHandle);
            var locLanguage = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(locLanguage);

            try
            {
                // The creator is assigned before the tab is made, so a failing CreateRibbonTab
                // still leaves it usable. If the constructor itself throws, the error is swallowed
                // and the field keeps its earlier value.
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                application.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            application.ViewActivated += OnApplication_ViewActivated;

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public static Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            _ = Task.Run(() => _di.CloseApplication()).Result;
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public static void CreateDocumentationPanel()
        {
            try
            {
                // If OnStartup never built the creator, the null-conditional call does nothing.
                // Panel errors are wrapped with a localized message and reported with the class
                // name as sender.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                var wrapped = new Exception(BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException("Initializer", wrapped);
            }
        }

        public static void SelectLanguage(string languageName)
        {
            var language = GetLanguageByName(languageName);
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // There is no first-time flag here, so the Revit service receives the UIApplication on
            // every view activation.
            if (sender is UIApplication uiApplication)
            {
                _di.RevitService(uiApplication);
            }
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

        private static Language GetLanguageByName(string name)
        {
            Language language;
            // This is an exact, case-sensitive match against the enum name, so "Russian" selects
            // Russian, while "russian", null or any other name gives English.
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
