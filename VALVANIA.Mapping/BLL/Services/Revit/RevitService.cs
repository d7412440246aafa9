/*
 * Turns the active Revit document's shared parameters that have instance bindings into DTOs
 * listing the categories they are bound to. One query keeps parameters outside a given GUID set;
 * the other keeps those in a configured list. Category ids are cast directly to BuiltInCategory.
 * Saved mappings are read and written through the local services, and saving runs inside a
 * fluent-built transaction that stores the mappings and then passes per-parameter category
 * triggers to the updater mapping service.
 */
using Autodesk.Revit.DB;

using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Revit.Extensions;
using VALVANIA.Mapping.BLL.Services.Revit.LocalServices;

using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Mapping.BLL.Services.Revit;

public class RevitService : Revit.LocalServices.BaseRevit, IRevitService
{
    private readonly Interfaces.IRevitServices _revitLocalServices;

    public RevitService(Autodesk.Revit.UI.UIApplication uiApplication) : base(uiApplication)
    {
        // The local services are built from the same UIApplication passed to the base class.
        _revitLocalServices = new RevitLocalServices(uiApplication);
    }

    public IEnumerable<ParameterDTO> GetShareParameters(IEnumerable<Guid> valvaNiaParameterGuids, IEnumerable<long> categoryIds)
    {
        // Filtering is by GUID exclusion, so a shared parameter whose GUID appears in
        // valvaNiaParameterGuids never reaches the output.
        IEnumerable<Datas.ParameterRevitData> parameters = GetSharedParameters().Where(parameter => !valvaNiaParameterGuids.Contains(parameter.Guid));
        ICollection<ParameterDTO> usedParameters = new List<ParameterDTO>();

        foreach (Datas.ParameterRevitData sharedParameter in parameters)
        {
            ICollection<CategoryDTO> categories = new List<CategoryDTO>();

            // Output categories follow the order of categoryIds. Ids not bound to this parameter
            // are skipped, and duplicate ids produce duplicate CategoryDTOs.
            foreach (long categoryId in categoryIds)
            {
                Category? boundCategory = sharedParameter.Categories.FirstOrDefault(category => category.Id.InvariantValue() == categoryId);
                if (boundCategory is null)
                    continue;

                // The cast assumes the id equals a BuiltInCategory value, such as a negative
                // built-in id. An id with no enum member makes ToString return the number itself.
                BuiltInCategory builtInCategory = (BuiltInCategory)categoryId;

                categories.Add(new CategoryDTO
                {
                    BuiltInCategoryName = builtInCategory.ToString(),
                    Id = categoryId,
                    Name = boundCategory.Name
                });
            }

            // A parameter with no requested category bound is left out entirely.
            if (categories.Any())
            {
                usedParameters.Add(new ParameterDTO
                {
                    Name = sharedParameter.Name,
                    Guid = sharedParameter.Guid,
                    Categories = categories
                });
            }
        }

        return usedParameters;
    }

    public IEnumerable<ParameterDTO> GetVALVANIAParameters(IEnumerable<VALVANIAParameterDTO> valvaNiaParameters)
    {
        IEnumerable<Guid> valvaNiaParameterGuids = valvaNiaParameters.Select(static parameter => parameter.Guid);
        IEnumerable<Datas.ParameterRevitData> parameters = GetSharedParameters().Where(parameter => valvaNiaParameterGuids.Contains(parameter.Guid));
        ICollection<ParameterDTO> usedParameters = new List<ParameterDTO>();

        foreach (VALVANIAParameterDTO valvaNiaParameter in valvaNiaParameters)
        {
            // Each lookup re-runs the deferred Where filter. A configured entry with no matching
            // shared parameter is skipped, and duplicate entries yield duplicate DTOs.
            Datas.ParameterRevitData? sharedParameter = parameters.FirstOrDefault(parameter => parameter.Guid == valvaNiaParameter.Guid);
            if (sharedParameter is null)
                continue;

            ICollection<CategoryDTO> categories = new List<CategoryDTO>();

            foreach (string category in valvaNiaParameter.Categories)
            {
                // Category strings must parse as BuiltInCategory names, for example "OST_Walls".
                // Unparseable names are ignored.
                if (!Enum.TryParse(category, out BuiltInCategory builtInCategory))
                    continue;

                Category? boundCategory = sharedParameter.Categories.FirstOrDefault(category => category.Id.InvariantValue() is long categoryId && categoryId == (long)builtInCategory)!;
                if (boundCategory is null)
                    continue;

                categories.Add(new CategoryDTO
                {
                    BuiltInCategoryName = builtInCategory.ToString(),
                    Id = (long)builtInCategory,
                    Name = boundCategory.Name
                });
            }

            if (categories.Any())
            {
                usedParameters.Add(new ParameterDTO
                {
                    Name = sharedParameter.Name,
                    Guid = sharedParameter.Guid,
                    Categories = categories
                });
            }
        }

        return usedParameters;
    }

