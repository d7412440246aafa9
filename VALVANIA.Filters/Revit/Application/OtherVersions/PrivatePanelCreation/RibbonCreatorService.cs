/*
 * Finds or creates the "Filters" ribbon panel on a Revit tab and fills it with a stack of three
 * items: a pulldown of add commands, a copy button and a pulldown of delete commands. A generic
 * helper builds each push button from a command type and an availability type. Button images come
 * from resources embedded in this assembly. After the panel is built, each ribbon item, including
 * the buttons inside both pulldowns, is recorded in a dictionary keyed by item name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;

namespace VALVANIA.Filters.Revit.Application
{
    public class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        private RibbonPanel _ribbonPanelFilters;
        /// <summary>
        /// Keyed by ribbon item name; Dictionary.Add throws on a repeated key, so each name may be
        /// registered only once per instance.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;

        private void CreateRibbonPanelFilters(string tabName)
        {
            // Matching both the English and the Russian name finds the panel whichever localized
            // name it was given; only when neither exists is a new panel created with the current
            // Strings value.
            _ribbonPanelFilters = _application.GetRibbonPanels(tabName)
                .FirstOrDefault(panel => panel.Name == "Filters" || panel.Name == "Фильтры");
            if (_ribbonPanelFilters == null)
                _ribbonPanelFilters = _application.CreateRibbonPanel(tabName, Strings.RibbonPanelFilters);

            // Each id is passed twice to CreateButton, as the button's internal name and as the
            // image base name, so resources named id + ".png" and id + "_mini.png" must exist.
            string idButton = "valvania.filters.FilterConfiguration";
            PushButtonData filterConfigurationButton = CreateButton<FilterConfigurationCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonAddConfiguredFilter, Strings.RevitButtonTooltipAddConfiguredFilter, idButton);

            idButton = "valvania.filters.AddUniqueRunFilter";
            PushButtonData addUniqueRunFilterButton = CreateButton<AddUniqueRunFilterCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonAddUniqueRunFilter, Strings.RevitButtonTooltipAddUniqueRunFilter, idButton);

            idButton = "valvania.filters.AddNotFoundFilter";
            PushButtonData addNotFoundFilterButton = CreateButton<AddNotFoundFilterCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonAddNotFoundFilter, Strings.RevitButtonTooltipAddNotFoundFilter, idButton);

            PulldownButtonData addPulldownData = new PulldownButtonData("addPulldown", Strings.RibbonPulldownButtonCreateFilters)
            {
                LargeImage = GetImageResource("valvania.filters.FilterPulldown.png"),
                Image = GetImageResource("valvania.filters.FilterPulldown_mini.png"),
                ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters,
            };

            idButton = "valvania.filters.DeleteConfiguredFilters";
            PushButtonData deleteConfiguredFiltersButton = CreateButton<DeleteConfiguredFiltersCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonRemoveConfiguredFilter, Strings.RevitButtonTooltipRemoveConfiguredFilter, idButton);

            idButton = "valvania.filters.DeleteUniqueRunFilters";
            PushButtonData deleteUniqueRunFiltersButton = CreateButton<DeleteUniqueRunFiltersCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonRemoveUniqueRunFilter, Strings.RevitButtonTooltipRemoveUniqueRunFilter, idButton);

            idButton = "valvania.filters.DeleteNotFoundRunFilters";
            PushButtonData deleteNotFoundRunFiltersButton = CreateButton<DeleteNotFoundRunFiltersCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonRemoveNotFoundFilter, Strings.RevitButtonTooltipRemoveNotFoundFilter, idButton);

            // Unlike the add pulldown, this one has no images of its own and shows the same images
            // as the delete-configured-filters button.
            PulldownButtonData deletePulldownData = new PulldownButtonData("deletePulldown", Strings.RibbonPulldownButtonRemoveFilters)
            {
                LargeImage = deleteConfiguredFiltersButton.LargeImage,
                Image = deleteConfiguredFiltersButton.Image,
                ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters,
            };

            idButton = "valvania.filters.CopyFilter";
            PushButtonData copyFilterButton = CreateButton<CopyFilterCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonCopyFilter, Strings.RevitButtonTooltipCopyFilter, idButton);

            // AddStackedItems returns the items in the order passed, so index 0 and index 2 are
            // the pulldowns and index 1 is the copy button.
            IList<RibbonItem> items = _ribbonPanelFilters.AddStackedItems(addPulldownData, copyFilterButton, deletePulldownData);
            PulldownButton addPulldown = items[0] as PulldownButton;
            PulldownButton deletePulldown = items[2] as PulldownButton;

            // Child buttons can only be added through the PulldownButton instances the panel
            // returns, so this happens after stacking; appending them makes the loop register nine
            // items.
            items.Add(addPulldown.AddPushButton(filterConfigurationButton));
            items.Add(addPulldown.AddPushButton(addUniqueRunFilterButton));
            items.Add(addPulldown.AddPushButton(addNotFoundFilterButton));
            items.Add(deletePulldown.AddPushButton(deleteConfiguredFiltersButton));
            items.Add(deletePulldown.AddPushButton(deleteUniqueRunFiltersButton));
            items.Add(deletePulldown.AddPushButton(deleteNotFoundRunFiltersButton));

            // The as cast stores null for any item that is not a RibbonButton.
            foreach (RibbonItem item in items)
                _buttons.Add(item.Name, item as RibbonButton);
        }

        /// <summary>
        /// T1 supplies the assembly path and full class name that the push button data refers to;
        /// T2's full name becomes AvailabilityClassName. The image name gets ".png" for the large
        /// image and "_mini.png" for the small one.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName) where T1 : IExternalCommand where T2 : IExternalCommandAvailability
        {
            PushButtonData data = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
            {
                ToolTip = buttonToolTip,
                AvailabilityClassName = typeof(T2).FullName,
                LargeImage = GetImageResource(imageName + ".png"),
                Image = GetImageResource(imageName + "_mini.png"),
            };
            return data;
        }

        private static ImageSource GetImageResource(string imageName)
        {
            var assembly = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assembly.GetName().Name;
            // The prefix drops the last five characters of the assembly name, so a 12-character
            // name keeps its first 7; a name shorter than five characters makes Remove throw.
            Stream stream = assembly.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageName}");
            // A missing resource throws with the full resource name, which stops the panel build
            // at the first missing image.
            if (stream != null)
                return BitmapFrame.Create(stream);
            else
                throw new Exception($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageName} not found");
        }
    }
}
