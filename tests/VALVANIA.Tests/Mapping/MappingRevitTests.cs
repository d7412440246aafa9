/*
 * Each test gets a fresh MappingProject from the field initializer, since xUnit creates a new
 * instance per test. The tests check how saved mappings are validated when information is read,
 * how they are stored on project information, and how the registered updater copies edited values
 * within the mapped category only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using Xunit;
using static VALVANIA.Tests.Mapping.MappingProject;

namespace VALVANIA.Tests.Mapping
{
    public class MappingRevitTests
    {
        private readonly MappingProject _project = new();

        [Fact]
        public void GetInformation_KeepsValidSavedMappingsAndAsksAboutBrokenOnes()
        {
            // The first mapping is valid. The second maps Article on mechanical equipment, where
            // the model has no ADSK_Article binding.
            _project.Save(
                new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory },
                new MappingSavedDTO { IsOn = true, VALVANIA = Article, Shared = AdskArticle, CategoryId = MechanicalEquipment });
            // Answering yes lets GetInformation continue past the broken mapping.
            _project.Answer = true;

            var information = _project.Domain.GetInformation();

            // Only the valid mapping stays saved. The broken one moves to NotUsedMappings, after
            // exactly one question that names VALVANIA_Article.
            var saved = Assert.Single(information.SavedMappings);
            Assert.Equal(Manufacturer, saved.VALVANIAParameter.Guid);
            Assert.Equal(AdskManufacturer, saved.SharedParameter.Guid);
            Assert.Equal(AdskArticle, Assert.Single(information.NotUsedMappings).SharedParameter.Guid);
            Assert.Contains("VALVANIA_Article", Assert.Single(_project.Asked));
            // The shared-parameter list offers the ADSK parameters and excludes the VALVANIA ones.
            Assert.Contains(information.SharedParameters, parameter => parameter.Guid == AdskManufacturer);
            Assert.DoesNotContain(information.SharedParameters, parameter => parameter.Guid == Manufacturer);

            // Answering no to the same question makes GetInformation return null.
            _project.Answer = false;
            Assert.Null(_project.Domain.GetInformation());
        }

        [Fact]
        public void SaveMappings_StoresTheMappingStringsAndRegistersTheUpdater()
        {
            var document = _project.Document;
            _project.Save(new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });

            // Project information holds a single schema.
            var schema = Schema.Lookup(document.ProjectInformation.GetEntitySchemaGuids().Single());
            var stored = document.ProjectInformation.GetEntity(schema).Get<IList<string>>(schema.GetField("Mappings"));
            // Each mapping is stored as one string: VALVANIA GUID, shared GUID, category id and
            // the IsOn flag, joined with slashes.
            Assert.Equal(new[] { $"{Manufacturer}/{AdskManufacturer}/{PipeAccessory}/True" }, stored);

            var updaterId = new UpdaterId(new AddInId(new Guid("95472ED8-35CD-471E-8A1C-9791355EBC91")), new Guid("3f9c2a71-8d4e-4b6a-a5c2-0e7d91b4f6a3"));
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(updaterId, document));
        }

        [Fact]
        public void Updater_CopiesTheEditedValueToTheMappedParameterOnlyInTheMappedCategory()
        {
            _project.Save(new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });
            var valve = _project.Find("Valve");
            var pump = _project.Find("Pump");

            // Both elements get the shared parameter edited in one transaction. The updater acts
            // when it commits.
            using (var transaction = new Transaction(_project.Document, "Edit"))
            {
                transaction.Start();
                valve.get_Parameter(AdskManufacturer).Set("NewCo");
                pump.get_Parameter(AdskManufacturer).Set("NewCo");
                transaction.Commit();
            }

            // The valve is a pipe accessory, the mapped category, so the edit reaches its VALVANIA
            // parameter.
            Assert.Equal("NewCo", valve.get_Parameter(Manufacturer).AsString());
            Assert.Equal("NewCo", valve.get_Parameter(AdskManufacturer).AsString());
            // The pump is mechanical equipment, for which no mapping exists, so its value stays
            // Acme.
            Assert.Equal("Acme", pump.get_Parameter(Manufacturer).AsString());
        }
    }
}
