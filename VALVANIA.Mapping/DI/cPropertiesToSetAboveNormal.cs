/*
 * Holds one static flag that the whole assembly shares.
 */
namespace VALVANIA.Mapping.DI;

public class cPropertiesToSetAboveNormal
{
  /// <summary>
  /// Starts as false and can only be set from inside this assembly.
  /// </summary>
  internal static bool Enabled;
}
