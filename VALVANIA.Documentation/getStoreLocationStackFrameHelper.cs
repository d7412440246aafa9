/// <summary>
/// Holds one process-wide flag shared by every caller of this type.
/// </summary>
public class getStoreLocationStackFrameHelper
{
    /// <summary>
    /// Starts false, so the helper stays off until something sets it.
    /// </summary>
    internal static bool enabled;
}
