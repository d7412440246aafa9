/*
 * Ribbon command that asks the shared domain service to delete the not-found-run filters. Manual
 * transaction mode leaves any transaction to the service.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда удаления фильтров не найденных проходов.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class DeleteNotFoundRunFiltersCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      // Apart from the service call, the command does nothing, so its only result is the constant
      // Succeeded.
      domainService.DeleteNotFoundRunFilters();

      return Result.Succeeded;
    }
  }
}
