/// <summary>
/// Holds a single internal static flag that starts out false, with no other members.
/// </summary>
public class GetMachineStoreForApplicationInternalAssemblyBuilder
{
    internal static bool isEnabled = false;
}
