/*
 * Holds one static boolean flag, false until code in this assembly sets it.
 */
namespace VALVANIA.Filters.DI
{
    public class DSAParametersIsReadOnly
    {
        internal static bool Flag;
    }
}
