using System;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Domain;
using VALVANIA.Documentation.BLL.Services.Revit;
using VALVANIA.Documentation.DI;
using VALVANIA.Documentation.UI.ViewModels.Applications;
using VALVANIA.Documentation.UI.ViewModels.Contents;
using Xunit;

namespace VALVANIA.Tests.Documentation
{
    /// <summary>
    /// The view models as the windows drive them, over DomainService and RevitService on a stand-in project.
    /// </summary>
    [Collection("Documentation")]
    public class DocumentationViewModelTests
    {
        /// <summary>
        /// Two title-block types of one family, one existing sheet numbered VALVANIA007, five
        /// elements over two levels and three groups, and a schedule line. The first test appends
        /// row lines after the schedule line.
        /// </summary>
        private const string Model = @"
document title=Project
symbol name=""Первый лист"" family=""ВАЛ_Основная надпись"" category=OST_TitleBlocks size=0.689,0.974
symbol name=""Последующие листы"" family=""ВАЛ_Основная надпись"" category=OST_TitleBlocks size=0.689,0.974
sheet name=Старый number=VALVANIA007
element category=OST_PipeAccessory @ADSK_Article:String=KS-050 @ADSK_Quantity:Number=4 @ADSK_Unit:String=шт. @ADSK_Group:String=Арматура ""@Level:String=Уровень 1""
element category=OST_PipeAccessory @ADSK_Article:String=ZD-100 @ADSK_Quantity:Number=2 @ADSK_Unit:String=шт. @ADSK_Group:String=Арматура ""@Level:String=Уровень 1""
element category=OST_PipeCurves @ADSK_Article:String=TR-057 @ADSK_Quantity:Number=12.5 @ADSK_Unit:String=м @ADSK_Group:String=Трубопроводы ""@Level:String=Уровень 1""
element category=OST_GenericModel @ADSK_Article:String=UP-010 @ADSK_Quantity:Number=3 @ADSK_Unit:String=уп. @ADSK_Group:String=Трубопроводы ""@Level:String=Уровень 2""
element category=OST_GenericModel @ADSK_Article:String=EL-001 @ADSK_Quantity:Number=1.5 @ADSK_Unit:String=кг. @ADSK_Group:String=Материалы ""@Level:String=Уровень 2""
schedule ""name=VALVANIA_Спецификация""
";

        /// <summary>
        /// The project with the annotation family loaded by the preset check, as the commands start.
        /// </summary>
        private static (UIApplication ui, Document document, IDomainService domain) Open(string model = Model)
        {
            // The preset check is not awaited. RunUntil runs events until its callback sets
            // loaded.
            var document = ModelFile.Parse(model);
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            var module = ServiceModule.GetInstance();
            var domain = new DomainService(module.IOService, module.ExcelService, module.DataService, module.EventAggregator, module.LocalizationService, new RevitService(ui), module.MessageService(ui.MainWindowHandle));
            var loaded = false;
            domain.CheckAndLoadProjectPreset(() => loaded = true);
            RunUntil(ui, () => loaded);
            return (ui, document, domain);
        }

        /// <summary>
        /// Runs the raised external events, as Revit does when idle, until the awaited calls have reached Revit.
        /// </summary>
        private static void RunUntil(UIApplication ui, Func<bool> done)
        {
            // The loop makes at most 500 rounds of 10 ms, about five seconds. The sleep gives work
            // on other threads time to raise its next event before the queue runs again.
            for (var i = 0; i < 500 && !done(); i++)
            {
                Thread.Sleep(10);
                ExternalEvent.RunPending(ui);
            }

            // On timeout this fails the test instead of letting later assertions read a
            // half-finished project.
            Assert.True(done());
        }

        private static CollectScheduleContent Collect(UIApplication ui, CollectScheduleApplication application)
        {
            // Fill starts the collection, and groups appear only after the raised events have run.
            var content = (CollectScheduleContent)application.Content;
            application.Fill();
            RunUntil(ui, () => content.Groups.Any());
            return content;
        }

        /// <summary>
        /// Data rows are annotation instances with Header 0. Instances with Header 1 are counted
        /// separately in the first test. Values are trimmed before they are compared.
        /// </summary>
        private static string[] Placed(Document document, string parameter) => document.Elements.OfType<FamilyInstance>()
            .Where(instance => instance.Symbol.Name == "403_VALVANIA_Schedule" && instance.LookupParameter("Header").AsInteger() == 0)
            .Select(instance => instance.LookupParameter(parameter).AsString().Trim())
            .ToArray();

