using VALVANIA.Filters.BLL.Contracts.Enums;

namespace VALVANIA.Filters.BLL.Services.Revit.Models;

/// <summary>
/// A model for transferring data to report methods.
/// </summary>
internal class ParameterInfo
{
    /// <summary>
    /// The word key parameter.
    /// </summary>
    public string Key { get; set; }

    /// <summary>
    /// The id parameter.
    /// </summary>
    public string? ParameterId { get; set; }

    /// <summary>
    /// The name parameter.
    /// </summary>
    public string ParameterName { get; set; }

    /// <summary>
    /// Indicates whether the parameter is a shared parameter
    /// </summary>
    public bool IsShared { get; set; }

    /// <summary>
    /// Data type conversion level.
    /// </summary>
    public ConversionParameter Conversion { get; set; }
}
