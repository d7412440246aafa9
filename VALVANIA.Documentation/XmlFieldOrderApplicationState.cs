/// <summary>
/// Holds one process-wide static flag visible only within this assembly.
/// </summary>
public class XmlFieldOrderApplicationState
{
    internal static bool BeenBefore;
}
