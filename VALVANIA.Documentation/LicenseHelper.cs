/// <summary>
/// Holds an internal static flag that is false until code sets it.
/// </summary>
public class LicenseHelper
{
    internal static bool isLicensed;
}
