/*
 * Declares a class whose only member is an internal static boolean, defaulting to false.
 */
namespace VALVANIA.Documentation.UI.ViewModels
{
    public class ICustomPropertyProviderProxyDES
    {
        internal static bool ec;
    }

}
