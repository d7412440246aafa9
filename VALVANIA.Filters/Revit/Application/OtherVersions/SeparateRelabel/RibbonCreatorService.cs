/*
 * Builds the plugin's Revit ribbon panel and later rewrites its captions for a new language.
 * CreateRibbonPanelFilters reuses or creates the panel and turns each command into push-button
 * data through CreateButton, which loads embedded icons through GetImageResource. It then stacks
 * two pulldowns around a copy button and records every resulting ribbon item in _buttons under its
 * name. UpdateRibbonTexts looks those items up by the same names to reset their text and tooltips
 * from Strings, so it only has an effect after the panel has been built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Filters.Revit.Application
{
    /// <summary>
    /// Keeps the panel and its items between the build step and later text refreshes.
    /// </summary>
    public class RibbonCreatorService
    {
        /// <summary>
        /// Host application, used to find or create the ribbon panel on the given tab.
        /// </summary>
        private readonly UIControlledApplication _application;
        /// <summary>
        /// Stays null until CreateRibbonPanelFilters runs, and UpdateRibbonTexts checks for that
        /// before setting the title.
        /// </summary>
        private RibbonPanel _ribbonPanelFilters;
        /// <summary>
        /// Maps each ribbon item's Name to the item so its captions can be changed later. The key
        /// is either a button id or "addPulldown"/"deletePulldown".
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        /// <summary>
        /// Создает главное меню плагина.
        /// </summary>
        /// <param name="tabName">Вкладка, на которой размещается панель плагина.</param>
        public void CreateRibbonPanelFilters(string tabName)
        {
            // A panel already on the tab under either name is reused, so a panel created earlier
            // in the other language is found again rather than duplicated.
            _ribbonPanelFilters = _application.GetRibbonPanels(tabName).FirstOrDefault(a => a.Name == "Filters" || a.Name == "Фильтры");
            if (_ribbonPanelFilters == null)
            {
                _ribbonPanelFilters = _application.CreateRibbonPanel(tabName, Strings.RibbonPanelFilters);
            }
            var buttonIdName = string.Empty;
            // Each id does three jobs: it is the button's internal name, its later key in
            // _buttons, and the base of its two icon resource names.
            buttonIdName = "valvania.filters.FilterConfiguration";
            var addConfiguredFilterButton = CreateButton<FilterConfigurationCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonAddConfiguredFilter, Strings.RevitButtonTooltipAddConfiguredFilter, buttonIdName);

            buttonIdName = "valvania.filters.AddUniqueRunFilter";
            var addUniqueRunFilterButton = CreateButton<AddUniqueRunFilterCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonAddUniqueRunFilter, Strings.RevitButtonTooltipAddUniqueRunFilter, buttonIdName);

            buttonIdName = "valvania.filters.AddNotFoundFilter";
            var addNotFoundFilterButton = CreateButton<AddNotFoundFilterCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonAddNotFoundFilter, Strings.RevitButtonTooltipAddNotFoundFilter, buttonIdName);

            // The add pulldown has its own icons, while the delete pulldown below borrows the
            // images already loaded for the delete-configured button.
            var addPulldownButton = new PulldownButtonData("addPulldown", Strings.RibbonPulldownButtonCreateFilters) { LargeImage = GetImageResource("valvania.filters.FilterPulldown.png"), Image = GetImageResource("valvania.filters.FilterPulldown_mini.png"), ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters };

            buttonIdName = "valvania.filters.DeleteConfiguredFilters";
            var deleteFilterConfigurationButton = CreateButton<DeleteConfiguredFiltersCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonRemoveConfiguredFilter, Strings.RevitButtonTooltipRemoveConfiguredFilter, buttonIdName);

            buttonIdName = "valvania.filters.DeleteUniqueRunFilters";
            var deleteUniqueRunFilterButton = CreateButton<DeleteUniqueRunFiltersCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonRemoveUniqueRunFilter, Strings.RevitButtonTooltipRemoveUniqueRunFilter, buttonIdName);

            buttonIdName = "valvania.filters.DeleteNotFoundRunFilters";
            var deleteNotFoundRunFiltersButton = CreateButton<DeleteNotFoundRunFiltersCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonRemoveNotFoundFilter, Strings.RevitButtonTooltipRemoveNotFoundFilter, buttonIdName);

            var deletePulldownButton = new PulldownButtonData("deletePulldown", Strings.RibbonPulldownButtonRemoveFilters) { LargeImage = deleteFilterConfigurationButton.LargeImage, Image = deleteFilterConfigurationButton.Image, ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters };

            buttonIdName = "valvania.filters.CopyFilter";
            var copyFilterButton = CreateButton<CopyFilterCommand, RibbonButtonAvailability>(buttonIdName, Strings.RibbonButtonCopyFilter, Strings.RevitButtonTooltipCopyFilter, buttonIdName);

            // The order fixes the indexes read next: 0 is the add pulldown, 1 the copy button and
            // 2 the delete pulldown.
            var filterItems = _ribbonPanelFilters.AddStackedItems(addPulldownButton,copyFilterButton,deletePulldownButton);

            var addPulldown = filterItems[0] as PulldownButton;
            var deletePulldown = filterItems[2] as PulldownButton;

            // Sub-buttons are appended to the same list so the loop below registers them too,
            // giving nine entries: three stacked items plus six pulldown members.
            filterItems.Add(addPulldown.AddPushButton(addConfiguredFilterButton));
            filterItems.Add(addPulldown.AddPushButton(addUniqueRunFilterButton));
            filterItems.Add(addPulldown.AddPushButton(addNotFoundFilterButton));

            filterItems.Add(deletePulldown.AddPushButton(deleteFilterConfigurationButton));
            filterItems.Add(deletePulldown.AddPushButton(deleteUniqueRunFilterButton));
            filterItems.Add(deletePulldown.AddPushButton(deleteNotFoundRunFiltersButton));

            foreach (var item in filterItems)
            {
                // Dictionary.Add throws on a name already present, so this registration expects
                // _buttons not to hold these names yet.
                _buttons.Add(item.Name, item as RibbonButton);
            }
        }

        /// <summary>
        /// Обновляет подписи панели и кнопок плагина в соответствии с текущей локализацией.
        /// </summary>
        public void UpdateRibbonTexts()
        {
            // Any exception stops the remaining assignments and is discarded by the empty catch.
            // One example is a KeyNotFoundException when the items were never registered.
            try
            {
                // The panel is null if the build step never ran.
                if(_ribbonPanelFilters!=null)
                {
                    _ribbonPanelFilters.Title = Strings.RibbonPanelFilters;
                }

                // Strings is read again here, so the values follow whatever culture is current at
                // the time of the call.
                _buttons["addPulldown"].ItemText = Strings.RibbonPulldownButtonCreateFilters;
                _buttons["addPulldown"].ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters;
                _buttons["deletePulldown"].ItemText = Strings.RibbonPulldownButtonRemoveFilters;
                _buttons["deletePulldown"].ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters;
                _buttons["valvania.filters.FilterConfiguration"].ItemText = Strings.RibbonButtonAddConfiguredFilter;
                _buttons["valvania.filters.FilterConfiguration"].ToolTip = Strings.RevitButtonTooltipAddConfiguredFilter;
                _buttons["valvania.filters.AddUniqueRunFilter"].ItemText = Strings.RibbonButtonAddUniqueRunFilter;
                _buttons["valvania.filters.AddUniqueRunFilter"].ToolTip = Strings.RevitButtonTooltipAddUniqueRunFilter;
                _buttons["valvania.filters.AddNotFoundFilter"].ItemText = Strings.RibbonButtonAddNotFoundFilter;
                _buttons["valvania.filters.AddNotFoundFilter"].ToolTip = Strings.RevitButtonTooltipAddNotFoundFilter;
                _buttons["valvania.filters.DeleteConfiguredFilters"].ItemText = Strings.RibbonButtonRemoveConfiguredFilter;
                _buttons["valvania.filters.DeleteConfiguredFilters"].ToolTip = Strings.RevitButtonTooltipRemoveConfiguredFilter;
                _buttons["valvania.filters.DeleteUniqueRunFilters"].ItemText = Strings.RibbonButtonRemoveUniqueRunFilter;
                _buttons["valvania.filters.DeleteUniqueRunFilters"].ToolTip = Strings.RevitButtonTooltipRemoveUniqueRunFilter;
                _buttons["valvania.filters.DeleteNotFoundRunFilters"].ItemText = Strings.RibbonButtonRemoveNotFoundFilter;
                _buttons["valvania.filters.DeleteNotFoundRunFilters"].ToolTip = Strings.RevitButtonTooltipRemoveNotFoundFilter;
                _buttons["valvania.filters.CopyFilter"].ItemText = Strings.RibbonButtonCopyFilter;
                _buttons["valvania.filters.CopyFilter"].ToolTip = Strings.RevitButtonTooltipCopyFilter;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads an embedded image from this assembly's manifest resources and decodes it into a
        /// WPF image source.
        /// </summary>
        private static ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // The resource prefix is the assembly name with its last five characters removed. For
            // a name "Foo.Bar.Xyz12" (13 characters), the request becomes
            // "Foo.Bar.Resources.Images.ButtonImages.<imageName>". A name shorter than five
            // characters makes Remove throw.
            var imageStream = assembly.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length-5)}.Resources.Images.ButtonImages.{imageName}");

            // A missing resource raises an exception that names the full resource path. It
            // propagates out of CreateRibbonPanelFilters and aborts the build.
            if (imageStream != null)
                return BitmapFrame.Create(imageStream);
            else 
                throw new Exception($"{assemblyName?.Remove(assemblyName.Length -5)}.Resources.Images.ButtonImages.{imageName} not found");
        }

        /// <summary>
        /// Binds the button to command type T1 by its assembly path and full class name, and to
        /// availability type T2 by its full class name, so Revit can create both. The icons come
        /// from imageName plus ".png" for the large image and "_mini.png" for the small one.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string id, string name, string toolTip, string imageName) where T1 : IExternalCommand where T2 : IExternalCommandAvailability => new PushButtonData(id, name, (typeof(T1)).Assembly.Location, typeof(T1).FullName) { ToolTip = toolTip, AvailabilityClassName = typeof(T2).FullName, LargeImage = GetImageResource($"{imageName}.png"), Image = GetImageResource($"{imageName}_mini.png") };
    }
}
