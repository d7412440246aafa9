/*
 * Declares a class whose only member is one assembly-visible static flag.
 */
namespace VALVANIA.Documentation.DAL.Models
{
    public class CharCapacityCodeConnectAccess
    {
        /// <summary>
        /// Starts false by default, and one value is shared by all users rather than kept per
        /// instance.
        /// </summary>
        internal static bool Flag;
    }
}
