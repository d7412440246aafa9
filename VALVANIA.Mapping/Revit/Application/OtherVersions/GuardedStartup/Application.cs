/*
 * Revit external application that sets the plugin language from Revit's UI language, ensures a
 * ribbon tab exists, fills it through RibbonCreatorService and subscribes to view activation. Any
 * startup exception is wrapped with a localized message, published through the event aggregator,
 * and turned into a failed result. The first view activation with a UIApplication sender hands
 * that application to the service module, and shutdown blocks until the module's close task
 * finishes.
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
    public class Application : IExternalApplication
    {
        private readonly ServiceModule _di = ServiceModule.GetInstance();
        /// <summary>
        /// Stays true until a view activation supplies a UIApplication, so RevitService is called
        /// once; activations with another sender leave it set, and a later one tries again.
        /// </summary>
        private bool _firstTime = true;
        public Result OnStartup(UIControlledApplication application)
        {
            Result result;
            try
            {
                string tabName = "VALVANIA Test";
                IMessageServise messageService = _di.MessageService(application.MainWindowHandle);
                Language revitLanguage = GetRevitLanguage(application.ControlledApplication.Language);
                _di.LocalizationService.SetLanguage(revitLanguage);
                // A failure to create the tab is ignored, so startup goes on and inserts ribbons
                // into the tab by name.
                try
                {
                    application.CreateRibbonTab(tabName);
                }
                catch (Exception)
                {
                }
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
                application.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);
                result = Result.Succeeded;
            }
            catch (Exception exInternalLevel)
            {
                Exception ex = new Exception(Translation.ErroPluginPanelsCanNotCreated, exInternalLevel);
                _di.EventAggregator.ThrowException(this, ex);
                result = Result.Failed;
            }
            return result;
        }
        public Result OnShutdown(UIControlledApplication application)
        {
            // Runs CloseApplication on the thread pool and blocks on Result until it ends; the
            // bool is discarded, and success is reported whenever the task completes without
            // throwing.
            _ = Task.Run<bool>(_di.CloseApplication).Result;
            return Result.Succeeded;
        }
        internal void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (!_firstTime)
            {
                return;
            }
            UIApplication uiApplication = sender as UIApplication;
            if (uiApplication == null)
            {
                return;
            }
            _di.RevitService(uiApplication);
            _firstTime = false;
        }
        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language language;
            // Only Russian maps to Russian; every other Revit language, for example German, falls
            // back to English.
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
