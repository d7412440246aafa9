/*
 * Startup and shutdown for a Revit add-in, in two forms: Application implements the Revit
 * external-application interface itself, while the static Initializer splits startup so that
 * OnStartup must run before CreateRibbonPanels. Both map Revit's UI language to Russian or English
 * for the localization service and create the ribbon tab. Both report panel-creation errors
 * through the event aggregator with a localized message, and subscribe to view activation so the
 * service module receives the active UIApplication. Shutdown blocks until the module's close task
 * finishes.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Localization;
using VALVANIA.Documentation.DI;

namespace VALVANIA.Documentation.Revit.Application;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class Application : IExternalApplication
{
    private readonly ServiceModule _di;
    private readonly bool _firstTime;
    public Result OnStartup(UIControlledApplication application)
    {
        var tabName = "VALVANIA Test";

        var messageSrv = _di.MessageService(application.MainWindowHandle);

        var language = GetRevitLanguage(application.ControlledApplication.Language);

        _di.LocalizationService.SetLanguage(language);

        // Any failure here, such as a tab of that name already existing, is swallowed so startup
        // continues to the panels.
        try
        {
            application.CreateRibbonTab(tabName);
        }
        catch (Exception)
        {
        }

        RibbonCreatorService ribbonCreatorService;

        try
        {
            ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

            ribbonCreatorService.InsertRibbons(tabName);
        }
        catch (Exception ex)
        {
            // The original error stays as the inner exception; returning Failed here also skips
            // the ViewActivated subscription below.
            var ex1 = new Exception(Resx.Translation.ErroPluginPanelsCanNotCreated, ex);

            _di.EventAggregator.ThrowException(this, ex1);

            return Result.Failed;
        }

        application.ViewActivated += OnApplication_ViewActivated;

        return Result.Succeeded;
    }
    public Result OnShutdown(UIControlledApplication? application)
    {
        // Waiting on Result keeps Revit's shutdown from finishing before CloseApplication
        // completes; a fault in it surfaces as an AggregateException.
        _ = Task.Run(_di.CloseApplication).Result;

        return Result.Succeeded;
    }

    public void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
    {
        // Hands the active UIApplication to the service module on each view activation, but only
        // while _firstTime is false.
        if (!_firstTime && sender is UIApplication uiapp)
            _di.RevitService(uiapp);
    }

    /// <summary>
    /// Every language other than Russian falls back to English, e.g. German gives English.
    /// </summary>
    private Language GetRevitLanguage(LanguageType languageType)
    {
        Language language;

        if (languageType == LanguageType.Russian)
            language = Language.Russian;
        else
            language = Language.English;

        return language;
    }
}


[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public static class Initializer
{
    private static RibbonCreatorService? _ribbonCreatorService;
    private static readonly ServiceModule _di;

    private static string _tabName;

    /// <summary>
    /// The service module is fetched once per process; _tabName stays empty until OnStartup sets
    /// it.
    /// </summary>
    static Initializer()
    {
        _di = ServiceModule.GetInstance();

        _tabName = string.Empty;
    }

    /// <summary>
    /// Raises a language-selected event through the aggregator rather than setting the localization
    /// service directly.
    /// </summary>
    public static void SelectLanguage(string languageName)
    {
        var language = GetLanguageByName(languageName);

        _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
    }

    private static Language GetLanguageByName(string name)
    {
        Language language;

        // Exact, case-sensitive match on the enum name: "Russian" selects Russian, "russian" gives
        // English.
        if (name == Language.Russian.ToString())
            language = Language.Russian;
        else
            language = Language.English;

        return language;
    }

    private static Language GetRevitLanguage(LanguageType languageType)
    {
        Language language;

        if (languageType == LanguageType.Russian)
            language = Language.Russian;
        else
            language = Language.English;

        return language;
    }

    public static Result OnStartup(string tabName, UIControlledApplication application)
    {
        _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

        var messageSrv = _di.MessageService(application.MainWindowHandle);

        var language = GetRevitLanguage(application.ControlledApplication.Language);

        _di.LocalizationService.SetLanguage(language);

        // Both steps share one catch, so if the creator's constructor throws,
        // _ribbonCreatorService stays null and CreateRibbonPanels later does nothing.
        try
        {
            _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);

            application.CreateRibbonTab(_tabName);
        }
        catch (Exception)
        {
        }

        application.ViewActivated += OnApplication_ViewActivated;

        return Result.Succeeded;
    }

    /// <summary>
    /// Needs OnStartup first; before it, the null creator makes this call a no-op.
    /// </summary>
    public static void CreateRibbonPanels()
    {
        try
        {
            _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
        }
        catch (Exception ex)
        {
            var ex1 = new Exception(Resx.Translation.ErroPluginPanelsCanNotCreated, ex);

            _di.EventAggregator.ThrowException("Initializer", ex1);
        }
    }

    public static Result OnShutdown(UIControlledApplication? application)
    {
        _ = Task.Run(_di.CloseApplication).Result;

        return Result.Succeeded;
    }
    /// <summary>
    /// Unlike the Application handler, this forwards on every activation with no _firstTime check.
    /// </summary>
    public static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
    {
        if (sender is UIApplication uiapp)
            _di.RevitService(uiapp);
    }
}
