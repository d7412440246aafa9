/// <summary>
/// Holds one static boolean flag shared by all callers, initially false.
/// </summary>
public class ComEventsSinkMaximumAge
{
    /// <summary>
    /// Internal, so only code in this assembly can read or change it.
    /// </summary>
    internal static bool state;
}
