/// <summary>
/// Holds a single process-wide boolean flag shared across this assembly.
/// </summary>
public class LeaseLifeTimeServicePropertyRaiseMethod
{
    /// <summary>
    /// Starts false and is writable only from code in this assembly.
    /// </summary>
    internal static bool Flag;
}
