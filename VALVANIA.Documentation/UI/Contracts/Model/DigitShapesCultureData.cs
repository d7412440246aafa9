namespace VALVANIA.Documentation.UI.Contracts.Model;

/// <summary>
/// Holds no instance state; only a static flag shown here.
/// </summary>
public class DigitShapesCultureData
{
    /// <summary>
    /// Starts false; nothing here sets or reads it.
    /// </summary>
    internal static bool initialized;
}
