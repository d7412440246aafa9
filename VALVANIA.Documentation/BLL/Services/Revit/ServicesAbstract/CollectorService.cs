/*
 * Queries a Revit Document with FilteredElementCollector, narrowing by class, category, element
 * name or family name. The generic methods filter by typeof(T) with OfClass, then by OfType<T>,
 * and return Element sequences. Name lookups use exact string equality. Single-item lookups take
 * the first match and return null when nothing matches, despite the null-forgiving operator.
 * Results are lazy LINQ sequences that run the collector only when enumerated.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract
{
    internal class CollectorService : RequestService
    {
        public IEnumerable<Element>? GetElements<T>(Document document)
        {
            return new FilteredElementCollector(document)
                .OfClass(typeof(T))
                .OfType<T>()
                .Cast<Element>();
        }

        public IEnumerable<Element>? GetElementsByName<T>(Document document, string elementName)
        {
            return new FilteredElementCollector(document)
                .OfClass(typeof(T))
                .OfType<T>()
                .Cast<Element>()
                .Where(x => x.Name == elementName);
        }

        public IEnumerable<Element>? GetElementsByNames<T>(Document document, IEnumerable<string> elementsName)
        {
            return new FilteredElementCollector(document)
                .OfClass(typeof(T))
                .OfType<T>()
                .Cast<Element>()
                .Where(x => elementsName.Contains(x.Name));
        }

        /// <summary>
        /// True when any element of type T has this exact name. Matching is by Name, not by family.
        /// </summary>
        public bool IsElementInDocument<T>(Document document, string familyName)
        {
            return GetElements<T>(document)!
                .Any(x => x.Name == familyName);
        }

        public Element GetElementByName<T>(Document document, string elementName)
        {
            IEnumerable<Element>? collection = GetElementsByName<T>(document, elementName);

            // FirstOrDefault yields null on no match. The ! below only silences the compiler.
            Element? element = collection?.FirstOrDefault();

            return element!;
        }

        public IEnumerable<FamilySymbol> GetAllFamilySymbols(Document document)
        {
            return new FilteredElementCollector(document)
                .WhereElementIsElementType()
                .OfClass(typeof(FamilySymbol))
                .OfType<FamilySymbol>();
        }

        public IEnumerable<FamilySymbol> GetAllFamilySymbolsByCategory(Document document, BuiltInCategory category)
        {
            // The category and class filters must both hold for an element to be kept.
            return new FilteredElementCollector(document)
                .OfCategory(category)
                .WhereElementIsElementType()
                .OfClass(typeof(FamilySymbol))
                .OfType<FamilySymbol>();
        }

        public FamilySymbol GetFamilySymbolByName(Document document, string familySymbolName, string familyName)
        {
            IEnumerable<FamilySymbol>? collection = 
                GetAllFamilySymbols(document);

            // Both names must match, so types with the same name in different families are told
            // apart.
            Func<FamilySymbol, bool> predicate = 
                x => x.Name == familySymbolName && x.FamilyName == familyName;

            FamilySymbol? element = collection?
                .FirstOrDefault(predicate);

            return element!;
        }
    }
}
