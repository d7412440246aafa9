namespace VALVANIA.Documentation.Revit.Application
{
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.UI;
    using VALVANIA.Documentation.BLL.Contracts.Enums;
    using VALVANIA.Documentation.BLL.Contracts.Interfaces;
    using VALVANIA.Documentation.BLL.Services.Localization.Resx;
    using VALVANIA.Documentation.DI;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Этот класс для случая, когда не нужно использовать дополнительных -
    /// зависмостей, которых нет в DI!
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di;

        /// <summary>
        /// Этот класс нужен для создания миню после инициализации плагина.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService;
        
        /// <summary>
        /// Для хранения имя ленточных вкладок.
        /// </summary>
        private static string _tabName;

        /// <summary>
        /// Классичесский статический конструктор для
        /// инциализации Сигл-тон - DI контейнера.
        /// </summary>
        static Initializer()
        {
            _di = ServiceModule.GetInstance();

            // The tab name stays empty until OnStartup supplies one.
            _tabName = string.Empty;
        }

        /// <summary>
        /// Инициализация плагина: язык, вкладка и сервис создания панелей.
        /// </summary>
        /// <returns>Код:Revit.UI.Result.Succeeded.</returns>
        public static Result OnStartup(string tabName, UIControlledApplication application)
        {
            // A null tab name is rejected before any service is touched. An empty string is
            // accepted.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            IMessageServise messageServise = _di.MessageService(application.MainWindowHandle);

            Language language = GetRevitLanguage(application.ControlledApplication.Language);

            _di.LocalizationService.SetLanguage(language);

            try
            {
                // The service is created before the tab. If CreateRibbonTab throws because the tab
                // already exists, the field is still set, and CreateRibbonPanels can use it later.
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

                application.CreateRibbonTab(_tabName);
            }
            catch (Exception)
            {
            }

            // Each call to OnStartup adds another subscription, so calling it twice makes the
            // handler run twice per view activation.
            application.ViewActivated += OnApplication_ViewActivated;

            return Result.Succeeded;
        }

        /// <summary>
        /// При активации вида передаём UIApplication в сервис Revit.
        /// </summary>
        private static void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            if (sender is UIApplication uiApplication)
            {
                // This runs on every view activation with an application sender, not only the
                // first one.
                _di.RevitService(uiApplication);
            }
        }

        /// <summary>
        /// При закрытии Revit завершаем все сервисы.
        /// </summary>
        public static Result OnShutdown()
        {
            // This blocks the calling thread until CloseApplication finishes. Errors come back
            // wrapped in an AggregateException.
            _ = Task.Run(_di.CloseApplication).Result;

            return Result.Succeeded;
        }

        /// <summary>
        /// Метод для того - чтобы получить строку
        /// и по ней перевести её в тип Enum.
        /// </summary>
        public static void SetLanguage(string languageString)
        {
            Language language = GetLanguageByName(languageString);

            // The choice is published through the event hub for subscribers, instead of calling
            // the localization service directly.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        /// <summary>
        /// Создание панели документации на вкладке.
        /// </summary>
        public static void CreateRibbonPanels()
        {
            try
            {
                // If OnStartup has not run yet, the service is null and the call does nothing.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (Exception exceptionNested)
            {
                Exception ex = new Exception(Translation.ErroPluginPanelsCanNotCreated, exceptionNested);

                _di.EventAggregator.ThrowException(nameof(Initializer), ex);
            }
        }

        /// <summary>
        /// Преобразует язык Revit в один из поддерживаемых плагином Language типов.
        /// </summary>
        private static Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType language)
        {
            return language == Autodesk.Revit.ApplicationServices.LanguageType.Russian
                ? Language.Ru
                : Language.En;
        }

        /// <summary>
        /// Получение языка по его имени.
        /// </summary>
        private static Language GetLanguageByName(string languageName)
        {
            Language russian = Language.Ru;

            // The comparison is exact and case-sensitive against the enum name. Any other text,
            // including null, gives English.
            if (languageName == russian.ToString())
            {
                return Language.Ru;
            }

            return Language.En;
        }
    }
}
