using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.Revit.Commands;
using System;
using System.Threading.Tasks;


namespace VALVANIA.Documentation.Revit.Application
{
    /// <summary>
    /// Класс отвечающий за интеграцию плагина с Revit
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        private readonly ServiceModule _di;
        private readonly bool _firstTime;
        /// <summary>
        /// Конструктор
        /// </summary>
        public Application()
        {
            _di = ServiceModule.GetInstance();
            _firstTime = true;
        }
        /// <summary>
        /// метод выполняемый при запуске Revit
        /// </summary>
        /// <param name="uiapp">application</param>
        /// <returns>Result</returns>
        public Result OnStartup(UIControlledApplication uiapp)
        {
            string tabName = "VALVANIA Test";
            IMessageServise messageServise = _di.MessageService(uiapp.MainWindowHandle);
            Language language = GetRevitLanguage(uiapp.ControlledApplication.Language);
            // The language is set before the ribbon is built and before any error message can be
            // raised.
            _di.LocalizationService.SetLanguage(language);
            try
            {
                // CreateRibbonTab throws when a tab with this name already exists. The empty catch
                // lets start-up go on, so the panels are still added to the existing tab.
                uiapp.CreateRibbonTab(tabName);
            }
            catch
            {
            }
            try
            {
                RibbonCreatorService ribbonCreatorService = new RibbonCreatorService(uiapp, _di.EventAggregator);
                ribbonCreatorService.InsertRibbons(tabName);
            }
            catch (Exception ex)
            {
                Exception exeption = new Exception(VALVANIA.Documentation.BLL.Services.Localization.Resx.Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException(this, exeption);
                // Returning here means the ViewActivated handler is never attached when the panels
                // could not be created.
                return Result.Failed;
            }
            uiapp.ViewActivated += OnApplication_ViewActivated;
            return Result.Succeeded;
        }
        /// <summary>
        /// Метод для получения текущего языка Revit
        /// </summary>
        /// <param name="languageRevit">язык Revit</param>
        /// <returns>Language</returns>
        private Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageRevit)
        {
            // Only Russian maps to Russian. Every other Revit interface language falls back to English.
            return Autodesk.Revit.ApplicationServices.LanguageType.Russian == languageRevit ? Language.Russian : Language.English;
        }
        /// <summary>
        /// Метод для для обработки события изменения вида доступного в Application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Only a UIApplication sender triggers the service refresh. Any other sender is
            // ignored.
            if (_firstTime && sender is UIApplication uiApp)
            {
                _di.RevitService(uiApp);
            }
        }
        /// <summary>
        /// метод для выполнения при выходе из Revit
        /// </summary>
        /// <param name="uiapp">application</param>
        /// <returns>Result</returns>
        public Result OnShutdown(UIControlledApplication uiapp)
        {
            // CloseApplication runs on a thread-pool thread and shutdown blocks until it finishes.
            // Only a true result gives Succeeded; anything else reports Cancelled.
            return Task.Run(_di.CloseApplication).Result == true ? Result.Succeeded : Result.Cancelled;
        }
    }
}
