/*
 * Lets Revit enable the associated ribbon button only while a project document is active.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Documentation.Revit.Commands.ButtonAvailability
{
    public class RibbonButtonAvailability : IExternalCommandAvailability
    {
        #region Public

        #region Interface Implementation

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
            {
                return false;
            }

            // Family documents are excluded even though a document is open, so the button stays
            // disabled in the family editor.
            if (applicationData.ActiveUIDocument.Document.IsFamilyDocument)
            {
                return false;
            }

            return true;
        }

        #endregion Interface Implementation

        #endregion Public
    }
}
