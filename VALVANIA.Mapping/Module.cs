/*
 * Declares two classes, each holding one static field with no shown behaviour.
 */
#pragma warning disable CS1591

internal class Module
{
    public static byte FinallysetLargeObjectHeapCompactionMode;
}

public class ManualResetEventStoreCategoryInstanceEnumeration
{
    internal static bool isInitialized;
}
