/*
 * Stores a list of mapping records in Revit extensible storage on the project information element
 * and reads them back. GetMappings returns an empty list when the schema is not registered or the
 * element has no entity for it. Otherwise it parses each stored line and drops any that are
 * malformed. SaveMappings creates the schema when needed, formats every mapping as a
 * slash-separated line and writes the whole list as one array value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceLocal
{
    /// <summary>
    /// Keeps the mapping list as a string array on the project information element, one line per
    /// mapping in the form "valvania/shared/category/on".
    /// </summary>
    internal class SchemaMappingService
    {
        private readonly SchemaService _schemaService;

        private readonly Guid _shemaGuid;
        private readonly string _schemaName;
        private readonly string _fieldName;

        public SchemaMappingService(SchemaService schemaService)
        {
            _schemaService = schemaService;
            // Lookups go through this GUID, so changing it would leave entities saved under the
            // old one unreachable by this class.
            _shemaGuid = new Guid("6b0f4d8e-2c51-4f7a-9e3d-1a7c5b2e8f40");
            _schemaName = "VALVANIAMapping";
            _fieldName = "Mappings";
        }

        /// <summary>
        /// Throws when the schema is not registered; saving creates it first.
        /// </summary>
        private Schema GetSchema() => _schemaService.GetSchema(_shemaGuid)
                                    ?? throw new Exception(Translation.ErrorSchemaNotFound);

        /// <summary>
        /// Asks the schema service on every call; nothing is cached here.
        /// </summary>
        private bool IsSchemaCreated => _schemaService.GetSchema(_shemaGuid) is not null;

        private Element SchemaElement(Document document) => document.ProjectInformation;

        private bool IsElementHasMappingEntity(Document document)
            => _schemaService.ElementHasEntity(SchemaElement(document), _shemaGuid);

        /// <summary>
        /// Finish registers the newly built schema, so later IsSchemaCreated checks see it.
        /// </summary>
        public Schema GetOrCreateSchema()
        {
            if (IsSchemaCreated)
                return GetSchema();

            var schemaBuilder = new SchemaBuilder(_shemaGuid);
            schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
            schemaBuilder.SetSchemaName(_schemaName);
            schemaBuilder.AddArrayField(_fieldName, typeof(string));
            return schemaBuilder.Finish();
        }

        public IEnumerable<MappingSavedDTO> GetMappings(Document document)
        {
            // Checking first avoids GetSchema, which throws when the schema is absent.
            if (!IsSchemaCreated)
                return new List<MappingSavedDTO>();

            var schema = GetSchema();
            if (!IsElementHasMappingEntity(document))
                return new List<MappingSavedDTO>();

            // Evaluation is deferred, so lines are parsed only when the result is enumerated.
            // Lines that fail to parse come back as null, and OfType removes them.
            return _schemaService.GetValue<IList<string>>(SchemaElement(document), schema, _fieldName)
                .Where(value => !string.IsNullOrEmpty(value))
                .Select(ExtractMappingSavedDTO)
                .OfType<MappingSavedDTO>();
        }

        public void SaveMappings(IEnumerable<MappingSavedDTO> mappings, Document document)
        {
            var schema = GetOrCreateSchema();
            IList<string> values = new List<string>();

            // OfType skips null entries, so a null in the input writes no line.
            foreach (var mapping in mappings.OfType<MappingSavedDTO>())
                values.Add($"{mapping.VALVANIA}/{mapping.Shared}/{mapping.CategoryId}/{mapping.IsOn}");

            _schemaService.SetValue<IList<string>>(SchemaElement(document), schema, _fieldName, values);
        }

        private MappingSavedDTO ExtractMappingSavedDTO(string value)
        {
            // Empty segments are dropped before trimming, so "a//b" yields two parts. A
            // whitespace-only segment survives the filter, trims to "", and then fails parsing.
            var parts = value.Trim()
                .Split(new[] { '/' }, StringSplitOptions.None)
                .Where(part => !string.IsNullOrEmpty(part))
                .Select(part => part.Trim())
                .ToList();

            // Any line without exactly four non-empty segments is discarded.
            if (parts.Count != 4)
                return null;

            if (!Guid.TryParse(parts[0], out var valvania))
                return null;

            if (!Guid.TryParse(parts[1], out var shared))
                return null;

            if (!int.TryParse(parts[2], out var categoryId))
                return null;

            // bool.TryParse accepts "True" and "False" in any case, which matches how IsOn is
            // formatted when saved.
            if (!bool.TryParse(parts[3], out var isOn))
                return null;

            return new MappingSavedDTO
            {
                IsOn = isOn,
                VALVANIA = valvania,
                Shared = shared,
                CategoryId = categoryId
            };
        }
    }
}
