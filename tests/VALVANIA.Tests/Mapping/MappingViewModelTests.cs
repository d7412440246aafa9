/*
 * Exercises the mapping window by running the commands of its view models and checking the rows,
 * the page shown and what the project records. Each test gets a fresh project seeded with one
 * saved mapping, and a ConfigureMappingApplication filled from it whose content is the main page.
 * To add rows, a helper opens a sub-page, makes choices and applies, and the test then expects
 * control back on the main page. Questions the window asks are counted in Asked and answered
 * through Answer. Closing is observed through the aggregator's OnWindowClose event, and the
 * parameterless Save returns what ended up stored.
 */
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.UI.Contracts.Interfaces.Controls;
using VALVANIA.Mapping.UI.ViewModels.Application;
using VALVANIA.Mapping.UI.ViewModels.Contents;
using Xunit;
using static VALVANIA.Tests.Mapping.MappingProject;

namespace VALVANIA.Tests.Mapping
{
    /// <summary>
    /// Drives the mapping window's view models as its buttons do, over the stand-in project with
    /// one saved mapping (VALVANIA_Manufacturer to ADSK_Manufacturer on pipe accessories).
    /// </summary>
    [Collection("Mapping")]
    public class MappingViewModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test starts from its own project and
        /// cannot see rows added by another test.
        /// </summary>
        private readonly MappingProject _project = new();
        private readonly ConfigureMappingApplication _application;
        private readonly ConfigureMappingContent _main;

        public MappingViewModelTests()
        {
            // The mapping is seeded before the view model is built, so Fill loads it as the saved
            // row every test begins with.
            _project.Save(new MappingSavedDTO { IsOn = true, VALVANIA = Manufacturer, Shared = AdskManufacturer, CategoryId = PipeAccessory });
            _application = new ConfigureMappingApplication(_project.Domain);
            // Without a successful Fill there is no content to drive, so the constructor stops
            // here.
            Assert.True(_application.Fill());
            _main = Assert.IsType<ConfigureMappingContent>(_application.Content);
        }

        /// <summary>
        /// Single throws when no row or more than one row matches, so every lookup also checks that
        /// the name and category pair is unique.
        /// </summary>
        private IMappingControl Row(string name, string category) =>
            _main.MappingCollection.Single(row => row.VALVANIAParameter.Name == name && row.Category.Name == category);

        /// <summary>
        /// Opens the by-category page through the main add command, selects the category, checks
        /// the named parameters and applies. It returns the page so callers can inspect its state
        /// once control is back on the main page.
        /// </summary>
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
            // The new row starts unsaved and switched on, with ADSK_Manufacturer picked as its
            // default, while the seeded pipe accessory row stays saved. The checked items are
            // cleared after apply.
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
            // This command opens the by-parameter page instead of adding anything itself.
            _main.AddedByCompanyCheck.Execute(null);
            var byParameter = Assert.IsType<AddMappingsByParameterContent>(_application.Content);
            byParameter.Parameter = byParameter.ParameterCollection.Single(parameter => parameter.Name == "VALVANIA_Manufacturer");
            // Checking every category includes pipe accessories, which already has the saved row.
            // That leaves two Manufacturer rows there, so the lookup below filters on IsSaved
            // instead of using Row.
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

            // IsDropDownOpen and SharedParameterCollection are reached by reflection on the row's
            // runtime type.
            row.GetType().GetProperty("IsDropDownOpen").SetValue(row, true);

