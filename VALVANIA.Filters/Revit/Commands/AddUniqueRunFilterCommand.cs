/*
 * Ribbon command that asks the shared domain service to create the unique-run filter. With manual
 * transaction mode, the service has to open any transaction the model change needs.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using VALVANIA.Filters.DI;

namespace VALVANIA.Filters.Revit.Commands {

  /// <summary>Команда добавления фильтра уникальных проходов.</summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public class AddUniqueRunFilterCommand : IExternalCommand {
    public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) {
      ServiceModule serviceModule = ServiceModule.GetInstance();
      var domainService = serviceModule.DomainService;

      // This is the only call the command makes; it passes no arguments, so the service decides
      // which document and view to use.
      domainService.CreateUniqueRunFilter();

      return Result.Succeeded;
    }
  }
}
