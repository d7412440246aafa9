/*
 * Wires a documentation add-in into Revit through two entry points: an `IExternalApplication`
 * class and a static `Initializer` that a host calls directly. Both map Revit's UI language to
 * Russian or English and apply it. They create a ribbon tab, subscribe to `ViewActivated` to pass
 * the `UIApplication` to the service module, and on shutdown wait for `CloseApplication`. For
 * `Initializer`, `OnStartup` must run before `CreateDocumentationPanel`, because it stores the tab
 * name and ribbon service that the panel creation reads.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using System;

namespace VALVANIA.Documentation.Revit.Application
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class Application : IExternalApplication
	{
		private readonly DI.ServiceModule _di;
		private readonly bool _firstTime;

		public Result OnStartup(UIControlledApplication uiControlledApplication)
		{
			string tabName = "VALVANIA Test";
			var messageService = _di.MessageService(uiControlledApplication.MainWindowHandle);
			Language language = GetRevitLanguage(uiControlledApplication.ControlledApplication.Language);
			_di.LocalizationService.SetLanguage(language);

			// Revit throws when a tab with this name already exists, so the failure is ignored and
			// panels are still inserted into the existing tab.
			try
			{
				uiControlledApplication.CreateRibbonTab(tabName);
			}
			catch (Exception)
			{
			}

			try
			{
				var ribbonCreatorService = new RibbonCreatorService(uiControlledApplication, _di.EventAggregator);
				ribbonCreatorService.InsertRibbons(tabName);
			}
			catch (Exception innerException)
			{
				var exception = new Exception(Translation.ErroPluginPanelsCanNotCreated, innerException);
				_di.EventAggregator.ThrowException(this, exception);
				return Result.Failed;
			}

			uiControlledApplication.ViewActivated += OnApplication_ViewActivated;
			return Result.Succeeded;
		}

		public Result OnShutdown(UIControlledApplication uiControlledApplication)
		{
			// `Task.Run` moves `CloseApplication` onto the thread pool, and `.Result` blocks
			// shutdown until it returns; its boolean result is discarded.
			_ = System.Threading.Tasks.Task.Run<bool>(_di.CloseApplication).Result;
			return Result.Succeeded;
		}

		private void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs eventArgs)
		{
			// The `UIApplication` is handed over only when `_firstTime` is set and the sender
			// really is a `UIApplication`.
			if (_firstTime && sender is UIApplication uiApplication)
			{
				_di.RevitService(uiApplication);
			}
		}

		/// <summary>
		/// Only Russian is recognized; any other Revit language, such as German, falls back to
		/// English.
		/// </summary>
		private Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageType)
		{
			return languageType == Autodesk.Revit.ApplicationServices.LanguageType.Russian
				? Language.Russian
				: Language.English;
		}
	}
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public static class Initializer
	{
		private static readonly DI.ServiceModule _di;
		/// <summary>
		/// Stays null until `OnStartup` succeeds in constructing it, which makes
		/// `CreateDocumentationPanel` a no-op before then.
		/// </summary>
		private static RibbonCreatorService _ribbonCreatorService;
		private static string _tabName;

		static Initializer()
		{
			_di = DI.ServiceModule.GetInstance();
			_tabName = string.Empty;
		}

		public static Result OnStartup(string tabName, UIControlledApplication uiControlledApplication)
		{
			_tabName = tabName ?? throw new ArgumentNullException(nameof(tabName));
			var messageService = _di.MessageService(uiControlledApplication.MainWindowHandle);
			Language language = GetRevitLanguage(uiControlledApplication.ControlledApplication.Language);
			_di.LocalizationService.SetLanguage(language);

			try
			{
				// The service is built before the tab, so it is kept even when `CreateRibbonTab`
				// throws for an existing tab.
				_ribbonCreatorService = new RibbonCreatorService(uiControlledApplication, _di.EventAggregator);
				uiControlledApplication.CreateRibbonTab(_tabName);
			}
			catch (Exception)
			{
			}

			uiControlledApplication.ViewActivated += OnApplication_ViewActivated;
			return Result.Succeeded;
		}

		public static Result OnShutdown()
		{
			_ = System.Threading.Tasks.Task.Run<bool>(_di.CloseApplication).Result;
			return Result.Succeeded;
		}

		/// <summary>
		/// Failures are published through the event aggregator rather than rethrown to the caller.
		/// </summary>
		public static void CreateDocumentationPanel()
		{
			try
			{
				_ribbonCreatorService?.CreateRibbonPanelDocumentation(_tabName);
			}
			catch (Exception innerException)
			{
				var exception = new Exception(Translation.ErroPluginPanelsCanNotCreated, innerException);
				_di.EventAggregator.ThrowException(nameof(Initializer), exception);
			}
		}

		/// <summary>
		/// The name is matched case-sensitively against the enum text, so "Russian" selects Russian
		/// while "russian" or null gives English; the choice is only published as an event here.
		/// </summary>
		public static void SelectLanguage(string languageName)
		{
			Language language = GetLanguageByName(languageName);
			_di.EventAggregator.LangugeSelected(typeof(Initializer), language);
		}

		private static void OnApplication_ViewActivated(object sender, ViewActivatedEventArgs eventArgs)
		{
			// Unlike `Application`, there is no first-time check, so every view activation passes
			// the `UIApplication` again.
			if (sender is UIApplication uiApplication)
			{
				_di.RevitService(uiApplication);
			}
		}

		private static Language GetRevitLanguage(Autodesk.Revit.ApplicationServices.LanguageType languageType)
		{
			return languageType == Autodesk.Revit.ApplicationServices.LanguageType.Russian
				? Language.Russian
				: Language.English;
		}

		private static Language GetLanguageByName(string name)
		{
			return name == Language.Russian.ToString()
				? Language.Russian
				: Language.English;
		}
	}
}