            var choices = (IEnumerable<ParameterDTO>)row.GetType().GetProperty("SharedParameterCollection").GetValue(row);
            // ADSK_Manufacturer is missing because the saved pipe accessory row uses it, while the
            // row's own ADSK_Article stays in the list.
            Assert.Equal(new[] { "ADSK_Article" }, choices.Select(parameter => parameter.Name));
            Assert.Equal("ADSK_Article", row.SharedParameter.Name);
        }

        [Fact]
        public void Sorting_OrdersTheRowsAndTogglesTheDirection()
        {
            // Two mechanical equipment rows are added next to the saved one, giving three rows
            // with Manufacturer twice.
            AddByCategory("MechanicalEquipment", "VALVANIA_Article", "VALVANIA_Manufacturer");

            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal(new[] { "VALVANIA_Article", "VALVANIA_Manufacturer", "VALVANIA_Manufacturer" }, _main.MappingCollection.Select(row => row.VALVANIAParameter.Name));
            // A second call on the same command reverses the direction, so Article moves from
            // first to last.
            _main.OrderBySubscriptionParameterCommand.Execute(null);
            Assert.Equal("VALVANIA_Article", _main.MappingCollection.Last().VALVANIAParameter.Name);

            _main.OrderByCategoryCommand.Execute(null);
            // The category sort gives MechanicalEquipment twice and then PipeAccessory, whatever
            // the order left by the earlier sort.
            Assert.Equal(new[] { "MechanicalEquipment", "MechanicalEquipment", "PipeAccessory" }, _main.MappingCollection.Select(row => row.Category.Name));
        }

        [Fact]
        public void Apply_WithARowLackingASharedParameter_AsksFirst()
        {
            var closed = 0;
            _project.Aggregator.OnWindowClose += (sender, args) => closed++;
            // Both new rows join the saved one under pipe accessories, and a row here ends up
            // without a shared parameter, which is what makes apply ask.
            AddByCategory("PipeAccessory", "VALVANIA_Manufacturer", "VALVANIA_Diameter");

            // The first apply stops at a single question, and no close event is raised.
            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Single(_project.Asked);
            Assert.Equal(0, closed);

            // Answering yes lets the second apply go through, closing the window once and leaving
            // exactly one stored mapping.
            _project.Answer = true;
            _main.ApplyPersonalSettingCommand.Execute(null);
            Assert.Equal(1, closed);
            Assert.Single(_project.Save());
        }

        [Fact]
        public void Apply_SavesTheRowsThroughRefreshMappings_AndClosesTheWindow()
        {
            var closed = false;
            _project.Aggregator.OnWindowClose += (sender, args) => closed = true;
            AddByCategory("MechanicalEquipment", "VALVANIA_Manufacturer");
            // The saved row is switched off, and it is expected to be stored with IsOn false
            // rather than dropped.
            Row("VALVANIA_Manufacturer", "PipeAccessory").IsOn = false;

            _main.ApplyPersonalSettingCommand.Execute(null);

            Assert.Empty(_project.Asked);
            Assert.True(closed);
            var saved = _project.Save();
            // Stored order follows the rows, with the seeded pipe accessory first and the new
            // mechanical equipment row second, and both keep the same parameter pair.
            Assert.Equal(new[] { PipeAccessory, MechanicalEquipment }, saved.Select(mapping => mapping.CategoryId));
            Assert.Equal(new[] { false, true }, saved.Select(mapping => mapping.IsOn));
            Assert.All(saved, mapping => Assert.Equal((Manufacturer, AdskManufacturer), (mapping.VALVANIA, mapping.Shared)));
        }

        [Fact]
        public void DeletingASavedRow_LeavesItOutOfTheAppliedMappings()
        {
            AddByCategory("MechanicalEquipment", "VALVANIA_Manufacturer");

            // The delete command takes the row to remove as its parameter.
            _main.DeleteMappingsCommand.Execute(Row("VALVANIA_Manufacturer", "PipeAccessory"));
            _main.ApplyPersonalSettingCommand.Execute(null);

            Assert.Equal(MechanicalEquipment, Assert.Single(_project.Save()).CategoryId);
        }

        [Fact]
        public void Reset_ReloadsTheSavedRowsAndDropsTheUnsavedOnes()
        {
            AddByCategory("MechanicalEquipment", "VALVANIA_Manufacturer");

            // Reset reloads from the project, so the unsaved mechanical equipment row disappears
            // and only the seeded row remains.
            _main.ResetCompanySettingCommand.Execute(null);

            Assert.True(Assert.Single(_main.MappingCollection).IsSaved);
        }
    }
}
