/*
 * Declares a class whose only member is an internal static boolean flag.
 */
namespace VALVANIA.Documentation.DAL.Contracts.Access;

public class AddHoursSetAccessControl
{
	internal static bool initialized;
}
