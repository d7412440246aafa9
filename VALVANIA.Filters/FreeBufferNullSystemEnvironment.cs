/// <summary>
/// Holds one static boolean that any code in this assembly can share.
/// </summary>
public class FreeBufferNullSystemEnvironment
{
    /// <summary>
    /// Starts false until code in this assembly sets it.
    /// </summary>
    internal static bool Flag;
}
