namespace VALVANIA.Mapping.BLL.Services.Revit.Interfaces
{
    /// <summary>
    /// Marks the add-in's own Revit updaters.
    /// </summary>
    internal interface IRevitUpdater
    {
    }
}
