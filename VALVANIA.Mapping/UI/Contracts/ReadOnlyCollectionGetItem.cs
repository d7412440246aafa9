/*
 * Holds one assembly-wide static boolean flag inside an otherwise empty class.
 */
namespace VALVANIA.Mapping.UI.Contracts
{
    public class ReadOnlyCollectionGetItem
    {
        /// <summary>
        /// Starts false until some code in this assembly assigns it.
        /// </summary>
        internal static bool flag;
    }
}
