/*
 * Adds one push button for the mapping command to a Revit ribbon panel and keeps the panel and
 * button text in the current language. InsertRibbons reuses a panel on the tab that has either of
 * two localized names, or creates one, then builds the button from the command type, the
 * availability type and embedded images. The added button is stored in a dictionary so
 * UpdateTranslation can later rewrite its text. The constructor hooks UpdateTranslation to the
 * aggregator's language event.
 */
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALVANIA.Mapping.Revit.Application;

internal class RibbonCreatorService
{
    /// <summary>
    /// One value serves as the Revit button name, the dictionary key and the base name of both
    /// image resources.
    /// </summary>
    private const string MappingButtonId = "valvania.mapping.Mapping";

    private readonly UIControlledApplication _application;

    private readonly IEventAggregator _eventAggregator;

    private RibbonPanel? _ribbonPanelDocumentation;

    private readonly Dictionary<string, RibbonButton> _buttons;

    public RibbonCreatorService(UIControlledApplication application, IEventAggregator eventAggregator)
    {
        _application = application;
        _eventAggregator = eventAggregator;
        _buttons = new Dictionary<string, RibbonButton>();
        // The handler ignores the language argument and rereads the Translation properties.
        _eventAggregator.OnUpdateLanguge += (sender, language) => UpdateTranslation();
    }

    public void InsertRibbons(string tabName)
    {
        CreateRibbonPanelDocumentation(tabName);
    }

    public void UpdateTranslation()
    {
        try
        {
            if (_ribbonPanelDocumentation != null)
            {
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
            }

            // Before InsertRibbons has added the button, this indexer throws KeyNotFoundException,
            // which the empty catch swallows after the panel title is already set.
            _buttons[MappingButtonId].ItemText = Translation.RevitButtonNameMapping;
            _buttons[MappingButtonId].ToolTip = Translation.RevitButtonTooltipMapping;
        }
        catch (Exception)
        {
        }
    }

    internal void CreateRibbonPanelDocumentation(string tabName)
    {
        // Matching both names lets a panel that was created under either language be reused.
        _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
            .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");

        if (_ribbonPanelDocumentation == null)
        {
            _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
        }

        string idButton = MappingButtonId;
        PushButton? button = null;

        var buttonData = CreateButton<MappingCommand, RibbonButtonAvailability>(
            idButton,
            Translation.RevitButtonNameMapping,
            Translation.RevitButtonTooltipMapping,
            idButton);

        if (buttonData != null)
        {
            button = _ribbonPanelDocumentation.AddItem(buttonData) as PushButton;
        }

        if (button != null)
        {
            // Add throws on a duplicate key, so InsertRibbons is expected to run only once per
            // instance.
            _buttons.Add(idButton, button);
        }
    }

    private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
        where T1 : IExternalCommand
        where T2 : IExternalCommandAvailability
    {
        // Revit loads the command from T1's assembly path and full type name, and asks the T2
        // class whether the button is enabled.
        return new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
        {
            ToolTip = buttonToolTip,
            AvailabilityClassName = typeof(T2).FullName,
            LargeImage = GetImageResource(imageName + ".png"),
            Image = GetImageResource(imageName + "_mini.png")
        };
    }

    private static ImageSource GetImageResource(string imageName)
    {
        Assembly assembly = typeof(RibbonCreatorService).Assembly;
        string? assemblyName = assembly.GetName().Name;
        // The last five characters of the assembly name are dropped: a name like CoreX1234 gives
        // Core.Resources.Images.ButtonImages.valvania.mapping.Mapping.png for the large image.
        string resourcePath = $"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageName}";

        Stream? stream = assembly.GetManifestResourceStream(resourcePath);
        if (stream == null)
        {
            // Because CreateButton calls this, a missing image stops the button from being
            // created.
            throw new Exception($"{resourcePath} not found");
        }

        return BitmapFrame.Create(stream);
    }
}
