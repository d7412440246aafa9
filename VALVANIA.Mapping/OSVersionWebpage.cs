namespace VALVANIA.Mapping
{

    public class OSVersionWebpage
    {
        /// <summary>
        /// One static flag shared across the assembly; false until something assigns it.
        /// </summary>
        internal static bool IsSet;
    }
}
