/*
 * Builds and maintains a "Documentation" panel on a Revit ribbon tab, made of a pulldown button
 * that holds two command push buttons. CreateRibbonPanelDocumentation finds or creates the panel,
 * builds button data through CreatePullDownButton and CreateButton, and records each added control
 * in _buttons under its id. ChangeButtonEnabled and OnlyTranslate work only through that
 * dictionary, so they affect only controls already registered there. Button icons come from
 * embedded resources named after each button id.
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
        /// Maps button ids to the ribbon controls actually added; ids must be unique because
        /// entries go in through Dictionary.Add.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// Метод для изменения состояния кнопокв RevitUI 
        /// </summary>
        /// <param name="isEnabled">true - крнопки активны, false - неактивны</param>
        public void ChangeButtonEnabled(bool isEnabled)
        {
            foreach (KeyValuePair<string, RibbonButton> pair in _buttons)
            {
                // Keys skipped here keep their current state. For the controls built in this
                // class, the pulldown stays as it is while its child buttons are toggled.
                if (pair.Key == "valvania.revit.buildJson")
                    continue;
                if (pair.Key == "valvania.documentation.schedule")
                    continue;

                pair.Value.Enabled = isEnabled;
            }
        }

        /// <summary>
        /// Создание панели "Документация" с выпадающей кнопкой и её кнопками
        /// </summary>
        /// <param name="tabName">Имя вкладки</param>
        private void CreateRibbonPanelDocumentation(string tabName)
        {
            // A panel already on the tab under either the English or the Russian title is reused,
            // instead of a second one being created.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Documentation" || panel.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);

            // Stays null if the pulldown could not be added, and in that case the child buttons
            // are not created at all.
            PulldownButton pulldownButton = null;

            string idButton = "valvania.documentation.schedule";
            // The id doubles as the image name, so "valvania.documentation.schedule.png" and its
            // "_mini" variant must be embedded resources, or GetImageResource throws.
            PulldownButtonData pulldownButtonData = CreatePullDownButton(idButton, Translation.RevitButtonNameSchedule, Translation.RevitButtonTooltipSchedule, idButton);
            if (pulldownButtonData != null)
            {
                // The cast yields null if the added item is not a PulldownButton. A second call of
                // this method on the same instance throws from _buttons.Add, because these ids are
                // already present.
                pulldownButton = _ribbonPanelDocumentation.AddItem(pulldownButtonData) as PulldownButton;
                if (pulldownButton != null)
                    _buttons.Add(idButton, pulldownButton);
            }

            if (pulldownButton == null)
                return;

            idButton = "valvania.documentation.schedule.PlaceOnSheet";
            PushButtonData pushButtonData = CreateButton<PlaceOnSheetCommand, RibbonButtonAvailability>(idButton, Translation.RevitButtonNamePlaceOnSheet, Translation.RevitButtonTooltipPlaceOnSheet, idButton);
            if (pushButtonData != null)
            {
                PushButton pushButton = pulldownButton.AddPushButton(pushButtonData);
                if (pushButton != null)
                    _buttons.Add(idButton, pushButton);
            }

            idButton = "valvania.documentation.schedule.CollectSchedule";
            pushButtonData = CreateButton<CollectMainScheduleCommand, RibbonButtonAvailability>(idButton, Translation.RevitButtonNameCollectSchedule, Translation.RevitButtonTooltipCollectSchedule, idButton);
            if (pushButtonData != null)
            {
                PushButton pushButton = pulldownButton.AddPushButton(pushButtonData);
                if (pushButton != null)
                    _buttons.Add(idButton, pushButton);
            }
        }

        ///<summary>
        ///Метод для создания PushButtonData (кнопки)
        ///</summary>
        ///<param name="idButton">id кнопки</param>
        ///<param name="buttonName">Название кнопки</param>
        ///<param name="buttonToolTip">Описание кнопки</param>
        ///<param name="imageName">Имя изображения для кнопки без расширения</param>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName) where T1 : IExternalCommand where T2 : IExternalCommandAvailability
        {
            // Revit locates the command through the assembly path and full type name of T1 rather
            // than through a type reference. The availability class is given only by its full
            // name.
            PushButtonData pushButtonData = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource($"{imageName}.png"),
                Image = GetImageResource($"{imageName}_mini.png")
            };
            return pushButtonData;
        }

        ///<summary>
        ///Метод для создания PulldownButtonData (выпадающей кнопка)
        ///</summary>
        ///<param name="idButton">id кнопки</param>
        ///<param name="buttonName">Название кнопки</param>
        ///<param name="buttonToolTip">Описание кнопки</param>
        ///<param name="imageName">Имя изображения для кнопки без расширения</param>
        private PulldownButtonData CreatePullDownButton(string idButton, string buttonName, string buttonToolTip, string imageName)
        {
            PulldownButtonData pullDownButton = new PulldownButtonData(idButton, buttonName)
            {
                ToolTip = buttonToolTip,
                LargeImage = GetImageResource($"{imageName}.png"),
                Image = GetImageResource($"{imageName}_mini.png")
            };

            return pullDownButton;
        }

        #region Творение ишака
        /// <summary>
        /// Reapplies the current localized strings from Translation to the panel title and the
        /// three known buttons, without rebuilding the ribbon.
        /// </summary>
        public void OnlyTranslate()
        {
            if (_ribbonPanelDocumentation != null)
                _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

            // Each button is updated in its own try block. A missing key or any other failure for
            // one button is silently ignored, and the remaining buttons are still updated.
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
        /// Получение изображения для кнопок
        /// </summary>
        private static ImageSource GetImageResource(string imageSource)
        {
            Assembly assembly = typeof(RibbonCreatorService).Assembly;
            string manifestAssemblyName = assembly.GetName().Name;

            // The resource name is the assembly name with its last five characters removed,
            // followed by ".Resources.Images.ButtonImages." and the file name. For a 20-character
            // assembly name, the first 15 characters are kept. A name shorter than five characters
            // makes Remove throw.
            Stream streamImage = assembly.GetManifestResourceStream(
                $"{manifestAssemblyName?.Remove(manifestAssemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageSource}");
            // The exception carries the full resource name that was looked up, and it propagates
            // to whichever caller is building the button.
            if (streamImage == null)
            {
                string message = $"{manifestAssemblyName?.Remove(manifestAssemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageSource} not found";
                throw new Exception(message);
            }

            ImageSource sourceIco = BitmapFrame.Create(streamImage);

            return sourceIco;
        }
        #endregion
    }
}