        [Fact]
        public void PlaceOnSheetSchedule_ResolveCommand_FillsTheFirstSheetContinuesOnNextSheetsAndOpensTheFirst()
        {
            // Sixty rows are spread over three sheets below, so placement must continue past the
            // first sheet.
            var rows = Enumerable.Range(1, 60).Select(i => $"Строка {i}").ToArray();
            // Each appended line has an empty first cell and the row text second. Placed reads
            // that text from Data 2.
            var (ui, document, domain) = Open(Model + string.Join("\n", rows.Select(row => $"row \"\" \"{row}\"")));
            var application = new PlaceOnSheetScheduleApplication(domain);
            // The schedule and sheet lists reach the view model through callbacks.
            domain.GetPlaceOnSheetData((schedules, e) => application.Fill(schedules));
            domain.GetSheets((sheets, e) => application.SetSheets(sheets));

            ((PlaceOnSheetScheduleContent)application.Content).ResolveCommand.Execute(null);
            RunUntil(ui, () => Placed(document, "Data 2").Length == rows.Length);

            var created = document.Elements.OfType<ViewSheet>().Where(sheet => sheet.Name.StartsWith("VALVANIA_Спецификация")).ToList();
            Assert.Equal(new[] { "VALVANIA_Спецификация 001", "VALVANIA_Спецификация 002", "VALVANIA_Спецификация 003" }, created.Select(sheet => sheet.Name));
            // Sheet numbers continue after the existing VALVANIA007: 008, 009, 010.
            Assert.Equal(new[] { "VALVANIA008", "VALVANIA009", "VALVANIA010" }, created.Select(sheet => sheet.SheetNumber));
            // One heading instance per created sheet.
            Assert.Equal(3, document.Elements.OfType<FamilyInstance>().Count(instance => instance.LookupParameter("Header")?.AsInteger() == 1));
            Assert.Equal(rows, Placed(document, "Data 2"));
            // After placement the first created sheet becomes the active view.
            Assert.Same(created[0], ui.ActiveUIDocument.ActiveView);
        }

        [Fact]
        public void CollectSchedule_ReserveRaisesTheAmountsOfTheSelectedRowsAndIsSavedInTheProject()
        {
            var (ui, _, domain) = Open();
            var application = new CollectScheduleApplication(domain);
            MainScheduleInformationDTO placed = null;
            application.AttachOnPlace(schedule => placed = schedule);
            var content = Collect(ui, application);

            // Stock is the reserve percentage of a group. The group left unset keeps 0, as the
            // last assertion shows.
            content.Groups.Single(group => group.Item.Name == "Арматура").Stock = 10;
            content.Groups.Single(group => group.Item.Name == "Трубопроводы").Stock = 9;
            // Unchecking this level drops UP-010 and EL-001, the two elements placed on it.
            content.Levels.Single(level => level.Item == "Уровень 2").IsChecked = false;
            content.PlaceOnSheetCommand.Execute(null);
            ExternalEvent.RunPending(ui);

            // 4 and 2 pieces + 10% round up to whole pieces; 12.5 m + 9% (13.625) is 13.64, as the window's
            // StockMultiConverter shows it; level 2 rows are left out
            Assert.Equal(new[] { ("KS-050", 5d), ("ZD-100", 3d), ("TR-057", 13.64) },
                placed.Groups.SelectMany(group => group.Rows).Select(row => (row.VendorCode, row.Amount)));
            // A new application reads back 10, 9 and 0 in group order, so the stocks were stored
            // in the project and not only in the first view model.
            Assert.Equal(new[] { 10d, 9d, 0d }, Collect(ui, new CollectScheduleApplication(domain)).Groups.Select(group => group.Stock));
        }

        [Fact]
        public void PlaceOnSheetMainSchedule_MoveFirstSheetCommand_PlacesTheCollectedRows()
        {
            var (ui, document, domain) = Open();
            MainScheduleInformationDTO collected = null;
            var collect = new CollectScheduleApplication(domain);
            collect.AttachOnPlace(schedule => collected = schedule);
            // Collecting with default stocks and all levels checked gives all five rows to
            // collected, which feeds the main-schedule placement.
            Collect(ui, collect).PlaceOnSheetCommand.Execute(null);
            var application = new PlaceOnSheetMainScheduleApplication(domain);
            domain.GetSheets((sheets, e) => application.SetSheets(sheets));
            application.Fill(collected);

            ((PlaceOnSheetMainScheduleContent)application.Content).MoveFirstSheetCommand.Execute(null);
            RunUntil(ui, () => Placed(document, "Data 2").Length == 5);

            // Rows are placed in collected order, grouped as the model lists them.
            Assert.Equal(new[] { "KS-050", "ZD-100", "TR-057", "UP-010", "EL-001" }, Placed(document, "Data 2"));
            // Exactly one sheet carries the 001 name of the main schedule.
            Assert.Single(document.Elements.OfType<ViewSheet>(), sheet => sheet.Name == "VALVANIA_Ведущая спецификация 001");
        }

        [Fact]
        public void PlaceOnSheetMainSchedule_SetSheets_ShowsTheChosenAndRestoredSheets()
        {
            // The content is built without services, and SetSheets is called on it directly.
            var content = new PlaceOnSheetMainScheduleContent(null, null);
            SheetDTO shownFirst = null, shownNext = null;
            // The handler records what a bound view would show, taken from change notifications.
            content.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(content.FirstSheet)) shownFirst = content.FirstSheet;
                if (e.PropertyName == nameof(content.NextSheet)) shownNext = content.NextSheet;
            };

            // The first call chooses the sheets by name, the second restores them from new objects.
            for (var call = 0; call < 2; call++)
            {
                // The names end with the title-block type names of the model. The expected pair is
                // the current round's objects, so the second round passes only if the sheets are
                // picked again from the new array.
                var sheets = new[] { new SheetDTO { Name = "Надпись : Первый лист" }, new SheetDTO { Name = "Надпись : Последующие листы" } };
                content.SetSheets(sheets);
                Assert.Equal((sheets[0], sheets[1]), (shownFirst, shownNext));
            }
        }
    }
}
