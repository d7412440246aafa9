/*
 * Enables a ribbon command only when a project document, not a family, is open and its active view
 * is not a schedule, sheet, drafting view, legend or project browser.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
namespace VALVANIA.Mapping.Revit.Commands.ButtonAvailability
{
	public class RibbonButtonAvailability : IExternalCommandAvailability
	{
		public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
		{
			// With no open document there is no active view to test.
			if (applicationData.ActiveUIDocument == null)
			{
				return false;
			}

			if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
			{
				return false;
			}

			View activeView = applicationData.ActiveUIDocument.ActiveView;
			bool unsupportedView = activeView is ViewSchedule
				|| activeView.ViewType == ViewType.DrawingSheet
				|| activeView.ViewType == ViewType.DraftingView
				|| activeView.ViewType == ViewType.Legend
				|| activeView.ViewType == ViewType.ProjectBrowser;

			return !unsupportedView;
		}
	}
}
