using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.BLL.Services.Domain;
using VALVANIA.Mapping.BLL.Services.EventAggregator;
using VALVANIA.Mapping.BLL.Services.Revit;
using VALVANIA.Mapping.DAL.UnitOfWork;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.ViewModels.Contents;
using Xunit;

namespace VALVANIA.Tests.Mapping
{
    /// <summary>
    /// Drives the mapping window's view models as its buttons do, over the shipped data files and
    /// a stand-in project holding the catalogue's parameters and one saved mapping
    /// (VALVANIA_Manufacturer to ADSK_Manufacturer on pipe accessories).
    /// </summary>
    [Collection("Mapping")]
    public class MappingViewModelTests
    {
        private const string Model = @"
parameter name=VALVANIA_Manufacturer type=Text guid=01c139fd-3c9a-4511-b2f2-7fe3036d930a
parameter name=VALVANIA_Article type=Text guid=be53c5c7-5705-4e20-9e82-d24559d3119d
parameter name=VALVANIA_Diameter type=Text guid=5265fe39-2cff-4ce3-ab6d-94f97cc58efb
parameter name=ADSK_Manufacturer type=Text guid=a6afa373-03b4-4ff4-a101-02d9eb40ca74
parameter name=ADSK_Article type=Text guid=3db67ee0-2ae3-4ac6-9e5a-cf5b4a3a22c3
bind parameter=VALVANIA_Manufacturer categories=OST_PipeAccessory,OST_MechanicalEquipment
bind parameter=VALVANIA_Article categories=OST_PipeAccessory,OST_MechanicalEquipment
bind parameter=VALVANIA_Diameter categories=OST_PipeAccessory
bind parameter=ADSK_Manufacturer categories=OST_PipeAccessory,OST_MechanicalEquipment
bind parameter=ADSK_Article categories=OST_PipeAccessory
";
        private static readonly Guid Manufacturer = new("01c139fd-3c9a-4511-b2f2-7fe3036d930a");
        private static readonly Guid AdskManufacturer = new("a6afa373-03b4-4ff4-a101-02d9eb40ca74");
        private const long PipeAccessory = -2008055, MechanicalEquipment = -2001140;

        private class Messages : IMessageServise
        {
            public bool Answer;
            public List<string> Asked = new();
            public void ThrowException(object sender, Exception ex) => throw ex;
            public void ShowMessage(string message) { }
            public void ShowDialogMessage(string message) { }
            public bool ShowDialog(string message) { Asked.Add(message); return Answer; }
        }

        private readonly Messages _messages = new();
        private readonly EventAggregator _aggregator = new();
        private readonly UIApplication _uiApplication = new(new Autodesk.Revit.ApplicationServices.Application());
        private readonly RevitService _revit;
        private readonly ConfigureMappingApplication _application;
        private readonly ConfigureMappingContent _main;

