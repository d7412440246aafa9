/*
 * Connects the plug-in to Revit through two entry points: the Application class, which Revit calls
 * as an external application, and the static Initializer, which is driven with an explicit tab
 * name. Both set the plug-in language from Revit's UI language, try to create the ribbon tab,
 * subscribe to view activation so the active UIApplication is handed to the service module, and on
 * shutdown wait for the service module to close. Application inserts all ribbons during startup.
 * Initializer instead keeps the ribbon service and tab name in static fields, so panel creation
 * happens in a later, separate call.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;

using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Models;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.Revit.Commands;

using System;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.Revit.Application
{
    public partial class Application : IExternalApplication
    {
        /// <summary>
        /// dependency injection service
        /// </summary>
        readonly ServiceModule _di;

        /// <summary>
        /// When true, the view-activation handler returns without passing the application to the
        /// service module.
        /// </summary>
        readonly bool _firstTime;

        /// <summary>
        /// plug-in on start event handler
        /// </summary>
        /// <param name="control"></param>
        public Result OnStartup(UIControlledApplication control)
        {
            string tabName = "VALVANIA Test";

            IMessageServise message = _di.MessageService(control.MainWindowHandle);
            // The language is set before the ribbon is built: a Russian Revit UI gives Russian,
            // and any other language gives English.
            Language language = GetRevitLanguage(control.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            // Any failure creating the tab is ignored, so startup still goes on to insert ribbons
            // into the tab with that name.
            try
            {
                control.CreateRibbonTab(tabName);
            }
            catch (Exception)
            {
            }

            try
            {
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(control, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                // The original exception is wrapped with a localized message, and returning Failed
                // here also skips the view-activation subscription below.
                _di.EventAggregator
                   .ThrowException(this, new Exception(Translation.ErroPluginPanelsCanNotCreated, ex));
                return Result.Failed;
            }

            control.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);

            return Result.Succeeded;
        }

        /// <summary>
        /// plug-in on shutdown event handler
        /// </summary>
        /// <param name="control"></param>
        public Result OnShutdown(UIControlledApplication control)
        {
            // Blocks until the service module has closed; if that work throws, reading Result
            // raises an AggregateException.
            _ = Task.Run(() => _di.CloseApplication()).Result;
            return Result.Succeeded;
        }

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            UIApplication application = sender as UIApplication;
            bool isApplication = application != null;

            if (!isApplication)
                return;

            if (_firstTime)
                return;

            _di.RevitService(application);
        }
    }

    public static partial class Initializer
    {
        /// <summary>
        /// dependency injection service
        /// </summary>
        private static readonly ServiceModule _di;

        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName = string.Empty;

        static Initializer()
            => _di = ServiceModule.GetInstance();

        public static Result OnStartup(UIControlledApplication control, string tabName)
        {
            // A null tab name throws before any service is touched.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            IMessageServise message = _di.MessageService(control.MainWindowHandle);
            Language language = GetRevitLanguage(control.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);

            try
            {
                // If the constructor throws, the field stays null and later panel creation does
                // nothing; if only tab creation fails, the service is kept.
                _ribbonCreatorService = new RibbonCreatorService(control, _di.EventAggregator);
                control.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            control.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);

            return Result.Succeeded;
        }

        public static Result OnShutdown()
        {
            _ = Task.Run(() => _di.CloseApplication()).Result;
            return Result.Succeeded;
        }

        /// <summary>
        /// Works only after OnStartup has stored the ribbon service and tab name.
        /// </summary>
        public static void CreateRibbonPanelDocumentation()
        {
            try
            {
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                _di.EventAggregator
                   .ThrowException(nameof(Initializer), new Exception(Translation.ErroPluginPanelsCanNotCreated, ex));
            }
        }

        /// <summary>
        /// Unlike startup, this publishes the choice to subscribers rather than setting the
        /// localization service directly.
        /// </summary>
        public static void SelectLanguage(string languageName)
        {
            Language language = GetLanguageByName(languageName);
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        /// <summary>
        /// There is no first-time check here, so every activation raised by a UIApplication reaches
        /// the service module.
        /// </summary>
        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            UIApplication application = sender as UIApplication;

            if (application != null)
                _di.RevitService(application);
        }
    }
}
