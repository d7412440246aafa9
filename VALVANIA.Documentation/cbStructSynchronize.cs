/*
 * Holds one static flag, starting false, visible only within this assembly.
 */
using VALVANIA.Documentation.BLL.Contracts;
using VALVANIA.Documentation.BLL.Services.Localization;

using DocumentFormat.OpenXml.Packaging;

public class cbStructSynchronize
{
    internal static bool bn = false;
}
