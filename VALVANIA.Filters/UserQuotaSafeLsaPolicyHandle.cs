/// <summary>
/// Holds one internal static boolean, shared process-wide and false until assigned.
/// </summary>
public class UserQuotaSafeLsaPolicyHandle
{
    internal static bool Flag;
}
