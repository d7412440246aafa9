using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.Revit.Application;
using VALVANIA.Documentation.Revit.Commands;
using System;
using System.Threading.Tasks;

namespace VALVANIA.Documentation.Revit.Application
{
    /// <summary>
    /// Класс отвечающий за интеграцию плагина с Revit
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di;
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName;
        /// <summary>
        /// The static constructor runs once per AppDomain. The tab name stays empty until OnStartup
        /// assigns it.
        /// </summary>
        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            _tabName = string.Empty;
        }
        /// <summary>
        /// метод выполняемый при запуске Revit
        /// </summary>
        /// <param name="uiapp">application</param>
        /// <returns>Result</returns>
        public static Result OnStartup(string tabName, UIControlledApplication uiapp)
        {
            // A null tab name is rejected. OnStartup must run before CreateRibbonPanels, or the
            // panels have no tab name to target.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName)); ;
            IMessageServise messageServise = _di.MessageService(uiapp.MainWindowHandle);
            Language language = GetRevitLanguage(uiapp.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);
            try
            {
                // The creator service is built before the tab is created, so it still exists when
                // CreateRibbonTab throws because the tab is already there. Both failures are
                // swallowed here.
                _ribbonCreatorService = new RibbonCreatorService(uiapp, _di.EventAggregator);
                uiapp.CreateRibbonTab(_tabName);
            }
            catch
            {
            }
            // No panels are inserted during start-up. CreateRibbonPanels adds them in a separate
            // call.
            uiapp.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }
        /// <summary>
        /// Метод для создания панелей плагина на вкладке
        /// </summary>
        public static void CreateRibbonPanels()
        {
            try
            {
                // If OnStartup has not run, the service is null and this call does nothing.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception ex)
            {
                Exception exeption = new Exception(VALVANIA.Documentation.BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, ex);
                // The error is reported through the event aggregator instead of being rethrown, so
                // the caller never sees an exception.
                _di.EventAggregator.ThrowException("Initializer", exeption);
            }
        }
        /// <summary>
        /// Метод для получения текущего языка Revit
        /// </summary>
        /// <param name="languageRevit">язык Revit</param>
        /// <returns>Language</returns>
        private static Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageRevit)
        {
            return Autodesk.Revit.ApplicationServices.LanguageType.Russian == languageRevit ? Language.Russian : Language.English;
        }
        /// <summary>
        /// Метод для для обработки события изменения вида доступного в Application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // The service is refreshed on every view activation that comes from a UIApplication.
            if (sender is UIApplication uiApp)
            {
                _di.RevitService(uiApp);
            }
        }

        /// <summary>
        /// метод для выполнения при выходе из Revit
        /// </summary>
        /// <param name="uiapp">application</param>
        /// <returns>Result</returns>
        public static Result OnShutdown(UIControlledApplication uiapp)
        {
            return Task.Run(_di.CloseApplication).Result == true ? Result.Succeeded : Result.Cancelled;
        }
        /// <summary>
        /// Метод для выбора языка плагина по его названию
        /// </summary>
        /// <param name="lang">название языка</param>
        public static void SelectLanguage(string lang)
        {
            Language language = GetLanguageByName(lang);
            // The choice is only published to subscribers. LocalizationService is not called here.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }
        /// <summary>
        /// Метод для получения языка плагина по его названию
        /// </summary>
        /// <param name="lang">название языка</param>
        /// <returns>Language</returns>
        private static Language GetLanguageByName(string lang) => lang == Language.Russian.ToString() ? Language.Russian : Language.English;
    }
}
