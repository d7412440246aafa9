/*
 * Builds a Revit ribbon panel of filter commands and keeps a name-keyed map of the buttons it
 * places. CreateRibbonPanelFilters prepares the button data through CreateButton. It stacks an add
 * pulldown, a copy button and a delete pulldown on the panel, then fills both pulldowns with their
 * push buttons. CreateButton ties each button to a command type and an availability type, and
 * loads its large and small icons through GetImageResource. GetImageResource reads those icons
 * from this assembly's embedded resources.
 */
using Autodesk.Revit.UI;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;
using System;
using System.Collections.Generic;
using VALVANIA.Filters.BLL.Services.Localization.Resx;


namespace VALVANIA.Filters.Revit.Application
{
    /// <summary>
    /// Holds the host application used to create the panel and the dictionary that collects every
    /// ribbon item placed on it.
    /// </summary>
    public class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private RibbonPanel _ribbonPanelFilters;
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// Метод создания RibbonPanel фильтров
        /// </summary>
        internal void CreateRibbonPanelFilters(string tabName)
        {
            // With this overload, the tab named by tabName must already exist, or the host
            // throws.
            _ribbonPanelFilters = _application.CreateRibbonPanel(tabName, Strings.RibbonPanelFilters);

            /*Add filters*/
            var idConfigFilter = "valvania.filters.FilterConfiguration";
            // The button id also serves as the icon base name, so
            // "valvania.filters.FilterConfiguration" loads
            // "valvania.filters.FilterConfiguration.png" as the large image and
            // "valvania.filters.FilterConfiguration_mini.png" as the small one.
            var filterConfigurationButton = CreateButton<FilterConfigurationCommand, RibbonButtonAvailability>(idConfigFilter, Strings.RibbonButtonAddConfiguredFilter, Strings.RevitButtonTooltipAddConfiguredFilter, idConfigFilter);

            var idUniqueRunFilter = "valvania.filters.AddUniqueRunFilter";
            var buttonUniqueRunFilter = CreateButton<AddUniqueRunFilterCommand, RibbonButtonAvailability>(idUniqueRunFilter, Strings.RibbonButtonAddUniqueRunFilter, Strings.RevitButtonTooltipAddUniqueRunFilter, idUniqueRunFilter);

            var idNotFoundFilter = "valvania.filters.AddNotFoundFilter";
            var filterNotFoundButton = CreateButton<AddNotFoundFilterCommand, RibbonButtonAvailability>(idNotFoundFilter, Strings.RibbonButtonAddNotFoundFilter, Strings.RevitButtonTooltipAddNotFoundFilter, idNotFoundFilter);

            // The pulldown takes its own icons by explicit resource name, since it has no command
            // of its own.
            var addPulldownButtonData = new PulldownButtonData("addPulldown", Strings.RibbonPulldownButtonCreateFilters)
            {
                LargeImage = GetImageResource("valvania.filters.FilterPulldown.png"),
                Image = GetImageResource("valvania.filters.FilterPulldown_mini.png"),
                ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters
            };


            /*------*/

            /*Delete filters*/
            var idConfigFilterDelete = "valvania.filters.DeleteConfiguredFilters";
            var configuredFilterButtonDelete = CreateButton<DeleteConfiguredFiltersCommand, RibbonButtonAvailability>(idConfigFilterDelete, Strings.RibbonButtonRemoveConfiguredFilter, Strings.RevitButtonTooltipRemoveConfiguredFilter, idConfigFilterDelete);

            var idUniqueRunFilterDelete = "valvania.filters.DeleteUniqueRunFilters";
            var uniqueRunFilterButtonDelete = CreateButton<DeleteUniqueRunFiltersCommand, RibbonButtonAvailability>(idUniqueRunFilterDelete, Strings.RibbonButtonRemoveUniqueRunFilter, Strings.RevitButtonTooltipRemoveUniqueRunFilter, idUniqueRunFilterDelete);

            var idNotFoundFilterDelete = "valvania.filters.DeleteNotFoundRunFilters";
            var notFoundRunFilterButtonDelete = CreateButton<DeleteNotFoundRunFiltersCommand, RibbonButtonAvailability>(idNotFoundFilterDelete, Strings.RibbonButtonRemoveNotFoundFilter, Strings.RevitButtonTooltipRemoveNotFoundFilter, idNotFoundFilterDelete);


            // Reuses the icons already loaded into the delete-configured button data, so that
            // button data must be built before this pulldown.
            var deletePulldownButtonData = new PulldownButtonData("deletePulldown", Strings.RibbonPulldownButtonRemoveFilters)
            {
                LargeImage = configuredFilterButtonDelete.LargeImage,
                Image = configuredFilterButtonDelete.Image,
                ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters
            };



            /*------*/

            var idCopyFilter = "valvania.filters.CopyFilter";
            var copyFilterButtonData = CreateButton<CopyFilterCommand, RibbonButtonAvailability>(idCopyFilter, Strings.RibbonButtonCopyFilter, Strings.RevitButtonTooltipCopyFilter, idCopyFilter);

            // The returned list keeps the order of the arguments: index 0 is the add pulldown, 1
            // is the copy button and 2 is the delete pulldown.
            var pullDownMenus = _ribbonPanelFilters.AddStackedItems(addPulldownButtonData, copyFilterButtonData, deletePulldownButtonData);

            var addPulldown = pullDownMenus[0] as PulldownButton;
            var deletePulldown = pullDownMenus[2] as PulldownButton;

            // Each child button is appended to the same list, so the loop below registers all nine
            // items: three stacked items plus six pulldown entries.
            pullDownMenus.Add(addPulldown.AddPushButton(filterConfigurationButton));
            pullDownMenus.Add(addPulldown.AddPushButton(buttonUniqueRunFilter));
            pullDownMenus.Add(addPulldown.AddPushButton(filterNotFoundButton));

            pullDownMenus.Add(deletePulldown.AddPushButton(configuredFilterButtonDelete));
            pullDownMenus.Add(deletePulldown.AddPushButton(uniqueRunFilterButtonDelete));
            pullDownMenus.Add(deletePulldown.AddPushButton(notFoundRunFilterButtonDelete));

            /*add button link*/
            using (var enumerator = pullDownMenus.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var ribbonItem = enumerator.Current;
                    // Items are keyed by their internal names, which are the button ids plus
                    // "addPulldown" and "deletePulldown". Dictionary.Add throws on a repeated key,
                    // so running this method twice on the same instance fails here.
                    _buttons.Add(ribbonItem.Name, ribbonItem as RibbonButton);
                }
            }
        }


        /// <summary>
        /// Метод создания кноки
        /// </summary>
        /// <param name="idButton">id</param>
        /// <param name="buttonName">Название командной кнопки</param>
        /// <param name="buttonToolTip">Короткое описание кнопки</param>
        /// <param name="imageName">Имя файла иконки</param>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName)
            where T1 : IExternalCommand
            where T2 : IExternalCommandAvailability
        {
            // Revit starts the command through reflection, using the assembly file path and the
            // full type name of T1.
            var buttonData = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png")
            };
            // Returns data only. The button exists on the ribbon once the caller adds this data to
            // a panel or pulldown.
            return buttonData;
        }

        /// <summary>
        /// Изображение иконки из ресурсов сборки
        /// </summary>
        /// <param name="resourceName">Имя ресурса</param>
        private static System.Windows.Media.ImageSource GetImageResource(string resourceName)
        {
            var assemblyImage = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assemblyImage.GetName().Name;

            // Removes the last five characters of the assembly name to form the resource prefix.
            // For an assembly named "Abcdefghij" and "x.png", the lookup is
            // "Abcde.Resources.Images.ButtonImages.x.png". A name shorter than five characters
            // makes Remove throw.
            var resourceStream = assemblyImage.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{resourceName}");

            // A missing icon stops ribbon creation with an exception that shows the full resource
            // name it tried.
            if (resourceStream == null)
                throw new Exception($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{resourceName} not found");

            // Decodes the embedded stream into a WPF image that the ribbon button can use as its
            // icon.
            return System.Windows.Media.Imaging.BitmapFrame.Create(resourceStream);
        }
    }
}
