/*
 * Declares a class whose only member is a static boolean flag.
 */
namespace VALVANIA.Documentation.DI;

public class ProcessingConcurrentTasksStoreOperationUninstallDeployment
{
    /// <summary>
    /// Starts false; internal limits access to this assembly.
    /// </summary>
    internal static bool initialized;
}
