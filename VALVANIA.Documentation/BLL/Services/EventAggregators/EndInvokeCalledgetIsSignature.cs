/*
 * Holds a single static boolean with no logic of its own.
 */
namespace VALVANIA.Documentation.BLL.Services.EventAggregators
{
    public class EndInvokeCalledgetIsSignature
    {
        /// <summary>
        /// Internal, so only this assembly sees it; starts false.
        /// </summary>
        internal static bool flag;
    }
}
