/*
 * A Revit external application that, on startup, picks a localization language from Revit's UI
 * language, creates a ribbon tab and fills it through RibbonCreatorService. It then subscribes to
 * view activation so that the service module receives the UIApplication once. The subscription is
 * made only when ribbon insertion succeeds; otherwise startup reports Failed. On shutdown it runs
 * the module's close routine and waits for it.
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
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {

        #region Private Fields

        private readonly ServiceModule _di;
        /// <summary>
        /// Starts true, so the first ViewActivated whose sender is a UIApplication is forwarded and
        /// every later one returns early.
        /// </summary>
        private bool _firstTime = true;

        #endregion

        public Application()
        {
            _di = ServiceModule.GetInstance();
        }

        #region Private methods

        private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs args)
        {
            // Only the first activation with a UIApplication passes it on; the flag is then cleared.
            if (!_firstTime)
            {
                return;
            }

            // The "as" cast yields null for any other sender type, and the flag then stays set, so
            // a later activation can still forward.
            UIApplication uiApplication = sender as UIApplication;
            if (uiApplication != null)
            {
                _di.RevitService(uiApplication);
                _firstTime = false;
            }
        }

        /// <summary>
        /// Russian maps to ruRU, and every other Revit language, German for example, falls back to
        /// enUS.
        /// </summary>
        private Language GetRevitLanguage(LanguageType languageType)
        {
            Language result;
            if (languageType == LanguageType.Russian)
            {
                result = Language.ruRU;
            }
            else
            {
                result = Language.enUS;
            }
            return result;
        }

        #endregion

        public Result OnShutdown(UIControlledApplication uiControlledApplication)
        {
            // CloseApplication runs on a thread-pool task and .Result blocks shutdown until it
            // ends; the returned bool is ignored and Succeeded is reported either way, but a throw
            // resurfaces as an AggregateException.
            bool closed = Task.Run<bool>(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        public Result OnStartup(UIControlledApplication uiControlledApplication)
        {
            string tabName = "VALVANIA Test";
            IMessageServise messageService = _di.MessageService(uiControlledApplication.MainWindowHandle);
            Language currentLanguage = GetRevitLanguage(uiControlledApplication.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(currentLanguage);

            try
            {
                // Any exception here is swallowed, such as Revit rejecting a tab name that already
                // exists, so ribbons are still inserted into the existing tab.
                uiControlledApplication.CreateRibbonTab(tabName);
            }
            catch (Exception)
            {
            }

            try
            {
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(uiControlledApplication, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception under a localized message
                // and published through the event aggregator.
                Exception wrapped = new Exception(VALVANIA.Mapping.BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, e);
                _di.EventAggregator.ThrowException(this, wrapped);
                return Result.Failed;
            }

            // Reached only after ribbons were inserted, so a failed startup never forwards the
            // UIApplication.
            uiControlledApplication.ViewActivated += OnApplication_ViewActivated;
            return Result.Succeeded;
        }
    }
}
