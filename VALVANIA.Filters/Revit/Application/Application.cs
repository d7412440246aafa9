using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.DI;

#region Namespaces

#endregion

namespace VALVANIA.Filters.Revit.Application
{
    [SuppressMessage("Naming", "CA1724:Тип конфликтует с именем пространства имен", Justification = "<Ожидание>")]
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        /// <summary>
        /// Метод будет вызван при возникновении события закрытия приложения Revit.
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public Result OnShutdown(UIControlledApplication application)
        {
            return Initializer.OnShutdown(application);
        }

        /// <summary>
        /// Метод будет вызван при возникновении события запуска приложения Revit.
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0018:Встроенное объявление переменных", Justification = "Для нормального восприятия синтаксиса")]
        public Result OnStartup(UIControlledApplication application)
        {
            // The panels are placed on the tab created in OnStartup, so that call must come first.
            var result = Initializer.OnStartup(application, "VALVANIA Test Filters");
            Initializer.CreateRibbonPanelFilters(application);
            return result;
        }
    }

    [SuppressMessage("Naming", "CA1724:Тип конфликтует с именем пространства имен", Justification = "<Ожидание>")]
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        /// <summary>
        /// Set once in the static constructor and shared by every member, so all calls work on the
        /// same service module instance.
        /// </summary>
        private static readonly ServiceModule _di;
        private static string _tabName;
        private static RibbonCreatorService _ribbonCreatorService;
        public static event EventHandler<BLL.Contracts.Enums.Language> OnUpdateLanguage;

        /// <summary>
        /// Статический конструктор
        /// </summary>
        [SuppressMessage("Performance", "CA1810:Инициализируйте статические ссылочные поля сразу", Justification = "<Ожидание>")]
        static Initializer()
        {
            _di = ServiceModule.GetInstance();
            _tabName = string.Empty;
        }

        /// <summary>
        /// Метод будет вызван при возникновении события закрытия приложения Revit.
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public static Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }

        /// <summary>
        /// Метод будет вызван при возникновении события запуска приложения Revit.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="tabName"></param>
        /// <returns></returns>
        [SuppressMessage("Style", "IDE0018:Встроенное объявление переменных", Justification = "Для нормального восприятия синтаксиса")]
        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            // Stays Failed unless the try reaches the assignment at its end; any exception
            // before that point leaves Failed to be returned.
            Result result = Result.Failed;
            try
            {
                // A null tab name throws here and is swallowed by the catch below, so OnStartup
                // then returns Failed and no tab, handler or ribbon service is set up.
                _tabName = tabName ?? throw new ArgumentNullException(nameof(_tabName));
                BLL.Contracts.Enums.Language language = GetRevitLanguage(application.ControlledApplication.Language);
                _di.LocalizationService.SetLanguage(language);
                application.ViewActivated += OnApplication_ViewActivated;
                // If this or CreateRibbonTab throws, the catch hides it and startup reports Failed.
                _ribbonCreatorService = new RibbonCreatorService(application);
                OnUpdateLanguage += _ribbonCreatorService.EventAggregator_OnUpdateLanguage;
                application.CreateRibbonTab(_tabName);
                result = Result.Succeeded;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Создать панели в ленте Revit
        /// </summary>
        public static void CreateRibbonPanelFilters(UIControlledApplication application)
        {
            try
            {
                // The null check covers a failed OnStartup: when the ribbon service was never
                // created, no panels are built and no error is shown.
                _ribbonCreatorService?.CreateRibbonPanelFilters(_tabName);
            }
            catch (Exception exception)
            {
                var newException = new Exception(Strings.ErroPluginPanelsCanNotCreated, exception);
                _di.MessageService.ThrowException(nameof(Initializer), newException);
            }
        }

        /// <summary>
        /// Установить язык по его названию и оповестить подписчиков
        /// </summary>
        /// <param name="languageName"></param>
        public static void UpdateLanguage(string languageName)
        {
            BLL.Contracts.Enums.Language language = GetLanguageByName(languageName);
            _di.LocalizationService.SetLanguage(language);
            // Subscribers, including the ribbon service, get the language only after the
            // localization service already uses it, so strings they read are in the new language.
            OnUpdateLanguage?.Invoke(null, language);
        }

        /// <summary>
        /// Добавить вопрос конфигурации
        /// </summary>
        /// <param name="question"></param>
        public static void AddConfigurationQuestion(Func<(bool, string, string, IEnumerable<int>, IEnumerable<int>)> question)
        {
            _di.ConfigurationManager.AddConfigurationQuestion(question);
        }

        private static void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
        {
            // Only a UIApplication sender is passed on; any other sender leaves the stored
            // application unchanged.
            if (!(sender is UIApplication app))
                return;

            _di.SetApplication(app);
        }

        /// <summary>
        /// Метод для получения перечисления, содержащего опорные языки на Данный момент в Revit
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        private static BLL.Contracts.Enums.Language GetRevitLanguage(LanguageType language) => 
            (language == LanguageType.Russian ?
            BLL.Contracts.Enums.Language.ru_RU : BLL.Contracts.Enums.Language.en_US);

        /// <summary>
        /// Метод для получения название языка
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static BLL.Contracts.Enums.Language GetLanguageByName(string name) => 
            (name == BLL.Contracts.Enums.Language.ru_RU.ToString() ? 
            BLL.Contracts.Enums.Language.ru_RU : BLL.Contracts.Enums.Language.en_US);
    }
}
