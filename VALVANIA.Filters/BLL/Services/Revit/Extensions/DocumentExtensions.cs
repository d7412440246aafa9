/*
 * Lets callers write document.GetCollector() to get a new CollectorService; a null document throws
 * ArgumentNullException.
 */
using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Services.Revit.Collectors;

namespace VALVANIA.Filters.BLL.Services.Revit.Extensions;

internal static class DocumentExtensions
{
    public static CollectorService GetCollector(this Document document) => new(document);
}
