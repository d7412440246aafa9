// Stand-in for the Revit API (Autodesk.Revit.DB: collectors, element filters, view filters and rules, overrides, colours):
// only the members the VALVANIA add-ins call, with plain in-memory behaviour.
using System.Collections;

namespace Autodesk.Revit.DB
{
    /// <summary>Filters the document's elements with the chained conditions; enumerated lazily.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _conditions = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document) { _document = document; }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);

        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            Where(e => e.Category != null && e.Category.Id.Value == (long)category);

        public FilteredElementCollector WhereElementIsElementType() => Where(e => e.IsElementType);

        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !e.IsElementType);

        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.Passes);

        public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);

        public IEnumerator<Element> GetEnumerator() =>
            _document.Elements.Where(e => _conditions.All(c => c(e))).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> condition)
        {
            _conditions.Add(condition);
            return this;
        }
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class ElementParameterFilter : ElementFilter
    {
        private readonly List<FilterRule> _rules;
        private readonly bool _inverted;

        public ElementParameterFilter(FilterRule rule, bool inverted) : this(new List<FilterRule> { rule }) { _inverted = inverted; }
        public ElementParameterFilter(FilterRule rule) : this(new List<FilterRule> { rule }) { }
        public ElementParameterFilter(IList<FilterRule> rules) { _rules = rules.ToList(); }

        public IList<FilterRule> GetRules() => _rules.ToList();

        internal override bool Passes(Element element) => _rules.All(r => r.Evaluate(element)) != _inverted;

        public override string ToString() => (_inverted ? "NOT " : "") + string.Join(" AND ", _rules);
    }

    public class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalAndFilter(IList<ElementFilter> filters) { _filters = filters.ToList(); }

        public IList<ElementFilter> GetFilters() => _filters.ToList();

        internal override bool Passes(Element element) => _filters.All(f => f.Passes(element));

        public override string ToString() => "(" + string.Join(") AND (", _filters) + ")";
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalOrFilter(IList<ElementFilter> filters) { _filters = filters.ToList(); }

        public IList<ElementFilter> GetFilters() => _filters.ToList();

        internal override bool Passes(Element element) => _filters.Any(f => f.Passes(element));

        public override string ToString() => "(" + string.Join(") OR (", _filters) + ")";
    }

    public class ElementMulticategoryFilter : ElementFilter
    {
        private readonly List<ElementId> _categories;

        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) { _categories = categoryIds.ToList(); }

        internal override bool Passes(Element element) => element.Category != null && _categories.Contains(element.Category.Id);
    }

    /// <summary>Named by a method that nothing calls; the stand-in's Outline holds no box, so the filter is not evaluated.</summary>
    public class BoundingBoxIntersectsFilter : ElementFilter
    {
        public BoundingBoxIntersectsFilter(Outline outline) { }

        internal override bool Passes(Element element) => throw new NotSupportedException("The stand-in does not evaluate bounding-box filters.");
    }

    /// <summary>A rule on one parameter (found on the element by its definition id).</summary>
    public abstract class FilterRule
    {
        private readonly ElementId _parameterId;

        protected FilterRule(ElementId parameterId) { _parameterId = parameterId; }

        public ElementId GetRuleParameter() => _parameterId;

        internal bool Evaluate(Element element)
        {
            var parameter = element.Parameters.FirstOrDefault(p => ((InternalDefinition)p.Definition).Id == _parameterId);
            return Evaluate(parameter);
        }

        internal abstract bool Evaluate(Parameter parameter);
    }

    public class FilterDoubleRule : FilterRule
    {
        private readonly double _epsilon;

        internal FilterDoubleRule(ElementId parameterId, double ruleValue, double epsilon) : base(parameterId)
        {
            RuleValue = ruleValue;
            _epsilon = epsilon;
        }

        public double RuleValue { get; }

        internal override bool Evaluate(Parameter parameter) =>
            parameter != null && parameter.StorageType == StorageType.Double && Math.Abs(parameter.AsDouble() - RuleValue) <= _epsilon;

        public override string ToString() => "[" + GetRuleParameter() + "] = " + RuleValue;
    }

    public class FilterIntegerRule : FilterRule
    {
        internal FilterIntegerRule(ElementId parameterId, int ruleValue) : base(parameterId) { RuleValue = ruleValue; }

        public int RuleValue { get; }

        internal override bool Evaluate(Parameter parameter) =>
            parameter != null && parameter.StorageType == StorageType.Integer && parameter.AsInteger() == RuleValue;

        public override string ToString() => "[" + GetRuleParameter() + "] = " + RuleValue;
    }

    public class FilterStringRule : FilterRule
    {
        private readonly bool _contains;
        private readonly bool _caseSensitive;

        internal FilterStringRule(ElementId parameterId, string ruleString, bool contains, bool caseSensitive) : base(parameterId)
        {
            RuleString = ruleString;
            _contains = contains;
            _caseSensitive = caseSensitive;
        }

        public string RuleString { get; }

        internal override bool Evaluate(Parameter parameter)
        {
            var value = parameter?.AsString();
            if (value == null) return false;
            var comparison = _caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return _contains ? value.IndexOf(RuleString, comparison) >= 0 : string.Equals(value, RuleString, comparison);
        }

        public override string ToString() => "[" + GetRuleParameter() + "] " + (_contains ? "contains" : "=") + " \"" + RuleString + "\"";
    }

    internal class HasValueFilterRule : FilterRule
    {
        public HasValueFilterRule(ElementId parameterId) : base(parameterId) { }

        internal override bool Evaluate(Parameter parameter) => parameter != null && parameter.HasValue && parameter.ToString() != "";

        public override string ToString() => "[" + GetRuleParameter() + "] has a value";
    }

    internal class HasNoValueFilterRule : FilterRule
    {
        public HasNoValueFilterRule(ElementId parameterId) : base(parameterId) { }

        internal override bool Evaluate(Parameter parameter) => parameter != null && (!parameter.HasValue || parameter.ToString() == "");

        public override string ToString() => "[" + GetRuleParameter() + "] has no value";
    }

    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, double value, double epsilon) => new FilterDoubleRule(parameter, value, epsilon);
        public static FilterRule CreateEqualsRule(ElementId parameter, int value) => new FilterIntegerRule(parameter, value);
        public static FilterRule CreateEqualsRule(ElementId parameter, string value, bool caseSensitive) => new FilterStringRule(parameter, value, false, caseSensitive);
        public static FilterRule CreateContainsRule(ElementId parameter, string value, bool caseSensitive) => new FilterStringRule(parameter, value, true, caseSensitive);
        public static FilterRule CreateHasValueParameterRule(ElementId parameter) => new HasValueFilterRule(parameter);
        public static FilterRule CreateHasNoValueParameterRule(ElementId parameter) => new HasNoValueFilterRule(parameter);
    }

    /// <summary>
    /// Built-in parameters are never listed by this stub, unlike Revit, which also returns the
    /// built-in ones the categories share.
    /// </summary>
    public static class ParameterFilterUtilities
    {
        /// <summary>The project and shared parameters bound to every one of the categories.</summary>
        public static ICollection<ElementId> GetFilterableParametersInCommon(Document document, ICollection<ElementId> categories) =>
            document.ParameterBindings.Items
                .Where(x => x.Value is ElementBinding binding && categories.All(c => binding.Categories.Items.Any(bc => bc.Id == c)))
                .Select(x => ((InternalDefinition)x.Key).Id)
                .ToList();
    }

    /// <summary>A view filter: categories plus an element filter of parameter rules.</summary>
    public class ParameterFilterElement : Element
    {
        private ElementFilter _filter;
        private List<ElementId> _categories = new List<ElementId>();

        public static ParameterFilterElement Create(Document document, string name, ICollection<ElementId> categories)
        {
            if (document.Elements.OfType<ParameterFilterElement>().Any(x => x.Name == name))
                throw new ArgumentException("A filter named \"" + name + "\" already exists.");
            // Only the name is checked here; Revit also throws for categories that view filters
            // cannot use.
            var filter = new ParameterFilterElement { Name = name };
            filter._categories = categories.ToList();
            return document.AddElement(filter);
        }

        public ElementFilter GetElementFilter() => _filter;

        /// <summary>
        /// This stub accepts any filter and always returns true; Revit throws when the filter does
        /// not suit the filter element's categories.
        /// </summary>
        public bool SetElementFilter(ElementFilter elementFilter)
        {
            var old = _filter;
            Document?.Changing("set rules of " + Describe() + ": " + elementFilter, () => _filter = old);
            _filter = elementFilter;
            return true;
        }

        public ICollection<ElementId> GetCategories() => _categories.ToList();

        public void SetCategories(ICollection<ElementId> categories)
        {
            var old = _categories;
            Document?.Changing("set categories of " + Describe() + ": " + string.Join(",", categories), () => _categories = old);
            _categories = categories.ToList();
        }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }

        public override string ToString() => "RGB(" + Red + "," + Green + "," + Blue + ")";
    }

    public class OverrideGraphicSettings
    {
        private ElementId _surfaceForegroundPatternId = ElementId.InvalidElementId;

        public Color SurfaceForegroundPatternColor { get; private set; }

        public OverrideGraphicSettings SetSurfaceForegroundPatternId(ElementId fillPatternId)
        {
            _surfaceForegroundPatternId = fillPatternId;
            return this;
        }

        public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color)
        {
            SurfaceForegroundPatternColor = color;
            return this;
        }

        public override string ToString() => "surface pattern " + _surfaceForegroundPatternId + " colour " + SurfaceForegroundPatternColor;
    }

    public class FillPatternElement : Element
    {
        /// <summary>Stand-in side: the pattern is solid fill.</summary>
        internal bool IsSolid { get; set; }

        public FillPattern GetFillPattern() => new FillPattern(IsSolid);
    }

    public class FillPattern
    {
        internal FillPattern(bool isSolidFill) { IsSolidFill = isSolidFill; }

        public bool IsSolidFill { get; }
    }
}
