using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract
{
    /// <summary>
    /// Base of the services that work with the active document of the application they are given.
    /// </summary>
    internal abstract class RequestService
    {
        public UIApplication UIApplication { get; set; }

        public UIDocument UIDocument => UIApplication?.ActiveUIDocument;

        public Document Document => UIDocument?.Document;
    }
}
