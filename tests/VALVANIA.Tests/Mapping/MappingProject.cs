/*
 * MappingProject wires the mapping services the way a live session would, over a parsed model and
 * an empty data folder. Save pushes mappings through DomainService, runs the external event it
 * raises, and reads the mappings back through RevitService. As the message service, the project
 * records every question it is asked and answers each with Answer, so tests control the domain's
 * choices. xUnit creates a new test-class instance for each test, so every test that holds one in
 * a field gets its own document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.DTOs;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.BLL.Services.Domain;
using VALVANIA.Mapping.BLL.Services.EventAggregator;
using VALVANIA.Mapping.BLL.Services.Revit;
using VALVANIA.Mapping.DAL.UnitOfWork;

namespace VALVANIA.Tests.Mapping
{
    /// <summary>
    /// A stand-in project holding the catalogue's parameters, opened through RevitService and
    /// DomainService over the shipped data files as ServiceModule joins them. It answers the
    /// domain's questions itself (Answer, Asked); errors reported through the aggregator are thrown.
    /// </summary>
    public class MappingProject : IMessageServise
    {
        /// <summary>
        /// VALVANIA_Article is bound to both categories, but ADSK_Article only to pipe accessories.
        /// An Article mapping on mechanical equipment therefore has no target parameter. Both
        /// elements start with Manufacturer set to Acme.
        /// </summary>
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
element class=Element category=OST_PipeAccessory name=Valve @VALVANIA_Manufacturer=Acme
element class=Element category=OST_MechanicalEquipment name=Pump @VALVANIA_Manufacturer=Acme
";
        /// <summary>
        /// These GUIDs must stay identical to the ones in the model text.
        /// </summary>
        public static readonly Guid Manufacturer = new("01c139fd-3c9a-4511-b2f2-7fe3036d930a");
        public static readonly Guid Article = new("be53c5c7-5705-4e20-9e82-d24559d3119d");
        public static readonly Guid AdskManufacturer = new("a6afa373-03b4-4ff4-a101-02d9eb40ca74");
        public static readonly Guid AdskArticle = new("3db67ee0-2ae3-4ac6-9e5a-cf5b4a3a22c3");
        /// <summary>
        /// Typed as long so they can be assigned straight to MappingSavedDTO.CategoryId.
        /// </summary>
        public const long PipeAccessory = (long)BuiltInCategory.OST_PipeAccessory, MechanicalEquipment = (long)BuiltInCategory.OST_MechanicalEquipment;

        public bool Answer;
        public List<string> Asked = new();

        /// <summary>
        /// Property initializers run before the constructor body, so the document exists when the
        /// UIDocument is built over it.
        /// </summary>
        public Document Document { get; } = ModelFile.Parse(Model);
        public UIApplication UIApplication { get; } = new(new Autodesk.Revit.ApplicationServices.Application());
        public EventAggregator Aggregator { get; } = new();
        public RevitService Revit { get; }
        public DomainService Domain { get; }

        public MappingProject()
        {
            UIApplication.ActiveUIDocument = new UIDocument(Document);
            // Rethrowing makes a reported error fail the test where it is raised, instead of
            // passing silently.
            Aggregator.OnExceptionThrowned += (sender, ex) => throw new Exception("reported", ex);
            Revit = new RevitService(UIApplication);
            var data = new LocalDataService(new UnitOfWork(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
            // The project itself is passed as the message service, and two dependencies are given
            // as null.
            Domain = new DomainService(data, Aggregator, null, null, Revit, this);
        }

        /// <summary>Saves the given mappings (if any) as the window's Apply does, runs the raised event as Revit does, reads the mappings back.</summary>
        public List<MappingSavedDTO> Save(params MappingSavedDTO[] mappings)
        {
            // With no mappings, Save only runs whatever is pending and reads back the stored
            // state.
            if (mappings.Any())
            {
                Domain.RefreshMappings(mappings);
            }
            ExternalEvent.RunPending(UIApplication);
            // Ordered by category so tests can index the result predictably.
            return Revit.GetSavedMappings().OrderBy(mapping => mapping.CategoryId).ToList();
        }

        /// <summary>
        /// Single throws if the name is missing or repeated.
        /// </summary>
        public Element Find(string name) => Document.Elements.Single(element => element.Name == name);

        public void ThrowException(object sender, Exception ex) => throw ex;
        public void ShowMessage(string message) { }
        public void ShowDialogMessage(string message) { }
        /// <summary>
        /// Every question is recorded, and the answer comes from whatever Answer holds at that
        /// moment.
        /// </summary>
        public bool ShowDialog(string message) { Asked.Add(message); return Answer; }
    }
}
