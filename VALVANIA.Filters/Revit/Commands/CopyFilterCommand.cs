/*
 * Ribbon command that asks the shared domain service to copy filters. Manual transaction mode
 * leaves any transaction to the service.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда копирования фильтра.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class CopyFilterCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      // No selection or view is passed in, so what gets copied, and where, is decided entirely
      // inside the service.
      domainService.CopyFilters();

      return Result.Succeeded;
    }
  }
}
