/*
 * Opens the filter configuration window, but only if the domain service reports at least one
 * configuration. With none, the command returns Failed and shows nothing. The window comes from
 * the service module.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;
using VALVANIA.Filters.UI.Contracts.Views;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда запуска окна настройки фильтров.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class FilterConfigurationCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();

      // An empty configuration list stops the command before any window is created.
      if (serviceModule.DomainService.GetConfigurations().Count == 0) {
        return Result.Failed;
      }

      IView view = serviceModule.FilterConfiguratorWindow();
      // The owner is set before Show, so the window opens already tied to Revit's main window
      // handle.
      view.SetOwner(commandData.Application.MainWindowHandle);
      view.Show();

      return Result.Succeeded;
    }
  }
}
