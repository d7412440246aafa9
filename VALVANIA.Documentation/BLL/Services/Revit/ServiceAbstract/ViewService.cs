/*
 * Switches the active Revit view to one given as an ElementId or a long, and checks that the
 * switch took effect. The long overloads convert the id and pass it on to the ElementId overloads.
 * ChangeView wraps OpenView: it reads the active view id before and after opening, and throws a
 * ServiceException if the id is unchanged.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Exceptions;
using VALVANIA.Documentation.BLL.Services.Localization;
using VALVANIA.Documentation.BLL.Services.Revit.ExtensionMethods;
using VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract;
using System;
using System.Globalization;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServiceAbstract
{
    internal class ViewService : RequestService
    {
        public void OpenView(UIDocument uiDocument, long value)
        {
            OpenView(uiDocument, value.ConvertToElementId());
        }

        public void OpenView(UIDocument uiDocument, ElementId id)
        {
            Element element = uiDocument.Document.GetElement(id);

            // If the id resolves to an element that is not a View, the as-cast hands null to
            // ActiveView.
            uiDocument.ActiveView = element as View;
        }

        public void ChangeView(long viewId)
        {
            // Uses the UIDocument inherited from RequestService, asserted non-null.
            ChangeView(UIDocument!, viewId.ConvertToElementId());
        }

        public void ChangeView(UIDocument uiDocument, long viewId)
        {
            this.ChangeView(uiDocument, viewId.ConvertToElementId());
        }

        public void ChangeView(UIDocument uiDocument, ElementId viewId)
        {
            this.GetViewActive(out long? viewIdInitial);

            this.OpenView(uiDocument, viewId);

            this.GetViewActive(out long? viewIdEnd);

            // Equal ids mean navigation changed nothing, so requesting the view that is already
            // open also throws, as does the case where no view is active both times (null equals
            // null).
            if(viewIdInitial == viewIdEnd)
            {
                throw new ServiceException(BLLMessage.imposubleNavigationView, CultureInfo.CurrentCulture);
            }
        }

        private void GetViewActive(out long? viewId)
        {
            // Reads the inherited Document rather than the uiDocument argument, and yields null
            // when there is no active view.
            Func<Document, long?> convertToViewId = x => x.ActiveView?.Id.InvariantValue();

            viewId = convertToViewId(Document!);
        }
    }
}
