/// <summary>
/// Holds one internal static boolean flag, shared across the assembly and false until set.
/// </summary>
public class ExceptionDispatchInfoCMSSECTIONIDSTRINGSECTION
{
    internal static bool flag;
}
