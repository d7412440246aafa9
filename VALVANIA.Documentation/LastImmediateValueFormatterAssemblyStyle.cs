/// <summary>
/// Holds one process-wide static flag visible only within its assembly.
/// </summary>
public class LastImmediateValueFormatterAssemblyStyle
{
	/// <summary>
	/// Starts false; only code in this assembly can set it.
	/// </summary>
	internal static bool Flag;
}
