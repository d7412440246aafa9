/*
 * Builds a Revit ribbon panel for documentation tools and adds one mapping push button to it.
 * CreateRibbon finds or creates the panel on the given tab. CreateButton then assembles the button
 * data from a command type and an availability type, and GetImageResource loads its large and
 * small icons from embedded resources. The button is stored in _buttons under its id, and
 * UpdateLocalization uses that entry and the panel field to reapply translated texts, so it can
 * only update them after the ribbon exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;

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

        private void UpdateLocalization()
        {
            try
            {
                if (_ribbonPanelDocumentation != null)
                    _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

                // The key must match the id registered in CreateRibbonPanelDocumentation.
                _buttons["valvania.mapping.Mapping"].ItemText = Translation.RevitButtonNameMapping;
                _buttons["valvania.mapping.Mapping"].ToolTip = Translation.RevitButtonTooltipMapping;
            }
            catch (Exception)
            {
            }
        }

        internal void CreateRibbonPanelDocumentation(string tabName)
        {
            // Matching the panel name in either language reuses a panel already on the tab instead
            // of adding a second one.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                                                    .FirstOrDefault(rp => rp.Name == "Documentation" || rp.Name == "Документация");

            if (_ribbonPanelDocumentation == null)
            {
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            string idButton = string.Empty;

            PushButtonData pushButtonDataMapping = null;
            PushButton buttonMapping = null;

            //Documentation
            idButton = "valvania.mapping.Mapping";
            //Mapping
            pushButtonDataMapping = CreateButton<MappingCommand, RibbonButtonAvailability>(idButton, Translation.RevitButtonNameMapping, Translation.RevitButtonTooltipMapping, idButton);

            if (pushButtonDataMapping == null)
                return;

            if ((buttonMapping = _ribbonPanelDocumentation.AddItem(pushButtonDataMapping) as PushButton) == null)
                return;

            // Dictionary.Add throws if this id was already added, so this method should run once
            // per service.
            _buttons.Add(idButton, buttonMapping);
        }

        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // Revit loads the command later by assembly path and full type name, not by a type
            // reference.
            var data = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName) { ToolTip = buttonToolTip };
            data.AvailabilityClassName = typeof(T2).FullName;
            // The button id doubles as the image name, so resources named "<id>.png" and
            // "<id>_mini.png" must exist.
            data.LargeImage = GetImageResource(imageName + ".png");
            data.Image = GetImageResource(imageName + "_mini.png");

            return data;
        }

        private ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;

            // The last five characters of the assembly name are cut off. For example, assembly
            // Foo.Bar12345 and image x.png resolve to Foo.Bar.Resources.Images.ButtonImages.x.png.
            var stream = assembly.GetManifestResourceStream(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + imageName);
            if (stream == null)
                throw new Exception(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + imageName + " not found");
            else
            return BitmapFrame.Create(stream);
        }
    }
}
