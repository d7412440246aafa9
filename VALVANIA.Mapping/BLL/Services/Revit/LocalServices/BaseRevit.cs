/*
 * Gives derived Revit services shared access to the running application and, through it, to the
 * active UI document, its document and its selection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;

namespace VALVANIA.Mapping.BLL.Services.Revit.LocalServices
{
    public class BaseRevit
    {
        protected readonly UIApplication _uIApplication;

        public BaseRevit(UIApplication uiApplication)
        {
            _uIApplication = uiApplication;
        }

        /// <summary>
        /// Each of these reads ActiveUIDocument again on every access, so it follows whichever
        /// document is active at call time.
        /// </summary>
        protected Document Document => _uIApplication.ActiveUIDocument.Document;

        protected Selection Selection => _uIApplication.ActiveUIDocument.Selection;

        protected UIDocument UIDocument => _uIApplication.ActiveUIDocument;
    }
}
