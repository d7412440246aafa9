/*
 * Holds one assembly-wide boolean flag in an otherwise empty class.
 */
namespace VALVANIA.Documentation.UI.Views
{
    public class getPreviousValuegetSalt
    {
        /// <summary>
        /// Starts false; static, so every caller shares one value.
        /// </summary>
        internal static bool f;
    }
}
