/*
 * Revit entry point that starts the plugin through the shared initializer under a fixed tab name,
 * then adds the filters panel.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;


namespace VALVANIA.Filters.Revit.Application
{
    [Transaction(TransactionMode.ReadOnly)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        #region Startup

        public Result OnStartup(UIControlledApplication application)
        {
            Result result = Initializer.OnStartup(application, "VALVANIA Test Filters");
            // Must follow OnStartup, which creates the ribbon service and tab name this call uses.
            Initializer.CreateRibbonPanelFilters(application);
            return result;
        }

        public Result OnShutdown(UIControlledApplication arg)
        {
            return Initializer.OnShutdown(arg);
        }

        #endregion Startup
    }
}
