/// <summary>
/// Holds a single static flag shared by all code in the assembly.
/// </summary>
public class WindowHeightgetIsVerified
{
    /// <summary>
    /// Defaults to false until set.
    /// </summary>
    internal static bool IsVerified;
}
