/*
 * Finds the project parameters that view filters can use on every category in a given set, and
 * tags each with the value kind a filter rule would need. The constructor resolves the built-in
 * categories to Category objects once. GetFilterableParameters then asks Revit for parameters
 * common to all of them and loads each id as a ParameterElement. Each result is mapped to
 * ParameterRevitData through StorageTypeFromSpecTypeId.
 */
using Autodesk.Revit.DB;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Revit.Extensions;
using VALVANIA.Filters.BLL.Services.Revit.Models;

namespace VALVANIA.Filters.BLL.Services.Revit.Collectors;

internal class ParameterCollector
{
    private readonly Document _document;
    private readonly ICollection<Category> _categories;

    public ParameterCollector(Document document, IEnumerable<BuiltInCategory> categories)
    {
        _document = document;
        // Categories are resolved against this document once and reused on every call.
        _categories = categories.Select(x => Category.GetCategory(document, x)).ToList();
    }

    /// <summary>
    /// Parameters of the project (ParameterElement) that filters can use for all the categories;
    /// parameters whose storage kind is Unknown cannot form a rule and are left out.
    /// </summary>
    public IEnumerable<ParameterRevitData> GetFilterableParameters()
    {
        ICollection<ElementId> categoryIds = _categories.Select(x => x.Id).ToList();
        // Ids that don't resolve to a ParameterElement are dropped by OfType; non-shared
        // parameters get Guid.Empty, and ToList runs the whole query now.
        return ParameterFilterUtilities.GetFilterableParametersInCommon(_document, categoryIds)
            .Select(x => _document.GetElement(x))
            .OfType<ParameterElement>()
            .Select(x => new ParameterRevitData
            {
                Id = x.Id,
                Name = x.Name,
                Guid = x is SharedParameterElement shared ? shared.GuidValue : Guid.Empty,
                IsShared = x is SharedParameterElement,
                StorageType = StorageTypeFromSpecTypeId(x.GetDefinition().GetDataType())
            })
            .Where(x => x.StorageType != ParameterStorageType.Unknown)
            .ToList();
    }
    
    /// <summary>
    /// Checks run in a fixed order: reference specs and Custom give Unknown, Integer and Number of
    /// Poles give Integer, the three text specs give String, and Yes/No gives Boolean. Every other
    /// spec falls through to Double, so a length spec gives Double and a material spec gives
    /// Unknown.
    /// </summary>
    private ParameterStorageType StorageTypeFromSpecTypeId(ForgeTypeId spec)
    {
        ForgeTypeId[] specEnumeration =
        [
            SpecTypeId.Reference.Image,
            SpecTypeId.Reference.LoadClassification,
            SpecTypeId.Reference.Material
        ];
        ForgeTypeId[] specInteger =
        [
            SpecTypeId.Int.Integer,
            SpecTypeId.Int.NumberOfPoles
        ];
        ForgeTypeId[] specString =
        [
            SpecTypeId.String.MultilineText,
            SpecTypeId.String.Text,
            SpecTypeId.String.Url
        ];
        if (specEnumeration.Contains(spec)) return ParameterStorageType.Unknown;
        if (specInteger.Contains(spec)) return ParameterStorageType.Integer;
        if (specString.Contains(spec)) return ParameterStorageType.String;
        if (spec.Equals(SpecTypeId.Custom)) return ParameterStorageType.Unknown;
        if (spec == SpecTypeId.Boolean.YesNo) return ParameterStorageType.Boolean;
        return ParameterStorageType.Double;
    }
}
