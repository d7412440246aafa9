/// <summary>
/// Holds one shared boolean flag, false until code within the assembly sets it.
/// </summary>
public class ApplicationTrustManagerTimeSpan
{
    internal static bool IsEnabled;

}
