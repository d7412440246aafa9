/*
 * Declares a class whose only member is an internal static flag that starts false.
 */
namespace System.Runtime.CompilerServices;

public class GetMonthNameTypeForwardedToAttribute {
    internal static bool Flag;
}
