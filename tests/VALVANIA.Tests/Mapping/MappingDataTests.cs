/*
 * LocalDataService is built over a UnitOfWork rooted in a fresh temporary folder. The test checks
 * that the shipped parameter and default-mapping files are written there and read back into DTOs
 * with the expected GUIDs and categories.
 */
using System;
using System.IO;
using System.Linq;
using VALVANIA.Mapping.BLL.Services.Data;
using VALVANIA.Mapping.DAL.UnitOfWork;
using Xunit;

namespace VALVANIA.Tests.Mapping
{
    public class MappingDataTests
    {
        [Fact]
        public void DataService_WritesTheShippedFilesAndReadsThemIntoDTOs()
        {
            // A new folder ensures the files are written by this run rather than found from an
            // earlier one.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var dataService = new LocalDataService(new UnitOfWork(folder));

            // .Result blocks until the asynchronous read completes.
            var parameters = dataService.GetAllVALVANIAParameters().Result.ToList();
            var defaults = dataService.GetDefaultMappings().Result.ToList();

            var manufacturer = parameters.Single(parameter => parameter.Name == "VALVANIA_Manufacturer");
            Assert.Equal(new Guid("01c139fd-3c9a-4511-b2f2-7fe3036d930a"), manufacturer.Guid);
            Assert.Equal(new[] { "OST_PipeAccessory", "OST_MechanicalEquipment" }, manufacturer.Categories);
            // One default mapping must pair VALVANIA_Manufacturer with this ADSK GUID.
            Assert.Contains(defaults, mapping => mapping.VALVANIA == manufacturer.Guid && mapping.ADSK == new Guid("a6afa373-03b4-4ff4-a101-02d9eb40ca74"));
            Assert.True(File.Exists(Path.Combine(folder, "VALVANIAParameters.txt")));
        }
    }
}
