internal partial class Module
{
    /// <summary>
    /// Static, so one byte value is held for the whole Module class rather than per instance.
    /// </summary>
    public static byte Data;
}
