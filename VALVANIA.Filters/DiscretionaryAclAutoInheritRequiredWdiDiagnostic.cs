/// <summary>
/// Holds one static flag readable and writable across its assembly.
/// </summary>
public class DiscretionaryAclAutoInheritRequiredWdiDiagnostic
{
    /// <summary>
    /// Starts false until some code in the assembly sets it.
    /// </summary>
    internal static bool enabled;
}
