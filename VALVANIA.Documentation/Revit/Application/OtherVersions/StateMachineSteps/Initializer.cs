/*
 * A static version of the startup, shutdown, view-activation and language-selection steps; all
 * state lives in static fields of Initializer. Each step writes state, blockState and handlerState
 * by ref to choose what runs next. InitializeServices must store the tab name before
 * InitializeCreateTab builds the tab and ribbon creator. CreatePanel then reads both static fields
 * to add the documentation panel, and it quietly does nothing while the creator is still null.
 * Errors during panel creation are wrapped and sent to the event aggregator instead of being
 * rethrown, and a language name can be mapped to a Language and announced through the same
 * aggregator.
 */
#region Namespaces
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.DI;
using System;
using System.Threading.Tasks;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
#endregion

namespace VALVANIA.Documentation.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public static partial class Initializer
    {
        /// <summary>
        /// One ServiceModule instance, taken once from GetInstance when the class is first
        /// initialized and shared by every step.
        /// </summary>
        private static readonly ServiceModule _di = ServiceModule.GetInstance();
        /// <summary>
        /// Stays null until InitializeCreateTab runs. While it is null, CreatePanel moves to state
        /// 7 and does not create a panel.
        /// </summary>
        private static RibbonCreatorService _ribbonCreatorService = null;
        /// <summary>
        /// Empty until InitializeServices stores the caller's tab name. InitializeCreateTab and
        /// CreatePanel read it from here, not from their tabName parameter.
        /// </summary>
        private static string _tabName = string.Empty;

        private static Language RevitLanguageContinue(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 21;
            return default(Language);
        }

        private static Language RevitLanguageEnter(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 24;
            return default(Language);
        }

        private static void StaticInitFinish(ref int state, ref int blockState, ref int handlerState)
        {
            blockState = 0;
        }

        private static Language RevitLanguageCheckRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            // State numbers here are one higher than in Application: Russian leads to 20 and any
            // other LanguageType to 19.
            state = (revitLanguage == LanguageType.Russian ? 1 : 0) + 19;
            return default(Language);
        }

        private static void PanelCreationLeave(ref int state, ref int blockState, ref int handlerState, Exception exception, ref Exception caughtException, ref Exception wrappedException)
        {
            // Uses the same codes (blockState 2, handlerState 9) as a successful CreatePanel and
            // as PanelCreationHandleError, so all three ways out of panel creation continue at one
            // place.
            blockState = 2;
            handlerState = 9;
        }

        private static void ViewActivatedExit(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, object sender)
        {
            blockState = 0;
        }

        private static Result InitializeSubscribeViewActivated(ref int state, ref int blockState, ref int handlerState, Exception exception, ref IMessageServise messageService, ref Language language, ref Result result, string tabName, UIControlledApplication controlledApplication)
        {
            // Subscribes the static handler. Because the handler is static, each call adds another
            // subscription to the same method.
            controlledApplication.ViewActivated += new EventHandler<ViewActivatedEventArgs>(OnApplication_ViewActivated);
            Result succeeded = Result.Succeeded;
            result = succeeded;
            state = 4;
            return default(Result);
        }

        private static void ViewActivatedRegisterService(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, object sender)
        {
            // Registers the UIApplication from the event with the shared service module. Only the
            // non-null branch should lead here.
            _di.RevitService(uiApplication);
            blockState = 0;
        }

        private static Language RevitLanguageSetEnglish(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language english = Language.English;
            candidate = english;
            state = 22;
            return default(Language);
        }

        private static void ViewActivatedGetUiApplication(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, object sender)
        {
            UIApplication senderApplication = sender as UIApplication;
            uiApplication = senderApplication;
            bool isSet = uiApplication != null;
            hasApplication = isSet;
            int offset = hasApplication ? 0 : 1;
            // A non-null sender goes to state 14 and a null one to state 15.
            state = offset + 14;
        }

        private static Result InitializeReturnResult(ref int state, ref int blockState, ref int handlerState, Exception exception, ref IMessageServise messageService, ref Language language, ref Result result, string tabName, UIControlledApplication controlledApplication)
        {
            Result current = result;
            // Returns the Succeeded value recorded by InitializeSubscribeViewActivated and sets
            // blockState to 5.
            blockState = 5;
            return current;
        }

        private static Language RevitLanguageSetRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language russian = Language.Russian;
            candidate = russian;
            state = 22;
            return default(Language);
        }

        private static Language RevitLanguageStoreResult(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language selected = candidate;
            language = selected;
            state = 25;
            return default(Language);
        }

        private static Language RevitLanguageStart(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 18;
            return default(Language);
        }

        private static void SelectLanguageByName(ref int state, ref int blockState, ref int handlerState, ref Language language, string name)
        {
            // Maps the name to a Language and publishes the choice, with typeof(Initializer) as
            // the source, so listeners hear about the change.
            Language selected = GetLanguageByName(name);
            language = selected;
            _di.EventAggregator.LangugeSelected(typeof(Initializer), language);
            blockState = 0;
        }

        private static Language LanguageByNameSetRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref bool matches, ref Language language, string name)
        {
            Language russian = Language.Russian;
            // The by-name steps write straight into language, while the Revit-language steps go
            // through candidate first. Both set steps move to state 29.
            language = russian;
            state = 29;
            return default(Language);
        }

        private static Language RevitLanguageStoreResultFinal(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language selected = candidate;
            language = selected;
            state = 25;
            return default(Language);
        }

        private static Result ShutdownReturnResult(ref int state, ref int blockState, ref int handlerState, ref Result result)
        {
            Result current = result;
            blockState = 0;
            return current;
        }

        private static Language LanguageByNameSetEnglish(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref bool matches, ref Language language, string name)
        {
            Language english = Language.English;
            language = english;
            state = 29;
            return default(Language);
        }

        private static void CreatePanel(ref int state, ref int blockState, ref int handlerState, Exception exception, ref Exception caughtException, ref Exception wrappedException)
        {
            // A local copy of the static field, so the null test and the call below use the same
            // reference.
            RibbonCreatorService creator = _ribbonCreatorService;
            if (creator == null)
            {
                // With no creator yet, for example when InitializeSkipTabCreation ran instead of
                // InitializeCreateTab, this jumps to state 7 without touching the ribbon.
                state = 7;
                return;
            }
            // Adds the documentation panel to the tab name stored by InitializeServices.
            creator.CreateRibbonPanelDocumentation(_tabName);
            blockState = 2;
            handlerState = 9;
        }

        private static Language LanguageByNameReturn(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref bool matches, ref Language language, string name)
        {
            Language selected = language;
            blockState = 0;
            return selected;
        }

        private static Result InitializeServices(ref int state, ref int blockState, ref int handlerState, Exception exception, ref IMessageServise messageService, ref Language language, ref Result result, string tabName, UIControlledApplication controlledApplication)
        {
            // A null tab name throws before any service is created.
            _tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));
            // Built only after the tab name is checked, so a null name creates no message service
            // and sets no language.
            IMessageServise service = _di.MessageService(controlledApplication.MainWindowHandle);
            messageService = service;
            Language revitLanguage = GetRevitLanguage(controlledApplication.ControlledApplication.Language);
            language = revitLanguage;
            // The localization language is set before any ribbon work, so captions and error text
            // use Revit's language.
            _di.LocalizationService.SetLanguage(language);
            state = 1;
            return default(Result);
        }

        private static Result InitializeCreateTab(ref int state, ref int blockState, ref int handlerState, Exception exception, ref IMessageServise messageService, ref Language language, ref Result result, string tabName, UIControlledApplication controlledApplication)
        {
            // The creator is stored before CreateRibbonTab is called, so if creating the tab
            // throws, _ribbonCreatorService is already set for CreatePanel.
            _ribbonCreatorService = new RibbonCreatorService(controlledApplication, _di.EventAggregator);
            controlledApplication.CreateRibbonTab(_tabName);
            blockState = 9;
            handlerState = 3;
            return default(Result);
        }

        private static void PanelCreationExit(ref int state, ref int blockState, ref int handlerState, Exception exception, ref Exception caughtException, ref Exception wrappedException)
        {
            blockState = 0;
        }

        private static Result InitializeSkipTabCreation(ref int state, ref int blockState, ref int handlerState, Exception exception, ref IMessageServise messageService, ref Language language, ref Result result, string tabName, UIControlledApplication controlledApplication)
        {
            // Uses the same codes as InitializeCreateTab but creates neither the tab nor the
            // creator, leaving _ribbonCreatorService unchanged.
            blockState = 9;
            handlerState = 3;
            return default(Result);
        }

        private static Language LanguageByNameCheckRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref bool matches, ref Language language, string name)
        {
            string requested = name;
            Language russian = Language.Russian;
            candidate = russian;
            // Compares the name with the enum name through ordinal, case-sensitive string
            // equality. "Russian" matches and goes to state 27, while "russian", "" or null do not
            // and go to state 28.
            bool isMatch = requested == candidate.ToString();
            matches = isMatch;
            int offset = matches ? 0 : 1;
            state = offset + 27;
            return default(Language);
        }

        private static Language RevitLanguageCheckIsRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            // Same branch as RevitLanguageCheckRussian: Russian goes to 20 and anything else to
            // 19.
            state = (revitLanguage == LanguageType.Russian ? 1 : 0) + 19;
            return default(Language);
        }

        private static Language RevitLanguageReturn(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language selected = language;
            blockState = 0;
            return selected;
        }

        private static void PanelCreationHandleError(ref int state, ref int blockState, ref int handlerState, Exception exception, ref Exception caughtException, ref Exception wrappedException)
        {
            Exception error = exception;
            caughtException = error;
            // Keeps the original exception as InnerException under the translated panel-creation
            // message.
            Exception wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, caughtException);
            wrappedException = wrapped;
            // Reports the failure with the literal string "Initializer" as the source, not the
            // type used in SelectLanguageByName. It is not rethrown, so panel creation ends
            // normally.
            _di.EventAggregator.ThrowException("Initializer", wrappedException);
            blockState = 2;
            handlerState = 9;
        }

        private static Result ShutdownCloseApplication(ref int state, ref int blockState, ref int handlerState, ref Result result)
        {
            // Blocks the calling thread until CloseApplication finishes on the thread pool. Its
            // bool is ignored and the result is Succeeded anyway; a thrown exception comes out of
            // .Result as an AggregateException.
            bool closed = Task.Run<bool>(_di.CloseApplication).Result;
            Result succeeded = Result.Succeeded;
            result = succeeded;
            state = 11;
            return default(Result);
        }

        private static void PanelCreationEnter(ref int state, ref int blockState, ref int handlerState, Exception exception, ref Exception caughtException, ref Exception wrappedException)
        {
            // Moves to state 6, the start of the panel-creation steps.
            state = 6;
        }
    }
}
