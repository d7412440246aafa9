/*
 * Starts the add-in through Initializer on an application built with a chosen Revit language. The
 * tests check the ribbon panel labels, the localization language, the shipped data files and the
 * one-time loading of the annotation family. The last test wires a DomainService by hand and
 * counts its callbacks and raised external events.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Domain;
using VALVANIA.Documentation.BLL.Services.EventAggregators;
using VALVANIA.Documentation.BLL.Services.IO;
using VALVANIA.Documentation.BLL.Services.Revit;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.Revit.Application;
using Xunit;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace VALVANIA.Tests.Documentation
{
    // Process-wide state (Translation culture, ExternalEvent queue, ServiceModule): Documentation tests share one collection.
    [Collection("Documentation")]
    public class DocumentationStartTests
    {
        /// <summary>
        /// Each call builds fresh application objects and asserts that OnStartup succeeds for the
        /// tab name used in the panel lookups.
        /// </summary>
        private static UIControlledApplication Start(LanguageType language)
        {
            var ui = new UIApplication(new RevitApplication());
            var application = new UIControlledApplication(ui, new ControlledApplication { Language = language });
            Assert.Equal(Result.Succeeded, Initializer.OnStartup("VALVANIA Test", application));
            return application;
        }

        [Fact]
        public void Initializer_OnStartup_CreatesTheTabInRevitsLanguage()
        {
            var application = Start(LanguageType.Russian);

            // OnStartup itself adds no panels to the tab. The service language follows the Revit
            // language given to Start.
            Assert.Empty(application.GetRibbonPanels("VALVANIA Test"));
            Assert.Equal(Language.Russian, ServiceModule.GetInstance().LocalizationService.Language);
        }

        [Fact]
        public void SelectLanguage_RelabelsThePanelThroughTheAggregator()
        {
            var application = Start(LanguageType.English_USA);
            // The panel is created here so the test holds the object whose Title it reads after
            // each language switch.
            var panel = application.CreateRibbonPanel("VALVANIA Test", "Documentation");
            // The panel is found first; its buttons then need WPF images (BitmapFrame), which Mono lacks.
            try { Initializer.CreateRibbonPanels(); } catch (Exception) { }

            // SelectLanguage takes a language name. The new title reaches the panel through the
            // event aggregator, as the test name states.
            Initializer.SelectLanguage("Russian");
            Assert.Equal("Документация", panel.Title);
            Initializer.SelectLanguage("English");
            Assert.Equal("Documentation", panel.Title);
        }

        [Fact]
        public async Task DataService_ReadsTheShippedFilesAndRequiredSchedules()
        {
            var data = ServiceModule.GetInstance().DataService;

            // Assert.Single requires exactly one required schedule name.
            var name = Assert.Single(await data.GetRequiredScheduleNamesAsync()).Name;
            // The shipped project and annotation files are UTF-8 model text, so ModelFile can
            // parse them back to inspect their elements.
            var template = ModelFile.Parse(System.Text.Encoding.UTF8.GetString((await data.GetProjectFileAsync()).Bytes));
            Assert.Contains(template.Elements.OfType<ViewSchedule>(), schedule => schedule.Name == name);
            var annotation = ModelFile.Parse(System.Text.Encoding.UTF8.GetString((await data.GetAnnotationFileAsync()).Bytes));
            Assert.Contains(annotation.Elements.OfType<Family>(), family => family.Name == "403_VALVANIA_Schedule");
            Assert.Equal(".xlsx", (await data.GetExcelFileAsync()).Extension);
        }

        [Fact]
        public async Task CheckAndLoadProjectPreset_LoadsTheAnnotationFamilyOnce()
        {
            var document = ModelFile.Parse("document title=Project");
            var ui = new UIApplication(new RevitApplication()) { ActiveUIDocument = new UIDocument(document) };
            var aggregator = new EventAggregator();
            // Rethrowing from the aggregator turns any exception DomainService reports there into
            // a test failure.
            aggregator.OnExceptionThrowned += (sender, ex) => throw new Exception("reported", ex);
            // The constructor arguments this path does not use are null, so the preset check must
            // not reach them.
            var domain = new DomainService(new IOService(aggregator, null, null), null, ServiceModule.GetInstance().DataService, aggregator, null, new RevitService(ui), null);
            var runs = 0;

            await domain.CheckAndLoadProjectPreset(() => runs++);
            // The first check raises an event that loads the annotation family, and RunPending
            // executes it.
            ExternalEvent.RunPending(ui);
            await domain.CheckAndLoadProjectPreset(() => runs++);

            // The second check raises no event but still calls back, which gives two runs and a
            // single loaded family.
            Assert.Empty(ExternalEvent.RunPending(ui));
            Assert.Equal(2, runs);
            Assert.Single(document.Elements.OfType<Family>(), family => family.Name == "403_VALVANIA_Schedule");
        }
    }
}
