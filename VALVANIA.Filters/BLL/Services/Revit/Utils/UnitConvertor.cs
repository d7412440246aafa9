using Autodesk.Revit.DB;

namespace VALVANIA.Filters.BLL.Services.Revit.Utils;

/// <summary>
/// Utility-класс для конвертации отображаемых единиц измерения Revit.
///</summary>
public static class UnitConvertor
{
    #region Public Static Methods

    /// <summary>
    /// Returns the display units for a specified unit type in a given Revit document.
    /// </summary>
    /// <remarks>
    /// <para><strong>Example:</strong> <code>ForgeTypeId displayUnits = GetDisplayUnits(document, new ForgeTypeId("autodesk.spec.aec:length-2.0.0"));</code></para>
    /// </remarks>
    /// <param name="document">The Revit document from which to get the units.</param>
    /// <param name="unitType">The unit type for which to get the display units.</param>
    /// <returns>The current display units for the specified unit type.</returns>
    public static ForgeTypeId GetDisplayUnits(Document document, ForgeTypeId unitType)
    {
        // Units come from the document, so the result follows the project's own unit settings
        // rather than any per-user default.
        Units units = document.GetUnits();
        // The unit type must be a spec identifier that the document's units can format; the format
        // options carry the display unit chosen for it.
        FormatOptions options = units.GetFormatOptions(unitType);

        return options.GetUnitTypeId();
    }

    #endregion
}
