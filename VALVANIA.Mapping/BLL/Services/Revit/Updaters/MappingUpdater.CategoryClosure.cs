/*
 * Holds a category id for testing elements: IsInCategory forwards to a static core that compares
 * the element's category id, as given by InvariantValue, with the stored categoryId.
 */
using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Services.Revit.Extensions;

namespace VALVANIA.Mapping.BLL.Services.Revit.Updaters;

internal partial class MappingUpdater
{
	private sealed partial class CategoryClosure
	{
		public long categoryId;

		internal bool IsInCategory(Element element) { int s = 0, e = 0, l = 0; return IsInCategoryCore(ref s, ref e, ref l, element, this); }

		private static bool IsInCategoryCore(ref int state, ref int exitKind, ref int leaveTarget, Element element, CategoryClosure closure)
		{
			bool result = element.Category.Id.InvariantValue() == closure.categoryId;
			exitKind = 0;
			return result;
		}
	}
}
