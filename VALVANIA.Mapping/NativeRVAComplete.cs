/// <summary>
/// Holds one static flag shared process-wide, false until something assigns it.
/// </summary>
public class NativeRVAComplete
{
    internal static bool IsNativeComplete;
}
