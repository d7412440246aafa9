/*
 * Builds a Revit ribbon panel for documentation commands and keeps the created buttons in a
 * dictionary so their captions can later be switched. CreateRibbonPanelDocumentation finds or
 * creates the panel on a given tab, adds a schedule pulldown, and fills it with two push buttons
 * built by CreateButton. Button images come from resources embedded in this assembly through
 * GetImageResource. ChangeButtonEnabled then looks up the two push buttons by the ids they were
 * created with and swaps their text and tooltips.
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

    internal class RibbonCreatorService
    {

        private readonly UIControlledApplication _application;

        private readonly IEventAggregator _eventAggregator;

        private RibbonPanel _ribbonPanelDocumentation;

        /// <summary>
        /// Keyed by each ribbon item's Name, which is the id given to its button data, so the
        /// lookups in ChangeButtonEnabled use those same id strings.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// T1 is the command Revit runs on click, found through its assembly path and full type
        /// name; T2 is the availability class Revit asks whether the button is usable.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip,
            string imageName)
            where T1 : IExternalCommand where T2 : IExternalCommandAvailability
        {
            PushButtonData button = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location,
                typeof(T1).FullName) { ToolTip = buttonToolTip, AvailabilityClassName = typeof(T2).FullName };

            // For an image name such as "valvania.documentation.schedule.PlaceOnSheet", the large
            // icon is read from "…PlaceOnSheet.png" and the small one from
            // "…PlaceOnSheet_mini.png".
            button.LargeImage = GetImageResource(imageName + ".png");
            button.Image = GetImageResource(imageName + "_mini.png");

            return button;
        }

        /// <summary>
        /// Reads an image embedded in this assembly and decodes it into a WPF image source.
        /// </summary>
        private static ImageSource GetImageResource(string relativePath)
        {
            Assembly assembly = typeof(RibbonCreatorService).Assembly;

            string assemblyName = assembly.GetName().Name;

            // The manifest resource name is the assembly name with its last five characters
            // removed, followed by ".Resources.Images.ButtonImages." and the relative path.
            Stream stream = assembly.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{relativePath}");

            // A missing resource fails loudly with the full resource name in the message rather
            // than leaving the button without an icon.
            if (stream == null)
            {
                string message = $"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{relativePath} not found";
                throw new Exception(message);
            }

            ImageSource image = BitmapFrame.Create(stream);

            return image;
        }

        /// <summary>
        /// Reuses a panel already on the tab if it is named "Documentation" or "Документация";
        /// otherwise it creates one under the localized panel name.
        /// </summary>
        private void CreateRibbonPanelDocumentation(string tabName)
        {
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");

            if (_ribbonPanelDocumentation == null)
            {
                _ribbonPanelDocumentation =
                    _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            PulldownButtonData schedulePullDownButton = CreatePullDownButton("valvania.documentation.schedule",
                Translation.RevitButtonNameSchedule,
                Translation.RevitButtonTooltipSchedule,
                "valvania.documentation.schedule");

            if (schedulePullDownButton != null)
            {
                // The "as" cast gives null if the added item is not a pulldown button, so the
                // children are added only when the cast works.
                PulldownButton schedulePullDownButtonItem = _ribbonPanelDocumentation
                    .AddItem(schedulePullDownButton) as PulldownButton;

                if (schedulePullDownButtonItem != null)
                {
                    // Dictionary.Add throws on a duplicate key, so each id may be registered only
                    // once per instance.
                    _buttons.Add(schedulePullDownButtonItem.Name, schedulePullDownButtonItem);

                    {
                        PushButtonData placeOnSheetButton = CreateButton<PlaceOnSheetCommand,
                            RibbonButtonAvailability>("valvania.documentation.schedule.PlaceOnSheet",
                            Translation.RevitButtonNamePlaceOnSheet,
                            Translation.RevitButtonTooltipPlaceOnSheet,
                            "valvania.documentation.schedule.PlaceOnSheet");

                        if (placeOnSheetButton != null)
                        {
                            // Push buttons are added inside the pulldown, not directly on the
                            // panel.
                            PushButton placeOnSheetButtonItem = schedulePullDownButtonItem.AddPushButton(placeOnSheetButton);
                            if (placeOnSheetButtonItem != null)
                            {
                                _buttons.Add(placeOnSheetButtonItem.Name, placeOnSheetButtonItem);
                            }
                        }
                    }

                    {
                        PushButtonData collectScheduleButton = CreateButton<CollectMainScheduleCommand,
                            RibbonButtonAvailability>("valvania.documentation.schedule.CollectSchedule",
                            Translation.RevitButtonNameCollectSchedule,
                            Translation.RevitButtonTooltipCollectSchedule,
                            "valvania.documentation.schedule.CollectSchedule");

                        if (collectScheduleButton != null)
                        {
                            PushButton collectScheduleButtonItem = schedulePullDownButtonItem.AddPushButton(collectScheduleButton);

                            if (collectScheduleButtonItem != null)
                            {
                                _buttons.Add(collectScheduleButtonItem.Name, collectScheduleButtonItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same image lookup as CreateButton, but the pulldown carries no command of its own and
        /// only groups the push buttons.
        /// </summary>
        private PulldownButtonData CreatePullDownButton(string id, string name, string toolTip, string imageName)
        {
            PulldownButtonData item = new PulldownButtonData(id, name);
            item.ToolTip = toolTip;

            item.LargeImage = GetImageResource(imageName + ".png");
            item.Image = GetImageResource(imageName + "_mini.png");

            return item;
        }

        /// <summary>
        /// Both items must already be in _buttons; any that are missing are skipped silently. With
        /// enabled true each button gets back its own name and tooltip; with false both show the
        /// schedule pulldown's name and tooltip instead.
        /// </summary>
        private void ChangeButtonEnabled(bool enabled)
        {
            {
                if (_buttons.TryGetValue("valvania.documentation.schedule.CollectSchedule",
                        out RibbonButton collectScheduleButtonItem))
                {
                    if (enabled)
                    {
                        collectScheduleButtonItem.ItemText = Translation.RevitButtonNameCollectSchedule;
                        collectScheduleButtonItem.ToolTip = Translation.RevitButtonTooltipCollectSchedule;
                    }
                    else
                    {
                        collectScheduleButtonItem.ItemText = Translation.RevitButtonNameSchedule;
                        collectScheduleButtonItem.ToolTip = Translation.RevitButtonTooltipSchedule;
                    }
                }
            }

            {
                if (_buttons.TryGetValue("valvania.documentation.schedule.PlaceOnSheet", out RibbonButton placeOnSheetButtonItem))
                {
                    if (enabled)
                    {
                        placeOnSheetButtonItem.ItemText = Translation.RevitButtonNamePlaceOnSheet;
                        placeOnSheetButtonItem.ToolTip = Translation.RevitButtonTooltipPlaceOnSheet;
                    }
                    else
                    {
                        placeOnSheetButtonItem.ItemText = Translation.RevitButtonNameSchedule;
                        placeOnSheetButtonItem.ToolTip = Translation.RevitButtonTooltipSchedule;
                    }
                }
            }
        }
    }
}
