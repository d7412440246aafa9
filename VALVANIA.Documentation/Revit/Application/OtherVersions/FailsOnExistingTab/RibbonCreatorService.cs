/*
 * Builds a Revit ribbon panel that holds one pulldown with two push buttons, and records each
 * added button by its id in _buttons. CreateRibbonPanelDocumentation reuses a matching panel on
 * the given tab or creates one. It then gets button definitions from CreatePullDownButton and
 * CreateButton, which both load a large and a small icon through GetImageResource. A missing icon
 * resource throws, which stops panel creation partway.
 */
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.Revit.Commands;
using VALVANIA.Documentation.Revit.Commands.ButtonAvailability;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALVANIA.Documentation.Revit.Application
{
    internal class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;
        private RibbonPanel _ribbonPanelDocumentation;
        /// <summary>
        /// Keyed by button id; Dictionary.Add throws on a duplicate key, so running
        /// CreateRibbonPanelDocumentation twice on one instance fails at the first Add.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, RibbonButton> _buttons;

        private void CreateRibbonPanelDocumentation(string tabName)
        {
            // Matching either panel name lets a panel already created under the other interface
            // language be reused instead of adding a second panel.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
            {
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            string buttonName = string.Empty;
            PushButtonData pushButtonData = null;
            PushButton pushButton = null;
            PulldownButtonData pulldownButtonData = null;
            PulldownButton pulldownButton = null;

            // The id is also passed as the image base name, so the icons must be embedded as
            // "<id>.png" and "<id>_mini.png".
            buttonName = "valvania.documentation.schedule";
            pulldownButtonData = CreatePullDownButton(buttonName, Translation.RevitButtonNameSchedule, Translation.RevitButtonTooltipSchedule, buttonName);
            if (pulldownButtonData != null)
            {
                pulldownButton = _ribbonPanelDocumentation.AddItem(pulldownButtonData) as PulldownButton;
                if (pulldownButton != null)
                {
                    _buttons.Add(buttonName, pulldownButton);
                }
            }

            // Both push buttons are added inside the pulldown, so without it there is nothing to
            // attach them to.
            if (pulldownButton == null)
            {
                return;
            }

            buttonName = "valvania.documentation.schedule.PlaceOnSheet";
            pushButtonData = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(buttonName, Translation.RevitButtonNamePlaceOnSheet, Translation.RevitButtonTooltipPlaceOnSheet, buttonName);
            if (pushButtonData != null)
            {
                pushButton = pulldownButton.AddPushButton(pushButtonData);
            }
            if (pushButton != null)
            {
                _buttons.Add(buttonName, pushButton);
            }

            buttonName = "valvania.documentation.schedule.CollectSchedule";
            pushButtonData = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(buttonName, Translation.RevitButtonNameCollectSchedule, Translation.RevitButtonTooltipCollectSchedule, buttonName);
            if (pushButtonData != null)
            {
                pushButton = pulldownButton.AddPushButton(pushButtonData);
            }
            if (pushButton != null)
            {
                _buttons.Add(buttonName, pushButton);
            }
        }

        /// <summary>
        /// T1 is the command Revit runs on click and T2 decides when the button is enabled.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName) where T1 : IExternalCommand where T2 : IExternalCommandAvailability
        {
            // Revit finds the command by assembly file path and full type name, and finds the
            // availability class by its full name in that same assembly.
            return new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
        }

        private PulldownButtonData CreatePullDownButton(string id, string buttonName, string toolTip, string imageName)
        {
            return new PulldownButtonData(id, buttonName)
            {
                ToolTip = toolTip,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
        }

        /// <summary>
        /// Resource name is the assembly name minus its last five characters, plus
        /// ".Resources.Images.ButtonImages." and the file name. For assembly "Tools.Main" (10
        /// characters), Remove leaves "Tools", giving "Tools.Resources.Images.ButtonImages.x.png".
        /// An assembly name shorter than five characters makes Remove throw.
        /// </summary>
        private ImageSource GetImageResource(string name)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = executingAssembly.GetName().Name;
            Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + name);
            if (manifestResourceStream == null)
            {
                throw new Exception(assemblyName?.Remove(assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + name + " not found");
            }
            // BitmapFrame.Create decodes the image from the embedded resource stream.
            return BitmapFrame.Create(manifestResourceStream);
        }
    }
}
