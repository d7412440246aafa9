/*
 * Holds one internal static flag, shared process-wide and false until set.
 */
namespace VALVANIA.Mapping.BLL.Contracts
{
    public class CMSENTRYPOINTFLAGWorldAuthority
    {
        internal static bool entryPointFlag;

    }
}
