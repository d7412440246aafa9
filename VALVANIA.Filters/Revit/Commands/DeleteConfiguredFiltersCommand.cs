/*
 * Ribbon command that asks the shared domain service to delete the configured filters. Manual
 * transaction mode leaves opening a transaction for the deletion to the service.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>
  /// Команда удаления настроенных фильтров.
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class DeleteConfiguredFiltersCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      // The command returns Succeeded even if the service finds no configured filters to delete.
      domainService.DeleteConfiguredFilters();

      return Result.Succeeded;
    }
  }
}
