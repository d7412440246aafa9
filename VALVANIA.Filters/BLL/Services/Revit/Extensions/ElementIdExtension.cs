/*
 * Extension helpers that convert between Revit ElementId objects and plain long ids, so other code
 * can store and pass ids as numbers.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Filters.BLL.Services.Revit.Extensions;

public static class ElementIdExtension
{
    public static bool IsValid(this ElementId @this)
    {
        if (@this == null) return false;
        // Only null and -1 count as invalid; any other value, including other negative ids, is
        // reported as valid.
        if (@this == new ElementId(-1L)) return false;

        return true;
    }

    /// <summary>
    ///     Provides version-invariant property designed to replace deprecated _Id.IntegerValue()
    /// </summary>
    public static long InvariantValue(this ElementId @this)
    {
        return @this.Value;
    }

    public static Element GetElement(this Document @this, long elementId)
    {
        return @this.GetElement(new ElementId(elementId));
    }

    public static ICollection<long> Delete(this Document @this, IEnumerable<long> elementIds)
    {
        // Returns, as longs, the ids Revit reports as deleted, which can include dependent
        // elements beyond those passed in.
        return @this.Delete(elementIds.Select(x => new ElementId(x)).ToList()).Select(x => x.InvariantValue()).ToList();
    }

    public static ElementId ConvertToElementId(this long @this)
    {
        return new ElementId(@this);
    }
}
