/*
 * Serves as the Revit add-in entry point. On startup it sets the localization language from
 * Revit's UI language, creates a ribbon tab and fills it with ribbons, then subscribes to view
 * activation. All services come from the shared ServiceModule instance; the first activated view
 * passes the UIApplication to its Revit service, and shutdown blocks until the module's close
 * routine completes.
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

namespace VALVANIA.Mapping.Revit.Application
{
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        private readonly ServiceModule _di = ServiceModule.GetInstance();
        /// <summary>
        /// Cleared only when a view activation arrives with a UIApplication sender, so the Revit
        /// service is set up once per instance.
        /// </summary>
        private bool _firstTime = true;

        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication application)
        {
            string tabName = "VALVANIA Test";
            var messageServise = _di.MessageService(application.MainWindowHandle);
            var locLanguage = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(locLanguage);

            try
            {
                // A failure to create the tab is ignored, so ribbon insertion still runs against
                // the named tab.
                try
                {
                    application.CreateRibbonTab(tabName);
                }
                catch (Exception)
                {
                }

                var ribbonsCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                ribbonsCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                // Any ribbon error is wrapped with a localized message and reported through the
                // event aggregator. Returning Failed here also skips the ViewActivated
                // subscription below.
                Exception wrapped = new Exception(BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, ex);

                _di.EventAggregator.ThrowException(this, wrapped);

                return Autodesk.Revit.UI.Result.Failed;
            }

            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }
        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication application)
        {
            // Runs the close routine on a pool thread and blocks until its result is available,
            // then discards that result.
            _ = Task.Run(() => _di.CloseApplication()).Result;
            return Result.Succeeded;
        }

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (_firstTime && sender is UIApplication uiApplication)
            {
                _di.RevitService(uiApplication);
                _firstTime = false;
            }
        }

        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;
            // Only Russian maps to Russian; every other Revit language falls back to English.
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
    }
}
