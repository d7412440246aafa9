/*
 * Builds a Revit ribbon panel of filter commands and keeps its texts in step with the localized
 * strings. CreateRibbonPanelFilters either reuses a panel already on the tab, refreshing its
 * texts, or creates a new one. A new panel holds a stacked add pulldown, copy button and delete
 * pulldown, with three push buttons in each pulldown. Each button's data comes from CreateButton,
 * which binds a command and an availability class by type name and loads two embedded images
 * through GetImageResource. Created items are stored in _buttons by name, and UpdateRibbonTexts,
 * also run by the language-change handler, rewrites their titles and tooltips from Strings through
 * those names.
 */
using Autodesk.Revit.UI;
using VALVANIA.Filters.Revit.Commands;
using VALVANIA.Filters.Revit.Commands.ButtonAvailability;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.BLL.Contracts.Enums;

namespace VALVANIA.Filters.Revit.Application;

/// <summary>
///     Класс, для работы с лентой в Revit
/// </summary>
public class RibbonCreatorService
{
    #region Variables

    /// <summary>
    ///     Панель фильтров на ленте в Revit
    /// </summary>
    private RibbonPanel _ribbonPanelFilters;
    /// <summary>
    ///     Приложение Revit
    /// </summary>
    private readonly UIControlledApplication _application;
    /// <summary>
    ///     Словарь кнопок на ленте
    /// </summary>
    private readonly Dictionary<string, RibbonButton> _buttons;
    #endregion

    #region Constructors

    /// <summary>
    ///     Конструктор сервиса ленты
    /// </summary>
    /// <param name="application">Приложение Revit</param>
    public RibbonCreatorService(UIControlledApplication application)
    {
        _application = application;
        // Keyed by ribbon item name ("addPulldown", "deletePulldown" and the idButton strings);
        // UpdateRibbonTexts looks buttons up by exactly these keys.
        _buttons = new Dictionary<string, RibbonButton>();
    }

    #endregion

    #region Methods

    /// <summary>
    ///     Обработчик смены языка: переименовывает панель и кнопки
    /// </summary>
    public void EventAggregator_OnUpdateLanguage(object sender, Language language)
    {
        // The language argument is not read; every text is taken again from Strings, so the
        // handler only refreshes what is already registered.
        UpdateRibbonTexts();
    }

    /// <summary>
    ///     Метод создаёт ленту всех элементов фильтров
    /// </summary>
    /// <param name="tabName">Название вкладки на ленте в Revit</param>
    public void CreateRibbonPanelFilters(string tabName)
    {
        // The panel is matched by either title, so a panel created earlier under the other
        // language is still found on the tab.
        _ribbonPanelFilters = _application.GetRibbonPanels(tabName)
            .FirstOrDefault(currentRibbonPanel =>
                currentRibbonPanel.Name == "Filters" || currentRibbonPanel.Name == "Фильтры");

        // On this path no buttons are created or added to _buttons, so calling this method twice
        // on one instance cannot add duplicate keys to the dictionary.
        if (_ribbonPanelFilters is not null)
        {
            UpdateRibbonTexts();

            return;
        }

        // The title comes from Strings.RibbonPanelFilters, so the reuse lookup above finds this
        // panel only while that string is "Filters" or "Фильтры".
        _ribbonPanelFilters = _application.CreateRibbonPanel(tabName, Strings.RibbonPanelFilters);

        // Each idButton value serves as the button's internal name, its _buttons key and the base
        // name of its two image resources.
        var idButton = string.Empty;

        // Добавление фильтра в проект
        idButton = "valvania.filters.FilterConfiguration";
        // With imageName equal to idButton, the images loaded here are
        // "valvania.filters.FilterConfiguration.png" and
        // "valvania.filters.FilterConfiguration_mini.png"; a missing resource throws and stops the
        // panel build at this point.
        var addConfiguredFilter =
            CreateButton<FilterConfigurationCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonAddConfiguredFilter, Strings.RevitButtonTooltipAddConfiguredFilter, idButton);

        // Добавление фильтра проходов в проект
        idButton = "valvania.filters.AddUniqueRunFilter";
        var addUniqueRunFilter =
            CreateButton<AddUniqueRunFilterCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonAddUniqueRunFilter, Strings.RevitButtonTooltipAddUniqueRunFilter, idButton);

        // Добавление фильтра элементов не включенных в семейства в проект
        idButton = "valvania.filters.AddNotFoundFilter";
        var addNotFoundFilter =
            CreateButton<AddNotFoundFilterCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonAddNotFoundFilter, Strings.RevitButtonTooltipAddNotFoundFilter, idButton);

        // Выпадающий список добавления фильтров