    public CategoryDTO GetCategoryByCategoryId(long categoryId)
    {
        // GetCategory returns null when the category is absent, giving a placeholder with Id -1
        // and Name "Invalid".
        Category? category = Category.GetCategory(Document, (BuiltInCategory)categoryId);
        if (category is null)
        {
            return new CategoryDTO
            {
                Name = "Invalid",
                Id = -1L
            };
        }

        return new CategoryDTO
        {
            Name = category.Name,
            Id = category.Id.InvariantValue()
        };
    }

    public IEnumerable<MappingSavedDTO> GetSavedMappings()
    {
        return _revitLocalServices.SchemaMappingService.GetMappings(Document);
    }

    public void SaveMappings(IEnumerable<MappingSavedDTO> savedMappings, TransactionEventDTO transactionEvent = null)
    {
        // The lambda runs when Raise executes the transaction. Every mapping is saved, but
        // triggers come only from mappings with IsOn. For example, the on mappings (G1, A), (G1,
        // A) and (G1, B) collapse to one key, G1's element id, with categories A and B. First
        // throws if a GUID has no instance-bound shared parameter.
        _revitLocalServices
            .TransactionBuider
            .InitializeComponent()
            .SetName("SaveMappings")
            .SetEvents(transactionEvent)
            .SetFunction(() =>
            {
                IEnumerable<Datas.ParameterRevitData> sharedParameters = GetSharedParameters();

                Dictionary<ElementId, IEnumerable<ElementId>> triggers = savedMappings
                    .Where(static savedMapping => savedMapping.IsOn)
                    .GroupBy(static savedMapping => savedMapping.Shared, static savedMapping => savedMapping.CategoryId)
                    .Select(static grouping => new KeyValuePair<Guid, IEnumerable<long>>(grouping.Key, grouping.Distinct()))
                    .ToDictionary(
                        kvp => sharedParameters.First(parameter => parameter.Guid == kvp.Key).Id,
                        static kvp => kvp.Value.Select(static categoryId => categoryId.ConvertToElementId()));

                _revitLocalServices.SchemaMappingService.SaveMappings(savedMappings, Document);
                _revitLocalServices.UpdaterMappingService.UpdateTriggers(triggers);

                return true;
            })
            .Raise();
    }

    private IEnumerable<Datas.ParameterRevitData> GetSharedParameters()
    {
        ICollection<Datas.ParameterRevitData> result = new List<Datas.ParameterRevitData>();
        BindingMap bindingMap = Document.ParameterBindings;
        // Reset positions the iterator before the first entry so that MoveNext starts from the
        // beginning.
        DefinitionBindingMapIterator iterator = bindingMap.ForwardIterator();
        iterator.Reset();

        // Only definitions backed by a SharedParameterElement and bound as InstanceBinding are
        // kept, so type-bound parameters are skipped.
        while (iterator.MoveNext())
            if (Document.GetElement((iterator.Key as InternalDefinition)?.Id) is not SharedParameterElement sharedParameter)
                continue;
            else if (iterator.Current is not InstanceBinding instanceBinding)
                continue;
            else
                result.Add(new Datas.ParameterRevitData(instanceBinding.Categories)
                {
                    Name = sharedParameter.Name,
                    Guid = sharedParameter.GuidValue,
                    Id = sharedParameter.Id
                });

        return result;
    }
}
