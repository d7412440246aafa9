/*
 * Adds a Mapping push button to a Documentation panel on the given Revit ribbon tab. If a panel
 * with either of two names already exists on that tab it is reused; otherwise one is created with
 * the localized name. CreateButton fills the button data from the command and availability types
 * and loads a large icon and a mini icon through GetImageResource. Each button that is added is
 * stored in _buttons under its id.
 */
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALVANIA.Mapping.Revit.Application;

class RibbonCreatorService
{
    private readonly UIControlledApplication _application;
    private readonly IEventAggregator _eventAggregator;

    private Autodesk.Revit.UI.RibbonPanel _ribbonPanelDocumentation;

    private readonly Dictionary<string, RibbonButton> _buttons;


    internal void CreateRibbonPanelDocumentation(string tabName)
    {
        // Both names are checked so that a panel already added under either name is reused rather
        // than duplicated.
        _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
            .FirstOrDefault(p => p.Name == "Documentation" || p.Name == "Документация");

        if (_ribbonPanelDocumentation is null)
            _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName,
                Translation.RevitRibbonPanelNameDocumentation);

        var idButton = string.Empty;

        var data = default(PushButtonData);
        var button = default(PushButton);

        #region Mapping

        // The id is also the image base name, so the embedded icons must be named after it, with
        // and without the "_mini" suffix.
        idButton = "valvania.mapping.Mapping";

        data = CreateButton<MappingCommand, RibbonButtonAvailability>(
            idButton,
            Translation.RevitButtonNameMapping,
            Translation.RevitButtonTooltipMapping,
            idButton);

        if (data is not null)
            button = _ribbonPanelDocumentation.AddItem(data) as PushButton;

        if (button is not null)
            _buttons.Add(idButton, button);

        #endregion
    }
    private PushButtonData 
        CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
        where T1 : IExternalCommand
        where T2 : IExternalCommandAvailability
    {
        // Revit finds the command through the assembly path and full type name, and finds the
        // availability check through the T2 class name.
        return new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
        {
            ToolTip = buttonToolTip,
            AvailabilityClassName = typeof(T2).FullName,
            LargeImage = GetImageResource(imageName + ".png"),
            Image = GetImageResource(imageName + "_mini.png")
        };
    }
    private static ImageSource GetImageResource(string buttonImageName)
    {
        var assembly = typeof(RibbonCreatorService).Assembly;
        var assemblyName = assembly.GetName().Name;
        var resourceStream =
            assembly.GetManifestResourceStream(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + buttonImageName);

        if (resourceStream is null)
            throw new Exception(assemblyName?.Remove(assemblyName.Length - 5) +
                                ".Resources.Images.ButtonImages." + buttonImageName + " not found");

        return BitmapFrame.Create(resourceStream);
    }
}
