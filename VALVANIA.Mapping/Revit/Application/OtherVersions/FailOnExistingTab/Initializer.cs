/*
 * Static entry points that let a host add-in drive the plugin under its own tab name. Startup
 * stores the name, sets the language from Revit's UI language, builds the ribbon creator and the
 * tab while ignoring any failure, and hooks view activation. Panels are added later through
 * CreateRibbonPanelDocumentation, which uses the stored creator and name. The language can be
 * switched at runtime by name through the event aggregator.
 */
using System;
using System.Threading.Tasks;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using VALVANIA.Mapping.DI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using Autodesk.Revit.DB.Electrical;

namespace VALVANIA.Mapping.Revit.Application
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public static class Initializer
    {
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        private static RibbonCreatorService _ribbonCreatorService;
        private static string _tabName = string.Empty;

        public static Result OnStartup(UIControlledApplication application, string tabName)
        {
            // A null name throws before any state changes; an empty name is accepted.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));

            IMessageServise messageService = _di.MessageService(application.MainWindowHandle);
            Language language = GetRevitLanguage(application.ControlledApplication.Language);
            _di.LocalizationService.SetLanguage(language);
            // Exceptions are swallowed so an existing tab does not fail startup. If only
            // CreateRibbonTab throws, the creator is already assigned and panels can still go into
            // the existing tab.
            try
            {
                _ribbonCreatorService = new RibbonCreatorService(application, _di.EventAggregator);
                application.CreateRibbonTab(_tabName);
            }
            catch (System.Exception)
            {
            }
            application.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);
            return Result.Succeeded;
        }

        public static Result OnShutdown()
        {
            // Blocks until the close routine finishes; the result is discarded, so shutdown always
            // reports success.
            _ = Task.Run(_di.CloseApplication).Result;
            return Result.Succeeded;
        }

        public static void CreateRibbonPanelDocumentation()
        {
            try
            {
                // Does nothing when the creator was never built, since the field is then null.
                _ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
            }
            catch (System.Exception ex)
            {
                System.Exception e = new System.Exception(Translation.ErroPluginPanelsCanNotCreated, ex);
                _di.EventAggregator.ThrowException("Initializer", e);
            }
        }

        public static void SetLanguage(string languageName)
        {
            Language language = GetLanguageByName(languageName);
            // The choice is published as an event with the class type as sender, not set on the
            // localization service.
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
        }

        private static Language GetLanguageByName(string name)
        {
            // Case-sensitive match on the enum name: "Russian" gives Russian, while "russian",
            // null or anything else gives English.
            if (name == Language.Russian.ToString())
                return Language.Russian;
            return Language.English;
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

        private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // There is no first-time flag here, so the host reaches RevitService on every view
            // activation.
            if (sender is UIApplication uiApplication)
            {
                _di.RevitService(uiApplication);
            }
        }
    }
}
