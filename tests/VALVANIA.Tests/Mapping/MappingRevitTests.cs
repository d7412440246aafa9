using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.BLL.Services.Domain;
using VALVANIA.Mapping.BLL.Services.Revit;
using VALVANIA.Mapping.DAL.UnitOfWork;
using Xunit;

namespace VALVANIA.Tests.Mapping
{
    public class MappingRevitTests
    {
        private static readonly Guid Manufacturer = new Guid("01c139fd-3c9a-4511-b2f2-7fe3036d930a");
        private static readonly Guid Article = new Guid("be53c5c7-5705-4e20-9e82-d24559d3119d");
        private static readonly Guid AdskManufacturer = new Guid("a6afa373-03b4-4ff4-a101-02d9eb40ca74");
        private static readonly Guid AdskArticle = new Guid("3db67ee0-2ae3-4ac6-9e5a-cf5b4a3a22c3");
        private const long PipeAccessory = (long)BuiltInCategory.OST_PipeAccessory;

        private const string Model = @"
parameter name=VALVANIA_Manufacturer type=Text guid=01c139fd-3c9a-4511-b2f2-7fe3036d930a
parameter name=VALVANIA_Article type=Text guid=be53c5c7-5705-4e20-9e82-d24559d3119d
parameter name=ADSK_Manufacturer type=Text guid=a6afa373-03b4-4ff4-a101-02d9eb40ca74
parameter name=ADSK_Article type=Text guid=3db67ee0-2ae3-4ac6-9e5a-cf5b4a3a22c3
bind parameter=VALVANIA_Manufacturer categories=OST_PipeAccessory,OST_MechanicalEquipment
bind parameter=VALVANIA_Article categories=OST_PipeAccessory
bind parameter=ADSK_Manufacturer categories=OST_PipeAccessory,OST_MechanicalEquipment
bind parameter=ADSK_Article categories=OST_MechanicalEquipment
element class=Element category=OST_PipeAccessory name=Valve @VALVANIA_Manufacturer=Acme
element class=Element category=OST_MechanicalEquipment name=Pump @VALVANIA_Manufacturer=Acme
";

        private sealed class Answer : IMessageServise
        {
            public bool Yes;
            public string Asked;
            public void ThrowException(object sender, Exception ex) { }
            public void ShowMessage(string message) { }
            public void ShowDialogMessage(string message) { }
            public bool ShowDialog(string message) { Asked = message; return Yes; }
        }

        private static (UIApplication ui, Document document, DomainService domain, Answer answer) Open()
        {
            var document = ModelFile.Parse(Model);
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            var aggregator = new VALVANIA.Mapping.BLL.Services.EventAggregator.EventAggregator();
            aggregator.OnExceptionThrowned += (sender, ex) => throw new Exception("reported", ex);
            var answer = new Answer { Yes = true };
            var dataService = new LocalDataService(new UnitOfWork(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            var domain = new DomainService(dataService, aggregator, null, null, new RevitService(ui), answer);
            return (ui, document, domain, answer);
        }

        private static void Save(UIApplication ui, DomainService domain, params MappingSavedDTO[] mappings)
        {
            domain.RefreshMappings(mappings);
            ExternalEvent.RunPending(ui);
        }

        private static Element Find(Document document, string name) => document.Elements.Single(element => element.Name == name);

        [Fact]
        public void GetInformation_KeepsValidSavedMappingsAndAsksAboutBrokenOnes()
        {
            var (ui, document, domain, answer) = Open();
            Save(ui, domain,
                new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory },
                new MappingSavedDTO { IsOn = true, VALVANIA = Article, Shared = AdskArticle, CategoryId = PipeAccessory });

            var information = domain.GetInformation();

            var saved = Assert.Single(information.SavedMappings);
            Assert.Equal(Manufacturer, saved.VALVANIAParameter.Guid);
            Assert.Equal(AdskManufacturer, saved.SharedParameter.Guid);
            Assert.Equal(AdskArticle, Assert.Single(information.NotUsedMappings).SharedParameter.Guid);
            Assert.Contains("VALVANIA_Article", answer.Asked);
            Assert.Contains(information.SharedParameters, parameter => parameter.Guid == AdskManufacturer);
            Assert.DoesNotContain(information.SharedParameters, parameter => parameter.Guid == Manufacturer);

            answer.Yes = false;
            Assert.Null(domain.GetInformation());
        }

        [Fact]
        public void SaveMappings_StoresTheMappingStringsAndRegistersTheUpdater()
        {
            var (ui, document, domain, _) = Open();
            Save(ui, domain, new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });

            var schema = Schema.Lookup(document.ProjectInformation.GetEntitySchemaGuids().Single());
            var stored = document.ProjectInformation.GetEntity(schema).Get<IList<string>>(schema.GetField("Mappings"));
            Assert.Equal(new[] { $"{Manufacturer}/{AdskManufacturer}/{PipeAccessory}/True" }, stored);

            var updaterId = new UpdaterId(new AddInId(new Guid("95472ED8-35CD-471E-8A1C-9791355EBC91")), new Guid("3f9c2a71-8d4e-4b6a-a5c2-0e7d91b4f6a3"));
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(updaterId, document));
        }

        [Fact]
        public void Updater_CopiesTheEditedValueToTheMappedParameterOnlyInTheMappedCategory()
        {
            var (ui, document, domain, _) = Open();
            Save(ui, domain, new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });
            var valve = Find(document, "Valve");
            var pump = Find(document, "Pump");

            using (var transaction = new Transaction(document, "Edit"))
            {
                transaction.Start();
                valve.get_Parameter(AdskManufacturer).Set("NewCo");
                pump.get_Parameter(AdskManufacturer).Set("NewCo");
                transaction.Commit();
            }

            Assert.Equal("NewCo", valve.get_Parameter(Manufacturer).AsString());
            Assert.Equal("NewCo", valve.get_Parameter(AdskManufacturer).AsString());
            Assert.Equal("Acme", pump.get_Parameter(Manufacturer).AsString());
        }
    }
}
