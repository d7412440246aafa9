/// <summary>
/// Holds one process-wide flag, false until code in this assembly sets it.
/// </summary>
public class GetHandleAuditRule
{
    internal static bool IsActive;
}
