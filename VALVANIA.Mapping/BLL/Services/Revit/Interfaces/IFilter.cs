/*
 * Lets a caller accept or reject Revit elements one at a time.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Mapping.BLL.Services.Revit.Interfaces
{
    public interface IFilter
    {
        bool AllowElement(Element element);
    }
}