        public MappingViewModelTests()
        {
            _uiApplication.ActiveUIDocument = new UIDocument(ModelFile.Parse(Model));
            _revit = new RevitService(_uiApplication);
            Saved(new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });
            var data = new LocalDataService(new UnitOfWork(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            _application = new ConfigureMappingApplication(new DomainService(data, _aggregator, null, null, _revit, _messages));
            Assert.True(_application.Fill());
            _main = Assert.IsType<ConfigureMappingContent>(_application.Content);
        }

        /// <summary>Saves the given mappings (if any) as Revit runs the raised event, then reads them back.</summary>
        private List<MappingSavedDTO> Saved(params MappingSavedDTO[] mappings)
        {
            if (mappings.Any())
            {
                _revit.SaveMappings(mappings);
            }
            ExternalEvent.RunPending(_uiApplication);
            return _revit.GetSavedMappings().OrderBy(mapping => mapping.CategoryId).ToList();
        }

        private IMappingControl Row(string name, string category) =>
            _main.MappingCollection.Single(row => row.VALVANIAParameter.Name == name && row.Category.Name == category);

        private AddMappingsByCategoryContent AddByCategory(string category, params string[] names)
        {
            _main.AddMapingCommand.Execute(null);
            var byCategory = Assert.IsType<AddMappingsByCategoryContent>(_application.Content);
            byCategory.Category = byCategory.CategoryCollection.Single(item => item.Name == category);
            byCategory.ParameterCollection.Where(item => names.Contains(item.Item.Name)).ToList().ForEach(item => item.IsChecked = true);
            byCategory.ApplyCommand.Execute(null);
            Assert.Same(_main, _application.Content);
            return byCategory;
        }

        [Fact]
        public void AddByCategory_CreatesRowsWithTheDefaultAdskParameter()
        {
            var byCategory = AddByCategory("MechanicalEquipment", "VALVANIA_Manufacturer");

            var row = Row("VALVANIA_Manufacturer", "MechanicalEquipment");
            Assert.False(row.IsSaved);
            Assert.True(row.IsOn);
            Assert.Equal("ADSK_Manufacturer", row.SharedParameter.Name);
            Assert.True(Row("VALVANIA_Manufacturer", "PipeAccessory").IsSaved);
            Assert.All(byCategory.ParameterCollection, item => Assert.False(item.IsChecked));
        }

        [Fact]
        public void AddByParameter_CreatesOneRowPerCheckedCategory_TheDefaultOnlyWhereNoRowUsesIt()
        {
            _main.AddedByCompanyCheck.Execute(null);
            var byParameter = Assert.IsType<AddMappingsByParameterContent>(_application.Content);
            byParameter.Parameter = byParameter.ParameterCollection.Single(parameter => parameter.Name == "VALVANIA_Manufacturer");
            byParameter.CategoryCollection.ToList().ForEach(item => item.IsChecked = true);
            byParameter.AddMappingsCommand.Execute(null);

            Assert.Same(_main, _application.Content);
            Assert.Equal("ADSK_Manufacturer", Row("VALVANIA_Manufacturer", "MechanicalEquipment").SharedParameter.Name);
            // The saved row of pipe accessories already uses ADSK_Manufacturer.
            Assert.Null(_main.MappingCollection.Single(row => !row.IsSaved && row.Category.Name == "PipeAccessory").SharedParameter);
        }

        [Fact]
        public void OpeningARowsDropDown_KeepsItsOwnSharedParameter_AndDropsThoseOtherRowsOfTheCategoryUse()
        {
            AddByCategory("PipeAccessory", "VALVANIA_Article");
            var row = Row("VALVANIA_Article", "PipeAccessory");

            row.GetType().GetProperty("IsDropDownOpen").SetValue(row, true);

            var choices = (IEnumerable<ParameterDTO>)row.GetType().GetProperty("SharedParameterCollection").GetValue(row);
            Assert.Equal(new[] { "ADSK_Article" }, choices.Select(parameter => parameter.Name));
            Assert.Equal("ADSK_Article", row.SharedParameter.Name);
        }

        [Fact]
        public void Sorting_OrdersTheRowsAndTogglesTheDirection()
        {
            AddByCategory("MechanicalEquipment", "VALVANIA_Article", "VALVANIA_Manufacturer");

            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal(new[] { "VALVANIA_Article", "VALVANIA_Manufacturer", "VALVANIA_Manufacturer" }, _main.MappingCollection.Select(row => row.VALVANIAParameter.Name));
            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal("VALVANIA_Article", _main.MappingCollection.Last().VALVANIAParameter.Name);

            _main.OrderByCategoryCommand.Execute(null);
            Assert.Equal(new[] { "MechanicalEquipment", "MechanicalEquipment", "PipeAccessory" }, _main.MappingCollection.Select(row => row.Category.Name));
        }

        [Fact]
        public void Apply_WithARowLackingASharedParameter_AsksFirst()
        {
            var closed = 0;
            _aggregator.OnWindowClose += (sender, args) => closed++;
            AddByCategory("PipeAccessory", "VALVANIA_Manufacturer", "VALVANIA_Diameter");

            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Single(_messages.Asked);
            Assert.Equal(0, closed);

            _messages.Answer = true;
            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Equal(1, closed);
            Assert.Single(Saved());
        }

        [Fact]
        public void Apply_SavesTheRowsThroughRefreshMappings_AndClosesTheWindow()
        {
            var closed = false;
            _aggregator.OnWindowClose += (sender, args) => closed = true;
            AddByCategory("MechanicalEquipment", "VALVANIA_Manufacturer");
            Row("VALVANIA_Manufacturer", "PipeAccessory").IsOn = false;

            _main.ApplyPersonalSettingCommand.Execute(null);

            Assert.Empty(_messages.Asked);
            Assert.True(closed);
            var saved = Saved();
            Assert.Equal(new[] { PipeAccessory, MechanicalEquipment }, saved.Select(mapping => mapping.CategoryId));
            Assert.Equal(new[] { false, true }, saved.Select(mapping => mapping.IsOn));
            Assert.All(saved, mapping => Assert.Equal((Manufacturer, AdskManufacturer), (mapping.VALVANIA, mapping.Shared)));
        }
    }
}