#pragma warning disable CA2000
        PulldownButtonData pulldownAdd = new("addPulldown", Strings.RibbonPulldownButtonCreateFilters)
        {
            LargeImage = GetImageResource("valvania.filters.FilterPulldown.png"),
            Image = GetImageResource("valvania.filters.FilterPulldown_mini.png"),
            ToolTip = Strings.RibbonPulldownButtonTooltipCreateFilters
        };
#pragma warning restore CA2000

        // Удаление фильтра
        idButton = "valvania.filters.DeleteConfiguredFilters";
        // This button's images are also given to the delete pulldown below, so the two share one
        // icon pair.
        var buttonDataDeleteConfigured =
            CreateButton<DeleteConfiguredFiltersCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonRemoveConfiguredFilter, Strings.RevitButtonTooltipRemoveConfiguredFilter, idButton);

        // Удаление фильтров проходов
        idButton = "valvania.filters.DeleteUniqueRunFilters";
        var deleteUniqueRunFilter =
            CreateButton<DeleteUniqueRunFiltersCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonRemoveUniqueRunFilter, Strings.RevitButtonTooltipRemoveUniqueRunFilter, idButton);

        // Удаление фильтра элементов не включенных в семейства
        idButton = "valvania.filters.DeleteNotFoundRunFilters";
        var deleteNotFoundFilter =
            CreateButton<DeleteNotFoundRunFiltersCommand, RibbonButtonAvailability>(idButton,
                Strings.RibbonButtonRemoveNotFoundFilter, Strings.RevitButtonTooltipRemoveNotFoundFilter, idButton);

        // Выпадающий список удаления фильтров
#pragma warning disable CA2000
        PulldownButtonData pulldownDelete = new("deletePulldown", Strings.RibbonPulldownButtonRemoveFilters)
        {
            LargeImage = buttonDataDeleteConfigured.LargeImage,
            Image = buttonDataDeleteConfigured.Image,
            ToolTip = Strings.RibbonPulldownButtonTooltipRemoveFilters
        };
