/*
 * Declares a class whose only member is an internal static flag.
 */
namespace VALVANIA.Mapping.UI.Contracts.Commands;

public class getAsUiPackageSimpleName
{
    /// <summary>
    /// Starts as false, the default for a static bool field.
    /// </summary>
    internal static bool enabled;
}
