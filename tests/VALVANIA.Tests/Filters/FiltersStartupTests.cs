/*
 * These tests check the add-in's startup and language handling on the shared host. The host
 * already ran OnStartup in its constructor, so the first test reads the result, ribbon tab and
 * dialogs that run left behind. DomainService appears only after a view has been activated, which
 * is why the tests open a model before reaching for it. Initializer.OnStartup is also called
 * directly to check that bad input or a repeated tab gives Failed.
 */
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using VALVANIA.Filters.BLL.Contracts.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.DI;
using VALVANIA.Filters.Revit.Application;
using Xunit;

namespace VALVANIA.Tests.Filters
{
    [Collection("Filters")]
    public class FiltersStartupTests
    {
        private readonly FiltersHost _host;

        public FiltersStartupTests(FiltersHost host) => _host = host;

        [Fact]
        public void Startup_CreatesTab_ReportsPanelFailure_AndViewActivationBuildsDomainService()
        {
            Assert.Equal(Result.Succeeded, _host.StartupResult);
            Assert.True(_host.UIApplication.Tabs.ContainsKey("VALVANIA Test Filters"));
            // The panel step stops at the button images (WPF, absent under Mono) and is reported.
            Assert.Contains(TaskDialog.Shown, x => x.Text.Contains("Не удалось создать панели плагина."));

            // Activating a view is what builds DomainService.
            _host.Open("view name=Plan type=FloorPlan active=true");

            Assert.NotNull(ServiceModule.GetInstance().DomainService);
        }

        [Fact]
        public void Startup_ThatFails_ReportsFailed()
        {
            var controlled = new UIControlledApplication(_host.UIApplication, new ControlledApplication { Language = LanguageType.Russian });

            // A null tab name yields Failed.
            Assert.Equal(Result.Failed, Initializer.OnStartup(controlled, null));
            // The tab exists already, so creating it throws.
            Assert.Equal(Result.Failed, Initializer.OnStartup(controlled, "VALVANIA Test Filters"));
        }

        [Fact]
        public void RegisteredConfigurationQuestion_IsAskedByDomainService_OnlyAvailablePluginsKept()
        {
            _host.Open("view name=Plan type=FloorPlan active=true");

            // The host registers two configuration questions, but the second answers false. Only
            // the "Plugin" configuration is kept.
            var configuration = Assert.Single(ServiceModule.GetInstance().DomainService.GetConfigurations());

            Assert.Equal(("Plugin", FiltersHost.Prefix), (configuration.PluginName, configuration.PluginPrefix));
            Assert.Equal(new[] { (int)BuiltInCategory.OST_CableTray }, configuration.Categories);
            Assert.Equal(new[] { (int)BuiltInCategory.OST_CableTrayFitting, (int)BuiltInCategory.OST_DuctCurves }, configuration.AdditionalCategories);
        }

        [Fact]
        public void LanguageSwitch_SetsStringsCulture_ThenRaisesRibbonRelabelEvent()
        {
            // The ribbon's EventAggregator_OnUpdateLanguage is subscribed to this event at startup.
            string panelTitleSeen = null;
            // The handler reads the panel title when the event is raised. The recorded title
            // therefore shows that Strings already uses the new culture by then.
            EventHandler<Language> handler = (sender, language) => panelTitleSeen = language + ":" + Strings.RibbonPanelFilters;
            Initializer.OnUpdateLanguage += handler;
            try
            {
                Initializer.UpdateLanguage("en_US");
                Assert.Equal("en_US:Filters", panelTitleSeen);

                // Switching back to Russian leaves that culture in place for the tests that
                // follow.
                Initializer.UpdateLanguage("ru_RU");
                Assert.Equal("ru_RU:Фильтры", panelTitleSeen);
            }
            finally
            {
                // Unsubscribed in finally so that later language switches do not reach this
                // handler, even after a failed assertion.
                Initializer.OnUpdateLanguage -= handler;
            }
        }
    }
}
