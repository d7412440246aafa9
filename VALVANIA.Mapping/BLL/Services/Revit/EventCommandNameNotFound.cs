/*
 * Declares a class whose only member is an internal static boolean flag.
 */
namespace VALVANIA.Mapping.BLL.Services.Revit
{
    public class EventCommandNameNotFound
    {
        /// <summary>
        /// Shared by the whole assembly; starts false until something assigns it.
        /// </summary>
        internal static bool dh;
    }
}
