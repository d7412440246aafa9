/*
 * Builds one Revit ribbon panel holding a pulldown with two command buttons. Each created button
 * is stored in a dictionary under its id, so the buttons can later be relabelled for the current
 * language or enabled and disabled together. Call CreateRibbon first, because UpdateTranslation
 * and the enable and disable methods act only on what it stored. Button images are loaded from
 * embedded resources whose names are built from the button ids.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Keys are the button ids given to the button data, and UpdateTranslation looks them up by
        /// the same literal strings, so renaming an id means changing both places.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Stays null until CreateRibbonPanelDocumentation runs, which is why UpdateTranslation
        /// checks it.
        /// </summary>
        private RibbonPanel? _ribbonPanelDocumentation;

        public RibbonCreatorService(UIControlledApplication application, IEventAggregator eventAggregator)
        {
            _application = application;
            _eventAggregator = eventAggregator;
            _buttons = [];
        }

        internal void CreateRibbon(string tabName)
        {
            CreateRibbonPanelDocumentation(tabName);
        }

        internal void CreateRibbonPanelDocumentation(string tabName)
        {
            // An existing panel on the tab is reused only if its Name equals one of these two
            // literals; otherwise a new panel is created with the current translated title.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == "Documentation" || p.Name == "Документация");
            _ribbonPanelDocumentation ??= _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
            const string scheduleId = "valvania.documentation.schedule";

            var pullDownButtonData = CreatePullDownButton(scheduleId, Translation.RevitButtonNameSchedule, Translation.RevitButtonTooltipSchedule, scheduleId);

            // If AddItem does not return a PulldownButton, the method stops here and neither child
            // button is created or registered. Dictionary.Add throws ArgumentException if this
            // method runs twice on the same instance, because the ids repeat.
            if (_ribbonPanelDocumentation.AddItem(pullDownButtonData) is not PulldownButton pulldownButton) return;
            _buttons.Add(scheduleId, pulldownButton);

            // Child ids are derived from the parent id, e.g.
            // "valvania.documentation.schedule.PlaceOnSheet", and double as their icon names.
            var placeOnSheetId = scheduleId + ".PlaceOnSheet";
            // T1 names the command that Revit loads by assembly path and full class name, and T2
            // names the availability class that decides when Revit lets the button run.
            var placeOnSheetButtonData = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(placeOnSheetId, Translation.RevitButtonNamePlaceOnSheet, Translation.RevitButtonTooltipPlaceOnSheet, placeOnSheetId);
            var placeOnSheetButton = pulldownButton.AddPushButton(placeOnSheetButtonData);
            if (placeOnSheetButton is not null) _buttons.Add(placeOnSheetId, placeOnSheetButton);

            var collectId = scheduleId + ".CollectSchedule";
            var collectButtonData = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(collectId, Translation.RevitButtonNameCollectSchedule, Translation.RevitButtonTooltipCollectSchedule, collectId);
            var collectButton = pulldownButton.AddPushButton(collectButtonData);
            if (collectButton is not null) _buttons.Add(collectId, collectButton);
        }

        internal void UpdateTranslation()
        {
            if (_ribbonPanelDocumentation is not null)
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

            // Each lookup has its own try block, so a missing key, such as after the early return
            // above, skips only that button's update and not the rest.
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

        internal void EnableButtons()
        {
            ChangeButtonEnabled(true);
        }

        internal void DisableButtons()
        {
            ChangeButtonEnabled(false);
        }

        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // The image name is the id, so every button needs both "<id>.png" and "<id>_mini.png"
            // embedded, or GetImageResource throws and ribbon creation fails.
            var data = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
            return data;
        }

        internal void ChangeButtonEnabled(bool canUse)
        {
            // Covers every registered button, including the pulldown parent.
            foreach (var button in _buttons) button.Value.Enabled = canUse;
        }

        private PulldownButtonData? CreatePullDownButton(string idButton, string buttonName, string buttonToolTip, string imageName)
        {
            // The pulldown carries no command class and only groups the push buttons added to it.
            var pullDownButtonData = new PulldownButtonData(idButton, buttonName)
            {
                ToolTip = buttonToolTip,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
            return pullDownButtonData;
        }

        private ImageSource GetImageResource(string name)
        {
            var asm = typeof(RibbonCreatorService).Assembly;
            var asmName = asm.GetName().Name;
            // The resource prefix is the assembly name with its last five characters removed, so
            // an assembly named "Plugin.2024" yields
            // "Plugin.Resources.Images.ButtonImages.<name>". An assembly name shorter than five
            // characters makes Remove throw.
            var stream = asm.GetManifestResourceStream(asmName?.Remove(asmName.Length - 5) + ".Resources.Images.ButtonImages." + name);
            // BitmapFrame.Create decodes the image from the resource stream, and a missing
            // resource raises an exception that carries the full name it looked for.
            return stream != null ? BitmapFrame.Create(stream) : throw new Exception(asmName?.Remove(asmName.Length - 5) + ".Resources.Images.ButtonImages." + name + " not found");
        }
    }
}
