/*
 * Holds one static flag shared across the assembly; it starts false until set.
 */
namespace VALVANIA.Filters.Revit.Commands
{
    public class getIsAliveMonitoringTotalAllocatedMemorySize
    {
        internal static bool isAlive;
    }
}
