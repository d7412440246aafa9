/*
 * Revit external application that, on startup, sets the plugin language from Revit's UI language,
 * creates a ribbon tab and inserts the plugin ribbons into it. Ribbon failures are wrapped with a
 * localized message and reported through the event aggregator instead of being thrown. After a
 * successful startup it subscribes to view activation so the active UIApplication can be handed to
 * the service module. Shutdown blocks until the service module finishes closing.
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
public class Application : IExternalApplication
{
    private readonly ServiceModule _di;
    private readonly bool _firstTime;

    public Result OnStartup(UIControlledApplication application)
    {
        string tabName = "VALVANIA Test";
        IMessageServise _messageService = _di.MessageService(application.MainWindowHandle);
        Language language = GetRevitLanguage(application.ControlledApplication.Language);
        _di.LocalizationService.SetLanguage(language);

        try
        {
            try
            {
                // Any exception here is swallowed, for example when a tab with this name already
                // exists, so ribbon insertion still runs.
                application.CreateRibbonTab(tabName);
            }
            catch (Exception)
            {
            }

            RibbonCreatorService ribbonCreator = new(application, _di.EventAggregator);
            ribbonCreator.InsertRibbons(tabName);
        }
        catch (Exception ex)
        {
            // The original exception is kept as the inner exception; startup then reports Failed
            // and skips the view-activation subscription.
            Exception ex2 = new(Translation.ErroPluginPanelsCanNotCreated, ex);
            _di.EventAggregator.ThrowException(this, ex2);
            return Result.Failed;
        }

        application.ViewActivated += OnApplication_ViewActivated;
        return Result.Succeeded;
    }

    public Result OnShutdown(UIControlledApplication application)
    {
        Result result = Result.Succeeded;

        // CloseApplication runs on the thread pool and its result is awaited synchronously; a
        // false result maps to Failed.
        if (!Task.Run(_di.CloseApplication).Result)
        {
            result = Result.Failed;
        }

        return result;
    }

    public void OnApplication_ViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
    {
        // The handler does nothing unless _firstTime is true.
        if (!_firstTime)
            return;

        if (sender is not UIApplication revit)
            return;

        _di.RevitService(revit);
    }

    private Language GetRevitLanguage(LanguageType languageType)
    {
        // Every Revit language except Russian falls back to English.
        return languageType switch
        {
            LanguageType.Russian => Language.Russian,
            _ => Language.English
        };
    }
}
