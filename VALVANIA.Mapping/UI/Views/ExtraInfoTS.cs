namespace VALVANIA.Mapping.UI.Views
{
    public class ExtraInfoTS
    {
        internal static bool Flag;
    }
}
