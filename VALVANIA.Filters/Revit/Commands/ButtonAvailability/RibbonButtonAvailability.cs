/*
 * Decides whether the add-in's ribbon buttons are enabled. They are enabled only when a project
 * document is open and its active view is not a schedule, sheet, drafting view, legend or the
 * project browser. The selected categories argument is ignored.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Filters.Revit.Commands.ButtonAvailability {
  public class RibbonButtonAvailability : IExternalCommandAvailability {
    public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories) {
      bool isAvailable;

      // This check comes first because every later branch dereferences ActiveUIDocument. With no
      // open document, the buttons stay disabled.
      if (applicationData.ActiveUIDocument is null) {
        isAvailable = false;
      }
      else if (applicationData.ActiveUIDocument.Document.IsFamilyDocument) {
        // Documents open in the family editor are excluded, so the buttons work only in project
        // documents.
        isAvailable = false;
      }
      else {
        //Недоступна в браузере проекта, на спецификации, листе, чертежном виде и легенде:
        bool isUnsupportedView = applicationData.ActiveUIDocument.ActiveView is ViewSchedule
          || applicationData.ActiveUIDocument.ActiveView.ViewType == ViewType.DrawingSheet
          || applicationData.ActiveUIDocument.ActiveView.ViewType == ViewType.DraftingView
          || applicationData.ActiveUIDocument.ActiveView.ViewType == ViewType.Legend
          || applicationData.ActiveUIDocument.ActiveView.ViewType == ViewType.ProjectBrowser;

        // For example, a floor plan or 3D view passes every test and enables the buttons, while a
        // legend view disables them.
        if (!isUnsupportedView) {
          isAvailable = true;
        }
        else {
          isAvailable = false;
        }
      }

      return isAvailable;
    }
  }
}
