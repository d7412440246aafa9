/*
 * Builds a Revit ribbon panel holding one push button for the mapping command, and later
 * re-applies its translated labels. CreateRibbonPanelDocumentation must run before UpdateLabels,
 * because it stores the panel and button that UpdateLabels changes. Button icons come from images
 * embedded in this assembly.
 */
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;

namespace VALVANIA.Mapping.Revit.Application
{
    internal class RibbonCreatorService
    {
        /// <summary>
        /// Serves as the button id, the key in _buttons and the icon base name, so the large icon
        /// is "valvania.mapping.Mapping.png".
        /// </summary>
        private const string MappingButtonTag = "valvania.mapping.Mapping";

        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;
        private RibbonPanel _ribbonPanelDocumentation;
        /// <summary>
        /// Maps button ids to the created buttons so their labels can be changed after creation.
        /// </summary>
        private readonly Dictionary<string,RibbonButton> _buttons;

        /// <summary>
        /// Revit finds the command by assembly path and type name, and the availability class by
        /// type name. A missing icon throws from GetImageResource.
        /// </summary>
        private PushButtonData CreateButton<T1,T2>(string idButton, string buttonName, string buttonToolTip, string imageName) where T1 : IExternalCommand where T2: IExternalCommandAvailability
        {
            return new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource($"{imageName}.png"),
                Image = GetImageResource($"{imageName}_mini.png"),
            };
        }

        internal void CreateRibbonPanelDocumentation(string ribbonTabName)
        {
            // Reuses a panel matching either language's title before creating a new one.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(ribbonTabName)
                                                    .FirstOrDefault(ribbonPanel => ribbonPanel.Name == "Documentation" || ribbonPanel.Name == "Документация");
            if (_ribbonPanelDocumentation is null)
            {
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(ribbonTabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            var buttonTag = string.Empty;
            PushButtonData pushbuttonData;
            PushButton pushButton;

            buttonTag = MappingButtonTag;
            pushbuttonData = CreateButton<MappingCommand, RibbonButtonAvailability>(buttonTag, Translation.RevitButtonNameMapping, Translation.RevitButtonTooltipMapping, buttonTag);
            if (pushbuttonData != null)
            {
                pushButton = _ribbonPanelDocumentation.AddItem(pushbuttonData) as PushButton;
                if (pushButton != null)
                {
                    // Calling this method twice adds the same key again, and Dictionary.Add throws
                    // on that.
                    _buttons.Add(buttonTag, pushButton);
                }
            }
        }


        public void UpdateLabels()
        {
            try
            {
                // If the button was never added, the lookup throws, and the empty catch lets the
                // panel title still update.
                _buttons[MappingButtonTag].ItemText = Translation.RevitButtonNameMapping;
                _buttons[MappingButtonTag].ToolTip = Translation.RevitButtonTooltipMapping;
            }
            catch (Exception)
            {
            }

            if (_ribbonPanelDocumentation != null)
            {
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
            }
        }

        internal ImageSource GetImageResource(string nameResource)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // Drops the last five characters of the assembly name to build the resource prefix. A
            // name shorter than five characters makes Remove throw.
            var stream = assembly.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length - 5)}" +
                $".Resources.Images.ButtonImages.{nameResource}");
            if (stream is null)
            {
                throw new Exception($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{nameResource} not found");
            }

            // Decodes the embedded stream into an image the ribbon can display.
            return BitmapFrame.Create(stream);
        }
    }
}
