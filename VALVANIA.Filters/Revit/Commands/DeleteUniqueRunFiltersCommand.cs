/*
 * Ribbon command that asks the shared domain service to delete the unique-run filters. Manual
 * transaction mode leaves any transaction to the service.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда удаления фильтров уникальных проходов.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class DeleteUniqueRunFiltersCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      // The command ignores the elements argument, so Revit's current selection has no effect on
      // what gets deleted.
      domainService.DeleteUniqueRunFilters();

      return Result.Succeeded;
    }
  }
}
