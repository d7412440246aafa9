/*
 * Builds a Revit ribbon panel holding one push button and later re-applies translated text to
 * them. CreateRibbon finds or creates the panel on the given tab, then builds button data that
 * points Revit at command and availability classes by type name and assembly path. The button
 * images come from embedded resources. The added button is stored under its id so that
 * UpdateLocalization can look it up and assign the current Translation strings; that call only
 * reaches the button after CreateRibbon has stored it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Mapping.Revit.Application
{
    internal class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;
        private RibbonPanel _ribbonPanelDocumentation;
        private readonly Dictionary<string, RibbonButton> _buttons;

        public void CreateRibbon(string tabName)
        {
            CreateRibbonPanelDocumentation(tabName);
        }

        public void UpdateLocalization()
        {
            try
            {
                if (_ribbonPanelDocumentation != null)
                {
                    _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
                }

                // If the button was never stored, this lookup throws KeyNotFoundException, which
                // the empty catch swallows; the panel title set above is kept.
                _buttons["valvania.mapping.Mapping"].ItemText = Translation.RevitButtonNameMapping;
                _buttons["valvania.mapping.Mapping"].ToolTip = Translation.RevitButtonTooltipMapping;
            }
            catch (Exception)
            {
            }
        }

        internal void CreateRibbonPanelDocumentation(string tabName)
        {
            // Matching either panel name reuses a panel that already exists on the tab, so a
            // second panel is not added.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
            {
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName,
                    Translation.RevitRibbonPanelNameDocumentation);
            }

            // The same id serves as the button's internal name, its dictionary key and the base
            // name of both image resources.
            var idButton = "valvania.mapping.Mapping";
            var buttonData = CreateButton<MappingCommand, RibbonButtonAvailability>(idButton,
                Translation.RevitButtonNameMapping, Translation.RevitButtonTooltipMapping, idButton);
            if (buttonData == null)
            {
                return;
            }

            // The button is stored only if the added item is a PushButton.
            var button = _ribbonPanelDocumentation.AddItem(buttonData) as PushButton;
            if (button != null)
            {
                _buttons.Add(idButton, button);
            }
        }

        private PushButtonData CreateButton<TCommand, TAvailability>(
            string idButton, string buttonName, string buttonToolTip, string imageName)
            where TCommand : IExternalCommand
            where TAvailability : IExternalCommandAvailability
        {
            // Revit loads the command later from this assembly file path and full type name, not
            // from the type object.
            return new PushButtonData(idButton, buttonName, typeof(TCommand).Assembly.Location,
                typeof(TCommand).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(TAvailability).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png"),
            };
        }

        private static ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // This drops the last five characters of the assembly name, so "App.Core.2024" becomes
            // "App.Core"; a name shorter than five characters makes Remove throw.
            var resourcePath = assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + imageName;
            var stream = assembly.GetManifestResourceStream(resourcePath);
            if (stream == null)
            {
                // A missing image throws here, which stops the panel setup after the panel already
                // exists.
                throw new Exception(resourcePath + " not found");
            }

            return BitmapFrame.Create(stream);
        }
    }
}
