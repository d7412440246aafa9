/*
 * Declares a class whose only member is an internal static flag, false until assigned.
 */
namespace VALVANIA.Mapping.BLL.Services.Domain;

public class LdsfldaBadData
{
    internal static bool ab;
}
