/*
 * Builds the plugin's Documentation ribbon panel in Revit and keeps its labels in step with the
 * interface language. InsertRibbons finds or creates the panel on the given tab, adds a schedule
 * pulldown holding two commands, and records each created item under its string id in a
 * dictionary. The constructor subscribes to the event aggregator's language event, whose handler
 * UpdateTranslation rewrites the panel title and the recorded buttons' text and tooltips from the
 * Translation resources. Button icons come from embedded image resources named after the button
 * id, so each id needs both a large image and a "_mini" image in the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Set by CreateRibbonPanelDocumentation and null until then, which is why
        /// UpdateTranslation checks it before retitling.
        /// </summary>
        private RibbonPanel _ribbonPanelDocumentation;
        /// <summary>
        /// Maps each button id to the ribbon item created for it, so UpdateTranslation can look
        /// items up by the same ids used at creation; Dictionary.Add throws on a repeated id, so
        /// each id is registered once per instance.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons = new Dictionary<string, RibbonButton>();

        /// <summary>
        /// конструктор формирования ribbon
        /// </summary>
        /// <param name="application">Приложение Revita UIControlledApplication</param>
        /// <param name="eventAggregator"> сервис событий </param>
        public RibbonCreatorService(
            UIControlledApplication application,
            IEventAggregator eventAggregator)
        {
            _application = application;
            _eventAggregator = eventAggregator;
            // The language argument is ignored; the handler rereads every label from Translation
            // when the event fires.
            _eventAggregator.OnUpdateLanguge += (sender, language) => UpdateTranslation();
        }

        /// <summary>
        /// Метод создания панелей плагина на вкладке
        /// </summary>
        /// <param name="tabName">вкладка меню Revit</param>
        public void InsertRibbons(string tabName) => CreateRibbonPanelDocumentation(tabName);

        /// <summary>
        /// T1 supplies the assembly path and full class name that Revit loads to run the command,
        /// and T2's full name is the availability class that decides when the button is enabled.
        /// imageName selects both icons, e.g. "x" loads "x.png" as the large image and "x_mini.png"
        /// as the small one.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            var button = new PushButtonData(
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
            return button;
        }

        /// <summary>
        /// Метод создания панели RibbonPanel с кнопками
        /// </summary>
        /// <param name="tabName">вкладка меню Revit</param>
        public void CreateRibbonPanelDocumentation(string tabName)
        {
            // An existing panel on the tab is reused if it carries either the English or the
            // Russian title; UpdateTranslation can retitle the panel in either language, so
            // matching both stops a second panel being created.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
            {
                _ribbonPanelDocumentation =
                    _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);
            }

            // создание кнопок
            string idButton;
            PushButtonData button = null;
            PushButton pushButton = null;
            PulldownButtonData pullDownButtonData = null;
            PulldownButton pullDownButton = null;

            #region Кнопки для таблиц

            // The id is also passed as the image name, so the pulldown's icons are
            // "valvania.documentation.schedule.png" and its "_mini" variant.
            idButton = "valvania.documentation.schedule";
            pullDownButtonData = CreatePullDownButton(idButton,
                Translation.RevitButtonNameSchedule,
                Translation.RevitButtonTooltipSchedule,
                idButton);

            if (pullDownButtonData != null)
            {
                // AddItem returns a RibbonItem, and the as-cast yields null for any other item
                // type, which skips both registration and the child buttons below.
                pullDownButton = _ribbonPanelDocumentation.AddItem(pullDownButtonData) as PulldownButton;
            }

            if (pullDownButton != null)
            {
                _buttons.Add(idButton, pullDownButton);
            }

            if (pullDownButton != null)
            {
                idButton = "valvania.documentation.schedule.PlaceOnSheet";
                // Children are added to the pulldown rather than to the panel, so they appear in
                // its drop-down list.
                button = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(
                    idButton,
                    Translation.RevitButtonNamePlaceOnSheet,
                    Translation.RevitButtonTooltipPlaceOnSheet,
                    idButton);
                if (button != null)
                {
                    pushButton = pullDownButton.AddPushButton(button);
                }

                if (pushButton != null)
                {
                    _buttons.Add(idButton, pushButton);
                }


                idButton = "valvania.documentation.schedule.CollectSchedule";
                button = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(
                    idButton,
                    Translation.RevitButtonNameCollectSchedule,
                    Translation.RevitButtonTooltipCollectSchedule,
                    idButton);
                if (button != null)
                {
                    pushButton = pullDownButton.AddPushButton(button);
                }

                if (pushButton != null)
                {
                    _buttons.Add(idButton, pushButton);
                }
            }


            #endregion
        }

        /// <summary>
        /// Обновление подписей панели и кнопок
        /// </summary>
        public void UpdateTranslation()
        {
            if (_ribbonPanelDocumentation != null)
            {
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
            }

            // Each label pair sits in its own try block, so a missing id (a KeyNotFoundException,
            // e.g. before the panel is built) skips only that pair and the remaining labels still
            // update.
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
        /// buttonName is the internal id Revit keys the item by, and buttonText is the visible
        /// label.
        /// </summary>
        private PulldownButtonData CreatePullDownButton(string buttonName, string buttonText, string tooltip, string imageName)
        {
            var pullDownButtonData = new PulldownButtonData(
                buttonName, buttonText)
            {
                ToolTip = tooltip,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };

            return pullDownButtonData;
        }

        /// <summary>
        /// Метод, для получения иконки по его имени, включенной в сборке как ресурса.
        /// </summary>
        /// <param name="imageName">Имя иконки</param>
        private static System.Windows.Media.ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // The resource name is the assembly name with its last five characters removed,
            // followed by ".Resources.Images.ButtonImages." and the file name; for a 12-character
            // assembly name, only the first 7 characters are kept.
            var manifestResourceStream =
                assembly.GetManifestResourceStream(assemblyName?.Substring(0, assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + imageName);
            if (manifestResourceStream == null)
            {
                string error = assemblyName?.Substring(0, assemblyName.Length - 5) + ".Resources.Images.ButtonImages." + imageName + " not found";
                // A missing icon aborts button creation with an exception naming the full resource
                // path that was looked up, so the panel build stops instead of showing a button
                // without an image.
                throw new Exception(error);
            }
            // BitmapFrame.Create decodes the embedded PNG stream into the ImageSource type the
            // ribbon image properties take.
            var imageResource = System.Windows.Media.Imaging.BitmapFrame.Create(manifestResourceStream);
            return imageResource;
        }
    }
}
