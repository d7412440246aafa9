using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using AutoMapper;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Data;
using VALVANIA.Documentation.BLL.Services.IO;
using VALVANIA.Documentation.BLL.Services.Revit;
using VALVANIA.Documentation.DAL.UnitOfWork;
using Xunit;

namespace VALVANIA.Tests.Documentation
{
    [Collection("Documentation")]
    public class DocumentationRevitTests
    {
        private const string Model = @"
document title=Project
symbol name=""Первый лист"" family=""ВАЛ_Основная надпись"" category=OST_TitleBlocks size=0.689,0.974
symbol name=""Последующие листы"" family=""ВАЛ_Основная надпись"" category=OST_TitleBlocks size=0.689,0.974
symbol name=403_VALVANIA_Schedule family=403_VALVANIA_Schedule category=OST_GenericAnnotation @Header:Integer=0 ""@Data 1:String="" ""@Data 2:String="" ""@Data Height:Length=0""
sheet name=Старый number=VALVANIA007
schedule ""name=VALVANIA_Спецификация""
";

        private static (UIApplication ui, Document document, RevitService revit) Open(string model = Model)
        {
            var document = ModelFile.Parse(model);
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            return (ui, document, new RevitService(ui));
        }

        /// <summary>The shipped template project, written out as the add-in does before reading it.</summary>
        private static async Task<string> Template()
        {
            var mapper = new MapperConfiguration(config => config.AddProfile<MappingProfile>()).CreateMapper();
            var data = new LocalDataService(new UnitOfWork(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())), mapper);
            return await new IOService(null, null, null).SaveFile(await data.GetProjectFileAsync());
        }

        private static MainScheduleInformationDTO ReadMainSchedule(UIApplication ui, RevitService revit, string template)
        {
            MainScheduleInformationDTO result = null;
            revit.GetDataFromMainSchedule(template, "VALVANIA_Ведущая спецификация", new TransactionEventDTO<MainScheduleInformationDTO>
            {
                OnComplete = (sender, information) => result = information,
                OnException = (sender, ex) => throw ex
            });
            ExternalEvent.RunPending(ui);
            return result;
        }

        [Fact]
        public async Task GetDataFromMainSchedule_GroupsTemplateRowsWithUnitsAndRemovesTheCopy()
        {
            var (ui, document, revit) = Open();

            var information = ReadMainSchedule(ui, revit, await Template());

            Assert.Equal(new[] { "Арматура", "Трубопроводы", "Материалы" }, information.Groups.Select(group => group.Name));
            var rows = information.Groups.SelectMany(group => group.Rows).ToDictionary(row => row.VendorCode);
            Assert.Equal((ScheduleUnitTypeEnum.Pieces, 4d, 2.5), (rows["KS-050"].UnitType, rows["KS-050"].Amount, rows["KS-050"].Mass));
            Assert.Equal((ScheduleUnitTypeEnum.Length, 12.5), (rows["TR-057"].UnitType, rows["TR-057"].Amount));
            Assert.Equal(ScheduleUnitTypeEnum.Packaging, rows["UP-010"].UnitType);
            Assert.Equal(ScheduleUnitTypeEnum.Mass, rows["EL-001"].UnitType);
            Assert.DoesNotContain(document.Elements.OfType<ViewSchedule>(), schedule => schedule.Name == "VALVANIA_Ведущая спецификация");
        }

        [Fact]
        public void PlaceOnSheetSchedule_FillsTheFirstSheetAndContinuesOnNextSheets()
        {
            var rows = Enumerable.Range(1, 60).Select(i => $"row \"\" \"Строка {i}\"");
            var (ui, document, revit) = Open(Model + string.Join("\n", rows));
            var sheets = revit.GetSheets().ToList();
            var schedule = revit.GetSchedules(new[] { "VALVANIA_Спецификация" }).Single();
            schedule.Data = revit.GetDataFromSchedule(schedule.Name);
            int firstSheetId = 0;

            revit.PlaceOnSheetSchedule(schedule, "403_VALVANIA_Schedule",
                sheets.Single(sheet => sheet.Name.EndsWith("Первый лист")), sheets.Single(sheet => sheet.Name.EndsWith("Последующие листы")),
                new TransactionEventDTO<int> { OnComplete = (sender, id) => firstSheetId = id, OnException = (sender, ex) => throw ex });
            ExternalEvent.RunPending(ui);

            var created = document.Elements.OfType<ViewSheet>().Where(sheet => sheet.Name.StartsWith("VALVANIA_Спецификация")).ToList();
            Assert.Equal(new[] { "VALVANIA_Спецификация 001", "VALVANIA_Спецификация 002", "VALVANIA_Спецификация 003" }, created.Select(sheet => sheet.Name));
            Assert.Equal(new[] { "VALVANIA008", "VALVANIA009", "VALVANIA010" }, created.Select(sheet => sheet.SheetNumber));
            Assert.Equal(created[0].Id.Value, firstSheetId);
            var placed = document.Elements.OfType<FamilyInstance>().Where(instance => instance.Symbol.Name == "403_VALVANIA_Schedule").ToList();
            Assert.Equal(3, placed.Count(instance => instance.LookupParameter("Header").AsInteger() == 1));
            var texts = placed.Select(instance => instance.LookupParameter("Data 2").AsString()?.Trim()).Where(text => !string.IsNullOrEmpty(text)).ToList();
            Assert.Equal(Enumerable.Range(1, 60).Select(i => $"Строка {i}"), texts);
        }
    }
}
