/*
 * Holds one static flag, which starts false.
 */
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Collections.Immutable;

public class LegacyBehaviorEventWaitHandleRights {
    /// <summary>
    /// Internal, so only code in this assembly can set it.
    /// </summary>
    internal static bool enabled;
}
