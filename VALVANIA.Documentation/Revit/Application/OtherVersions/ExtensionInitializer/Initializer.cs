/*
 * Static extension-method entry point that another add-in class can call to start the plugin. The
 * static constructor takes the shared ServiceModule instance. Initialize stores the tab name, sets
 * the language from Revit's UI language, builds the ribbon creator and the tab, and subscribes to
 * view activation. CreatePanels depends on state left by Initialize and must come after it. Close
 * blocks until the service module shuts down. SelectLanguage broadcasts a language change through
 * the event aggregator.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.DI;

namespace VALVANIA.Documentation.Revit.Application;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public static class Initializer
{
    private static readonly ServiceModule _di;
    private static RibbonCreatorService? _ribbonCreatorService;
    private static string _tabName;

    static Initializer()
    {
        _di = ServiceModule.GetInstance();
        _tabName = string.Empty;
    }

    public static Result Initialize(this string _mainTabName, UIControlledApplication application)
    {
        // A null name throws before any other state changes; the stored name is reused later by
        // CreatePanels.
        _tabName = _mainTabName ?? throw new ArgumentNullException(nameof(_mainTabName));

        IMessageServise _messageService = _di.MessageService(application.MainWindowHandle);
        Language language = GetRevitLanguage(application.ControlledApplication.Language);
        _di.LocalizationService.SetLanguage(language);

        try
        {
            // The creator is built before the tab, so if CreateRibbonTab throws, for example
            // because the tab exists, the creator is still kept and Initialize still returns
            // Succeeded.
            _ribbonCreatorService = new(application, _di.EventAggregator);

            application.CreateRibbonTab(_tabName);
        }
        catch (Exception)
        {
        }

        application.ViewActivated += new EventHandler<Autodesk.Revit.UI.Events.ViewActivatedEventArgs>(OnApplication_ViewActivated);
        return Result.Succeeded;
    }

    public static void CreatePanels(this UIControlledApplication application)
    {
        // Returns silently when Initialize has not run or the creator constructor threw.
        if (_ribbonCreatorService is null)
            return;

        try
        {
            _ribbonCreatorService.CreateRibbonPanelDocumentation(_tabName);
        }
        catch (Exception ex)
        {
            Exception ex2 = new(Translation.ErroPluginPanelsCanNotCreated, ex);
            // The class name serves as the sender because a static class has no instance.
            _di.EventAggregator.ThrowException(nameof(Initializer), ex2);
        }
    }

    public static Result Close()
    {
        Result _mainResult = Result.Succeeded;

        // Waits synchronously for the thread-pool close; false becomes Failed.
        if (!Task.Run(_di.CloseApplication).Result)
        {
            _mainResult = Result.Failed;
        }

        return _mainResult;
    }

    public static void SelectLanguage(string languageName)
    {
        Language language = GetLanguageByName(languageName);
        // The language is published to subscribers rather than set on the localization service
        // directly.
        _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
    }

    private static void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
    {
        if (sender is not UIApplication revit)
            return;

        // Unlike the startup-time setup, this runs on every view activation.
        _di.RevitService(revit);
    }

    private static Language GetRevitLanguage(LanguageType languageType)
    {
        return languageType switch
        {
            LanguageType.Russian => Language.Russian,
            _ => Language.English
        };
    }

    private static Language GetLanguageByName(string languageName)
    {
        Language language;

        // Case-sensitive match against the enum name: "Russian" gives Russian, while "russian",
        // null or any other text gives English.
        if (languageName == Language.Russian.ToString())
            language = Language.Russian;
        else
            language = Language.English;

        return language;
    }
}
