/*
 * Puts the plugin's Revit filter operations behind IRevitService, mostly by forwarding to a
 * FilterService built in the constructor. That FilterService shares this class's
 * TransactionBuilder, so its transactions report failures through the same message service. Filter
 * creation is raised through the EventBuilder, and element deletion is raised through the
 * TransactionBuilder. Element picking first looks at the current selection and only prompts the
 * user when nothing is selected, accepting elements through ValidateSelection in both cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Interfaces;
using VALVANIA.Filters.BLL.Services.Localization.Resx;
using VALVANIA.Filters.BLL.Services.Revit.Collectors;
using VALVANIA.Filters.BLL.Services.Revit.Exceptions;
using VALVANIA.Filters.BLL.Services.Revit.Extensions;
using VALVANIA.Filters.BLL.Services.Revit.LocalServices;
using VALVANIA.Filters.BLL.Services.Revit.Selection;
using VALVANIA.Filters.BLL.Services.Revit.Utils;

namespace VALVANIA.Filters.BLL.Services.Revit;

public class RevitService : RevitBase, IRevitService
{
    /// <summary>
    /// Owns the filter logic; most public methods here only forward to it.
    /// </summary>
    private readonly FilterService _filterService;
    private readonly EventBuilder _eventBuilder;
    private readonly TransactionBuilder _transactionBuilder;

    /// <summary>
    /// Ивент для обработки исключений из транзакций
    /// </summary>
    private event EventHandler<Exception> _exceptionHandler;

    /// <summary>
    /// .ctor
    /// </summary>
    public RevitService(UIApplication uIApplication, IMessageService messageService) : base(uIApplication)
    {
        _exceptionHandler = null;
        // Both builders route exceptions to the message service, so failures inside raised
        // functions surface there instead of escaping to the caller.
        _transactionBuilder = new TransactionBuilder(new TransactionEventHandlerService());
        _transactionBuilder.SetGlobalOnExceptionHandler(messageService.ThrowException);
        _eventBuilder = new EventBuilder(new EventHandlerService());
        _eventBuilder.SetGlobalOnExceptionHandler(messageService.ThrowException);
        _filterService = new FilterService(
            uIApplication,
            _transactionBuilder,
            new ColorManagerService(),
            new VisibilityManagerService());
    }

    /// <summary>
    /// Clears the event before subscribing, so only the handler passed last stays attached.
    /// </summary>
    public void SetOnExceptionHandler(EventHandler<Exception> eventHandler)
    {
        _exceptionHandler = null;
        _exceptionHandler += eventHandler;
    }

    public void CopyFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        _filterService.CopyFilters(pluginConfigurations);
    }

    /// <inheritdoc/>
    public string GetUniqueRunIdFromElement(long id)
    {
        Element element = Document.GetElement(id);
        return _filterService.GetRunStringId(element);
    }

    public void CreateUniqueRunFilterTransaction(long id, string runId, ICollection<int> categoryIds)
    {
        // Category ids arrive as plain ints and are cast back to BuiltInCategory values before
        // being passed on.
        Element originalElement = Document.GetElement(id);
        _filterService.CreateUniqueRunFilter(originalElement, runId, categoryIds.Select(x => (BuiltInCategory)x).ToList());
    }

    public void CreateNotFoundFilterTransaction(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        // Looks for the loaded shared parameter whose GUID matches the Name parameter's id. If the
        // project does not contain it, the call fails with that parameter's name before any filter
        // is created.
        CollectorService collector = Document.GetCollector();
        SharedParameterElement element = collector
            .GetElements<SharedParameterElement>()
            .FirstOrDefault(x => x.GuidValue == Guid.Parse(ParameterInfoUtils.Name.ParameterId));

        if (element == null) throw new ParameterFailedToReadException(ParameterInfoUtils.Name.ParameterName);

        // When any configuration has the "DKCH" prefix, an extra exclusive filter is created
        // before the general not-found filter, which is created in every case.
        var isHerculesPlugin = pluginConfigurations.Any(x => x.PluginPrefix == "DKCH");
        if (isHerculesPlugin)
            _filterService.CreateNotFoundHerculesExclusiveFilter(element.Id);

        _filterService.CreateNotFoundFilter(element.Id, pluginConfigurations);
    }

    public void DeleteConfiguredFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        _filterService.DeleteConfiguredFilters(pluginConfigurations);
    }

    public void DeleteUniqueRunFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        _filterService.DeleteUniqueRunFilters(pluginConfigurations);
    }

    public void DeleteNotFoundRunFiltersTransaction(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        _filterService.DeleteNotFoundRunFilters(pluginConfigurations);
    }

    public ICollection<FilterRuleDTO> GetExistingFilters(ICollection<ConfigurationDTO> pluginConfigurations)
    {
        return _filterService.GetExistingFilters(pluginConfigurations, false);
    }

    public void CreateFiltersEvent(ICollection<FilterRuleDTO> filterRules, Action afterLoad = null)
    {
        // afterLoad runs only once CreateFilters has returned without throwing, inside the same
        // raised function.
        _eventBuilder
            .InitializeEvent()
            .SetFunction(
                () =>
                {
                    _filterService.CreateFilters(filterRules);
                    afterLoad?.Invoke();
                    return true;
                })
            .Raise();
    }

    public void DeleteElementsEvent(ICollection<long> ids)
    {
        // The deletion runs inside a transaction titled with the localized delete-elements string.
        // Each long id is wrapped in an ElementId first.
        _transactionBuilder
            .InitializeTransaction(Strings.TransactionDeleteElements)
            .SetFunction(() =>
            {
                Document.Delete(ids.Select(x => new ElementId(x)).ToList());
                return true;
            })
            .Raise();
    }

    public long? PromptSelectElement(ICollection<ConfigurationDTO> configurations)
    {
        // Returns the numeric id of the chosen element, or null when nothing valid was selected or
        // the pick was cancelled.
        return PromptSelectElementId(configurations)?.InvariantValue();
    }

    /// <inheritdoc/>
    public ElementId PromptSelectElementId(ICollection<ConfigurationDTO> configurations)
    {
        Autodesk.Revit.UI.Selection.Selection selection = UIDocument.Selection;
        ICollection<ElementId> selectionIds = selection.GetElementIds();

        // Accepted categories are the union of the categories from all configurations; duplicates
        // do no harm because only Contains is used.
        List<int> categories = configurations.SelectMany(x => x.Categories).ToList();

        // If anything is already selected, the user is never prompted. For example, a selection
        // holding only a duct whose name lacks the "VALVANIA" prefix yields null. When several
        // selected elements pass the checks, the first of them wins.
        if (selectionIds.Count != 0)
        {
            // An element without a category is skipped.
            List<Element> valideSelection = selectionIds
                .Select(x => UIDocument.Document.GetElement(x))
                .Where(x => x.Category is not null && categories.Contains((int)x.Category.Id.InvariantValue()))
                .Where(x => x.IsValidObject)
                .Where(ValidateSelection)
                .ToList();

            return valideSelection.FirstOrDefault()?.Id;
        }

        Reference selElement = null;
        try
        {
            // The prompt filter applies only ValidateSelection and not the configured category
            // list used for the pre-selection branch.
            selElement = selection.PickObject(
                ObjectType.Element,
                new GeneralSelectionFilter(ValidateSelection),
                Strings.SelectTip);
        }
        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
        {
            return null;
        }
        catch (Autodesk.Revit.Exceptions.InvalidOperationException)
        {
            return null;
        }

        return selElement?.ElementId;
    }

    /// <inheritdoc/>
    public ICollection<ParameterDataDTO> GetParametersForFilters(IEnumerable<int> categoryIds)
    {
        // Collects the parameters that can be used in filters for the given categories and copies
        // each one into a DTO, with its id converted to a long.
        var collector = new ParameterCollector(Document, categoryIds.Select(x => (BuiltInCategory)x));
        return collector.GetFilterableParameters()
            .Select(x => new ParameterDataDTO
            {
                Id = ElementIdExtension.InvariantValue(x.Id),
                Name = x.Name,
                Guid = x.Guid,
                IsShared = x.IsShared,
                StorageType = x.StorageType
            })
            .ToList();
    }

    /// <summary>
    /// Метод для проверки выбранного элемента коннектором
    /// </summary>
    /// <param name="element">проверяемый</param>
    /// <returns>да, нет</returns>
    private bool ValidateSelection(Element element)
    {
        // Для кабель-лотков
        if (element is CableTray cableTray)
        {
            // A cable tray qualifies only when its RunId parameter holds a non-empty string.
            var runIdValue = ParameterElementService.GetParameterValue(cableTray, ParameterInfoUtils.RunId)?.ParameterValue as string;
            return runIdValue is not null && !string.IsNullOrEmpty(runIdValue);
        }

        // Для воздуховодов
        if (element is Duct duct)
        {
            // Ducts are matched only by their name prefix.
            return duct.Name.StartsWith("VALVANIA");
        }

        // Проверяем элементы с коннекторами
        if (element is FamilyInstance familyInstance)
        {
            // Fittings qualify only if they carry an MEP model with a connector manager. After
            // that, cable tray fittings need one of two family-name prefixes and duct fittings
            // need the fitting prefix. Family instances in any other category are rejected.
            if (familyInstance.MEPModel == null || familyInstance.MEPModel.ConnectorManager == null) return false;

            if (element.Category is not null && element.Category.Id.Value.Equals((long)BuiltInCategory.OST_CableTrayFitting))
            {
                return familyInstance.Symbol.FamilyName.StartsWith(StringConstants.ElementPrefix)
                       || familyInstance.Symbol.FamilyName.StartsWith(StringConstants.CableTrayPrefix);
            }

            if (element.Category is not null && element.Category.Id.Value.Equals((long)BuiltInCategory.OST_DuctFitting))
            {
                return familyInstance.Symbol.FamilyName.StartsWith(StringConstants.HerculesFitting);
            }
        }

        return false;
    }
}
