/*
 * Revit add-in entry point that hands startup and shutdown to Initializer, passing a fixed ribbon
 * tab name, and then asks it to build the filters panel.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.Revit.Application
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication application)
        {
            Result result = Initializer.OnStartup(application, "VALVANIA Test Filters");
            // This runs even when startup reported Failed. If the ribbon service was never
            // created, the call does nothing.
            Initializer.CreateRibbonPanelFilters(application);

            return result;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return Initializer.OnShutdown(application);
        }
    }
}
