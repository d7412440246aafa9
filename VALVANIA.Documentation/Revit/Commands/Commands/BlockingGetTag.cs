/*
 * Holds one static flag shared across the assembly.
 */
namespace VALVANIA.Documentation.Revit.Commands.Commands;

public class BlockingGetTag
{
    /// <summary>
    /// Starts false until code in the assembly sets it.
    /// </summary>
    internal static bool IsBlocked;
}
