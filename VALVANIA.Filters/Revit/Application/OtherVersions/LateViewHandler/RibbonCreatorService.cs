/*
 * Builds a Revit ribbon panel holding three stacked controls: a pulldown of three add-filter
 * commands, a copy-filter push button, and a pulldown of three delete-filter commands.
 * CreateRibbonPanelFilters assembles the button data through CreateButton, which loads images
 * through GetImageResource. It then records every created item in _buttons, keyed by its internal
 * name. UpdateRibbonLocalization later reads those same keys to reapply texts and tooltips from
 * the Strings resources. It therefore only has an effect after the panel has been built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VALVANIA.Filters.Revit.Application
{
    public class RibbonCreatorService
    {
        private readonly UIControlledApplication _application;
        /// <summary>
        /// Maps each ribbon item's internal name (the idButton strings plus "addPulldown" and
        /// "deletePulldown") to its button. UpdateRibbonLocalization relies on these exact keys.
        /// </summary>
        private readonly Dictionary<string, RibbonButton> _buttons;
        /// <summary>
        /// Holds the panel found or created by CreateRibbonPanelFilters. It stays null until then,
        /// which UpdateRibbonLocalization checks before retitling.
        /// </summary>
        private RibbonPanel _ribbonPanelFilters;

        public void CreateRibbon(string tabName)
        {
            CreateRibbonPanelFilters(tabName);
        }
        
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this can run only once per _buttons
        /// instance; a second call fails on the first repeated name.
        /// </summary>
        public void CreateRibbonPanelFilters(string tabName)
        {
            // Matches the panel by either its English or Russian title, so a panel already created
            // under either language is reused instead of a second one being added.
            _ribbonPanelFilters = _application.GetRibbonPanels(tabName)
                                              .FirstOrDefault(panel => panel.Name == "Filters" || panel.Name == "Фильтры");

            if (_ribbonPanelFilters == null)
                _ribbonPanelFilters = _application.CreateRibbonPanel(tabName, Strings.RibbonPanelFilters);

            // Each idButton value serves as the button's internal name, its _buttons key and its
            // image file stem. For example "valvania.filters.CopyFilter" loads
            // "valvania.filters.CopyFilter.png" and "valvania.filters.CopyFilter_mini.png".
            var idButton = string.Empty;

            idButton = "valvania.filters.FilterConfiguration";

            var buttonAddFilterData = CreateButton<FilterConfigurationCommand, RibbonButtonAvailability>(
                                                                    idButton, 
                                                                    Strings.RibbonButtonAddConfiguredFilter,
                                                                    Strings.RevitButtonTooltipAddConfiguredFilter,
                                                                    idButton);

            idButton = "valvania.filters.AddUniqueRunFilter";

            var buttonAddUniqueRunFilterData = CreateButton<AddUniqueRunFilterCommand, RibbonButtonAvailability>(
                                                                idButton, 
                                                                Strings.RibbonButtonAddUniqueRunFilter, 
                                                                Strings.RevitButtonTooltipAddUniqueRunFilter,
                                                                idButton);

            idButton = "valvania.filters.AddNotFoundFilter";

            var buttonAddNotFoundRunFilterData = CreateButton<AddNotFoundFilterCommand, RibbonButtonAvailability>(
                                                                    idButton, 
                                                                    Strings.RibbonButtonAddNotFoundFilter, 
                                                                    Strings.RevitButtonTooltipAddNotFoundFilter,
                                                                    idButton);
            
            // The add pulldown has its own images. The delete pulldown below borrows the images of
            // the DeleteConfiguredFilters button instead.
            var bAddFilterPulldownButtonData = new PulldownButtonData("addPulldown", Strings.RibbonPulldownButtonCreateFilters)
                                                                            {
                                                                                LargeImage = GetImageResource("valvania.filters.FilterPulldown.png"),
                                                                                Image = GetImageResource("valvania.filters.FilterPulldown_mini.png"),
                                                                                ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters,
                                                                            };

            idButton = "valvania.filters.DeleteConfiguredFilters";
            var buttonDeleteFilterData = CreateButton<DeleteConfiguredFiltersCommand, RibbonButtonAvailability>(
                                                                    idButton, 
                                                                    Strings.RibbonButtonRemoveConfiguredFilter, 
                                                                    Strings.RevitButtonTooltipRemoveConfiguredFilter,
                                                                    idButton);

            idButton = "valvania.filters.DeleteUniqueRunFilters";
            var buttonDeleteUniqueRunFilterData = CreateButton<DeleteUniqueRunFiltersCommand, RibbonButtonAvailability>(
                                                                    idButton, 
                                                                    Strings.RibbonButtonRemoveUniqueRunFilter,
                                                                    Strings.RevitButtonTooltipRemoveUniqueRunFilter,
                                                                    idButton);
            idButton = "valvania.filters.DeleteNotFoundRunFilters";
            var buttonDeleteNotFoundRunFilterData = CreateButton<DeleteNotFoundRunFiltersCommand, RibbonButtonAvailability>(
                                                                    idButton, 
                                                                    Strings.RibbonButtonRemoveNotFoundFilter,
                                                                    Strings.RevitButtonTooltipRemoveNotFoundFilter,
                                                                    idButton);

            // Reads LargeImage and Image from buttonDeleteFilterData, so that button's data must
            // be created before this point.
            var bDeleteFilterPulldownButtonData = new PulldownButtonData("deletePulldown", Strings.RibbonPulldownButtonRemoveFilters)
                                                {
                                                    LargeImage = buttonDeleteFilterData.LargeImage,
                                                    Image = buttonDeleteFilterData.Image,
                                                    ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters,
                                                };

            idButton = "valvania.filters.CopyFilter";

            var buttonCopyFilterData = CreateButton<CopyFilterCommand, RibbonButtonAvailability>(
                                                                idButton, 
                                                                Strings.RibbonButtonCopyFilter, 
                                                                Strings.RevitButtonTooltipCopyFilter,
                                                                idButton);

            // The returned list keeps the argument order: index 0 is the add pulldown, 1 the copy
            // button and 2 the delete pulldown. The casts below rely on that order.
            var ribbonItems = _ribbonPanelFilters.AddStackedItems(bAddFilterPulldownButtonData, buttonCopyFilterData, bDeleteFilterPulldownButtonData);

            var addPulldown = ribbonItems[0] as PulldownButton;
            var deletePulldown = ribbonItems[2] as PulldownButton;

            // Child buttons can only be attached after the pulldowns exist on the panel. Appending
            // them to ribbonItems makes the loop below register all nine items, not just the three
            // stacked ones.
            ribbonItems.Add(addPulldown.AddPushButton(buttonAddFilterData));
            ribbonItems.Add(addPulldown.AddPushButton(buttonAddUniqueRunFilterData));
            ribbonItems.Add(addPulldown.AddPushButton(buttonAddNotFoundRunFilterData));
            ribbonItems.Add(deletePulldown.AddPushButton(buttonDeleteFilterData));
            ribbonItems.Add(deletePulldown.AddPushButton(buttonDeleteUniqueRunFilterData));
            ribbonItems.Add(deletePulldown.AddPushButton(buttonDeleteNotFoundRunFilterData));

            foreach (var ribbonItem in ribbonItems)
            {
                // Pulldown and push buttons both derive from RibbonButton, so the cast keeps each
                // item under its internal Name.
                _buttons.Add(ribbonItem.Name, ribbonItem as RibbonButton);
            }
        }

        /// <summary>
        /// Reassigns each visible text and tooltip from Strings, so the ribbon picks up whatever
        /// culture the resources now resolve to.
        /// </summary>
        public void UpdateRibbonLocalization()
        {
            // The catch swallows every exception, including KeyNotFoundException when
            // CreateRibbonPanelFilters has not run. Assignments after the first failing one are
            // skipped silently.
            try
            {
                // The panel title is guarded separately because _ribbonPanelFilters is null before
                // the panel is built.
                if (_ribbonPanelFilters != null)
                    _ribbonPanelFilters.Title = Strings.RibbonPanelFilters;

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
        /// T1 is the command class Revit runs on click, and T2 is the class Revit asks whether the
        /// button is enabled. Revit finds both through the type names and the assembly path passed
        /// here.
        /// </summary>
        private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip, string imageName) 
                                        where T1 : IExternalCommand 
                                        where T2 : IExternalCommandAvailability
        {
            // Revit loads the command from T1's assembly file on disk by its full type name. T1
            // must therefore be a public type in an assembly that has a file Location.
            var buttonData = new PushButtonData(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
                                    {
                                        ToolTip = buttonToolTip,
                                        AvailabilityClassName = typeof(T2).FullName
                                    };
                                    
            // The same imageName stem gives the large icon and, with a "_mini" suffix, the small
            // one. A missing file for either throws from GetImageResource and aborts the whole
            // ribbon build.
            buttonData.LargeImage = GetImageResource(imageName + ".png");
            buttonData.Image = GetImageResource(imageName + "_mini.png");
            return buttonData;
        }

        /// <summary>
        /// Resolves images from resources embedded in this class's own assembly, never from disk.
        /// </summary>
        private static ImageSource GetImageResource(string imageName)
        {
            var assemblyExecutable = typeof(RibbonCreatorService).Assembly;
            var assemblyName = assemblyExecutable.GetName().Name;
            // Drops the last five characters of the assembly name to get the resource namespace;
            // for example "Plugin.Abcde" gives "Plugin". A name shorter than five characters makes
            // Remove throw ArgumentOutOfRangeException.
            var resourcePrefix = assemblyName.Remove(assemblyName.Length - 5);
            // Manifest resource names are namespace-qualified with dots. The lookup therefore
            // becomes prefix + ".Resources.Images.ButtonImages." + file name, and it must match
            // the embedded name exactly.
            var stream = assemblyExecutable.GetManifestResourceStream($"{resourcePrefix}.Resources.Images.ButtonImages.{imageName}");

            // GetManifestResourceStream returns null rather than throwing when the name is absent.
            // This check turns that into an exception that names the full resource path it looked
            // for.
            if (stream == null)
            {
                throw new Exception($"{resourcePrefix}.Resources.Images.ButtonImages.{imageName} not found");
            }

            // Decodes the stream into a WPF frame usable as the button's ImageSource. The stream
            // is not disposed here.
            return BitmapFrame.Create(stream);
        }
    }
}
