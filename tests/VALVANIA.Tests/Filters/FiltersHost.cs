using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.StandIn;
using Autodesk.Revit.UI;
using VALVANIA.Filters.Revit.Application;
using Xunit;
using RevitApplication = VALVANIA.Filters.Revit.Application.Application;

namespace VALVANIA.Tests.Filters
{
    /// <summary>
    /// One Revit session for the Filters tests: the add-in is started once (its ServiceModule is
    /// process-wide) and one configuration "PFX" is registered through the Initializer.
    /// </summary>
    public class FiltersHost
    {
        public const string Prefix = "PFX";

        public UIApplication UIApplication { get; } = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

        public Result StartupResult { get; }

        public FiltersHost()
        {
            var controlled = new UIControlledApplication(UIApplication, new ControlledApplication { Language = LanguageType.Russian });
            StartupResult = new RevitApplication().OnStartup(controlled);
            Initializer.AddConfigurationQuestion(() => (true, "Plugin", Prefix,
                new[] { (int)BuiltInCategory.OST_CableTray }, new[] { (int)BuiltInCategory.OST_CableTrayFitting, (int)BuiltInCategory.OST_DuctCurves }));
            Initializer.AddConfigurationQuestion(() => (false, "Absent", "OFF", new[] { (int)BuiltInCategory.OST_DuctCurves }, new int[0]));
        }

        /// <summary>Opens the model and activates its active view, as the user does in Revit.</summary>
        public Document Open(string model)
        {
            var document = ModelFile.Parse(model);
            UIApplication.ActivateView(document.ActiveView ?? new FilteredElementCollector(document).OfType<View>().First());
            return document;
        }
    }

    [CollectionDefinition("Filters")]
    public class FiltersCollection : ICollectionFixture<FiltersHost>
    {
    }
}
