/*
 * Holds a single assembly-wide boolean switch and nothing else.
 */
namespace VALVANIA.Filters.BLL.Services.Domain
{
    public class UnmarshaledObjectIncreaseBasePriority
    {
        /// <summary>
        /// Static, so one shared value for the assembly, starting false.
        /// </summary>
        internal static bool flag = false;
    }
}
