/*
 * Holds one static flag, isSet, shared process-wide and initially false.
 */
using System.Windows;
using System.Windows.Controls;

public class getDefaultIconSTA
{
    internal static bool isSet = false;
}
