/*
 * Ribbon command that asks the shared domain service to create the not-found filter. With manual
 * transaction mode, Revit opens no transaction for the command, so any model change must happen
 * inside the service.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда добавления фильтра не найденных проходов.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class AddNotFoundFilterCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      // commandData, message and elements are never read; all context comes from the service
      // module.
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      domainService.CreateNotFoundFilter();

      // Succeeded is returned unconditionally; a failure inside the service can only surface as an
      // exception thrown out of Execute.
      return Result.Succeeded;
    }
  }
}
