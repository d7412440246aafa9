/*
 * Declares a class that exposes a single static boolean to its assembly.
 */
using System.Windows;
using System.Windows.Controls;

namespace VALVANIA.Mapping.UI.Styles
{
    public class SiteHaveYear
    {
        /// <summary>
        /// Defaults to false until some code in the assembly assigns it.
        /// </summary>
        internal static bool flag;
    }
}
