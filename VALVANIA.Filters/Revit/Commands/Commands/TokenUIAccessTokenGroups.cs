/*
 * Holds a single static flag, visible within its assembly, that starts false.
 */
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.Revit.Commands.Commands;

public class TokenUIAccessTokenGroups
{
    internal static bool _tokenVerifyUI = false;
}
