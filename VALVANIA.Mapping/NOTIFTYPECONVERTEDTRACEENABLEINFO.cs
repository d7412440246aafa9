/// <summary>
/// Holds a single assembly-wide static switch that starts false until set.
/// </summary>
public class NOTIFTYPECONVERTEDTRACEENABLEINFO
{
    internal static bool Enabled;
}
