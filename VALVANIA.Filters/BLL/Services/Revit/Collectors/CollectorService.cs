/*
 * Answers element queries against one Revit document through FilteredElementCollector. Every
 * method ends in a freshly built collector, so results reflect the document when the caller
 * enumerates them. Name lookups compare Element.Name by exact, case-sensitive string equality.
 * Single-element methods take the first match from the matching many-element query.
 */
using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.BLL.Services.Revit.Exceptions;

namespace VALVANIA.Filters.BLL.Services.Revit.Collectors;

internal class CollectorService
{
    private Document _document;

    public CollectorService(Document document)
    {
        _document = document ?? throw new ArgumentNullException(nameof(document));
    }

    public bool IsElementInDocument<T>(string elementName)
    {
        // True as soon as any element of class T has exactly this name, because Any stops at the
        // first match.
        return new FilteredElementCollector(_document).OfClass(typeof(T)).OfType<T>().Cast<Element>()
            .Any(x => x.Name == elementName);
    }

    public FamilySymbol GetFamilySymbol(string familyName, string familySymbolName)
    {
        var familySymbols = GetAllFamilySymbols();
        // Both the type name and the family name must match, since separate families can hold
        // types with the same name; null when nothing matches.
        return familySymbols?.FirstOrDefault(x => x.Name == familySymbolName && x.FamilyName == familyName);
    }

    public IEnumerable<FamilySymbol> GetAllFamilySymbols()
    {
        // Limited to element types, so placed family instances never come back here.
        return new FilteredElementCollector(_document).WhereElementIsElementType().OfClass(typeof(FamilySymbol))
            .OfType<FamilySymbol>();
    }

    public IEnumerable<T> GetElements<T>() where T : Element
    {
        return new FilteredElementCollector(_document).OfClass(typeof(T)).OfType<T>();
    }

    /// <summary>
    ///     Collector element by name
    /// </summary>
    /// <param name="elementName">Name element</param>
    /// <typeparam name="T">Type element</typeparam>
    public T GetElementByName<T>(string elementName) where T : Element
    {
        // Null when no element of class T has this name; when several share it, the one first in
        // collector order wins.
        return GetElementsByName<T>(elementName)?.FirstOrDefault();
    }

    public IEnumerable<T> GetElementsByName<T>(string elementName) where T : Element
    {
        return new FilteredElementCollector(_document)
            .OfClass(typeof(T))
            .OfType<T>()
            .Where(x => x.Name == elementName);
    }

    public T GetInstanceByFamilyName<T>(string familyName) where T : FamilyInstance
    {
        // Matches by family name, so it returns the first instance of any type in that family.
        return GetInstancesByFamilyName<T>(familyName)?.FirstOrDefault();
    }

    public IEnumerable<T> GetInstancesByFamilyName<T>(string familyName) where T : FamilyInstance
    {
        // Instances only; the family is read through each instance's Symbol, so an instance of any
        // type in that family matches.
        return new FilteredElementCollector(_document)
            .OfClass(typeof(T))
            .WhereElementIsNotElementType()
            .OfType<T>()
            .Where(x => x.Symbol.FamilyName == familyName);
    }

    public IEnumerable<Element> GetElementsByNames(IEnumerable<string> elementsName)
    {
        // No class filter, so every non-type element in the document is tested, and Contains scans
        // elementsName once per element.
        return new FilteredElementCollector(_document)
            .WhereElementIsNotElementType()
            .Where(x => elementsName.Contains(x.Name));
    }

    public IEnumerable<Element> GetElementsByBoundingBox(Outline box)
    {
        // Type elements are dropped first, then only elements whose bounding box intersects the
        // outline are kept.
        return new FilteredElementCollector(_document).WhereElementIsNotElementType()
            .WherePasses(new BoundingBoxIntersectsFilter(box));
    }

    public IEnumerable<T> GetElementsByNames<T>(IEnumerable<string> elementsName) where T : Element
    {
        return new FilteredElementCollector(_document)
            .OfClass(typeof(T))
            .OfType<T>()
            .Where(x => elementsName.Contains(x.Name));
    }

    public IEnumerable<T> GetElementTypes<T>(ElementTypeGroup typeGroup) where T : Element
    {
        // Keeps the element types the document accepts as a default for typeGroup; Cast<T> throws
        // during enumeration if one of them is not a T.
        return new FilteredElementCollector(_document)
            .OfClass(typeof(ElementType))
            .Where(x => _document.IsDefaultElementTypeIdValid(typeGroup, x.Id)).Cast<T>();
    }
}
