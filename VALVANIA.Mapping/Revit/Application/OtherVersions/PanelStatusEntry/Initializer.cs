/*
 * Static startup and shutdown helpers that mirror Application without implementing
 * IExternalApplication. OnStartup stores the tab name, sets the language from Revit's, creates a
 * RibbonCreatorService and the tab, and subscribes to view activation. OnInitDPanel later uses the
 * stored service and tab name to add the documentation panel, so OnStartup must run first. Until
 * then the service is null and OnInitDPanel does nothing. OnLanguageSelected publishes a language
 * chosen by name through the event aggregator, and each view activation passes the current
 * UIApplication to the services.
 */
using System;
using System.Threading.Tasks;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using VALVANIA.Mapping.Revit.Application;


namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        #region Fields

        private static readonly ServiceModule _di;

        /// <summary>
        /// This stays null until OnStartup, and OnInitDPanel skips the panel through ?. while it is
        /// null.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService;

        private static string _tabName;

        #endregion Fields

        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            // Stays empty until OnStartup assigns the caller's tab name.
            _tabName = string.Empty;
        }

        #region IExternalApplications

        public static Result OnStartup(string tabName, UIControlledApplication application)
        {
            // A null name throws before any service is touched, while an empty name is passed on
            // unchanged.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            IMessageServise messageService = _di.MessageService(application.MainWindowHandle);
            Language language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            try
            {
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

                // The service is created before the tab, so it is kept even when CreateRibbonTab
                // throws.
                application.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            // The handler is attached whether or not the tab was created, and startup reports
            // Succeeded in both cases.
            application.ViewActivated += OnApplication_ViewActivated;
            return Result.Succeeded;
        }
        public static Result OnShutdown(UIControlledApplication application)
        {
            _ = Task.Run(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        #endregion

        /// <summary>
        /// Adds the documentation panel under the tab stored by OnStartup. Failures are wrapped
        /// with a translated message and published with the sender "Initializer" rather than
        /// rethrown.
        /// </summary>
        public static void OnInitDPanel(PanelStatus status)
        {
            try
            {
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                Exception wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException("Initializer", wrapped);

            }
        }

        public static void OnLanguageSelected(string languageName)
        {
            Language language = GetLanguageByName(languageName);
            // The choice is published through the aggregator rather than applied with SetLanguage,
            // and the Initializer type is the sender.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        private static Language GetRevitLanguage(LanguageType revitLanguage)
        {
            Language language;
            if (revitLanguage == LanguageType.Russian)
            {
                language = Language.Russian;
            }
            else
            {
                language = Language.English;
            }
            return language;
        }

        /// <summary>
        /// The match is exact and case-sensitive: "Russian" gives Russian, while "russian", null or
        /// any other text gives English.
        /// </summary>
        private static Language GetLanguageByName(string languageName)
        {
            Language language;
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

        #region Events
        public static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (sender is UIApplication app)
            {
                // Unlike Application, this passes the UIApplication on every view activation, not
                // only the first.
                _di.RevitService(app);
            }
            return;

        }
        #endregion

    }
}
