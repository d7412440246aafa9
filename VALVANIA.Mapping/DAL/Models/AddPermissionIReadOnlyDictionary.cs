/*
 * Declares a class whose only member is an internal static boolean, false until some code in the
 * assembly assigns it.
 */
#nullable enable
namespace VALVANIA.Mapping.DAL.Models;

public class AddPermissionIReadOnlyDictionary
{
  internal static bool Flag;
}
