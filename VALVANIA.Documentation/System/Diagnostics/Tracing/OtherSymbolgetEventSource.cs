/*
 * Declares a class whose only member is one assembly-internal static flag.
 */
namespace System.Diagnostics.Tracing
{
    public class OtherSymbolgetEventSource
    {
        #region Static Fields

        /// <summary>
        /// Starts false until assigned.
        /// </summary>
        internal static bool IsEnabled;

        #endregion
    }
}
