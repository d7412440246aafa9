namespace VALVANIA.Documentation.BLL.Services.Revit.ExtensionMethods
{
    /// <summary>
    /// Millimetres to Revit's internal feet.
    /// </summary>
    internal static class MetricExtension
    {
        public static double ToFt(this int millimetres) => millimetres / 304.8;
    }
}
