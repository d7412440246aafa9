/// <summary>
/// Holds one static flag, visible only within this assembly, that starts out false.
/// </summary>
public class GetEncodingsDefineMethod
{
    internal static bool IsDefined;
}
