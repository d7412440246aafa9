namespace VALVANIA.Mapping.Revit.Application;

#region Namespaces

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using AppEvents = Autodesk.Revit.UI.Events;

#endregion

/// <summary>
/// This static variant splits startup into separate calls: initialize, then build panels, then shut
/// down.
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public static class Initializer
{
    #region Constructor

    /// <summary>
    ///     Инициализирует статические поля класса
    /// </summary>
    [SuppressMessage("Style", "IDE0017:Simplify null check expression", Justification = "<Ожидание>")]
    static Initializer()
    {
        // The tab name starts empty until Initialize supplies it; panel creation before that uses
        // the empty name.
        _di = ServiceModule.GetInstance();
        _tabName = string.Empty;
    }

    #endregion

    #region Public methods

    /// <summary>
    ///     Инициализация: язык интерфейса, вкладка и подписка на события Revit
    /// </summary>
    /// <param name="tabName">Название вкладки</param>
    /// <param name="app">Контроллер приложения Revit</param>
    /// <returns>Результат выполнения</returns>
    public static Result Initialize(string tabName, UIControlledApplication app)
    {
        // Название вкладки
        _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

        // Setup the message service
        IMessageServise? messageService = _di.MessageService(app.MainWindowHandle);

        // get the revit language
        Language language = GetRevitLanguage(app.ControlledApplication.Language);

        // Setup the language
        _di.LocalizationService.SetLanguage(language);

        // Creating the service and the tab share one guard, so if the constructor throws, the
        // service field stays null and panel creation later does nothing.
        try
        {
            _ribbonCreatorService = new RibbonCreatorService(app, _di.EventAggregator);
            // The tab is created after the service, so a duplicate-tab error still leaves the
            // service available.
            app.CreateRibbonTab(_tabName);
        }
        catch (Exception)
        {
        }

        // The view handler is subscribed even when tab creation failed.
        app.ViewActivated += OnApplication_ViewActivated;

        return Result.Succeeded;
    }

    /// <summary>
    ///     Выбрать язык
    /// </summary>
    /// <param name="value">Название языка</param>
    [SuppressMessage("Style", "IDE0017:Simplify null check expression", Justification = "<Ожидание>")]
    public static void SelectLanguage(string value)
    {
        // Any name other than the exact text of the Russian enum value, including null, resolves
        // to English.
        Language language = GetLanguageByName(value);

        // The language is not applied here; it is announced through the event hub for subscribers
        // to act on.
        _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
    }

    /// <summary>
    ///     Создать панели
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S2139:Exceptions should be either logged or rethrown but not both", Justification = "<Ожидание>")]
    public static void CreateRibbonPanels()
    {
        // Panel errors are reported through the event hub instead of being thrown, so the caller
        // keeps running.
        try
        {
            // Requires Initialize to have run first; otherwise the null service skips creation
            // silently.
            _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
        }
        catch (Exception ex)
        {
            Exception logEx = new(Translation.ErroPluginPanelsCanNotCreated, ex);
            _di.EventAggregator.ThrowException(nameof(Initializer), logEx);
        }
    }

    /// <summary>
    ///     Завершение работы
    /// </summary>
    /// <returns>Результат выполнения</returns>
    public static Result Shutdown()
    {
        // Blocks until the services finish closing on a pool thread before reporting success.
        _ = Task.Run(() => _di.CloseApplication()).Result;

        return Result.Succeeded;
    }

    #endregion

    #region Events handlers

    /// <summary>
    ///     Обработчик события активации вида
    /// </summary>
    /// <param name="sender">Отправитель события</param>
    /// <param name="args">Параметры события</param>
    private static void OnApplication_ViewActivated(object sender, AppEvents.ViewActivatedEventArgs args)
    {
        // Unlike the instance version, there is no first-time check; each activated view passes
        // the current UI application to the services.
        if (sender is UIApplication uiapp)
            _di.RevitService(uiapp);
    }

    #endregion

    #region Private methods

    /// <summary>
    ///     Получить выбранный язык
    /// </summary>
    /// <param name="languageType">Тип языка интерфейса Revit</param>
    /// <returns>Выбранный язык</returns>
    private static Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageType)
    {
        // Only Russian maps to Russian; all other Revit interface languages fall back to English.
        return languageType == Autodesk.Revit.ApplicationServices.LanguageType.Russian
            ? Language.ru
            : Language.en;
    }

    /// <summary>
    ///     Получить язык по названию
    /// </summary>
    /// <param name="name">Название языка</param>
    /// <returns>Язык</returns>
    private static Language GetLanguageByName(string name)
    {
        // The comparison is case-sensitive and uses the enum member's name as written.
        return name == Language.ru.ToString()
            ? Language.ru
            : Language.en;
    }

    #endregion

    #region Fields

    /// <summary>
    ///     Модуль инициализации и разрешения зависимостей
    /// </summary>
    private static readonly ServiceModule _di;

    /// <summary>
    ///     Сервис создания кнопок на панели инструментов Ревит
    /// </summary>
    private static RibbonCreatorService? _ribbonCreatorService;

    /// <summary>
    ///     Название вкладки
    /// </summary>
    private static string _tabName;

    #endregion
}
