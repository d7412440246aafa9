using Autodesk.Revit.DB;

namespace VALVANIA.Documentation.BLL.Services.Revit.ExtensionMethods
{
    /// <summary>
    /// ElementId to and from its numeric value.
    /// </summary>
    internal static class ElementIdExtension
    {
        public static long InvariantValue(this ElementId elementId) => elementId.Value;

        public static ElementId ConvertToElementId(this long value) => new ElementId(value);
    }
}
