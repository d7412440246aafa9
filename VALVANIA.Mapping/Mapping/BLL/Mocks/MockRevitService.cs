/*
 * Serves IRevitService queries from fixed in-memory lists instead of a Revit document. The
 * constructor builds every list once. The get methods filter those lists by GUID and category id.
 * SaveMappings replaces the saved-mapping list, so later GetSavedMappings calls return whatever
 * was last saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;

namespace Mapping.BLL.Mocks
{
    /// <summary>
    /// In-memory stand-in for the project, used by the preview window: two categories, the
    /// VALVANIA parameters of the catalogue, two shared parameters and one saved mapping. Saving
    /// keeps the mappings in memory.
    /// </summary>
    public class MockRevitService : IRevitService
    {
        private readonly List<CategoryDTO> _categories;
        private readonly List<ParameterDTO> _parameters;
        private List<MappingSavedDTO> _savedMappings;

        public MockRevitService(IEventAggregator eventAggregator)
        {
            // Category ids are the BuiltInCategory values cast to long, as the real categories
            // would report.
            var pipeAccessory = new CategoryDTO { Id = (long)BuiltInCategory.OST_PipeAccessory, Name = "Pipe Accessories" };
            var mechanicalEquipment = new CategoryDTO { Id = (long)BuiltInCategory.OST_MechanicalEquipment, Name = "Mechanical Equipment" };
            _categories = [pipeAccessory, mechanicalEquipment];

            // VALVANIA and shared parameters live in one list; a method treats an entry as
            // VALVANIA or shared only by the GUIDs its caller passes in.
            _parameters =
            [
                new ParameterDTO { Name = "VALVANIA_Manufacturer", Guid = new Guid("01c139fd-3c9a-4511-b2f2-7fe3036d930a"), Categories = _categories },
                new ParameterDTO { Name = "VALVANIA_Article", Guid = new Guid("be53c5c7-5705-4e20-9e82-d24559d3119d"), Categories = _categories },
                new ParameterDTO { Name = "VALVANIA_Diameter", Guid = new Guid("5265fe39-2cff-4ce3-ab6d-94f97cc58efb"), Categories = [pipeAccessory] },
                new ParameterDTO { Name = "ADSK_Manufacturer", Guid = new Guid("a6afa373-03b4-4ff4-a101-02d9eb40ca74"), Categories = _categories },
                new ParameterDTO { Name = "ADSK_Article", Guid = new Guid("3db67ee0-2ae3-4ac6-9e5a-cf5b4a3a22c3"), Categories = [pipeAccessory] },
            ];

            // The mapping refers to entries by index (0 = VALVANIA_Manufacturer, 3 =
            // ADSK_Manufacturer), so reordering _parameters changes what is mapped.
            _savedMappings =
            [
                new MappingSavedDTO { IsOn = true, VALVANIA = _parameters[0].Guid, Shared = _parameters[3].Guid, CategoryId = pipeAccessory.Id },
            ];
        }

        public IEnumerable<ParameterDTO> GetVALVANIAParameters(IEnumerable<VALVANIAParameterDTO> valvaNiaParameterDTOs)
        {
            // Input GUIDs with no matching entry are ignored; the result keeps the order of
            // _parameters, not of the input.
            var guids = valvaNiaParameterDTOs.Select(item => item.Guid).ToList();
            return _parameters.Where(item => guids.Contains(item.Guid)).ToList();
        }

        public IEnumerable<ParameterDTO> GetShareParameters(IEnumerable<Guid> valvaNiaParameterGuids, IEnumerable<long> validCategories)
        {
            // New DTOs are built, so narrowing categories never alters the stored lists. For
            // example, excluding the three VALVANIA GUIDs with only mechanical equipment valid
            // leaves ADSK_Manufacturer with that one category, while ADSK_Article drops out
            // because it has no category left.
            return _parameters
                .Where(item => !valvaNiaParameterGuids.Contains(item.Guid))
                .Select(item => new ParameterDTO { Name = item.Name, Guid = item.Guid, Categories = item.Categories.Where(category => validCategories.Contains(category.Id)).ToList() })
                .Where(item => item.Categories.Any())
                .ToList();
        }

        /// <summary>
        /// Returns null for an id not among the two categories.
        /// </summary>
        public CategoryDTO GetCategoryByCategoryId(long categoryId) => _categories.FirstOrDefault(item => item.Id == categoryId);

        /// <summary>
        /// ToList hands out a new list, so callers cannot add to or remove from the stored
        /// mappings.
        /// </summary>
        public IEnumerable<MappingSavedDTO> GetSavedMappings() => _savedMappings.ToList();

        public void SaveMappings(IEnumerable<MappingSavedDTO> savedMappings, TransactionEventDTO transactionEventDTO = null)
        {
            // The transaction argument is ignored; the input is copied into a new list.
            _savedMappings = savedMappings.ToList();
        }
    }
}
