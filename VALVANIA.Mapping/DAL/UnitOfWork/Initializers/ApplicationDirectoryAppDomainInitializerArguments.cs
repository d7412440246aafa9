/*
 * Holds one assembly-wide static boolean flag and no other state.
 */
namespace VALVANIA.Mapping.DAL.UnitOfWork.Initializers;

public class ApplicationDirectoryAppDomainInitializerArguments
{
    /// <summary>
    /// Starts false; visible only inside this assembly.
    /// </summary>
    internal static bool Flag;
}
