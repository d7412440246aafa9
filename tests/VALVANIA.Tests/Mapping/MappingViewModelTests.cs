using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mapping.BLL.Mocks;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.BLL.Services.Domain;
using VALVANIA.Mapping.BLL.Services.EventAggregator;
using VALVANIA.Mapping.DAL.UnitOfWork;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.ViewModels.Contents;
using Xunit;

namespace VALVANIA.Tests.Mapping
{
    /// <summary>
    /// Drives the mapping window's view models as its buttons do, over the shipped data files and
    /// the in-memory project of the preview mode (one saved mapping: Manufacturer to
    /// ADSK_Manufacturer on pipe accessories).
    /// </summary>
    public class MappingViewModelTests
    {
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
        private readonly MockRevitService _revit;
        private readonly ConfigureMappingApplication _application;
        private readonly ConfigureMappingContent _main;

        public MappingViewModelTests()
        {
            _revit = new MockRevitService(_aggregator);
            var data = new LocalDataService(new UnitOfWork(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            _application = new ConfigureMappingApplication(new DomainService(data, _aggregator, null, null, _revit, _messages));
            Assert.True(_application.Fill());
            _main = Assert.IsType<ConfigureMappingContent>(_application.Content);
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
            var byCategory = AddByCategory("Mechanical Equipment", "VALVANIA_Manufacturer");

            var row = Row("VALVANIA_Manufacturer", "Mechanical Equipment");
            Assert.False(row.IsSaved);
            Assert.True(row.IsOn);
            Assert.Equal("ADSK_Manufacturer", row.SharedParameter.Name);
            Assert.True(Row("VALVANIA_Manufacturer", "Pipe Accessories").IsSaved);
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
            Assert.Equal("ADSK_Manufacturer", Row("VALVANIA_Manufacturer", "Mechanical Equipment").SharedParameter.Name);
            // The saved row of pipe accessories already uses ADSK_Manufacturer.
            Assert.Null(_main.MappingCollection.Single(row => !row.IsSaved && row.Category.Name == "Pipe Accessories").SharedParameter);
        }

        [Fact]
        public void Sorting_OrdersTheRowsAndTogglesTheDirection()
        {
            AddByCategory("Mechanical Equipment", "VALVANIA_Article", "VALVANIA_Manufacturer");

            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal(new[] { "VALVANIA_Article", "VALVANIA_Manufacturer", "VALVANIA_Manufacturer" }, _main.MappingCollection.Select(row => row.VALVANIAParameter.Name));
            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal("VALVANIA_Article", _main.MappingCollection.Last().VALVANIAParameter.Name);

            _main.OrderByCategoryCommand.Execute(null);
            Assert.Equal(new[] { "Mechanical Equipment", "Mechanical Equipment", "Pipe Accessories" }, _main.MappingCollection.Select(row => row.Category.Name));
        }

        [Fact]
        public void Apply_WithARowLackingASharedParameter_AsksFirst()
        {
            var closed = 0;
            _aggregator.OnWindowClose += (sender, args) => closed++;
            AddByCategory("Pipe Accessories", "VALVANIA_Manufacturer", "VALVANIA_Diameter");

            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Single(_messages.Asked);
            Assert.Equal(0, closed);

            _messages.Answer = true;
            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Equal(1, closed);
            Assert.Single(_revit.GetSavedMappings());
        }

        [Fact]
        public void Apply_SavesTheRowsThroughRefreshMappings_AndClosesTheWindow()
        {
            var closed = false;
            _aggregator.OnWindowClose += (sender, args) => closed = true;
            AddByCategory("Mechanical Equipment", "VALVANIA_Manufacturer");
            Row("VALVANIA_Manufacturer", "Pipe Accessories").IsOn = false;

            _main.ApplyPersonalSettingCommand.Execute(null);

            Assert.Empty(_messages.Asked);
            Assert.True(closed);
            var saved = _revit.GetSavedMappings().OrderBy(mapping => mapping.CategoryId).ToList();
            Assert.Equal(new long[] { -2008055, -2001140 }, saved.Select(mapping => mapping.CategoryId));
            Assert.Equal(new[] { false, true }, saved.Select(mapping => mapping.IsOn));
            Assert.All(saved, mapping => Assert.Equal(new Guid("a6afa373-03b4-4ff4-a101-02d9eb40ca74"), mapping.Shared));
        }
    }
}
