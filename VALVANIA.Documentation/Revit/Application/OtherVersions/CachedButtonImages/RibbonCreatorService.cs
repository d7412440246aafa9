/*
 * Adds a Documentation panel to a Revit ribbon tab, with one pulldown button that holds two
 * command push buttons, and records each created button under its string id in a shared
 * dictionary. CreateRibbon must run first, because RefreshRibbon and the enable/disable helpers
 * act only on the panel and buttons stored by that call. RefreshRibbon writes the current
 * Translation strings back onto those stored items. Each button's images are loaded from embedded
 * resources whose names come from the button id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.Revit.Commands;
using VALVANIA.Documentation.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Documentation.Revit.Application
{
    internal partial class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Stays null until CreateRibbonPanelDocumentation runs, which is why RefreshRibbon checks
        /// it before setting the title.
        /// </summary>
        private RibbonPanel _ribbonPanelDocumentation;

        /// <summary>
        /// Keyed by the same id strings passed to Revit. Dictionary.Add throws on a duplicate key,
        /// so creating the same buttons twice on one instance fails at the first repeated id.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        public void CreateRibbon(string ribbonTabName)
        {
            CreateRibbonPanelDocumentation(ribbonTabName);
        }

        /// <summary>
        /// Passes false to ChangeButtonEnabled; EnableButtons below passes true.
        /// </summary>
        private void DisableButtons()
        {
            ChangeButtonEnabled(false);
        }

        private void EnableButtons()
        {
            ChangeButtonEnabled(true);
        }

        private void CreateRibbonPanelDocumentation(string ribbonTabName)
        {
            // A panel already on the tab under either the English or the Russian name is reused
            // rather than a second panel being created.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(ribbonTabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");

            if (_ribbonPanelDocumentation is null)
            {
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(ribbonTabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            PushButtonData ?pushButtonData = null;
            PushButton ?pushButton = null;
            PulldownButtonData ?buttonDataSchedule = null;
            PulldownButton ?buttonSchedule = null;

            // One string serves as the Revit item id, the dictionary key and the image base name.
            var idButton = "valvania.documentation.schedule";

            buttonDataSchedule = CreatePullDownButton(
                idButton,
                Translation.RevitButtonNameSchedule,
                Translation.RevitButtonTooltipSchedule,
                idButton);

            if (buttonDataSchedule is not null )
            {
                // AddItem returns a general RibbonItem; the `as` cast leaves buttonSchedule null
                // if the result is not a PulldownButton, and then none of the buttons are stored
                // or added.
                buttonSchedule = _ribbonPanelDocumentation.AddItem(buttonDataSchedule) as PulldownButton;
            }

            if (buttonSchedule is not null)
            {
                _buttons.Add(idButton, buttonSchedule);
            }

            // The two push buttons are children of the pulldown, so they are created only when it
            // exists.
            if (buttonSchedule is not null)
            {
                idButton = "valvania.documentation.schedule.PlaceOnSheet";
                pushButtonData = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(
                    idButton,
                    Translation.RevitButtonNamePlaceOnSheet,
                    Translation.RevitButtonTooltipPlaceOnSheet,
                    idButton);

                if (pushButtonData is not null)
                {
                    pushButton = buttonSchedule.AddPushButton(pushButtonData);
                }

                if (pushButton is not null)
                {
                    _buttons.Add(idButton, pushButton);
                }

                // idButton is reassigned here so the second button gets its own key and image
                // names.
                idButton = "valvania.documentation.schedule.CollectSchedule";
                pushButtonData = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(
                    idButton,
                    Translation.RevitButtonNameCollectSchedule,
                    Translation.RevitButtonTooltipCollectSchedule,
                    idButton);

                if (pushButtonData is not null)
                {
                    pushButton = buttonSchedule.AddPushButton(pushButtonData);
                }

                if (pushButton is not null)
                {
                    _buttons.Add(idButton, pushButton);
                }
            }
        }

        /// <summary>
        /// Each button is updated inside its own try block, so a missing dictionary key for one
        /// button does not stop the others from being updated.
        /// </summary>
        private void RefreshRibbon()
        {
            if (_ribbonPanelDocumentation is not null)
            {
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
            }

            try
            {
                _buttons["valvania.documentation.schedule"].ItemText = Translation.RevitButtonNameSchedule;
                _buttons["valvania.documentation.schedule"].ToolTip = Translation.RevitButtonTooltipSchedule;
            }
            catch (Exception)
            {
            }

            try
            {
                _buttons["valvania.documentation.schedule.PlaceOnSheet"].ItemText = Translation.RevitButtonNamePlaceOnSheet;
                _buttons["valvania.documentation.schedule.PlaceOnSheet"].ToolTip = Translation.RevitButtonTooltipPlaceOnSheet;
            }
            catch (Exception)
            {
            }

            try
            {
                _buttons["valvania.documentation.schedule.CollectSchedule"].ItemText = Translation.RevitButtonNameCollectSchedule;
                _buttons["valvania.documentation.schedule.CollectSchedule"].ToolTip = Translation.RevitButtonTooltipCollectSchedule;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// imageName yields two resource names. For example, "valvania.documentation.schedule"
        /// gives "valvania.documentation.schedule.png" for LargeImage and
        /// "valvania.documentation.schedule_mini.png" for Image.
        /// </summary>
        private PulldownButtonData CreatePullDownButton(string idButton, string buttonName, string buttonToolTip, string imageName)
        {
            var pullDownButtonData = new PulldownButtonData(idButton, buttonName)
            {
                ToolTip = buttonToolTip,
                LargeImage = GetImageResource($"{imageName}.png"),
                Image = GetImageResource($"{imageName}_mini.png"),
            };

            return pullDownButtonData;
        }

        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {

            // Revit locates the command through the assembly file path and full type name of T1.
            // AvailabilityClassName gives it the class of T2, which decides when the button is
            // enabled.
            var pushButtonData = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource($"{imageName}.png"),
                Image = GetImageResource($"{imageName}_mini.png"),
            };

            return pushButtonData;
        }

        private static ImageSource GetImageResource(String name)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            // The resource prefix is the assembly name minus its last five characters. A
            // ten-character name "AbcdeFGHIJ" gives "Abcde.Resources.Images.ButtonImages.{name}".
            // A name shorter than five characters makes Remove throw.
            var path = $"{assembly.GetName().Name?.Remove(assembly.GetName().Name!.Length - 5)}.Resources.Images.ButtonImages.{name}";
            using var imageStream = assembly.GetManifestResourceStream(path);
            if (imageStream is not null)
            {
                // BitmapCacheOption.OnLoad reads the whole image before returning, so the stream
                // can be disposed when the using scope ends.
                return BitmapFrame.Create(imageStream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            }
            // A missing resource throws here. The exception passes up through CreateButton or
            // CreatePullDownButton and stops the ribbon from being built.
            throw new Exception($"{path} not found");
        }

    }
}
