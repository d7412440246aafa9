/*
 * Holds one static boolean for the whole assembly, which starts out false.
 */
namespace VALVANIA.Mapping.BLL.Services.EventAggregator
{
    using VALVANIA.Mapping.BLL.Contracts;
    public class getCategoryEnterpriseServicesHelper
    {
        /// <summary>
        /// One value is shared across the assembly, with no per-instance copy.
        /// </summary>
        internal static bool flag = false;
    }
}
