/*
 * Starts and stops the mapping add-in against a Revit application built in memory, and checks what
 * each call leaves behind. The startup test subscribes to the shared ServiceModule aggregator
 * before it calls OnStartup, because the reported failure can only be seen as an aggregator event.
 * The shutdown test writes a parameter file into the database folder first, so that its deletion
 * can be asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Enums;
using VALVANIA.Mapping.BLL.Services.IO;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.DI;
using Xunit;
using MappingApplication = VALVANIA.Mapping.Revit.Application.Application;

namespace VALVANIA.Tests.Mapping
{
    public class MappingStartTests
    {
        /// <summary>
        /// Under Mono the ribbon button types need WPF, so the panel step fails: the failure is
        /// reported through the aggregator, whose message window (WPF again) throws last.
        /// </summary>
        [Fact]
        public void OnStartup_TakesTheHostLanguageMakesTheTabAndReportsAFailure()
        {
            var ui = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            // The language set on the host is the one the localization service is expected to
            // take, which is why Russian shows up both in the Language assertion and in the
            // message text.
            var application = new UIControlledApplication(ui, new ControlledApplication { Language = LanguageType.Russian });
            var reported = new List<Exception>();
            ServiceModule.GetInstance().EventAggregator.OnExceptionThrowned += (sender, ex) => reported.Add(ex);

            // Record.Exception catches the final throw instead of letting it fail the test, so the
            // assertions after it still run.
            var windowFailure = Record.Exception(() => new MappingApplication().OnStartup(application));

            Assert.Equal(Language.Russian, ServiceModule.GetInstance().LocalizationService.Language);
            Assert.True(ui.Tabs.ContainsKey("VALVANIA Test"));
            Assert.Equal(Translation.ErroPluginPanelsCanNotCreated, Assert.Single(reported).Message);
            // Pins the resource text in Russian, which ties the translated message to the language
            // taken from the host.
            Assert.Equal("Не удалось создать панели плагина", Translation.ErroPluginPanelsCanNotCreated);
            Assert.IsType<FileNotFoundException>(windowFailure);
        }

        [Fact]
        public void OnShutdown_ClearsTheTempAndDataBaseFolders()
        {
            var io = (IOService)ServiceModule.GetInstance().IOService;
            // The temp path is read before shutdown because the folder itself is expected to be
            // gone afterwards.
            var temp = io.PluginTempPath;
            var file = Path.Combine(io.PluginDataBasePath, "VALVANIAParameters.txt");
            File.WriteAllText(file, "Name\tGuid\tCategories");

            // Null is passed for the controlled application, so the cleanup must not depend on
            // that argument.
            var result = new MappingApplication().OnShutdown(null);

            Assert.Equal(Result.Succeeded, result);
            Assert.False(Directory.Exists(temp));
            Assert.False(File.Exists(file));
        }
    }
}
