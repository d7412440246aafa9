/*
 * Sets up the Revit add-in at startup and tears it down at shutdown through the shared service
 * module. On startup it picks the localization language from Revit's UI language, creates the
 * ribbon tab and has the ribbon creator insert its panels into it. Any failure is reported through
 * the event aggregator. The first activated view then hands the UIApplication to the service
 * module, and shutdown blocks until the module's async close completes.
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
using VALVANIA.Mapping.BLL.Services.Localization.Resx;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        private readonly ServiceModule _di = ServiceModule.GetInstance();
        private bool _firstTime = true;

        public Result OnShutdown(UIControlledApplication application)
        {
            // The async close runs on a pool thread and `.Result` blocks Revit's shutdown until it
            // finishes; success is returned whatever it yields.
            var result = Task.Run(async () => await _di.CloseApplication()).Result;

            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                var tabName = "VALVANIA Test";

                // Gives the service module Revit's main window handle for its message service.
                IMessageServise messageService = _di.MessageService(application.MainWindowHandle);

                var lang = GetRevitLanguage(application.ControlledApplication.Language);

                _di.LocalizationService.SetLanguage(lang);

                try
                {
                    // An exception here, such as for a tab name that already exists, is swallowed
                    // so panels are still inserted into the tab.
                    application.CreateRibbonTab(tabName);
                }
                catch (Exception)
                {
                }

                var ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                // The failure is wrapped with a localized message and raised through the event
                // aggregator. Startup then returns Failed and never subscribes to ViewActivated.
                _di.EventAggregator.ThrowException(this, new Exception(Translation.ErroPluginPanelsCanNotCreated, ex));

                return Result.Failed;
            }

            // Reached only when ribbon setup succeeded.
            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            var uiApp = sender as UIApplication;

            // Only the first view activation passes the application on; the field is then cleared.
            if (_firstTime && uiApp != null)
            {
                _di.RevitService(uiApp);
                _firstTime = false;
            }
        }

        /// <summary>
        /// Only Russian maps to Russian; every other Revit language, e.g. German, falls back to
        /// English.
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