#pragma warning restore CA2000

        // Копирование фильтра
        idButton = "valvania.filters.CopyFilter";
        var buttonDataCopyFilter =
            CreateButton<CopyFilterCommand, RibbonButtonAvailability>(idButton, Strings.RibbonButtonCopyFilter,
                Strings.RevitButtonTooltipCopyFilter, idButton);

        // The three items are stacked in this order, which makes index 0 the add pulldown and
        // index 2 the delete pulldown in the returned list.
        var listItems = _ribbonPanelFilters.AddStackedItems(pulldownAdd, buttonDataCopyFilter, pulldownDelete);
        var addPullDown = listItems[0] as PulldownButton;
        var deletePullDown = listItems[2] as PulldownButton;

        // Child push buttons are appended to the same list so that the loop below registers them
        // in _buttons together with the stacked items.
        listItems.Add(addPullDown.AddPushButton(addConfiguredFilter));
        listItems.Add(addPullDown.AddPushButton(addUniqueRunFilter));
        listItems.Add(addPullDown.AddPushButton(addNotFoundFilter));
        listItems.Add(deletePullDown.AddPushButton(buttonDataDeleteConfigured));
        listItems.Add(deletePullDown.AddPushButton(deleteUniqueRunFilter));
        listItems.Add(deletePullDown.AddPushButton(deleteNotFoundFilter));

        // Each item is stored under its Name, the first argument of its button data;
        // Dictionary.Add throws if two items share a name, so every id used above must be
        // distinct.
        using var ribbonItem = listItems.GetEnumerator();
        while (ribbonItem.MoveNext())
        {
            RibbonItem currentRibbonItem = ribbonItem.Current;
            _buttons.Add(currentRibbonItem.Name, currentRibbonItem as RibbonButton);
        }
    }

    /// <summary>
    ///     Создание панели с кнопкой
    /// </summary>
    /// <typeparam name="T1">Класс, который содержит вызов обработчика событий панели</typeparam>
    /// <typeparam name="T2">Класс, который отключает и включает кнопку на ленте в текущем состоянии проекта</typeparam>
    /// <param name="idButton">ID кнопки созданной панели</param>
    /// <param name="buttonName">Название кнопки</param>
    /// <param name="buttonToolTip">TootTip кнопки</param>
    /// <param name="imageName">Изображение кнопки</param>
    /// <returns>Возвращает кнопку созданной панели</returns>
    private PushButtonData CreateButton<T1, T2>(string idButton, string buttonName, string buttonToolTip,
        string imageName)
        where T1 : IExternalCommand
        where T2 : IExternalCommandAvailability
    {
        // Revit loads the command from the assembly file and the full class name given here, and
        // calls the class named by AvailabilityClassName to enable or disable the button for the
        // current state.
        PushButtonData pushButtonData = new(idButton, buttonName, typeof(T1).Assembly.Location, typeof(T1).FullName)
        {
            ToolTip = buttonToolTip,
            AvailabilityClassName = typeof(T2).FullName,
            LargeImage = GetImageResource($"{imageName}.png"),
            Image = GetImageResource($"{imageName}_mini.png")
        };

        return pushButtonData;
    }

    /// <summary>
    ///     Метод переименовывает текст выводимый в интерфейсе Revit
    /// </summary>
    private void UpdateRibbonTexts()
    {
        // A missing key or a null entry aborts the remaining assignments but is swallowed, so
        // texts after the failing line keep their previous values and startup continues.
        try
        {
            // The handler can run before a panel exists, so the title is set only when there is
            // one.
            if (_ribbonPanelFilters is not null)
            {
                _ribbonPanelFilters.Title = Strings.RibbonPanelFilters;
            }

            // The pulldowns are updated through their RibbonButton entries, which works because
            // _buttons stores each pulldown cast to RibbonButton.
            _buttons["addPulldown"].ItemText =
                Strings.RibbonPulldownButtonCreateFilters;
            _buttons["addPulldown"].ToolTip =
                Strings.RibbonPulldownButtonTooltipCreateFilters;
            _buttons["deletePulldown"].ItemText =
                Strings.RibbonPulldownButtonRemoveFilters;
            _buttons["deletePulldown"].ToolTip =
                Strings.RibbonPulldownButtonTooltipRemoveFilters;
            _buttons["valvania.filters.FilterConfiguration"].ItemText =
                Strings.RibbonButtonAddConfiguredFilter;
            _buttons["valvania.filters.FilterConfiguration"].ToolTip =
                Strings.RevitButtonTooltipAddConfiguredFilter;
            _buttons["valvania.filters.AddUniqueRunFilter"].ItemText =
                Strings.RibbonButtonAddUniqueRunFilter;
            _buttons["valvania.filters.AddUniqueRunFilter"].ToolTip =
                Strings.RevitButtonTooltipAddUniqueRunFilter;
            _buttons["valvania.filters.AddNotFoundFilter"].ItemText =
                Strings.RibbonButtonAddNotFoundFilter;
            _buttons["valvania.filters.AddNotFoundFilter"].ToolTip =
                Strings.RevitButtonTooltipAddNotFoundFilter;
            _buttons["valvania.filters.DeleteConfiguredFilters"].ItemText =
                Strings.RibbonButtonRemoveConfiguredFilter;
            _buttons["valvania.filters.DeleteConfiguredFilters"].ToolTip =
                Strings.RevitButtonTooltipRemoveConfiguredFilter;
            _buttons["valvania.filters.DeleteUniqueRunFilters"].ItemText =
                Strings.RibbonButtonRemoveUniqueRunFilter;
            _buttons["valvania.filters.DeleteUniqueRunFilters"].ToolTip =
                Strings.RevitButtonTooltipRemoveUniqueRunFilter;
            _buttons["valvania.filters.DeleteNotFoundRunFilters"].ItemText =
                Strings.RibbonButtonRemoveNotFoundFilter;
            _buttons["valvania.filters.DeleteNotFoundRunFilters"].ToolTip =
                Strings.RevitButtonTooltipRemoveNotFoundFilter;
            _buttons["valvania.filters.CopyFilter"].ItemText =
                Strings.RibbonButtonCopyFilter;
            _buttons["valvania.filters.CopyFilter"].ToolTip =
                Strings.RevitButtonTooltipCopyFilter;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    ///     Получение изображения кнопки
    /// </summary>
    /// <param name="imageName">Имя получаемого изображения</param>
    /// <returns>Возвращает изображение</returns>
    /// <exception cref="Exception">Если не найдено изображения кнопки</exception>
    private static ImageSource GetImageResource(string imageName)
    {
        ImageSource imageSource = null;

        var assembly = typeof(RibbonCreatorService).Assembly;
        // The resource prefix is this assembly's name with its last five characters removed; for a
        // 20-character name the first 15 characters are kept. A name shorter than five characters
        // makes Remove throw.
        var assemblyName = assembly.GetName().Name;
        // Full resource name is prefix + ".Resources.Images.ButtonImages." + imageName, for
        // example prefix + ".Resources.Images.ButtonImages.valvania.filters.CopyFilter_mini.png".
        var stream =
            assembly.GetManifestResourceStream($"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageName}");
        // GetManifestResourceStream returns null when no embedded resource has that exact name,
        // and that case is turned into an exception below.
        if (stream != null)
        {
            imageSource = BitmapFrame.Create(stream);
        }
        else
        {
            // The message carries the full resource name that was searched for, so a misnamed
            // image can be matched against the embedded resource names.
            var errorImage =
                $"{assemblyName?.Remove(assemblyName.Length - 5)}.Resources.Images.ButtonImages.{imageName} not found";
            throw new Exception(errorImage);
        }

        // Reached only when the stream was found, so the returned image is never null.
        return imageSource;
    }

    #endregion
}
