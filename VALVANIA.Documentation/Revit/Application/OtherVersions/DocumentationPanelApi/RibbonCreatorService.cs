/*
 * Builds a Revit ribbon panel holding one pulldown button with two command buttons inside it, and
 * records each created button by id in _buttons. The id strings do three jobs: they identify the
 * ribbon item, they name the embedded image resources, and they are the keys that
 * UpdateTranslation and ChangeButtonEnabled use to find the buttons later. CreateRibbon has to run
 * first. Until it does, the panel field is null and the dictionary lacks the buttons, so updates
 * reach nothing.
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
using VALVANIA.Documentation.BLL.Contracts.UiEvents;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.Revit.Commands;
using VALVANIA.Documentation.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Documentation.Revit.Application
{
    internal partial class RibbonCreatorService
    {
        /// <summary>
        /// Коллекция кнопок.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// Интерфейс приложения Revit с помощью которого создаем панели, кнопки и т.д.
        /// </summary>
        private readonly UIControlledApplication _application;

        /// <summary>
        /// Агрегатор событий.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Панель.
        /// </summary>
        private RibbonPanel _ribbonPanelDocumentation;

        /// <summary>
        /// Создание панели на указанной вкладке.
        /// </summary>
        public void CreateRibbon(string tabName)
        {
            // Each call adds the same ids to _buttons again, and Dictionary.Add throws
            // ArgumentException on a duplicate key, so this runs once per service.
            CreateRibbonPanelDocumentation(tabName);
        }

        /// <summary>
        /// Блокировка кнопок.
        /// </summary>
        private void DisableButtons()
        {
            // Both directions go through ChangeButtonEnabled, and this one only passes false.
            ChangeButtonEnabled(false);
        }

        /// <summary>
        /// Разблокировка кнопок.
        /// </summary>
        private void EnableButtons()
        {
            // Same shared routine as DisableButtons, with true.
            ChangeButtonEnabled(true);
        }

        /// <summary>
        /// Обновление названий панели и кнопок после смены языка.
        /// </summary>
        private void UpdateTranslation()
        {
            // The panel stays null until CreateRibbonPanelDocumentation has run, so only the title
            // needs this guard.
            if (_ribbonPanelDocumentation != null)
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

            // Each button gets its own try so that a missing key, for example after creation
            // stopped early, skips only that button's texts. The other buttons are still updated.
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
        /// Создание панели "Документация" с выпадающей кнопкой и вложенными кнопками.
        /// </summary>
        private void CreateRibbonPanelDocumentation(string tabName)
        {
            // An existing panel on the tab is reused if it carries either the English or the
            // Russian title. This avoids a second panel when the current language differs from the
            // one the panel was created with.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(p => p.Name == "Documentation" || p.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);

            // These locals are shared by all three buttons in turn.
            string id = string.Empty;
            PushButtonData pushButtonData = null;
            PushButton pushButton = null;
            PulldownButtonData pulldownButtonData = null;
            PulldownButton pulldownButton = null;

            id = "valvania.documentation.schedule";
            // The id is also the image base name, so "valvania.documentation.schedule" loads
            // "valvania.documentation.schedule.png" as the large image and
            // "valvania.documentation.schedule_mini.png" as the small one.
            pulldownButtonData = CreatePullDownButton(id, Translation.RevitButtonNameSchedule, Translation.RevitButtonTooltipSchedule, id);
            if (pulldownButtonData != null)
            {
                // AddItem returns a general RibbonItem, so the cast yields null if the result is
                // not a PulldownButton.
                pulldownButton = _ribbonPanelDocumentation.AddItem(pulldownButtonData) as PulldownButton;
                if (pulldownButton != null)
                    _buttons.Add(id, pulldownButton);
            }

            // Without the pulldown there is nothing to attach the two command buttons to, so
            // creation stops here.
            if (pulldownButton == null)
                return;

            id = "valvania.documentation.schedule.PlaceOnSheet";
            // T1 supplies the command type that Revit runs on click. T2 supplies the availability
            // type that Revit asks whether the button is enabled in the current context.
            pushButtonData = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(
                id,
                Translation.RevitButtonNamePlaceOnSheet,
                Translation.RevitButtonTooltipPlaceOnSheet,
                id);
            if (pushButtonData != null)
                pushButton = pulldownButton.AddPushButton(pushButtonData);
            if (pushButton != null)
                _buttons.Add(id, pushButton);

            id = "valvania.documentation.schedule.CollectSchedule";
            // Same pattern as PlaceOnSheet, with its own command type and id.
            pushButtonData = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(
                id,
                Translation.RevitButtonNameCollectSchedule,
                Translation.RevitButtonTooltipCollectSchedule,
                id);
            if (pushButtonData != null)
                pushButton = pulldownButton.AddPushButton(pushButtonData);
            if (pushButton != null)
                _buttons.Add(id, pushButton);
        }

        /// <summary>
        /// Создание данных выпадающей кнопки.
        /// </summary>
        private PulldownButtonData CreatePullDownButton(string idButton, string buttonName, string buttonToolTip, string imageName)
        {
            PulldownButtonData pulldownButtonData = new PulldownButtonData(idButton, buttonName)
            {
                ToolTip = buttonToolTip,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
            return pulldownButtonData;
        }

        /// <summary>
        /// Создание данных кнопки для команды.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // Revit loads the command by assembly file path and full type name, which is why both
            // come from typeof(T1).
            PushButtonData pushButtonData = new PushButtonData(
                idButton,
                buttonName,
                typeof(T1).Assembly.Location,
                typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
            return pushButtonData;
        }

        /// <summary>
        /// Получение изображения кнопки из ресурсов сборки.
        /// </summary>
        private static ImageSource GetImageResource(string imageName)
        {
            // The resource prefix is the assembly name minus its last five characters. For
            // example, "Docs.Tools_2024" becomes "Docs.Tools", giving
            // "Docs.Tools.Resources.Images.ButtonImages.<imageName>". A name shorter than five
            // characters makes Remove throw ArgumentOutOfRangeException.
            Assembly assembly = typeof(RibbonCreatorService).Assembly;
            string assemblyName = assembly.GetName().Name;
            Stream stream = assembly.GetManifestResourceStream(
                string.Concat(assemblyName?.Remove(assemblyName.Length - 5), ".Resources.Images.ButtonImages.", imageName));
            // A missing image throws with the full resource name in the message. This exception
            // propagates out of the button factories and out of CreateRibbon, so every referenced
            // png must be embedded.
            if (stream == null)
                throw new Exception(string.Concat(assemblyName?.Remove(assemblyName.Length - 5), ".Resources.Images.ButtonImages.", imageName, " not found"));

            // BitmapFrame decodes the png stream into an ImageSource that WPF, and so the ribbon,
            // can display.
            ImageSource image = BitmapFrame.Create(stream);
            return image;
        }
    }
}
