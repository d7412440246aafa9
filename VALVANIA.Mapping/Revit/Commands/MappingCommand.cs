/*
 * Opens a single mapping window and closes it when the user moves to another document. The first
 * run stores the UI application statically and subscribes to view activation once, so later runs
 * do not add the handler again. A run while the window is still loaded returns Cancelled. The
 * handler closes the window when the previous and current views' documents differ in title or
 * path.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using VALVANIA.Mapping.DI;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Views;

namespace VALVANIA.Mapping.Revit.Commands
{
	[Transaction(TransactionMode.Manual)]
	[Regeneration(RegenerationOption.Manual)]
	public class MappingCommand : IExternalCommand
	{
		private static bool _firstTime = true;
		private static UIApplication _uIApplication;
		private static IConfigureMappingView _configureMappingView;

		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (_firstTime)
			{
				_uIApplication = commandData.Application;
				commandData.Application.ViewActivated += OnViewActivated;
				_firstTime = false;
			}

			bool isLoaded = _configureMappingView != null && _configureMappingView.IsLoaded;
			if (isLoaded)
			{
				return Result.Cancelled;
			}

			ServiceModule serviceModule = ServiceModule.GetInstance();
			_configureMappingView = serviceModule.ConfigureMappingView(_uIApplication);
			_configureMappingView.Show();
			return Result.Succeeded;
		}

		private void OnViewActivated(object sender, ViewActivatedEventArgs e)
		{
			// Nothing to compare when either view or its document is null.
			if (e.PreviousActiveView?.Document == null || e.CurrentActiveView?.Document == null)
			{
				return;
			}

			if (!e.PreviousActiveView.Document.Title.Equals(e.CurrentActiveView.Document.Title))
			{
				_configureMappingView?.Close();
			}
			else if (!e.PreviousActiveView.Document.PathName.Equals(e.CurrentActiveView.Document.PathName))
			{
				_configureMappingView?.Close();
			}
		}
	}
}
