/// <summary>
/// Holds a single static on/off flag shared across the assembly.
/// </summary>
public class PersistKeySetGetCreationTimeUtc
{
    /// <summary>
    /// Starts false until code in the same assembly sets it.
    /// </summary>
    internal static bool isEnabled;
}
