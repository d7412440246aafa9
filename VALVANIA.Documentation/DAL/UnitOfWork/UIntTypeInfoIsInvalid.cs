/*
 * Holds one static flag shared across its assembly.
 */
namespace VALVANIA.Documentation.DAL.UnitOfWork;

public class UIntTypeInfoIsInvalid
{
    /// <summary>
    /// Starts false until code in the assembly sets it.
    /// </summary>
    internal static bool Flag;
}
