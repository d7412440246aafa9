/*
 * Holds a Revit Document so that ids can be resolved: GetElement forwards to a static core that
 * returns document.GetElement for the given id.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Mapping.BLL.Services.Revit.Updaters;

internal partial class MappingUpdater
{
	private sealed partial class DocumentClosure
	{
		public Document document;

		internal Element GetElement(ElementId id) { int s = 0, e = 0, l = 0; return GetElementCore(ref s, ref e, ref l, this, id); }

		private static Element GetElementCore(ref int state, ref int exitKind, ref int leaveTarget, DocumentClosure closure, ElementId id)
		{
			Element result = closure.document.GetElement(id);
			exitKind = 0;
			return result;
		}
	}
}
