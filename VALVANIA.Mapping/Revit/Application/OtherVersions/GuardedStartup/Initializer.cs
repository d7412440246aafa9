/*
 * Static entry points that let a hosting add-in drive plugin startup under a tab name it chooses.
 * OnStartup stores the tab name, sets the language from Revit's UI language, builds the ribbon
 * creator and the tab, and subscribes to view activation. CreateDocumentationPanel relies on the
 * stored creator and tab name, so it must follow OnStartup or it does nothing. Language choices
 * from the caller are forwarded as events through the shared service module, and shutdown waits
 * for the module's close task.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using Language = VALVANIA.Mapping.BLL.Contracts.Enums.Language;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di;
        /// <summary>
        /// Stays null if OnStartup has not run or the RibbonCreatorService constructor threw, in
        /// which case CreateDocumentationPanel silently skips.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName;

        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            _tabName = string.Empty;
        }

        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            // A null name throws before any state or language is changed.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));
            IMessageServise messageService = _di.MessageService(application.MainWindowHandle);
            Language revitLanguage = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(revitLanguage);
            // Exceptions here are swallowed and startup still reports success; if only
            // CreateRibbonTab throws, the creator has already been assigned.
            try
            {
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                application.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }
            application.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);
            return Result.Succeeded;
        }

        public static Result OnShutdown()
        {
            _ = Task.Run<bool>(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        public static void CreateDocumentationPanel()
        {
            try
            {
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception exInternalLevel)
            {
                Exception ex = new Exception(Translation.ErroPluginPanelsCanNotCreated, exInternalLevel);
                // A static class has no instance, so a string is passed as the sender.
                _di.EventAggregator.ThrowException("Initializer", ex);
            }
        }

        public static void OnLanguageSelected(string languageName)
        {
            Language language = GetLanguageByName(languageName);
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        /// <summary>
        /// There is no first-time guard, so RevitService is called on every view activation whose
        /// sender is a UIApplication.
        /// </summary>
        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            UIApplication uiApplication = sender as UIApplication;
            if (uiApplication == null)
            {
                return;
            }
            _di.RevitService(uiApplication);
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
            Language language;
            // Matching is exact and case-sensitive against the enum name: "Russian" selects
            // Russian, while "russian", null or any other text selects English.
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
    }
}
