/*
 * Splits an IExternalApplication's startup, shutdown, view-activation and Revit-language selection
 * into small static steps. Each step gets the Application instance and the shared counters by ref;
 * it does one piece of work and then writes state, blockState and handlerState to choose what runs
 * next. Values that outlive a step, such as the tab name, message service, language, ribbon
 * creator and result, are also passed by ref so the next step can use them. Most steps return
 * default(Result) or default(Language), and only the ReturnResult and Return steps hand back the
 * stored value.
 */
#region Namespaces

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.DI;
using System;
using System.Threading.Tasks;

#endregion

namespace VALVANIA.Documentation.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public partial class Application : IExternalApplication
    {
        /// <summary>
        /// Service module used by every instance step for the message service, localization, event
        /// aggregator, Revit service registration and shutdown.
        /// </summary>
        private readonly ServiceModule _di;
        /// <summary>
        /// Read by ViewActivatedCheckFirstTime to choose between state 11 and state 12.
        /// </summary>
        private readonly bool _firstTime;

        /// <summary>
        /// Writes the same codes as StartupCreateTab (blockState 13, handlerState 4) but does not
        /// call CreateRibbonTab, so both paths rejoin at the same point.
        /// </summary>
        private static Result StartupSkipTabCreation(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            blockState = 13;
            handlerState = 4;
            return default(Result);
        }

        /// <summary>
        /// Sets hasApplication to false, so offset is always 1 and the next state is always 14, the
        /// same target ViewActivatedGetUiApplication picks when the sender is not a UIApplication.
        /// </summary>
        private static void ViewActivatedClearFlag(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, Application application, object sender)
        {
            bool cleared = false;
            hasApplication = cleared;
            int offset = hasApplication ? 0 : 1;
            state = offset + 13;
        }

        private static void ViewActivatedCheckFirstTime(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, Application application, object sender)
        {
            // A first-time instance moves to state 11 and any later one to state 12.
            int offset = application._firstTime ? 0 : 1;
            state = offset + 11;
        }

        private static Language RevitLanguageStoreResult(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            // Copies the chosen candidate into language. The returned default is ignored;
            // RevitLanguageReturn later gives back the stored language.
            Language selected = candidate;
            language = selected;
            state = 24;
            return default(Language);
        }

        private static void ViewActivatedGetUiApplication(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, Application application, object sender)
        {
            // The "as" cast gives null when the event sender is not a UIApplication, and no
            // exception is thrown.
            UIApplication senderApplication = sender as UIApplication;
            uiApplication = senderApplication;
            bool isSet = uiApplication != null;
            hasApplication = isSet;
            // A usable sender goes to state 13 and a null one to state 14, which is where
            // ViewActivatedClearFlag also sends control.
            int offset = hasApplication ? 0 : 1;
            state = offset + 13;
        }

        private static void ViewActivatedRegisterService(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, Application application, object sender)
        {
            // Hands the UIApplication from the event to the service module. Only the non-null
            // branch of ViewActivatedGetUiApplication should reach this step, because
            // uiApplication is passed straight through.
            application._di.RevitService(uiApplication);
            blockState = 0;
        }

        private static Result ShutdownCloseApplication(ref int state, ref int blockState, ref int handlerState, ref Result result, Application application)
        {
            // Runs CloseApplication on the thread pool and blocks until it finishes; its bool
            // result is discarded. Shutdown reports Succeeded no matter what it returns. An
            // exception from the task comes out of .Result wrapped in an AggregateException.
            bool closed = Task.Run<bool>(application._di.CloseApplication).Result;
            Result succeeded = Result.Succeeded;
            result = succeeded;
            state = 9;
            return default(Result);
        }

        /// <summary>
        /// Ends the language path with blockState 0 and returns whatever an earlier store step left
        /// in language.
        /// </summary>
        private static Language RevitLanguageReturn(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language selected = language;
            blockState = 0;
            return selected;
        }

        private static Language RevitLanguageStart(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 17;
            return default(Language);
        }

        private static Language RevitLanguageCheckRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            // Branches on Revit's UI language: Russian gives state 19 and any other LanguageType
            // gives state 18. For example, LanguageType.German leads to 18.
            state = (revitLanguage == LanguageType.Russian ? 1 : 0) + 18;
            return default(Language);
        }

        /// <summary>
        /// Sets up services that ribbon creation needs. The localization language is set before any
        /// tab or ribbon is built, so translated captions and the Translation error text use
        /// Revit's language.
        /// </summary>
        private static Result StartupInitialize(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            // Fixed ribbon tab name; it is stored in tabName for StartupCreateTab and
            // StartupInsertRibbons.
            string name = "VALVANIA Test";
            tabName = name;
            // The message service is tied to Revit's main window handle, so it is created here
            // rather than later.
            IMessageServise service = application._di.MessageService(controlledApplication.MainWindowHandle);
            messageService = service;
            Language revitLanguage = application.GetRevitLanguage(controlledApplication.ControlledApplication.Language);
            language = revitLanguage;
            application._di.LocalizationService.SetLanguage(language);
            state = 1;
            return default(Result);
        }

        private static Language RevitLanguageEnter(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 23;
            return default(Language);
        }

        private static Language RevitLanguageContinue(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = 20;
            return default(Language);
        }

        /// <summary>
        /// Hands back the outcome stored by StartupSubscribeViewActivated (Succeeded) or
        /// StartupHandleError (Failed), and sets blockState to 8.
        /// </summary>
        private static Result StartupReturnResult(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            Result current = result;
            blockState = 8;
            return current;
        }

        private static void ViewActivatedExit(ref int state, ref int blockState, ref int handlerState, ref UIApplication uiApplication, ref bool hasApplication, Application application, object sender)
        {
            blockState = 0;
        }

        /// <summary>
        /// Same test and targets as RevitLanguageCheckRussian: Russian goes to 19 and anything else
        /// to 18.
        /// </summary>
        private static Language RevitLanguageCheckIsRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            state = (revitLanguage == LanguageType.Russian ? 1 : 0) + 18;
            return default(Language);
        }

        private static Result StartupEnter(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            state = 2;
            return default(Result);
        }

        /// <summary>
        /// Both RevitLanguageSetRussian and RevitLanguageSetEnglish write only candidate and move
        /// to state 21; language is not changed until a store step copies it.
        /// </summary>
        private static Language RevitLanguageSetRussian(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language russian = Language.Russian;
            candidate = russian;
            state = 21;
            return default(Language);
        }

        /// <summary>
        /// Returns the Succeeded value set by ShutdownCloseApplication and ends with blockState 0.
        /// </summary>
        private static Result ShutdownReturnResult(ref int state, ref int blockState, ref int handlerState, ref Result result, Application application)
        {
            Result current = result;
            blockState = 0;
            return current;
        }

        /// <summary>
        /// Wraps the caught exception under a translated message, keeping the original as
        /// InnerException. It passes the wrapper to the event aggregator with this Application as
        /// the source and does not rethrow. Startup then reports Failed instead of Succeeded, and
        /// handlerState 7 sets this path apart from the success paths (4 and 6).
        /// </summary>
        private static Result StartupHandleError(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            Exception error = exception;
            caughtException = error;
            Exception wrapped = new Exception(Translation.ErroPluginPanelsCanNotCreated, caughtException);
            wrappedException = wrapped;
            application._di.EventAggregator.ThrowException(application, wrappedException);
            Result failed = Result.Failed;
            result = failed;
            blockState = 13;
            handlerState = 7;
            return default(Result);
        }

        private static Language RevitLanguageSetEnglish(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language english = Language.English;
            candidate = english;
            state = 21;
            return default(Language);
        }

        private static Result StartupCreateTab(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            // Creates the ribbon tab before any ribbons are inserted into it. StartupInsertRibbons
            // uses the same tabName.
            controlledApplication.CreateRibbonTab(tabName);
            blockState = 13;
            handlerState = 4;
            return default(Result);
        }

        private static Result StartupSubscribeViewActivated(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            // Subscribes the instance handler after the ribbon work, and then records Succeeded.
            // An exception thrown earlier in startup would skip this subscription.
            controlledApplication.ViewActivated += new EventHandler<ViewActivatedEventArgs>(application.OnApplication_ViewActivated);
            Result succeeded = Result.Succeeded;
            result = succeeded;
            state = 7;
            return default(Result);
        }

        private static Language RevitLanguageStoreResultFinal(ref int state, ref int blockState, ref int handlerState, ref Language candidate, ref Language language, LanguageType revitLanguage)
        {
            Language selected = candidate;
            language = selected;
            state = 24;
            return default(Language);
        }

        /// <summary>
        /// Builds a ribbon creator bound to the controlled application and event aggregator, then
        /// inserts ribbons under the tab created earlier. handlerState 6 marks this step as done.
        /// </summary>
        private static Result StartupInsertRibbons(ref int state, ref int blockState, ref int handlerState, Exception exception, ref string tabName, ref IMessageServise messageService, ref Language language, ref RibbonCreatorService ribbonCreator, ref Exception caughtException, ref Exception wrappedException, ref Result result, Application application, UIControlledApplication controlledApplication)
        {
            RibbonCreatorService creator = new RibbonCreatorService(controlledApplication, application._di.EventAggregator);
            ribbonCreator = creator;
            ribbonCreator.InsertRibbons(tabName);
            blockState = 13;
            handlerState = 6;
            return default(Result);
        }
    }
}
