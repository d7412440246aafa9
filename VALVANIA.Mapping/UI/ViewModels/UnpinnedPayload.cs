/*
 * Declares a class whose only member is one static boolean, visible within the assembly.
 */
namespace VALVANIA.Mapping.UI.ViewModels;

public class UnpinnedPayload
{
    /// <summary>
    /// One value shared across the whole process, starting as false.
    /// </summary>
    internal static bool flag;
}
