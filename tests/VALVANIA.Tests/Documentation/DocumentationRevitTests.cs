/*
 * Tests how RevitService.GetDataFromMainSchedule turns a parsed model into schedule groups and
 * rows. The test writes the shipped template project to a file and asks for the schedule through a
 * callback. It then runs the pending external event, which fires the callback before the
 * assertions read the result. Collection runs again after an element is edited.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// Model text for ModelFile.Parse. The two KS-050 accessories share an article, so they
        /// must merge into one row. The CT-200 tray has a group that the expected group list leaves
        /// out.
        /// </summary>
        private const string Project = @"
document title=Project
element category=OST_PipeAccessory name=""Кран 1"" @ADSK_Article:String=KS-050 @ADSK_Quantity:Number=1 @ADSK_Unit:String=шт. @ADSK_Mass:Number=2.5 @ADSK_Group:String=Арматура
element category=OST_PipeAccessory name=""Кран 2"" @ADSK_Article:String=KS-050 @ADSK_Quantity:Number=1 @ADSK_Unit:String=шт. @ADSK_Mass:Number=2.5 @ADSK_Group:String=Арматура
element category=OST_PipeCurves @ADSK_Article:String=TR-057 @ADSK_Quantity:Number=12.5 @ADSK_Unit:String=м @ADSK_Group:String=Трубопроводы
element category=OST_GenericModel @ADSK_Article:String=UP-010 @ADSK_Quantity:Number=3 @ADSK_Unit:String=уп. @ADSK_Group:String=Материалы
element category=OST_GenericModel @ADSK_Article:String=EL-001 @ADSK_Quantity:Number=1.5 @ADSK_Unit:String=кг. @ADSK_Group:String=Материалы
element class=CableTray @ADSK_Article:String=CT-200 @ADSK_Group:String=Лотки
";

        [Fact]
        public async Task GetDataFromMainSchedule_CollectsTheProjectsElementsByGroupWithUnitsAndRemovesTheCopy()
        {
            var document = ModelFile.Parse(Project);
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };
            // The shipped template project, written out as the add-in does before reading it.
            var module = ServiceModule.GetInstance();
            var template = await module.IOService.SaveFile(await module.DataService.GetProjectFileAsync());
            Dictionary<string, RowScheduleInformationDTO> Collect(params string[] groups)
            {
                MainScheduleInformationDTO information = null;
                // information stays null until the raised event runs, so without RunPending below
                // the group assertion would throw. OnException rethrows so that a failure inside
                // the event fails the test.
                new RevitService(ui).GetDataFromMainSchedule(template, "VALVANIA_Ведущая спецификация", new TransactionEventDTO<MainScheduleInformationDTO>
                {
                    OnComplete = (sender, result) => information = result,
                    OnException = (sender, ex) => throw ex
                });
                ExternalEvent.RunPending(ui);
                Assert.Equal(groups, information.Groups.Select(group => group.Name));
                // ToDictionary throws on a repeated vendor code, so it also checks that rows
                // sharing an article were merged.
                return information.Groups.SelectMany(group => group.Rows).ToDictionary(row => row.VendorCode);
            }

            var rows = Collect("Арматура", "Трубопроводы", "Материалы");
            // The two KS-050 elements give amount 1 + 1 = 2 and mass 2.5 + 2.5 = 5. The unit text
            // decides the unit type.
            Assert.Equal((ScheduleUnitTypeEnum.Pieces, 2d, 5d), (rows["KS-050"].UnitType, rows["KS-050"].Amount, rows["KS-050"].Mass));
            Assert.Equal((ScheduleUnitTypeEnum.Length, 12.5), (rows["TR-057"].UnitType, rows["TR-057"].Amount));
            Assert.Equal(ScheduleUnitTypeEnum.Packaging, rows["UP-010"].UnitType);
            Assert.Equal(ScheduleUnitTypeEnum.Mass, rows["EL-001"].UnitType);
            // No schedule with this name may remain in the project after collection.
            Assert.DoesNotContain(document.Elements.OfType<ViewSchedule>(), schedule => schedule.Name == "VALVANIA_Ведущая спецификация");

            using (var transaction = new Transaction(document, "Edit"))
            {
                transaction.Start();
                // Parameter edits need a started transaction. Renaming one accessory's article
                // splits the merged row.
                document.Elements.Single(element => element.Name == "Кран 2").LookupParameter("ADSK_Article").Set("ZD-100");
                transaction.Commit();
            }

            rows = Collect("Арматура", "Трубопроводы", "Материалы");
            // The second run reports 1 for each article, so each call reads the current model
            // rather than an earlier result.
            Assert.Equal((1d, 1d), (rows["KS-050"].Amount, rows["ZD-100"].Amount));
        }
    }
}
