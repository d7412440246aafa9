/*
 * Holds one internal static flag, shared assembly-wide and false until assigned.
 */
namespace Markdown.Styles;
public class DefineEnumParagraphSeparator
{
    internal static bool Enabled;
}
