namespace VALVANIA.Mapping.Revit.Application;

#region Namespaces

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using System;
using System.Threading.Tasks;
using AppEvents = Autodesk.Revit.UI.Events;

#endregion

/// <summary>
/// Revit reads these attributes when it loads the add-in; manual modes mean nothing is regenerated
/// or wrapped in a transaction automatically.
/// </summary>
[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class Application : IExternalApplication
{
    #region Constructor

    /// <summary>
    ///     Инициализирует новый экземпляр класса
    /// </summary>
    public Application()
    {
        // The service module is obtained once per instance, so all handlers below share the same
        // dependencies.
        _di = ServiceModule.GetInstance();
        _firstTime = true;
    }

    #endregion

    #region Public methods

    /// <summary>
    ///     Запуск приложения
    /// </summary>
    /// <param name="application">Контроллер приложения Revit</param>
    /// <returns>Результат выполнения</returns>
    public Result OnStartup(UIControlledApplication application)
    {
        string tabName = "VALVANIA Test";

        IMessageServise? messageService = _di.MessageService(application.MainWindowHandle);

        // Only a Russian Revit interface selects Russian; every other Revit language falls back to
        // English.
        Language language = GetRevitLanguage(application.ControlledApplication.Language);
        // The language is set before any ribbon is built, so panel captions and error texts use
        // the chosen language.
        _di.LocalizationService.SetLanguage(language);

        try
        {
            // Startup continues when tab creation throws, for example when a tab with this name
            // already exists.
            application.CreateRibbonTab(tabName);
        }
        catch (Exception)
        {
        }

        RibbonCreatorService ribbonCreatorService;
        try
        {
            // If panel creation fails, the error is published through the event hub and startup
            // reports failure, so the view handler is never subscribed.
            ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
            ribbonCreatorService.InsertRibbons(tabName);
        }
        catch (Exception ex)
        {
            Exception logEx = new(Translation.ErroPluginPanelsCanNotCreated, ex);
            _di.EventAggregator.ThrowException(this, logEx);
            return Result.Failed;
        }

        // Subscribing only after the ribbon succeeds ties service setup to a working interface.
        application.ViewActivated += OnApplication_ViewActivated;

        return Result.Succeeded;
    }

    /// <summary>
    ///     Завершение работы приложения
    /// </summary>
    /// <param name="application">Контроллер приложения Revit</param>
    /// <returns>Результат выполнения</returns>
    public Result OnShutdown(UIControlledApplication application)
    {
        // Shutdown runs the close on a pool thread and blocks until it finishes, so Revit does not
        // exit before services close.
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
    private void OnApplication_ViewActivated(object sender, AppEvents.ViewActivatedEventArgs args)
    {
        // Only the first activated view hands the UI application to the services.
        if (_firstTime)
        {
            if (sender is UIApplication uiapp)
            {
                _di.RevitService(uiapp);
                _firstTime = false;
            }
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    ///     Получить выбранный язык
    /// </summary>
    /// <param name="languageType">Тип языка интерфейса Revit</param>
    /// <returns>Выбранный язык</returns>
    private Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageType)
    {
        return languageType == Autodesk.Revit.ApplicationServices.LanguageType.Russian
            ? Language.ru
            : Language.en;
    }

    #endregion

    #region Fields

    /// <summary>
    ///     Определения необходимости выполнять процедуру первого запуска
    /// </summary>
    private bool _firstTime;

    /// <summary>
    ///     Модуль инициализации и разрешения зависимостей
    /// </summary>
    private readonly ServiceModule _di;

    #endregion
}
