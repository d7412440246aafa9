/*
 * Holds a single static flag that is readable only inside this assembly.
 */
namespace VALVANIA.Mapping.UI.Contracts;

public class GetPEKindAggregateException
{
    /// <summary>
    /// Starts as false, the default for a static bool.
    /// </summary>
    internal static bool isSet;
}
