using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.DTOs;
using VALVANIA.Documentation.BLL.Contracts.Enums;
using VALVANIA.Documentation.BLL.Services.Revit;
using VALVANIA.Documentation.DI;
using Xunit;

namespace VALVANIA.Tests.Documentation
{
    [Collection("Documentation")]
    public class DocumentationRevitTests
    {
        [Fact]
        public async Task GetDataFromMainSchedule_GroupsTemplateRowsWithUnitsAndRemovesTheCopy()
        {
            var document = ModelFile.Parse("document title=Project");
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            // The shipped template project, written out as the add-in does before reading it.
            var module = ServiceModule.GetInstance();
            var template = await module.IOService.SaveFile(await module.DataService.GetProjectFileAsync());
            MainScheduleInformationDTO information = null;

            new RevitService(ui).GetDataFromMainSchedule(template, "VALVANIA_Ведущая спецификация", new TransactionEventDTO<MainScheduleInformationDTO>
            {
                OnComplete = (sender, result) => information = result,
                OnException = (sender, ex) => throw ex
            });
            ExternalEvent.RunPending(ui);

            Assert.Equal(new[] { "Арматура", "Трубопроводы", "Материалы" }, information.Groups.Select(group => group.Name));
            var rows = information.Groups.SelectMany(group => group.Rows).ToDictionary(row => row.VendorCode);
            Assert.Equal((ScheduleUnitTypeEnum.Pieces, 4d, 2.5), (rows["KS-050"].UnitType, rows["KS-050"].Amount, rows["KS-050"].Mass));
            Assert.Equal((ScheduleUnitTypeEnum.Length, 12.5), (rows["TR-057"].UnitType, rows["TR-057"].Amount));
            Assert.Equal(ScheduleUnitTypeEnum.Packaging, rows["UP-010"].UnitType);
            Assert.Equal(ScheduleUnitTypeEnum.Mass, rows["EL-001"].UnitType);
            Assert.DoesNotContain(document.Elements.OfType<ViewSchedule>(), schedule => schedule.Name == "VALVANIA_Ведущая спецификация");
        }
    }
}
