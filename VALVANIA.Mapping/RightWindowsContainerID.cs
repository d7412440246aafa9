/// <summary>
/// Holds one static flag shared by all users, false until code in this assembly sets it.
/// </summary>
public class RightWindowsContainerID
{
	internal static bool IsEnabled;
}
