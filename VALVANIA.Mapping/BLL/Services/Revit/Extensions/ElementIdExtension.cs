/*
 * Converts between Revit ElementId objects and their long values, so callers can test ids and look
 * up or delete elements by plain numbers.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Mapping.BLL.Services.Revit.Extensions
{
    public static class ElementIdExtension
    {
        /// <summary>
        /// Both null and InvalidElementId count as not valid.
        /// </summary>
        public static bool IsValid(this ElementId id)
        {
            if (id == null)
                return false;
            if (id == ElementId.InvalidElementId)
                return false;
            return true;
        }

        public static long InvariantValue(this ElementId id)
        {
            return id.Value;
        }

        public static ElementId ConvertToElementId(this long value)
        {
            return new ElementId(value);
        }

        public static Element GetElement(this Document document, long id)
        {
            return document.GetElement(new ElementId(id));
        }

        /// <summary>
        /// Wraps each long in an ElementId, deletes them in one call, and returns the long values
        /// of the ids that the Delete call reports back.
        /// </summary>
        public static ICollection<long> Delete(this Document document, IEnumerable<long> ids)
        {
            return document.Delete(ids.Select(x => new ElementId(x)).ToList())
                .Select(x => x.InvariantValue())
                .ToList();
        }
    }
}
