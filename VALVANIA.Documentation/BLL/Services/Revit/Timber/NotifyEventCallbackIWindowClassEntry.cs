/*
 * Holds one internal static boolean, false until some code in the assembly assigns it.
 */
namespace VALVANIA.Documentation.BLL.Services.Revit.Timber;

public class NotifyEventCallbackIWindowClassEntry
{
    internal static bool cl;
}
