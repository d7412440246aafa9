/*
 * Gives derived classes access to the Revit application, its active document, that document's UI
 * wrapper and its current selection, all through one stored UIApplication. Each property and Get
 * method looks up ActiveUIDocument again on every call, so results follow whichever document is
 * active at that moment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace VALVANIA.Documentation.BLL.Services.Revit.Bases
{
    public class BaseRevit
    {
        #region Protected Field

        /// <summary>
        /// A derived class must assign this before any member is read, because every accessor
        /// dereferences it.
        /// </summary>
        protected UIApplication _uIApplication;

        #endregion

        #region Public Properties

        public UIApplication UIApplication => this._uIApplication;

        public UIDocument UIDocument => this._uIApplication.ActiveUIDocument;

        public Document Document => this._uIApplication.ActiveUIDocument.Document;

        #endregion

        #region Public Methods

        public UIDocument GetActiveUIDocument()
        {
            return this._uIApplication.ActiveUIDocument;
        }

        public Document GetActiveDocument()
        {
            return this._uIApplication.ActiveUIDocument.Document;
        }

        public Selection GetActiveSelection()
        {
            return this._uIApplication.ActiveUIDocument.Selection;
        }

        #endregion

        #region Private Methods

        private UIApplication GetUIApplication()
        {
            return this._uIApplication;
        }

        #endregion
    }
}
