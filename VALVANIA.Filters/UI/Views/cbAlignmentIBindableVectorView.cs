/*
 * Declares a class whose only member is an internal static boolean flag that starts false.
 */
namespace VALVANIA.Filters.UI.Views;

public class cbAlignmentIBindableVectorView
{
    internal static bool h = false;
}
