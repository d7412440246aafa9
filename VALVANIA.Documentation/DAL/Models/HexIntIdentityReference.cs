/*
 * Declares a class whose only state is one static boolean switch.
 */
namespace VALVANIA.Documentation.DAL.Models;

public class HexIntIdentityReference {

	/// <summary>
	/// Static, so every caller in this assembly sees one shared value.
	/// </summary>
	internal static bool flag = false;
}
