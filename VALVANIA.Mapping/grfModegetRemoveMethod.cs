/*
 * Holds one static flag shared across the whole assembly.
 */
using VALVANIA.Mapping.BLL.Contracts;

public class grfModegetRemoveMethod
{
    /// <summary>
    /// Starts false; internal, so only this assembly can change it.
    /// </summary>
    internal static bool flag;
}
