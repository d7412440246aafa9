/*
 * Registers a Revit add-in. On startup it takes the plugin language from Revit's UI language,
 * creates a ribbon tab and fills it with ribbons. Any failure is reported through the event
 * aggregator and returned as Result.Failed. Once the ribbon is built, it passes the first
 * UIApplication seen on view activation to the service module. Shutdown blocks on the module's
 * close routine and maps its boolean outcome to a Result.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using VALVANIA.Mapping.DI;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using Autodesk.Revit.DB.Electrical;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        readonly ServiceModule _di = ServiceModule.GetInstance();
        bool _firstTime = true;
        public Result OnStartup(UIControlledApplication application)
        {
            string tabName = "VALVANIA Test";

            var messageService = _di.MessageService(application.MainWindowHandle);
            var language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            try
            {
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                // Revit throws when a tab with this name already exists, so a clash ends in the
                // catch below and startup fails.
                application.CreateRibbonTab(tabName);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                Exception e = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException(this, e);
                return Result.Failed;
            }

            // This runs only after the ribbon succeeded, so a failed startup attaches no view
            // handler.
            application.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // Runs the close routine on the thread pool and blocks until it finishes; false
            // becomes Result.Failed.
            return Task.Run(_di.CloseApplication).Result ? Result.Succeeded : Result.Failed;
            
        }

        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;
            // Only Russian maps to Russian; every other Revit language, e.g. German, falls back to
            // English.
            if (languageType == LanguageType.Russian)
                language = Language.Russian;
            else
                language = Language.English;
            return language;
        }

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // The host is passed to the services only while _firstTime is true and the sender is a
            // UIApplication; the flag is then cleared.
            if (_firstTime && sender is UIApplication uiApplication)
            {
                _di.RevitService(uiApplication);
                _firstTime = false;
            }
        }
    }
}
