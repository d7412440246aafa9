using Autodesk.Revit.DB;

using VALVANIA.Mapping.BLL.Services.Localization;
using VALVANIA.Mapping.BLL.Services.Revit.LocalServices;
using VALVANIA.Mapping.BLL.Services.Revit.Updaters;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal;

/// <summary>
/// Service responsible for managing the lifecycle of MappingUpdater in the Revit document.
/// Extends the BaseRevit abstract class.
/// </summary>
internal class MappingUpdaterService : BaseRevit
{
    private readonly MappingUpdater _mappingUpdater;

    internal MappingUpdaterService(Autodesk.Revit.UI.UIApplication uiApplication, MappingUpdater mappingUpdater) : base(uiApplication)
    {
        _mappingUpdater = mappingUpdater;
    }

    /// <summary>
    /// Writes the exception to the trace log.
    /// </summary>
    private static void LogException(Exception exception) => System.Diagnostics.Trace.TraceError(exception.ToString());

    /// <summary>
    /// Registers the MappingUpdater if needed, removes its existing triggers
    /// and adds a trigger for every watched parameter and its categories.
    /// </summary>
    /// <param name="triggers">Ids of the watched (shared) parameters mapped to the categories whose elements carry them.</param>
    internal void UpdateTriggers(Dictionary<ElementId, IEnumerable<ElementId>> triggers)
    {
        try
        {
            if (!IsUpdaterRegistered)
            {
                RegisterUpdater();
            }

            // Clearing first means the loop below leaves only the triggers for the current map, so
            // categories dropped since the last call stop firing the updater.
            DeleteAllTriggers();

            foreach (KeyValuePair<ElementId, IEnumerable<ElementId>> keyValuePair in triggers)
            {
                // One change type per key, taken from the parameter's id; an empty map leaves
                // the updater registered with no triggers.
                ChangeType changeType = Element.GetChangeTypeParameter(keyValuePair.Key);
                ElementMulticategoryFilter elementMulticategoryFilter = new(keyValuePair.Value.ToList());

                UpdaterRegistry.AddTrigger(_mappingUpdater.GetUpdaterId(), elementMulticategoryFilter, changeType);
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged rather than thrown so the host command keeps running; triggers
            // added before the failure stay in place.
            LogException(ex);
        }
    }

    /// <summary>
    /// Deletes all triggers from MappingUpdater.
    /// </summary>
    private void DeleteAllTriggers()
    {
        UpdaterRegistry.RemoveAllTriggers(_mappingUpdater.GetUpdaterId());
    }

    /// <summary>
    /// Gets a value indicating whether the MappingUpdater is registered in the Revit document.
    /// </summary>
    internal bool IsUpdaterRegistered
    {
        get
        {
            try
            {
                return UpdaterRegistry.IsUpdaterRegistered(_mappingUpdater.GetUpdaterId(), Document);
            }
            catch (Exception ex)
            {
                // A failed lookup counts as not registered, so UpdateTriggers then attempts a
                // fresh registration.
                LocalizationException localizationException = new(ErrorEnums.InvalidMappingUpdaterServiceCommonErrorEnum);

                LogException(ex);
                LogException(localizationException);
                return false;
            }
        }
    }

    /// <summary>
    /// Registers the MappingUpdater with the Revit document as an optional updater.
    /// </summary>
    private void RegisterUpdater()
    {
        // Optional, so a document saved with this updater's changes can open where the updater is
        // not loaded.
        UpdaterRegistry.RegisterUpdater(_mappingUpdater, Document, isOptional: true);
    }

    /// <summary>
    /// Unregisters the MappingUpdater from the Revit document.
    /// </summary>
    internal void UnregisterUpdater()
    {
        // Not wrapped in try/catch, so errors here reach the caller.
        UpdaterRegistry.UnregisterUpdater(_mappingUpdater.GetUpdaterId(), Document);
    }
}
