namespace VALVANIA.Mapping.Test;
public class IsAttachedDescription
{
    /// <summary>
    /// One flag shared by every instance; starts false until assembly code sets it.
    /// </summary>
    internal static bool isAttached;
}
