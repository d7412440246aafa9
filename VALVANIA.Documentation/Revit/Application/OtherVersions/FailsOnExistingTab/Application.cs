/*
 * Runs as a Revit external application that, on startup, picks the plugin language from Revit's
 * own language, creates a ribbon tab, fills it with panels and then listens for view activation.
 * On shutdown it runs the service module's close routine. Every step goes through the shared _di
 * service module, which supplies messaging, localization, events and the Revit service.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.BLL.Services.Localization.Extentions;

using System;
using System.Threading.Tasks;

using RevitApplication = Autodesk.Revit.ApplicationServices.Application;
using RevitDocument = Autodesk.Revit.DB.Document;
using TransactionMode = Autodesk.Revit.Attributes.TransactionMode;

namespace VALVANIA.Documentation.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        private readonly ServiceModule _di;
        private readonly bool _firstTime;

        /// <summary>
        /// Waits on the close task through .Result, so Revit's shutdown is held until it finishes;
        /// Revit is told Succeeded whatever that task returns.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            var result = Task.Run(_di.CloseApplication).Result;

            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            const string tabName = "VALVANIA Test";
            var messageService = _di.MessageService(application.MainWindowHandle);

            var language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            try
            {
                // Revit rejects a tab name that is already in use, so in that case startup ends in
                // the catch below.
                application.CreateRibbonTab(tabName);
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                // The original error is kept as the inner exception and is published through the
                // event aggregator instead of being rethrown; returning Failed tells Revit the
                // add-in did not start.
                Exception appEx = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException(this, appEx);
                return Result.Failed;
            }

            // The handler is subscribed only after the ribbon was built, so a failed startup
            // leaves no handler attached.
            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        private void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            // The handler does nothing unless _firstTime is true.
            if(_firstTime is false)
            {
                return;
            }

            // Revit passes the UIApplication as the sender, and any other sender is ignored.
            if (sender is not UIApplication uiApplication)
            {
                return;
            }
            _di.RevitService(uiApplication);
        }

        /// <summary>
        /// Russian maps to Russian and every other Revit language, for example German, falls back
        /// to English.
        /// </summary>
        private Language GetRevitLanguage(LanguageType languageType)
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
    }
}
