/*
 * Holds one static flag, visible only inside its assembly.
 */
namespace VALVANIA.Filters.UI.ViewModels;

public class NumLocalTimeMarksetAppDomainInitializer
{
    /// <summary>
    /// One shared value for the class, false until assigned.
    /// </summary>
    internal static bool initialized;
}
