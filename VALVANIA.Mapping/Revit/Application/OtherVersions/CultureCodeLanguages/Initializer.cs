/*
 * A static startup helper driven by a caller that supplies the tab name. OnStartup stores the tab
 * name, sets the language, creates the ribbon creator and the tab, and subscribes to view
 * activation. CreateRibbonPanels later uses that stored creator and tab name, so it must run after
 * OnStartup; before that it does nothing. SetLanguage maps a language name to the enum and
 * publishes the choice as an event instead of setting it directly.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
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
    public static class Initializer
    {

        #region Private Fields

        private static readonly ServiceModule _di;
        /// <summary>
        /// Set only by OnStartup; it stays null if OnStartup was never called or the constructor
        /// threw.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName;
        #endregion

        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            // Empty until OnStartup stores the real tab name.
            _tabName = string.Empty;

        }

        public static Result OnStartup(UIControlledApplication uiControlledApplication, string tabName)
        {
            // A null name throws before the tab name, the language or the subscription is touched.
            _tabName = tabName ?? throw new ArgumentNullException("tabName");
            IMessageServise messageService = _di.MessageService(uiControlledApplication.MainWindowHandle);
            Language currentLanguage = GetRevitLanguage(uiControlledApplication.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(currentLanguage);

            try
            {
                // If this constructor throws, the field keeps its prior value and the tab is not
                // created either, since both share one swallowing try.
                _ribbonCreatorService = new RibbonCreatorService(uiControlledApplication, _di.EventAggregator);

                uiControlledApplication.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            uiControlledApplication.ViewActivated += OnApplication_ViewActivated;
            return Result.Succeeded;
        }

        public static void CreateRibbonPanels()
        {
            try
            {
                // Copied to a local before the null check, so a missing creator silently skips
                // panel creation.
                RibbonCreatorService ribbonCreatorService = _ribbonCreatorService;
                if (ribbonCreatorService != null)
                {
                    ribbonCreatorService.CreateRibbonPanelDocumentation(_tabName);
                }
            }
            catch (Exception e)
            {
                Exception ex = new Exception(VALVANIA.Mapping.BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, e);
                // A string stands in as the sender because a static class has no instance to pass.
                _di.EventAggregator.ThrowException("Initializer", ex);
            }
        }

        public static Result OnShutdown()
        {
            // This blocks until CloseApplication finishes, and its bool result does not change the
            // returned Succeeded.
            bool closed = Task.Run<bool>(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        public static void SetLanguage(string languageName)
        {
            Language currentLanguage = GetLanguageByName(languageName);
            // typeof(Initializer) serves as the sender; the language change reaches listeners only
            // through the event aggregator.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), currentLanguage);
        }

        #region Private methods

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs args)
        {
            // Unlike the instance application there is no first-time flag, so each view activation
            // with a UIApplication sender forwards it again.
            UIApplication uiApplication = sender as UIApplication;
            if (uiApplication != null)
            {
                _di.RevitService(uiApplication);
            }
        }

        private static Language GetRevitLanguage(LanguageType languageType)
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

        private static Language GetLanguageByName(string languageName)
        {
            Language result;
            // This is an exact, case-sensitive match against the enum name "ruRU", so "ru-RU",
            // "RU" or null all fall back to enUS.
            if (languageName == Language.ruRU.ToString())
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
    }
}
