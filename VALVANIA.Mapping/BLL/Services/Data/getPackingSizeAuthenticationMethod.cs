/*
 * Holds one static flag shared within this assembly.
 */
namespace VALVANIA.Mapping.BLL.Services.Data
{
    public class getPackingSizeAuthenticationMethod
    {
        /// <summary>
        /// Starts false, the default for an unassigned static bool.
        /// </summary>
        internal static bool isEnabled;
    }
}
