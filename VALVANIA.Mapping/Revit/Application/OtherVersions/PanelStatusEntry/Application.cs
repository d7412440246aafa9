/*
 * Revit add-in that, on startup, sets the plugin language from Revit's UI language, builds a
 * ribbon tab with its panels, and subscribes to view activation. Every service comes from one
 * ServiceModule instance. The first ViewActivated event hands the Revit UIApplication to the
 * services. On shutdown, the module's close routine runs on a thread-pool task, and the add-in
 * waits for its result before reporting success.
 */
using System;
using System.Security.Principal;
using System.Threading.Tasks;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Exceptions.Extensions;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;


namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        #region Fields

        /// <summary>
        /// This one module instance supplies every service this class uses.
        /// </summary>
        private readonly ServiceModule _di = ServiceModule.GetInstance();

        /// <summary>
        /// Guards the one-time hand-off of UIApplication in OnApplication_ViewActivated and is
        /// cleared after that hand-off.
        /// </summary>
        private bool _firstTime = true;

        #endregion Fields





        #region IExternalApplications

        public Result OnStartup(UIControlledApplication application)
        {
            string tabName = "VALVANIA Test";

            IMessageServise messageService = _di.MessageService(application.MainWindowHandle);
            // The language is set before the try block, so it is in place before any ribbon is
            // created.
            Language language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);


            try
            {
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                // The tab is created first, then the panels are inserted under it. Any exception from
                // either call returns Failed and is reported through the event bus, not rethrown.
                application.CreateRibbonTab(tabName);
                ribbonCreatorService.InsertRibbons(tabName);

                // The handler is attached only after the tab and panels exist, so a failed startup
                // leaves no handler attached.
                application.ViewActivated += OnApplication_ViewActivated;

                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException under the translated message.
                Exception wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException(this, wrapped);
                return Result.Failed;
            }
        }
        public Result OnShutdown(UIControlledApplication application)
        {
            // Blocks until CloseApplication finishes on a pool thread, then discards its returned
            // value.
            _ = Task.Run(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        #endregion




        /// <summary>
        /// Russian maps to Russian, and every other LanguageType, for example German, maps to
        /// English.
        /// </summary>
        private Language GetRevitLanguage(LanguageType revitLanguage)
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




        #region Events

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Revit raises this event with a UIApplication as sender; any other sender type is
            // ignored.
            if (sender is UIApplication app)
            {
                // Services receive the application on the first view activation only.
                if (_firstTime)
                {
                    _di.RevitService(app);
                    _firstTime = false;
                }
            }
            return;

        }
        #endregion

    }
}
