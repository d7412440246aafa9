/*
 * These tests drive the filter ribbon commands against a small parsed model. Each test opens the
 * model through the shared FiltersHost, sets a selection or a pick handler, and executes a command
 * through Press. It then inspects the ParameterFilterElements, the view's filter state and the
 * overrides the command left behind. Commands read the active UI document of the host's
 * UIApplication, so the selection and the active view must be set before a command runs.
 * Configured filters come from the Revit service's external event, which only takes effect once
 * ExternalEvent.RunPending runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.DI;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;
using Xunit;

namespace VALVANIA.Tests.Filters
{
    /// <summary>
    /// Joining the "Filters" collection gives this class the same FiltersHost instance as the other
    /// filter tests, and xUnit does not run classes in one collection in parallel. Process-wide
    /// add-in state and the TaskDialog.Shown history therefore carry over from test to test.
    /// </summary>
    [Collection("Filters")]
    public class FilterCommandsTests
    {
        /// <summary>
        /// Written into VALVANIA_idTraceCableTray on both the tray and the duct. The unique-run
        /// command is expected to name its filter after this value and to use it as the rule
        /// string. The value starts with the host's "PFX" prefix.
        /// </summary>
        private const string RunId = "PFX_0f8fad5b-d9cb-469f-a165-70867728950e";

        /// <summary>
        /// The run-id parameter is bound to three categories and the name parameter to two. Plan is
        /// the active view and Section is the target for copying. Other_Filter carries no plugin
        /// prefix, so the tests expect every command to leave it alone.
        /// </summary>
        private const string Model = @"
parameter name=VALVANIA_idTraceCableTray type=Text
parameter name=VALVANIA_Наименование type=Text guid=cbfaba97-b713-494f-85da-64dc99f86cf3
bind parameter=VALVANIA_idTraceCableTray categories=OST_CableTray,OST_CableTrayFitting,OST_DuctCurves
bind parameter=VALVANIA_Наименование categories=OST_CableTray,OST_CableTrayFitting
fillpattern name=Solid solid=true
view name=Plan type=FloorPlan active=true
view name=Section type=Section
element class=CableTray name=Tray @VALVANIA_idTraceCableTray=" + RunId + @"
element class=Duct name=VALVANIA_Duct @VALVANIA_idTraceCableTray=" + RunId + @"
filter name=Other_Filter categories=OST_CableTray
";

        private readonly FiltersHost _host;

        public FilterCommandsTests(FiltersHost host) => _host = host;

        /// <summary>
        /// Evaluated on each access, so it follows whatever culture Strings holds when the test
        /// reads it.
        /// </summary>
        private static string NotFoundName => StringConstants.ElementPrefix + "_" + Strings.FilterNameNotFound;

        /// <summary>
        /// Fails the test on any result other than Succeeded. Commands that report a problem
        /// through a dialog must still return Succeeded for this helper to be usable with them.
        /// </summary>
        private void Press<TCommand>() where TCommand : IExternalCommand, new()
        {
            string message = null;
            Assert.Equal(Result.Succeeded, new TCommand().Execute(new ExternalCommandData(_host.UIApplication), ref message, null));
        }

        /// <summary>
        /// Returns null when no element of class T has that name. Callers dereference .Id straight
        /// away, so a missing name surfaces as a NullReferenceException rather than as an assertion
        /// failure.
        /// </summary>
        private static T Find<T>(Document document, string name) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).OfType<T>().FirstOrDefault(x => x.Name == name);

        /// <summary>
        /// The names are sorted so that comparisons do not depend on collector order.
        /// </summary>
        private static IEnumerable<string> FilterNames(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(ParameterFilterElement)).Select(x => x.Name).OrderBy(x => x);

        /// <summary>A filter made as the configuration window makes it (external event), string rule "Name = Tray".</summary>
        private void CreateConfiguredFilter(Document document, bool visible)
        {
            // The rule matches "Tray" on VALVANIA_Наименование for cable trays, is named
            // PFX_Tray_1, uses colour (10, 20, 30), and takes its visibility from the caller.
            ServiceModule.GetInstance().RevitService.CreateFiltersEvent(new List<FilterRuleDTO>
            {
                new FilterRuleDTO
                {
                    PluginPrefix = FiltersHost.Prefix,
                    ParameterId = Find<ParameterElement>(document, "VALVANIA_Наименование").Id.Value,
                    StorageType = ParameterStorageType.String,
                    ParameterValue = "Tray",
                    FilterName = "PFX_Tray_1",
                    Categories = new[] { (int)BuiltInCategory.OST_CableTray },
                    Color = System.Drawing.Color.FromArgb(10, 20, 30),
                    Visibility = visible,
                },
            });
            // The service only queues the work. Until the pending event is run, no filter exists
            // in the document.
            ExternalEvent.RunPending(_host.UIApplication);
        }

        [Fact]
        public void AddNotFoundFilter_CreatesOrFilterWithColourAndCategories_FirstOnActiveView()
        {
            var document = _host.Open(Model);
            // The unique-run filter is created first so that the view already holds a filter. Only
            // then does the later check that the not-found filter comes first in the order
            // actually test where it is placed.
            _host.UIApplication.ActiveUIDocument.Selection.SetElementIds(new[] { Find<Element>(document, "Tray").Id });
            Press<AddUniqueRunFilterCommand>();

            Press<AddNotFoundFilterCommand>();

            var filter = Find<ParameterFilterElement>(document, NotFoundName);
            var nameParameterId = Find<ParameterElement>(document, "VALVANIA_Наименование").Id;
            // The not-found filter is a logical OR of parameter filters. Their rules are flattened
            // into one list of string rules.
            var rules = ((LogicalOrFilter)filter.GetElementFilter()).GetFilters()
                .SelectMany(x => ((ElementParameterFilter)x).GetRules()).Cast<FilterStringRule>().ToList();
            Assert.Equal(8, rules.Count);
            Assert.All(rules, x => Assert.Equal(nameParameterId, x.GetRuleParameter()));
            Assert.Contains(rules, x => x.RuleString == "Not found");
            // Both sides are compared ordered by id value, so the expected array must be written
            // in ascending order of those values.
            Assert.Equal(new[] { (long)BuiltInCategory.OST_CableTray, (long)BuiltInCategory.OST_CableTrayFitting, (long)BuiltInCategory.OST_DuctCurves },
                filter.GetCategories().Select(x => x.Value).OrderBy(x => x));

            var view = document.ActiveView;
            Assert.Equal(filter.Id, view.GetOrderedFilters().First());
            Assert.True(view.GetIsFilterEnabled(filter.Id));
            var colour = view.GetFilterOverrides(filter.Id).SurfaceForegroundPatternColor;
            Assert.Equal((227, 6, 19), (colour.Red, colour.Green, colour.Blue));
            // The colour is read back from the extensible-storage entity under this schema GUID.
            // The Red field must agree with the view override.
            var stored = filter.GetEntity(Schema.Lookup(new Guid("d5cf1542-c80b-425d-9ed5-3f8c63455878")));
            Assert.Equal(227, stored.Get<int>(stored.Schema.GetField("Red")));
        }

        [Theory]
        [InlineData("Tray", true)]
        [InlineData("Tray", false)]
        [InlineData("VALVANIA_Duct", false)]
        public void AddUniqueRunFilter_FromSelectionOrPick_CreatesRunIdFilterOnView(string picked, bool selected)
        {
            var document = _host.Open(Model);
            var tray = Find<Element>(document, picked);
            var selection = _host.UIApplication.ActiveUIDocument.Selection;
            if (selected)
                selection.SetElementIds(new[] { tray.Id });
            else
                selection.PickHandler = (type, filter, prompt) => filter.AllowElement(tray) ? new Reference(tray) : null;

            Press<AddUniqueRunFilterCommand>();

            var runFilter = Find<ParameterFilterElement>(document, RunId);
            // One rule is set as the parameter filter itself (a logical AND needs two children).
            var rule = (FilterStringRule)((ElementParameterFilter)runFilter.GetElementFilter()).GetRules().Single();
            Assert.Equal(RunId, rule.RuleString);
            Assert.Equal(Find<ParameterElement>(document, "VALVANIA_idTraceCableTray").Id, rule.GetRuleParameter());
            // The filter's categories must include the category of the picked element.
            Assert.Contains(tray.Category.Id, runFilter.GetCategories());
            Assert.True(document.ActiveView.GetIsFilterEnabled(runFilter.Id));
        }

        [Fact]
        public void AddUniqueRunFilter_PickCancelled_CreatesNothingAndShowsNoError()
        {
            var document = _host.Open(Model);
            var shown = TaskDialog.Shown.Count;

            // Nothing is selected and this test sets no pick handler, so the pick yields nothing.
            Press<AddUniqueRunFilterCommand>();

            // Only the model's own unprefixed filter remains.
            Assert.Equal(new[] { "Other_Filter" }, FilterNames(document));
            Assert.Equal(shown, TaskDialog.Shown.Count);
        }

        [Fact]
        public void AddNotFoundFilter_WithoutNameParameter_ReportsError()
        {
            var document = _host.Open("view name=Plan type=FloorPlan active=true");
            var shown = TaskDialog.Shown.Count;

            // Press still requires Succeeded, so the missing parameter must be reported through a
            // dialog rather than through the result.
            Press<AddNotFoundFilterCommand>();

            Assert.Empty(FilterNames(document));
            // Skip(shown) keeps only the dialogs raised by this test, because TaskDialog.Shown
            // accumulates across tests. Exactly one dialog is expected, and it must name the
            // missing parameter.
            Assert.Contains("VALVANIA_Наименование", TaskDialog.Shown.Skip(shown).Single().Text);
        }

        [Fact]
        public void CopyFilters_AddsConfiguredFiltersToOtherView_WithStoredColourAndVisibility()
        {
            var document = _host.Open(Model);
            CreateConfiguredFilter(document, visible: false);
            Press<AddNotFoundFilterCommand>();
            var section = Find<View>(document, "Section");

            _host.UIApplication.ActivateView(section);
            Press<CopyFilterCommand>();

            var configured = Find<ParameterFilterElement>(document, "PFX_Tray_1");
            var notFound = Find<ParameterFilterElement>(document, NotFoundName);
            // Section receives exactly the two prefixed filters. Other_Filter is not copied.
            Assert.Equal(new[] { configured.Id, notFound.Id }.OrderBy(x => x.Value), section.GetFilters().OrderBy(x => x.Value));
            // The configured filter was created hidden, and that stored visibility carries over.
            // The not-found filter is enabled.
            Assert.False(section.GetIsFilterEnabled(configured.Id));
            Assert.True(section.GetIsFilterEnabled(notFound.Id));
            var colour = section.GetFilterOverrides(configured.Id).SurfaceForegroundPatternColor;
            Assert.Equal((10, 20, 30), (colour.Red, colour.Green, colour.Blue));
        }

        [Fact]
        public void CopyFilters_FilterWithoutStoredColourOrVisibility_IsCopiedEnabledInBlack()
        {
            // PFX_Manual carries the prefix but has no stored colour or visibility entity.
            var document = _host.Open(Model + "filter name=PFX_Manual categories=OST_CableTray\n");

            // The active view is still Plan, so the copy lands there.
            Press<CopyFilterCommand>();

            var manual = Find<ParameterFilterElement>(document, "PFX_Manual");
            Assert.Contains(manual.Id, document.ActiveView.GetFilters());
            Assert.True(document.ActiveView.GetIsFilterEnabled(manual.Id));
            var colour = document.ActiveView.GetFilterOverrides(manual.Id).SurfaceForegroundPatternColor;
            Assert.Equal((0, 0, 0), (colour.Red, colour.Green, colour.Blue));
        }

        [Theory]
        [InlineData(typeof(DeleteConfiguredFiltersCommand), "PFX_Tray_1")]
        [InlineData(typeof(DeleteUniqueRunFiltersCommand), RunId)]
        [InlineData(typeof(DeleteNotFoundRunFiltersCommand), null)]
        public void DeleteCommands_RemoveOnlyTheirKind(Type command, string deleted)
        {
            var document = _host.Open(Model);
            CreateConfiguredFilter(document, visible: true);
            _host.UIApplication.ActiveUIDocument.Selection.SetElementIds(new[] { Find<Element>(document, "Tray").Id });
            Press<AddUniqueRunFilterCommand>();
            Press<AddNotFoundFilterCommand>();
            // The null case is resolved here because an attribute argument must be a constant and
            // cannot read the NotFoundName property.
            deleted ??= NotFoundName;
            // The expected names are taken before deletion: everything except the one filter the
            // command should remove.
            var expected = FilterNames(document).Where(x => x != deleted).ToList();

            // The command type is only known at run time, so it is created by reflection, and its
            // result is not asserted.
            string message = null;
            ((IExternalCommand)Activator.CreateInstance(command)).Execute(new ExternalCommandData(_host.UIApplication), ref message, null);

            Assert.Equal(expected, FilterNames(document));
            // Four filters exist beforehand: Other_Filter, PFX_Tray_1, the run filter and the
            // not-found filter. Deleting exactly one leaves three, which keeps the check from
            // passing on a list that was already short.
            Assert.Equal(3, expected.Count);
        }

        [Theory]
        [InlineData("view name=Plan type=FloorPlan active=true", true)]
        [InlineData("sheet name=Sheet number=A1 active=true", false)]
        public void Buttons_AvailableOnlyOnProjectViewsThatTakeFilters(string model, bool expected)
        {
            _host.Open(model);

            // A floor plan accepts filters and a sheet does not. The category set passed is null.
            Assert.Equal(expected, new RibbonButtonAvailability().IsCommandAvailable(_host.UIApplication, null));
        }
    }
}
