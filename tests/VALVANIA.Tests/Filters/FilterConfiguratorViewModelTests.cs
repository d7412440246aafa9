/*
 * These tests build FilterConfiguratorViewModel from ServiceModule's services and work it through
 * its commands: rows are added with AddFilterCommand, values are set on a row, and ApplyCommand or
 * DeleteFilterCommand is executed. Each test then checks the filter elements in a freshly parsed
 * model, or the rows a new window reads back. The commands raise external events, so Press runs
 * the pending events straight after the command; without that step the document would stay
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.DI;
using VALVANIA.Filters.UI.ViewModels;
using VALVANIA.Filters.UI.ViewModels.ViewModels;
using Xunit;

namespace VALVANIA.Tests.Filters
{
    /// <summary>
    /// The filter configuration window's view models, built as ServiceModule builds them and driven
    /// through their commands; the raised external events are run as Revit runs them.
    /// </summary>
    [Collection("Filters")]
    public class FilterConfiguratorViewModelTests
    {
        /// <summary>
        /// Provides one parameter of each storage kind the rows handle: text (Mark), length
        /// (Width), yes/no (Checked) and integer (Count). The model starts with no filters, so
        /// Filter can expect at most one.
        /// </summary>
        private const string Model = @"
parameter name=VALVANIA_idTraceCableTray type=Text
parameter name=Mark type=Text
parameter name=Width type=Length
parameter name=Checked type=YesNo
parameter name=Count type=Integer
bind parameter=VALVANIA_idTraceCableTray categories=OST_CableTray,OST_CableTrayFitting
bind parameter=Mark categories=OST_CableTray
bind parameter=Width categories=OST_CableTray
bind parameter=Checked categories=OST_CableTray
bind parameter=Count categories=OST_CableTray
view name=Plan type=FloorPlan active=true
";

        private readonly FiltersHost _host;

        public FilterConfiguratorViewModelTests(FiltersHost host) => _host = host;

        /// <summary>
        /// The window takes its configurations when it is built. To see rows read back after a
        /// change, a new window must be opened.
        /// </summary>
        private static FilterConfiguratorViewModel OpenWindow()
        {
            var module = ServiceModule.GetInstance();
            return new FilterConfiguratorViewModel(module.RevitService, module.DomainService.GetConfigurations(), module.MessageService);
        }

        /// <summary>
        /// The new row is appended last. Single throws if the parameter is not offered or is
        /// offered twice.
        /// </summary>
        private static FilterViewModel AddRow(FilterConfiguratorViewModel window, string parameter)
        {
            window.AddFilterCommand.Execute(null);
            var row = window.Filters.Last();
            row.SelectedParameter = row.Parameters.Single(x => x.ParameterName == parameter);
            return row;
        }

        private void Press(System.Windows.Input.ICommand command)
        {
            command.Execute(null);
            ExternalEvent.RunPending(_host.UIApplication);
        }

        /// <summary>
        /// Returns null when there is no filter and throws when there are several.
        /// </summary>
        private static ParameterFilterElement Filter(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(ParameterFilterElement)).OfType<ParameterFilterElement>().SingleOrDefault();

        private static ElementId ParameterId(Document document, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(ParameterElement)).Single(x => x.Name == name).Id;

        [Fact]
        public void ExistingFilters_AreReadBackIntoRows_WithoutUniqueRunFilters()
        {
            var document = _host.Open(Model);
            // Visibility is left at its default of false, which the row must reflect.
            FilterRuleDTO Rule(string name, string value) => new FilterRuleDTO
            {
                PluginPrefix = FiltersHost.Prefix,
                ParameterId = ParameterId(document, "Mark").Value,
                StorageType = ParameterStorageType.String,
                ParameterValue = value,
                FilterName = name,
                Categories = new[] { (int)BuiltInCategory.OST_CableTray },
                Color = System.Drawing.Color.FromArgb(10, 20, 30),
            };
            // Two filters are created. PFX_run has a rule value equal to its own name, which marks
            // it as a unique-run filter, so only PFX_Mark_A_2 should become a row.
            ServiceModule.GetInstance().RevitService.CreateFiltersEvent(new List<FilterRuleDTO> { Rule("PFX_Mark_A_2", "A"), Rule("PFX_run", "PFX_run") });
            ExternalEvent.RunPending(_host.UIApplication);

            var row = OpenWindow().Filters.Single();

            // The row is rebuilt from the filter's name PFX_Mark_A_2: prefix PFX, parameter Mark,
            // value A, copy number 2.
            Assert.Equal((FiltersHost.Prefix, "Mark", "A", 2), (row.SelectedPlugin.PluginPrefix, row.SelectedParameter.ParameterName, row.StringValue, row.CopyNumber));
            Assert.Equal((10, 20, 30), (row.Color.R, row.Color.G, row.Color.B));
            Assert.False(row.Visibility);
            Assert.False(row.IsColorNotSet);
            // FilterId links the row to its element, so later applies edit that element instead of
            // creating a new one.
            Assert.Equal(new FilteredElementCollector(document).OfClass(typeof(ParameterFilterElement)).Single(x => x.Name == "PFX_Mark_A_2").Id.Value, row.FilterId);
        }

        [Fact]
        public void NewDoubleRow_Applied_CreatesNamedFilterWithRuleInInternalUnits()
        {
            var document = _host.Open(Model);
            var window = OpenWindow();
            var row = AddRow(window, "Width");
            row.DoubleValue = "100";
            row.CopyNumber = 3;

            Press(window.ApplyCommand);

            var filter = Filter(document);
            // The name is built as prefix, parameter, value and copy number: PFX, Width, 100 and
            // 3.
            Assert.Equal("PFX_Width_100_3", filter.Name);
            // The filter is a logical AND whose first child holds the value rule and whose second
            // holds the prefix rule.
            var rules = ((LogicalAndFilter)filter.GetElementFilter()).GetFilters().SelectMany(x => ((ElementParameterFilter)x).GetRules()).ToList();
            var valueRule = (FilterDoubleRule)rules[0];
            Assert.Equal(ParameterId(document, "Width"), valueRule.GetRuleParameter());
            // The value 100 mm is stored in feet, Revit's internal length unit: 100 / 304.8 ≈
            // 0.328084, checked to six decimal places.
            Assert.Equal(100 / 304.8, valueRule.RuleValue, 6);
            Assert.Equal(FiltersHost.Prefix, ((FilterStringRule)rules[1]).RuleString);
            Assert.Contains(filter.Id, document.ActiveView.GetFilters());
            // The rows are read back after applying, so applying again edits the same filter.
            Assert.Equal(filter.Id.Value, window.Filters.Single().FilterId);
        }

        [Fact]
        public void EmptyIntegerValue_Applied_IsReportedAndCreatesNoFilter()
        {
            var document = _host.Open(Model);
            var window = OpenWindow();
            AddRow(window, "Count");
            // The dialog count is taken after the row is added, so only dialogs raised by applying
            // are counted.
            var shown = TaskDialog.Shown.Count;

            Press(window.ApplyCommand);

            Assert.Null(Filter(document));
            // An empty integer value yields exactly one dialog, and no filter is created.
            Assert.Single(TaskDialog.Shown.Skip(shown));
        }

        [Fact]
        public void YesNoRow_RoundTrips()
        {
            var document = _host.Open(Model);
            var window = OpenWindow();
            var row = AddRow(window, "Checked");
            // Selects the option whose value is false.
            row.BoolValue = row.BoolValues.Single(x => !x.Value);

            Press(window.ApplyCommand);
            var readBack = OpenWindow().Filters.Single();

            // A yes/no value is stored as an integer rule, with false as 0.
            Assert.Equal(0, ((FilterIntegerRule)((ElementParameterFilter)((LogicalAndFilter)Filter(document).GetElementFilter()).GetFilters()[0]).GetRules()[0]).RuleValue);
            // The new window recognises the rule as boolean rather than integer.
            Assert.Equal(ParameterStorageType.BOOL, readBack.CurrentValueStorageType);
            Assert.False(readBack.BoolValue.Value);
        }

        [Fact]
        public void DeletedRow_DeletesItsFilter()
        {
            var document = _host.Open(Model);
            var window = OpenWindow();
            AddRow(window, "Mark").StringValue = "B";
            // Applying first gives the row a filter element for the delete to remove.
            Press(window.ApplyCommand);

            window.SelectedFilter = window.Filters.Single();
            Press(window.DeleteFilterCommand);

            Assert.Null(Filter(document));
            // The row is gone from the window as well as from the document.
            Assert.Empty(window.Filters);
        }
    }
}
