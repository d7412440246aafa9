/*
 * Holds one internal static flag, isResolved, which stays false until assigned.
 */
namespace VALVANIA.Filters.DAL.Contracts;

public class getCountResolveNamespace {
  internal static bool isResolved;
}
