/// <summary>
/// Holds one static boolean flag, readable and writable from anywhere in this assembly.
/// </summary>
public class AutoResetDeleteLocalDataStore
{
	internal static bool Flag;
}
