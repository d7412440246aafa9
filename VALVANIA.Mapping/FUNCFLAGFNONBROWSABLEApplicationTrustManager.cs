/// <summary>
/// Holds one assembly-wide static flag, false until some code sets it.
/// </summary>
public class FUNCFLAGFNONBROWSABLEApplicationTrustManager

{

    internal static bool Flag;

}
