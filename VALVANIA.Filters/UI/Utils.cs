/*
 * Holds one static boolean, false at start, readable and writable anywhere in this assembly.
 */
namespace VALVANIA.Filters.UI{

public class Utils
{
   internal static bool Flag = false;
}

}
