/// <summary>
/// Holds a single static boolean field, shared assembly-wide, initially false.
/// </summary>
public class getApplicationManifestBytesgetItems
{
    internal static bool flag;
}
