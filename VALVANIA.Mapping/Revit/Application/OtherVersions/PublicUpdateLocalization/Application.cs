/*
 * Revit add-in entry point that sets the UI language from Revit's own language, creates a ribbon
 * tab and fills it through RibbonCreatorService, then listens for view activation. The first
 * activation whose sender is a UIApplication hands it to the service module. Shutdown blocks until
 * the service module's close finishes.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using VALVANIA.Mapping.Revit.Commands;

using System;
using System.Threading.Tasks;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        private bool _firstTime = true;
        private readonly ServiceModule _di = ServiceModule.GetInstance();

        public Result OnStartup(UIControlledApplication application)
        {
            string tabName = "VALVANIA Test";

            var messageService = _di.MessageService(application.MainWindowHandle);
            var lang = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(lang);

            try
            {
                try
                {
                    // Any failure creating the tab is ignored, so panel insertion still runs
                    // against a tab of this name that is already present.
                    application.CreateRibbonTab(tabName);
                }
                catch (Exception)
                {
                }

                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                // The wrapped error goes to the event aggregator, and startup returns Failed
                // before ViewActivated is subscribed.
                var wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException(this, wrapped);
                return Result.Failed;
            }

            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // Task.Run followed by .Result blocks the calling thread until CloseApplication
            // completes; an exception from it surfaces here wrapped in an AggregateException.
            _ = Task.Run(() => _di.CloseApplication()).Result;

            return Result.Succeeded;
        }

        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;
            switch (languageType)
            {
                // Only Russian maps to Russian; every other Revit language, for example German,
                // falls back to English.
                case LanguageType.Russian:
                    language = Language.Russian;
                    break;
                default:
                    language = Language.English;
                    break;
            }

            return language;
        }

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // _firstTime makes RevitService run once, on the first activated view whose sender is
            // a UIApplication.
            if (_firstTime && sender is UIApplication uiApp)
            {
                _di.RevitService(uiApp);
                _firstTime = false;
            }
        }
    }
}
