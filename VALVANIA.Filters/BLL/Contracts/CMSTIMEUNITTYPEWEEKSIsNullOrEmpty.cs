/*
 * Holds one assembly-wide boolean flag with no logic around it.
 */
namespace VALVANIA.Filters.BLL.Contracts
{
    public class CMSTIMEUNITTYPEWEEKSIsNullOrEmpty
    {
        /// <summary>
        /// Starts false until assembly code sets it.
        /// </summary>
        internal static bool Value;
    }
}
