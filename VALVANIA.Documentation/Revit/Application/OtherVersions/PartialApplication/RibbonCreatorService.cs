/*
 * Builds a Revit ribbon panel that holds one pulldown button with two schedule commands, and
 * records every button it adds in a dictionary keyed by button id. CreateRibbon must run first,
 * because UpdateRibbonTexts and the enable/disable calls act on the panel and buttons found or
 * stored then. If a panel named "Documentation" or "Документация" already exists on the tab, that
 * panel is reused and no buttons are added or recorded. Button images come from embedded
 * resources, and a missing image raises an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using VALVANIA.Documentation.BLL.Contracts.Interfaces;
using VALVANIA.Documentation.BLL.Services.Localization.Resx;
using VALVANIA.Documentation.Revit.Commands;
using VALVANIA.Documentation.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Documentation.Revit.Application
{
    /// <summary>
    /// Сервис создания Revit Ribbon
    /// </summary>
    internal partial class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Панель VALVANIA
        /// </summary>
        private RibbonPanel _ribbonPanelDocumentation;
        /// <summary>
        /// Maps a button id to the Revit button made for it. Entries are added only while a new
        /// panel is being built, so this stays empty when an existing panel was reused.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// Создание панели кнопок на вкладке
        /// </summary>
        /// <param name="tabName"></param>
        public void CreateRibbon(string tabName)
        {
            CreateRibbonPanelDocumentation(tabName);
        }

        /// <summary>
        /// Включение кнопок
        /// </summary>
        public void EnableButtons()
        {
            // Passes true to ChangeButtonEnabled; DisableButtons passes false.
            ChangeButtonEnabled(true);
        }

        /// <summary>
        /// Отключение кнопок
        /// </summary>
        public void DisableButtons()
        {
            ChangeButtonEnabled(false);
        }

        /// <summary>
        /// Обновление текстов панели и кнопок
        /// </summary>
        public void UpdateRibbonTexts()
        {
            // The panel is null until CreateRibbon has run, so the title is skipped then.
            if (_ribbonPanelDocumentation is not null)
            {
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;
            }

            // Each button is updated in its own try so that a missing id does not stop the others.
            // For example, after a reused panel none of the three ids is present, and each
            // lookup's KeyNotFoundException is swallowed.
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
        /// Метод создания панели кнопок Documentation
        /// </summary>
        /// <param name="panelName"></param>
        private void CreateRibbonPanelDocumentation(string panelName)
        {
            // Matches either the English or the Russian panel title, so a panel made under either
            // language is found again.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(panelName).FirstOrDefault(static rp => rp.Name == "Documentation" || rp.Name == "Документация");
            if (_ribbonPanelDocumentation is not null)
            {
                // Returning here means a repeated call adds no duplicate buttons, but it also
                // leaves _buttons without entries for this panel.
                return;
            }

            // панель создается в первый раз создания кнопки
            _ribbonPanelDocumentation = _application.CreateRibbonPanel(panelName, Translation.RevitRibbonPanelNameDocumentation);

            #region Schedule
            // кнопка выпадающего списка Schedule
            PushButtonData pbValvaniaSchedule = null;
            PushButton pbScheduleButton = null;
            PulldownButtonData pulldownButtonData = null;
            PulldownButton pulldownButton = null;
            #region VALVANIA Schedule
            // The id also serves as the image base name, so "valvania.documentation.schedule"
            // loads "valvania.documentation.schedule.png" as the large image and
            // "valvania.documentation.schedule_mini.png" as the small one.
            var idButton = "valvania.documentation.schedule";
            pulldownButtonData = CreatePullDownButton(idButton, Translation.RevitButtonNameSchedule, Translation.RevitButtonTooltipSchedule, idButton);
            if (pulldownButtonData is null)
            {
                return;
            }

            // AddItem returns a general RibbonItem, so the cast yields null if the item is not a
            // pulldown, and the method stops.
            pulldownButton = _ribbonPanelDocumentation.AddItem(pulldownButtonData) as PulldownButton;
            if (pulldownButton is null)
            {
                return;
            }

            // Dictionary.Add throws ArgumentException if this id is already stored.
            _buttons.Add(idButton, pulldownButton);

            #region DocGroup
            if (pulldownButton is null)
            {
                return;
            }

            // CollectSchedule
            idButton = "valvania.documentation.schedule.CollectSchedule";
            // Binds the button to the command class it runs and to the class that decides when it
            // is available.
            pbValvaniaSchedule = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(idButton,
                Translation.RevitButtonNameCollectSchedule,
                Translation.RevitButtonTooltipCollectSchedule,
                idButton);

            if (pbValvaniaSchedule is null)
            {
                return;
            }

            // Add the button to the stack
            pbScheduleButton = pulldownButton.AddPushButton(pbValvaniaSchedule);
            if (pbScheduleButton is null)
            {
                return;
            }

            _buttons.Add(idButton, pbScheduleButton);

            // PlaceOnSheet
            idButton = "valvania.documentation.schedule.PlaceOnSheet";
            pbValvaniaSchedule = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(idButton,
                Translation.RevitButtonNamePlaceOnSheet,
                Translation.RevitButtonTooltipPlaceOnSheet,
                idButton);

            if (pbValvaniaSchedule is null)
            {
                return;
            }

            // Add the button to the stack
            pbScheduleButton = pulldownButton.AddPushButton(pbValvaniaSchedule);
            if (pbScheduleButton is null)
            {
                return;
            }

            _buttons.Add(idButton, pbScheduleButton);
            #endregion
            #endregion
            #endregion
        }

        private PulldownButtonData CreatePullDownButton(string idButton,
            string buttonName,
            string buttonToolTip,
            string imageName)
        {
            // A pulldown runs no command itself; only the push buttons added to it do.
            PulldownButtonData pulldownData = new(idButton, buttonName)
            {
                ToolTip = buttonToolTip,
                LargeImage = GetImageResource(string.Concat(imageName, ".png")),
                Image = GetImageResource(string.Concat(imageName, "_mini.png"))
            };

            return pulldownData;
        }

        private PushButtonData CreateButton<T1, T2>(string idButton,
            string buttonName,
            string buttonToolTip,
            string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // Revit loads the command from the assembly file path and the full class name. The
            // availability class is also given only by its full name.
            PushButtonData pushButtonData = new(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(string.Concat(imageName, ".png")),
                Image = GetImageResource(string.Concat(imageName, "_mini.png"))
            };

            return pushButtonData;
        }

        /// <summary>
        /// Загрузка изображения кнопки из ресурсов сборки
        /// </summary>
        /// <param name="imageName"></param>
        private static ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // The resource name is the assembly name with its last 5 characters removed, then
            // ".Resources.Images.ButtonImages.", then the file name. For example, an assembly
            // named "AbcdeFGHIJ" gives "Abcde.Resources.Images.ButtonImages.x.png". A name shorter
            // than 5 characters makes Remove throw ArgumentOutOfRangeException.
            var stream = assembly.GetManifestResourceStream(string.Concat(assemblyName?.Remove(assemblyName.Length - 5), ".Resources.Images.ButtonImages.", imageName));
            if (stream == null)
            {
                var message = string.Concat(assemblyName?.Remove(assemblyName.Length - 5), ".Resources.Images.ButtonImages.", imageName, " not found");
                // This exception is not caught in this class. It leaves
                // CreateRibbonPanelDocumentation after the panel has already been created.
                throw new Exception(message);
            }

            // Decodes the embedded image into a WPF image source, which is used as the button's
            // Image or LargeImage.
            ImageSource image = BitmapFrame.Create(stream);
            return image;
        }
    }
}
