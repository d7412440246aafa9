internal partial class Module
{
    /// <summary>
    /// Public static byte on the partial Module class that starts at zero.
    /// </summary>
    public static byte Value;
}
