namespace VALVANIA.Documentation.Revit.Application
{
    using Autodesk.Revit.Attributes;
    using VALVANIA.Documentation.DI;
    using System;
    using VALVANIA.Documentation.BLL.Contracts.Enums;
    using VALVANIA.Documentation.BLL.Contracts.Interfaces;
    using VALVANIA.Documentation.BLL.Services.Localization.Resx;
    using System.Threading.Tasks;
    using VALVANIA.Documentation.BLL.Services.Localization;

    /// <summary>
    /// Класс для создания плагина в Revits
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : Autodesk.Revit.UI.IExternalApplication
    {
        /// <summary>
        /// DI контейнер со всеми нужными зависимостями
        /// </summary>
        private readonly ServiceModule _di;

        /// <summary>
        /// Признак первой загрузки плагина в Revit.
        /// </summary>
        private readonly bool _firstTime;

        /// <summary>
        /// При запуске плагина создаём вкладку и панели.
        /// </summary>
        public Autodesk.Revit.UI.Result OnStartup(Autodesk.Revit.UI.UIControlledApplication application)
        {
            try
            {
                string tabName = "VALVANIA Test";

                IMessageServise messageServise = _di.MessageService(application.MainWindowHandle);

                Language language = GetRevitLanguage(application.ControlledApplication.Language);

                _di.LocalizationService.SetLanguage(language);

                try
                {
                    // CreateRibbonTab throws if a tab with this name already exists. The empty
                    // catch lets startup go on, so the panels are added to the existing tab.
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
                // The original exception is kept as the inner exception so the cause still reaches
                // the event hub.
                var e = new Exception(Translation.ErroPluginPanelsCanNotCreated, ex);

                _di.EventAggregator.ThrowException(this, e);

                return Autodesk.Revit.UI.Result.Failed;
            }

            // The view handler is subscribed only after the ribbon is built. If startup fails,
            // this line is never reached and views are not handled.
            application.ViewActivated += OnApplication_ViewActivated;

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// При активации вида передаём UIApplication в сервис Revit.
        /// </summary>
        public void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            // Это первый запуск?
            if (_firstTime && sender is Autodesk.Revit.UI.UIApplication uiApplication)
            {
                _di.RevitService(uiApplication);
            }
        }

        /// <summary>
        /// Преобразует язык Revit
        /// Autodesk.Revit.ApplicationServices.LanguageType
        /// в один из поддерживаемых плагином Language типов.
        /// </summary>
        private Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType language)
        {
            // Only Russian is matched. Every other Revit language falls back to English.
            return language == Autodesk.Revit.ApplicationServices.LanguageType.Russian
                ? Language.Ru
                : Language.En;
        }

        /// <summary>
        /// При закрытии Revit завершаем все сервисы.
        /// </summary>
        public Autodesk.Revit.UI.Result OnShutdown(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // OnShutdown is synchronous, so Task.Run plus Result blocks until the services have
            // closed before Revit goes on exiting. A failure surfaces here as an
            // AggregateException.
            _ = Task.Run(async () => await _di.CloseApplication()).Result;

            return Autodesk.Revit.UI.Result.Succeeded;
        }
    }
}
