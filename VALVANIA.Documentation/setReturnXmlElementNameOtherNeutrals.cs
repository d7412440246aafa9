/// <summary>
/// Holds one static bool flag, visible only within its assembly and false until assigned.
/// </summary>
public class setReturnXmlElementNameOtherNeutrals
{
    internal static bool flag;
}
