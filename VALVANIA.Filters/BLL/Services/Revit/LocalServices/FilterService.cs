/*
 * Manages Revit view filters that colour elements by parameter value and switch that colouring on
 * or off, keeping each filter's colour and visibility flag in per-element storage through the
 * colour and visibility manager services. Filters are created or edited each in its own
 * transaction through the shared transaction builder. A later transaction then places them on the
 * view from GetViewToEdit, which is the active view's template when it has one. Filter names start
 * with a plugin prefix and an underscore, and that prefix is how existing filters are found, read
 * back into DTOs and matched to their configuration. The delete methods split filters into
 * configured, unique-run and not-found groups by name and rule value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VALVANIA.Filters.BLL.Contracts.DomainDTO;
using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Revit.Collectors;
using VALVANIA.Filters.BLL.Services.Revit.Exceptions;
using VALVANIA.Filters.BLL.Services.Revit.Extensions;
using VALVANIA.Filters.BLL.Services.Revit.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices
{
    internal partial class FilterService : RevitBase
    {
        private TransactionBuilder _transactionBuilder;
        /// <summary>
        /// Holds the colour stored on each filter element. CopyFilters, CreateFilters and
        /// ExtractFilterRuleInfo read colours back from this storage, not from the view overrides.
        /// </summary>
        private ColorManagerService _colorManagerService;
        private VisibilityManagerService _visibilityManagerService;
        private EventHandler<Exception> _exceptionHandler;
        /// <summary>
        /// Computed from resources on each access. It starts with the generic element prefix and an
        /// underscore, so a lookup by configured plugin prefixes alone does not find it, and
        /// GetExistingFilterElements needs includeGeneric set.
        /// </summary>
        private string _notFoundFilterName => Localization.Resx.StringConstants.ElementPrefix + "_" + Localization.Resx.Strings.FilterNameNotFound;
        /// <summary>
        /// A separate name for the duct-only filter from CreateNotFoundHerculesExclusiveFilter, so
        /// both not-found filters can exist side by side and both are excluded by the other delete
        /// methods.
        /// </summary>
        private string _notFoundFilterHerculesName => _notFoundFilterName + "_Hercules";
        public FilterService(UIApplication uIApplication, TransactionBuilder transactionBuilder, ColorManagerService colorManagerService, VisibilityManagerService visibilityManagerService)
            : base(uIApplication)
        {
            _transactionBuilder = transactionBuilder;
            _colorManagerService = colorManagerService;
            _visibilityManagerService = visibilityManagerService;
        }
        /// <summary>
        /// Clearing before adding makes this replace any earlier handler instead of adding to it,
        /// so at most one handler is held.
        /// </summary>
        public void SetOnExceptionHandler(EventHandler<Exception> eventHandler)
        {
            _exceptionHandler = null;
            _exceptionHandler += eventHandler;
        }
        public ICollection<FilterRuleDTO> GetExistingFilters(ICollection<ConfigurationDTO> pluginConfigurations, bool includeGeneric = false)
        {
            // Each filter is paired with the configuration whose prefix equals the name text
            // before the first underscore. For example, "PFX_Pipes_1" pairs with the configuration
            // whose PluginPrefix is "PFX". First throws when no configuration matches, so every
            // filter found must carry a configured prefix.
            ICollection<ParameterFilterElement> filterElements = GetExistingFilterElements(pluginConfigurations, includeGeneric);
            return filterElements.Select(filterElement => ExtractFilterRuleInfo(filterElement, pluginConfigurations
                .First(config => config.PluginPrefix == filterElement.Name.Split('_')[0]))).ToList();
        }
        public ICollection<ParameterFilterElement> GetExistingFilterElements(ICollection<ConfigurationDTO> pluginConfigurations, bool includeGeneric = false)
        {
            // The underscore appended below keeps a prefix such as "AB" from also matching a
            // filter named "ABC_x".
            var prefixes = pluginConfigurations.Select(config => config.PluginPrefix).ToList();
            if(includeGeneric) prefixes.Add(Localization.Resx.StringConstants.ElementPrefix);
            return Document.GetCollector().GetElements<ParameterFilterElement>()
                .Where(filter => prefixes.Any(prefix => filter.Name.StartsWith(prefix + "_")))
                .OfType<ParameterFilterElement>().ToList();
        }
        public void CreateFilters(ICollection<FilterRuleDTO> filterRules)
        {
            // The RunId parameter must exist as a ParameterElement in the document. Every filter
            // gets a second rule requiring RunId to contain the plugin prefix, which limits it to
            // elements tagged by that plugin.
            var runIdParamName = ParameterInfoUtils.RunId.ParameterName;
            var collector = Document.GetCollector();
            ParameterElement runIdParameter = collector.GetElementByName<ParameterElement>(runIdParamName);
            var runIdParameterId = runIdParameter.Id;
            var filterElements = new List<ParameterFilterElement>();
            foreach(var rule in filterRules)
            {
                FilterRule filterRule = null;
                ElementId parameterId = new ElementId((long)(int)rule.ParameterId);
                ParameterElement filterParameter = Document.GetElement(parameterId) as ParameterElement;
                // Builds the value rule by storage type. A rule of any other storage type is
                // skipped with continue and gets no filter.
                switch(rule.StorageType)
                {
                    case ParameterStorageType.Double:
                        double ruleDoubleValue = Convert.ToDouble(rule.ParameterValue);
                        var currentDataType = filterParameter.GetDefinition().GetDataType();
                        // The DTO value is in display units while Revit compares in internal
                        // units, so it is converted first. For a length shown in millimetres, 3000
                        // becomes about 9.84 internal feet, and the 0.05 tolerance below applies
                        // in those internal units.
                        ruleDoubleValue = UnitUtils.ConvertToInternalUnits(ruleDoubleValue, UnitConvertor.GetDisplayUnits(Document, currentDataType));
                        filterRule = ParameterFilterRuleFactory.CreateEqualsRule(parameterId, ruleDoubleValue, 0.05);
                        break;
                    case ParameterStorageType.Int:
                    // Yes/No values go through Convert.ToInt32, so true becomes 1 and false
                    // becomes 0.
                    case ParameterStorageType.YesNo:
                        int ruleIntValue = Convert.ToInt32(rule.ParameterValue);
                        filterRule = ParameterFilterRuleFactory.CreateEqualsRule(parameterId, ruleIntValue);
                        break;
                    case ParameterStorageType.String:
                        filterRule = ParameterFilterRuleFactory.CreateEqualsRule(parameterId, Convert.ToString(rule.ParameterValue), true);
                        break;
                    default:
                        continue;
                }
                Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(rule.Color.R, rule.Color.G, rule.Color.B);
                FilterRule pluginPrefixRule = ParameterFilterRuleFactory.CreateContainsRule(runIdParameterId, rule.PluginPrefix, true);

                // A positive FilterId that still resolves to a filter is edited in place and keeps
                // its id; otherwise a new filter is created. Both branches keep the value rule
                // first in the list, and ExtractFilterRuleInfo relies on that when it reads the
                // first rule back.
                ParameterFilterElement filterElement = rule.FilterId > 0 ? Document.GetElement(rule.FilterId) as ParameterFilterElement : null;
                if(filterElement != null)
                {
                    ChangeFilter(rule.FilterName, filterElement,
                        new List<FilterRule> { filterRule, pluginPrefixRule },
                        color, rule.Visibility);
                    filterElements.Add(filterElement);
                }
                else
                {
                    filterElement = CreateNewFilter(rule.FilterName, rule.Categories.Select(x => (BuiltInCategory)x).ToList(),
                        new List<FilterRule> { filterRule, pluginPrefixRule }, color, rule.Visibility);
                    filterElements.Add(filterElement);
                }
            }
            // View placement runs once all filters exist, in a single transaction. It uses the
            // colour and visibility read back from storage, which CreateNewFilter and ChangeFilter
            // have just written.
            var view = GetViewToEdit();
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionSetFilterSettings)
                .SetFunction(() =>
                {
                    foreach(var filter in filterElements)
                    {
                        SetFilterOnActiveView(view, filter, _visibilityManagerService.GetVisible(filter));
                        SetGraphicsOnActiveView(view, filter, _colorManagerService.GetColor(filter));
                    }
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void CreateUniqueRunFilter(Element element, string runId, ICollection<BuiltInCategory> categories)
        {
            string parameterName = ParameterInfoUtils.RunId.ParameterName;
            // An empty run id, as returned by GetRunStringId for a missing or non-GUID value, is
            // rejected before any document change.
            if(runId == string.Empty)
            {
                throw new ParameterFailedToReadException(parameterName);
            }
            Document doc = element.Document;
            CollectorService collector = doc.GetCollector();
            ElementId runIdParamId = collector.GetElementByName<ParameterElement>(parameterName).Id;
            // The run id itself is the filter name, and the filter's only rule requires RunId to
            // equal it. DeleteUniqueRunFilters recognises these filters by that name-equals-value
            // match.
            string filterName = runId ?? "";
            ParameterFilterElement uniqueRunFilter = collector.GetElementByName<ParameterFilterElement>(filterName);
            // Red is limited below 155. A new colour is picked on every call and applied to the
            // view even when the filter already existed, while the stored colour is written only
            // when the filter is created.
            Color color = CreateRandomColor(true);
            if(uniqueRunFilter == null)
            {
                FilterRule filterRule = ParameterFilterRuleFactory.CreateEqualsRule(runIdParamId, runId, true);
                uniqueRunFilter = CreateNewFilter(filterName, categories,
                    new List<FilterRule> { filterRule }, color, true);
            }
            if(color == null)
                color = _colorManagerService.GetColor(uniqueRunFilter);
            var view = GetViewToEdit();
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionSetFilterSettings)
                .SetFunction(() =>
                {
                    SetFilterOnActiveView(view, uniqueRunFilter, true);
                    SetGraphicsOnActiveView(view, uniqueRunFilter, color);
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void CreateNotFoundFilter(ElementId parameterId, ICollection<ConfigurationDTO> pluginConfigurations)
        {
            // The categories are the distinct union of every configuration's main and additional
            // categories, so the filter spans everything any plugin colours.
            var filterCategories = pluginConfigurations.SelectMany(pluginConfig => pluginConfig.Categories.Union(pluginConfig.AdditionalCategories)).Distinct()
                .Select(x => (BuiltInCategory)x).ToList();
            CollectorService collector = Document.GetCollector();
            string filterName = _notFoundFilterName;
            ParameterFilterElement notFoundFilterElement = collector.GetElementByName<ParameterFilterElement>(filterName);
            // A fixed colour, applied to the view on every call.
            Color color = new Color(227, 6, 19);
            if(notFoundFilterElement == null)
            {
                // Eight contains rules on the given parameter, which CreateNewFilter combines with
                // OR because orFilter is set. An element matches when its value contains any one
                // of these texts.
                var filterRules = new List<FilterRule>
                {
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "Не определен", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "Не найден", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "Not defined", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "Not found", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "не определен", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "не найден", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "not defined", true),
                    ParameterFilterRuleFactory.CreateContainsRule(parameterId, "not found", true)
                };
                notFoundFilterElement = CreateNewFilter(filterName, filterCategories,
                    filterRules, color, true, true);
            }
            var view = GetViewToEdit();
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionSetFilterSettings)
                .SetFunction(() =>
                {
                    // Categories are reset even on an existing filter, so categories of
                    // configurations added later are picked up. SetNotFoundFilterInOrder runs
                    // last, once the filter is on the view.
                    notFoundFilterElement.SetCategories(filterCategories.Select(x => new ElementId(x)).ToList());
                    SetFilterOnActiveView(view, notFoundFilterElement, true);
                    SetGraphicsOnActiveView(view, notFoundFilterElement, color);
                    SetNotFoundFilterInOrder(view, pluginConfigurations);
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void CreateNotFoundHerculesExclusiveFilter(ElementId parameterId)
        {
            CollectorService collector = Document.GetCollector();
            string filterName = _notFoundFilterHerculesName;
            string runIdParamName = ParameterInfoUtils.RunId.ParameterName;
            ElementId runIdParamId = collector.GetElementByName<ParameterElement>(runIdParamName).Id;
            ParameterFilterElement notFoundFilterElement = collector.GetElementByName<ParameterFilterElement>(filterName);
            Color color = new Color(227, 6, 19);
            // The filter covers only ducts and duct fittings.
            var filterCategories = new List<BuiltInCategory>
            {
                BuiltInCategory.OST_DuctCurves,
                BuiltInCategory.OST_DuctFitting,
            };
            if(notFoundFilterElement == null)
            {
                // Both rules are AND-ed: the given parameter has no value while RunId has one, so
                // only tagged elements lacking that value match.
                var filterRules = new List<FilterRule>
                {
                    ParameterFilterRuleFactory.CreateHasNoValueParameterRule(parameterId),
                    ParameterFilterRuleFactory.CreateHasValueParameterRule(runIdParamId),
                };
                notFoundFilterElement = CreateNewFilter(filterName, filterCategories,
                    filterRules, color, true);
            }
            var view = GetViewToEdit();
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionSetFilterSettings)
                .SetFunction(() =>
                {
                    notFoundFilterElement.SetCategories(filterCategories.Select(x => new ElementId(x)).ToList());
                    SetFilterOnActiveView(view, notFoundFilterElement, true);
                    SetGraphicsOnActiveView(view, notFoundFilterElement, color);
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void CopyFilters(ICollection<ConfigurationDTO> pluginConfigurations)
        {
            var view = GetViewToEdit();
            // Includes generic-prefixed filters, so the not-found filters are copied too. Nothing
            // is created here; existing filters are placed on the current edit view with their
            // stored colour and visibility.
            var filters = GetExistingFilterElements(pluginConfigurations, true);
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionCopyFilter)
                .SetFunction(() =>
                {
                    foreach(var filter in filters)
                    {
                        SetFilterOnActiveView(view, filter, _visibilityManagerService.GetVisible(filter));
                        SetGraphicsOnActiveView(view, filter, _colorManagerService.GetColor(filter));
                    }
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void DeleteConfiguredFilters(ICollection<ConfigurationDTO> pluginConfigurations)
        {
            // Reads the filters as DTOs so rule values can be compared. Not-found filters are
            // kept, as are unique-run filters (a string rule whose value equals the filter name);
            // every other filter is deleted.
            var existingParameterFilters = GetExistingFilters(pluginConfigurations);
            var filtersToDelete = existingParameterFilters
                .Where(filter => filter.FilterName != _notFoundFilterName &&
                                 filter.FilterName != _notFoundFilterHerculesName &&
                                (filter.StorageType != ParameterStorageType.String ||
                                 filter.FilterName != filter.ParameterValue));
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionDeleteFilter)
                .SetFunction(() =>
                {
                    // The filter query is deferred, so it is evaluated here, inside the
                    // transaction.
                    Document.Delete(filtersToDelete.Select(x => x.FilterId).ToList());
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void DeleteUniqueRunFilters(ICollection<ConfigurationDTO> pluginConfigurations)
        {
            // The complement of DeleteConfiguredFilters within the configured filters: only
            // string-rule filters whose name equals their rule value, as CreateUniqueRunFilter
            // makes them.
            var existingParameterFilters = GetExistingFilters(pluginConfigurations);
            var filtersToDelete = existingParameterFilters
                .Where(filter => filter.FilterName != _notFoundFilterName &&
                                 filter.FilterName != _notFoundFilterHerculesName &&
                                (filter.StorageType == ParameterStorageType.String &&
                                 filter.FilterName == filter.ParameterValue));
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionDeleteFilter)
                .SetFunction(() =>
                {
                    Document.Delete(filtersToDelete.Select(x => x.FilterId).ToList());
                    return true;
                })
                .Execute(_uIApplication);
        }
        public void DeleteNotFoundRunFilters(ICollection<ConfigurationDTO> pluginConfigurations)
        {
            // Matches on element names instead of DTOs. includeGeneric is needed because both
            // not-found names begin with the generic prefix.
            var existingParameterFilters = GetExistingFilterElements(pluginConfigurations, true);
            var filtersToDelete = existingParameterFilters
                .Where(filter => filter.Name == _notFoundFilterName ||
                                 filter.Name == _notFoundFilterHerculesName);
            _transactionBuilder
                .InitializeTransaction(Localization.Resx.Strings.TransactionDeleteFilter)
                .SetFunction(() =>
                {
                    Document.Delete(filtersToDelete.Select(x => x.Id).ToList());
                    return true;
                })
                .Execute(_uIApplication);
        }
        private Color CreateRandomColor(bool reduceRed)
        {
            // Random.Next excludes its upper bound. Red is therefore 0 to 154 with reduceRed and 0
            // to 254 otherwise, and green and blue are 0 to 254.
            var random = new Random();
            return new Color((byte)random.Next(0, reduceRed ? 155 : 255),
                             (byte)random.Next(0, 255),
                             (byte)random.Next(0, 255));
        }
        private ParameterFilterElement CreateNewFilter(string filterName, ICollection<BuiltInCategory> categories,
            IList<FilterRule> filterRules, Color color, bool visibility, bool orFilter = false)
        {
            // The result is captured from inside the transaction function and returned after
            // Execute. Colour and visibility are stored in the same transaction that creates the
            // filter.
            ParameterFilterElement result = null;
            _transactionBuilder.InitializeTransaction(Localization.Resx.Strings.TransactionCreateFilter)
                .SetFunction(() =>
                {
                    result = ParameterFilterElement
                    .Create(Document, filterName, categories.Select(x => new ElementId(x)).ToList());
                    if(result == null)
                        throw new OperationFailedException(Localization.Resx.Strings.ExceptionCreateFilterOperationFailed);
                    ElementFilter rulesFilter = null;
                    if(orFilter)
                    {
                        // Multi-rule OR or AND wrappers need at least two child filters, so a
                        // single AND rule is set as its own parameter filter.
                        var rules = filterRules.Select(x => new ElementParameterFilter(x, false)).Cast<ElementFilter>().ToList();
                        rulesFilter = new LogicalOrFilter(rules);
                    }
                    else
                    {
                        var rules = filterRules.Select(x => new ElementParameterFilter(x, false)).Cast<ElementFilter>().ToList();
                        // A single rule's parameter filter is used directly; two or more are
                        // AND-ed. ExtractFilterRuleInfo can read either shape.
                        rulesFilter = rules.Count == 1 ? rules[0] : new LogicalAndFilter(rules);
                    }
                    result.SetElementFilter(rulesFilter);
                    SetColorToStorage(result, color);
                    SetVisibilityToStorage(result, visibility);
                    return true;
                })
                .Execute(_uIApplication);
            return result;
        }
        private void ChangeFilter(string newName, ParameterFilterElement filter,
            IList<FilterRule> filterRules, Color color, bool visibility)
        {
            _transactionBuilder.InitializeTransaction(Localization.Resx.Strings.TransactionSetFilterSettings)
                .SetFunction(() =>
                {
                    // Renames the filter and replaces its rules with one parameter filter holding
                    // every rule, which are AND-ed. The filter's categories are left as they were.
                    filter.Name = newName;
                    ElementParameterFilter newRule = new ElementParameterFilter(filterRules);
                    filter.SetElementFilter(newRule);
                    SetColorToStorage(filter, color);
                    SetVisibilityToStorage(filter, visibility);
                    return true;
                })
                .Execute(_uIApplication);
        }
        private void SetFilterOnActiveView(View view, ParameterFilterElement parameterFilterElement, bool visibility)
        {
            // Ids are compared through InvariantValue to see whether the filter is already on the
            // view, and the filter is added only when it is absent.
            var existingViewFilter = view.GetFilters()
                            .FirstOrDefault(x => x.InvariantValue() == parameterFilterElement.Id.InvariantValue());
            if(existingViewFilter == null)
            {
                view.AddFilter(parameterFilterElement.Id);
            }
            // Visibility is always set on. The stored flag instead sets whether the filter is
            // enabled, so it switches the filter's effect on or off rather than hiding matching
            // elements.
            view.SetFilterVisibility(parameterFilterElement.Id, true);
            view.SetIsFilterEnabled(parameterFilterElement.Id, visibility);
        }
        private void SetGraphicsOnActiveView(View view, ParameterFilterElement parameterFilterElement, Color color)
        {
            var overrideSettings = CreateOverrideSettings(color);
            // Replaces any earlier overrides this view had for the filter.
            view.SetFilterOverrides(parameterFilterElement.Id, overrideSettings);
        }
        private OverrideGraphicSettings CreateOverrideSettings(Color color)
        {
            var overrideGraphicSettings = new OverrideGraphicSettings();
            // Searches for a solid fill pattern on each call. If the document has none, only the
            // surface foreground colour is set, with no pattern id.
            var solidPattern = Document.GetCollector().GetElements<FillPatternElement>()
                .FirstOrDefault(x => x?.GetFillPattern()?.IsSolidFill == true);
            SetPatternColor(overrideGraphicSettings, solidPattern, color);
            return overrideGraphicSettings;
        }
        private void SetPatternColor(OverrideGraphicSettings graphicSettings, FillPatternElement solidPattern, Color color)
        {
            if(solidPattern != null)
            {
                graphicSettings.SetSurfaceForegroundPatternId(solidPattern.Id);
            }
            graphicSettings.SetSurfaceForegroundPatternColor(color);
        }
        /// <summary>
        /// When the active view has a template (its id is not -1, the invalid id), the template is
        /// edited so the change reaches every view that uses it. Otherwise the active view itself
        /// is edited.
        /// </summary>
        private View GetViewToEdit() => Document.ActiveView.ViewTemplateId != null && Document.ActiveView.ViewTemplateId.InvariantValue() != -1
            ? Document.GetElement(Document.ActiveView.ViewTemplateId) as View : Document.ActiveView;
        private void SetColorToStorage(ParameterFilterElement parameterFilterElement, Color color)
        {
            // Ensures the storage schema exists before every write. These writes are called from
            // within the open transactions of CreateNewFilter and ChangeFilter.
            _colorManagerService.SchemaCreate();
            _colorManagerService.SetColor(parameterFilterElement, color.Red, color.Green, color.Blue);
        }
        private void SetVisibilityToStorage(ParameterFilterElement parameterFilterElement, bool visibility)
        {
            _visibilityManagerService.SchemaCreate();
            _visibilityManagerService.SetVisible(parameterFilterElement, visibility);
        }
        /// <summary>
        /// Wraps each rule in its own parameter filter and AND-s them, always as a
        /// LogicalAndFilter, even for a single rule.
        /// </summary>
        private ElementFilter CreateElementFilterFromFilterRules(IList<FilterRule> filterRules)
        {
            IList<ElementFilter> filterList = new List<ElementFilter>();
            foreach(FilterRule rule in filterRules)
            {
                ElementParameterFilter parameterFilterRule = new ElementParameterFilter(rule);
                filterList.Add(parameterFilterRule);
            }
            return new LogicalAndFilter(filterList);
        }
        public string GetRunStringId(Element element)
        {
            var runIdParameter = ParameterElementService.GetParameterValue(element, ParameterInfoUtils.RunId);
            if(runIdParameter == null) return string.Empty;
            string runIdValue = Convert.ToString(runIdParameter.ParameterValue);
            // The value is kept whole only when its last underscore-separated part parses as a
            // GUID. For "PFX_" followed by a GUID the whole string is returned; for "PFX_12" the
            // result is an empty string.
            var runId = runIdValue.Split('_').Last();
            if(Guid.TryParse(runId, out Guid result)) return runIdValue;
            else return string.Empty;
        }
        private FilterRuleDTO ExtractFilterRuleInfo(ParameterFilterElement filterElement, ConfigurationDTO pluginConfiguration)
        {
            var filterColor = _colorManagerService.GetColor(filterElement);
            // Reads the first rule either from the first child of an AND filter, as
            // CreateNewFilter builds for several rules, or from a lone parameter filter, as built
            // for one rule or by ChangeFilter. That first rule is the value rule, so the RunId
            // prefix rule is not read back.
            var filterRule = (filterElement.GetElementFilter() as LogicalAndFilter)?.GetFilters().First() as ElementParameterFilter
                ?? filterElement.GetElementFilter() as ElementParameterFilter;
            FilterRule elementFilterRule = filterRule.GetRules().First();
            var filterParameter = filterElement.Document.GetElement(elementFilterRule.GetRuleParameter());
            var filterRuleDTO = new FilterRuleDTO
            {
                PluginPrefix = pluginConfiguration.PluginPrefix,
                Color = System.Drawing.Color.FromArgb(filterColor.Red, filterColor.Green, filterColor.Blue),
                ParameterId = elementFilterRule.GetRuleParameter().InvariantValue(),
                Visibility = _visibilityManagerService.GetVisible(filterElement),
                ParameterName = filterParameter.Name,
                FilterName = filterElement.Name,
                FilterId = filterElement.Id.InvariantValue(),
            };
            // A trailing integer in the name is taken as the copy number. For example,
            // "PFX_Diameter_2" gives 2; otherwise CopyNumber is left unset.
            var copyNumber = filterElement.Name.Split('_').Last();
            if(Int32.TryParse(copyNumber, out var number)) filterRuleDTO.CopyNumber = number;
            switch(elementFilterRule)
            {
                case FilterDoubleRule filterDoubleRule:
                    // Only parameters stored as a ParameterElement get a value here; for any other
                    // parameter, the value and storage type stay unset. The value is converted
                    // from internal back to display units, mirroring CreateFilters.
                    if(filterParameter is ParameterElement parameter)
                    {
                        var parameterValue = filterDoubleRule.RuleValue;
                        var dataType = parameter.GetDefinition().GetDataType();
                        parameterValue = UnitUtils.ConvertFromInternalUnits(parameterValue, UnitConvertor.GetDisplayUnits(Document, dataType));
                        filterRuleDTO.ParameterValue = parameterValue;
                        filterRuleDTO.StorageType = ParameterStorageType.Double;
                    }
                    break;
                case FilterIntegerRule filterIntegerRule:
                    // An integer rule on a Yes/No parameter becomes a bool, with any non-zero
                    // value read as true.
                    if(filterParameter is ParameterElement integerParameter && integerParameter.GetDefinition().GetDataType() == SpecTypeId.Boolean.YesNo)
                    {
                        filterRuleDTO.ParameterValue = (filterIntegerRule.RuleValue != 0) ? true : false;
                        filterRuleDTO.StorageType = ParameterStorageType.YesNo;
                    }
                    else
                    {
                        filterRuleDTO.ParameterValue = filterIntegerRule.RuleValue;
                        filterRuleDTO.StorageType = ParameterStorageType.Int;
                    }
                    break;
                case FilterStringRule filterStringRule:
                    filterRuleDTO.ParameterValue = filterStringRule.RuleString;
                    filterRuleDTO.StorageType = ParameterStorageType.String;
                    break;
            }
            return filterRuleDTO;
        }
    }
}
