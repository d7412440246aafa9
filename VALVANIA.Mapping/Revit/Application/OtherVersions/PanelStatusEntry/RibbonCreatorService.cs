/*
 * Builds a Revit ribbon panel holding one push button that launches MappingCommand, with its
 * availability set by RibbonButtonAvailability and its icons loaded from embedded resources.
 * CreateRibbonPanelDocumentation finds or creates the panel, asks CreateButton for the button
 * data, adds it and records the resulting PushButton by id. SetButtonTextForActiveLanguage later
 * reuses that panel and dictionary to reapply translated title, label and tooltip, so it only
 * affects the button once creation has run.
 */
using Autodesk.Revit.UI;
using VALVANIA.Mapping.BLL.Contracts.Interfaces;
using VALVANIA.Mapping.BLL.Services.Localization.Resx;
using VALVANIA.Mapping.Revit.Commands;
using VALVANIA.Mapping.Revit.Commands.ButtonAvailability;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALVANIA.Mapping.Revit.Application
{
    internal class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Stays null until CreateRibbonPanelDocumentation runs; the language refresh checks for
        /// that.
        /// </summary>
        private RibbonPanel? _ribbonPanelDocumentation;

        /// <summary>
        /// Keyed by the button id, which is also the resource image name, so the refresh can find a
        /// button by the id it was created with.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        private void SetButtonTextForActiveLanguage()
        {
            // If the mapping button was never added, the indexer throws KeyNotFoundException; the
            // empty catch swallows it after the panel title may already have been updated.
            try
            {
                if (_ribbonPanelDocumentation != null)
                    _ribbonPanelDocumentation.Title = Translation.RevitRibbonPanelNameDocumentation;

                _buttons["valvania.mapping.Mapping"].ItemText = Translation.RevitButtonNameMapping;
                _buttons["valvania.mapping.Mapping"].ToolTip = Translation.RevitButtonTooltipMapping;
            }
            catch (Exception)
            {
            }
        }

        internal void CreateRibbonPanelDocumentation(string tabName)
        {
            // Reuses a panel already on the tab under either its English or Russian title, so the
            // button joins it instead of a second Documentation panel being created.
            _ribbonPanelDocumentation = _application.GetRibbonPanels(tabName).FirstOrDefault(x => x.Name == "Documentation" || x.Name == "Документация");
            if (_ribbonPanelDocumentation == null)
                _ribbonPanelDocumentation = _application.CreateRibbonPanel(tabName, Translation.RevitRibbonPanelNameDocumentation);

            string idButton = string.Empty;
            
            // The id doubles as the image name, so the icons are looked up as
            // "valvania.mapping.Mapping.png" and "valvania.mapping.Mapping_mini.png".
            idButton = "valvania.mapping.Mapping";
            var cmdButtonMapping = CreateButton<MappingCommand, RibbonButtonAvailability>(idButton, Translation.RevitButtonNameMapping, Translation.RevitButtonTooltipMapping, idButton);
            
            if (cmdButtonMapping != null)
            {
                // Dictionary.Add throws on a duplicate key, so a second call on the same instance
                // fails at this point.
                PushButton pushButtonMapping = _ribbonPanelDocumentation.AddItem(cmdButtonMapping) as PushButton;
                if (pushButtonMapping != null)
                    _buttons.Add(idButton, pushButtonMapping);
            }
        }

        /// <summary>
        /// Создает кнопку ревит и определяет для нее команды.
        /// </summary>
        /// <param name="idButton">Наименование кнопки.</param>
        /// <param name="buttonName">Текст кнопки.</param>
        /// <param name="buttonToolTip">Всплывающая подсказка.</param>
        /// <param name="imageName">Имя изображения кнопки.</param>
        /// <typeparam name="T1">Команда для кнопки. Должно быть реализовано как <see cref="IExternalCommand">IExternalCommand</see>.</typeparam>
        /// <typeparam name="T2">Условия при которых кнопка будет доступна. Реализуется как <see cref="IExternalCommandAvailability">IExternalCommandAvailability</see></typeparam>
        /// <returns>Созданная кнопка.</returns>
        private PushButtonData? CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // Revit loads the command by assembly path and full type name, so T1 and T2 must be
            // public types with those names.
            return new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png"),
            };
        }

        private static ImageSource GetImageResource(string name)
        {
            Assembly thisAssembly = typeof(RibbonCreatorService).Assembly;
            string? fullAssemblyName = thisAssembly.GetName().Name;
            // Drops the last five characters of the assembly name to form the resource namespace
            // prefix; a name shorter than five characters makes Remove throw.
            string? assemblyName = fullAssemblyName?.Remove(fullAssemblyName.Length - 5);
            
            Stream? imageStream = thisAssembly.GetManifestResourceStream(assemblyName + ".Resources.Images.ButtonImages." + name);
            // A missing icon is fatal here, so both the large and the mini image must be embedded
            // for every button id.
            if (imageStream == null) throw new Exception(assemblyName + ".Resources.Images.ButtonImages." + name + " not found");

            return BitmapFrame.Create(imageStream);
        }
    }
}
