/*
 * Holds three dynamic call sites: one combines two objects into an object, one reduces an object
 * to a bool, and one is invoked with a ParameterService, a Parameter and an object.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract;

namespace VALVANIA.Mapping.BLL.Services.Revit.Updaters;

internal partial class MappingUpdater
{
	private static class DynamicSites
	{
		public static CallSite<Func<CallSite, object, object, object>> EqualsSite;

		public static CallSite<Func<CallSite, object, bool>> IsTrueSite;

		public static CallSite<Action<CallSite, ParameterService, Parameter, object>> SetValueSite;
	}
}
