// Stand-in for the Revit API (Autodesk.Revit.DB: parameters, definitions, bindings, categories enum, specs and units):
// only the members the VALVANIA add-ins call, with plain in-memory behaviour.
namespace Autodesk.Revit.DB
{
    public enum StorageType { Integer = 1, Double, String, ElementId }

    /// <summary>A parameter value on an element; setting it needs an open transaction and is seen by the updaters.</summary>
    public class Parameter
    {
        private object _value;

        internal Parameter(InternalDefinition definition, StorageType storageType, Guid guid = default, bool isReadOnly = false)
        {
            Definition = definition;
            StorageType = storageType;
            GUID = guid;
            IsReadOnly = isReadOnly;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; }
        public bool IsShared => GUID != Guid.Empty;
        public Guid GUID { get; }
        internal bool HasValue => _value != null;
        internal Element Owner { get; set; }

        public bool Set(int value) => Store(StorageType.Integer, value);
        public bool Set(double value) => Store(StorageType.Double, value);
        public bool Set(string value) => Store(StorageType.String, value);
        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        public int AsInteger() => _value is int i ? i : 0;
        public double AsDouble() => _value is double d ? d : 0d;
        public string AsString() => StorageType == StorageType.String ? _value as string : null;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        /// <summary>Stand-in side: the value as text, for printing.</summary>
        public override string ToString() => _value is double d ? d.ToString(System.Globalization.CultureInfo.InvariantCulture) : _value?.ToString() ?? "";

        /// <summary>Stand-in side: sets the value without a transaction (model loading).</summary>
        internal void Initialize(object value) => _value = value;

        internal object Value() => _value;

        internal Parameter CopyFor(Document destination)
        {
            var definition = (InternalDefinition)Definition;
            if (definition.Element != null)
                definition = destination.Elements.OfType<ParameterElement>().FirstOrDefault(x => x.Name == definition.Name)?.GetDefinition()
                    ?? new InternalDefinition(definition.Name, definition.GetDataType());
            return new Parameter(definition, StorageType, GUID, IsReadOnly) { _value = _value };
        }

        private bool Store(StorageType type, object value)
        {
            if (IsReadOnly) throw new Exceptions.InvalidOperationException("The parameter \"" + Definition.Name + "\" is read-only.");
            if (type != StorageType) return false;
            var old = _value;
            var document = Owner?.Document;
            if (document != null)
            {
                document.Changing("set " + Owner.Describe() + " \"" + Definition.Name + "\" = " + value, () => _value = old);
                if (!Equals(old, value)) document.ChangedParameters.Add((Owner.Id, ((InternalDefinition)Definition).Id));
            }
            _value = value;
            return true;
        }
    }

    public abstract class Definition
    {
        public abstract string Name { get; }
        public abstract ForgeTypeId GetDataType();
    }

    /// <summary>Definition of a project, shared, family or built-in parameter; Id is its ParameterElement (or built-in) id.</summary>
    public class InternalDefinition : Definition
    {
        private readonly string _name;
        private readonly ForgeTypeId _dataType;
        internal ParameterElement Element;

        internal InternalDefinition(string name, ForgeTypeId dataType)
        {
            _name = name;
            _dataType = dataType;
        }

        public override string Name => _name;
        public ElementId Id => Element?.Id ?? ElementId.InvalidElementId;
        public override ForgeTypeId GetDataType() => _dataType;
    }

    /// <summary>A project parameter.</summary>
    public class ParameterElement : Element
    {
        internal ParameterElement(InternalDefinition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
            definition.Element = this;
            Name = definition.Name;
        }

        internal InternalDefinition Definition { get; }
        internal StorageType StorageType { get; }

        public InternalDefinition GetDefinition() => Definition;
    }

    public class SharedParameterElement : ParameterElement
    {
        internal SharedParameterElement(InternalDefinition definition, StorageType storageType, Guid guid) : base(definition, storageType)
        {
            GuidValue = guid;
        }

        public Guid GuidValue { get; }
    }

    public abstract class ElementBinding
    {
        public CategorySet Categories { get; } = new CategorySet();
    }

    public class InstanceBinding : ElementBinding { }

    public class BindingMap
    {
        internal readonly List<KeyValuePair<Definition, ElementBinding>> Items = new List<KeyValuePair<Definition, ElementBinding>>();

        /// <summary>
        /// Internal here and returns nothing, unlike Revit's public Insert, which returns false
        /// when the definition is already bound; a second insert of the same definition is silently
        /// dropped.
        /// </summary>
        internal void Insert(Definition key, ElementBinding item)
        {
            if (!Items.Any(x => x.Key == key)) Items.Add(new KeyValuePair<Definition, ElementBinding>(key, item));
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(Items);
    }

    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, ElementBinding>> _items;
        private int _index = -1;

        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, ElementBinding>> items) { _items = items.ToList(); }

        public bool MoveNext() => ++_index < _items.Count;
        public void Reset() => _index = -1;
        public Definition Key => _index >= 0 && _index < _items.Count ? _items[_index].Key : null;
        public object Current => _index >= 0 && _index < _items.Count ? _items[_index].Value : null;
    }

    /// <summary>
    /// Empty here, unlike Revit's enum with its many built-in parameters, so no built-in parameter
    /// can be named.
    /// </summary>
    public enum BuiltInParameter { }

    public enum ElementTypeGroup { }

    /// <summary>The Revit categories the add-ins and the model files name, with Revit's ids.</summary>
    public enum BuiltInCategory
    {
        OST_GenericAnnotation = -2000150,
        OST_GenericModel = -2000151,
        OST_Views = -2000279,
        OST_TitleBlocks = -2000280,
        OST_Schedules = -2000573,
        OST_MechanicalEquipment = -2001140,
        OST_Sheets = -2003100,
        OST_ProjectInformation = -2003101,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_PipeCurves = -2008044,
        OST_PipeAccessory = -2008055,
        OST_CableTrayFitting = -2008126,
        OST_CableTray = -2008130,
    }

    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        /// <summary>
        /// The constructor is internal and TypeId private here, unlike Revit's ForgeTypeId, whose
        /// constructor and TypeId are public; equality still compares the id text.
        /// </summary>
        internal ForgeTypeId(string typeId) { TypeId = typeId; }

        private string TypeId { get; }

        public bool Equals(ForgeTypeId other) => !(other is null) && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Custom => new ForgeTypeId("autodesk.spec:custom-1.0.0");
        /// <summary>
        /// Length and Number are internal here, though public on Revit's SpecTypeId.
        /// </summary>
        internal static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        internal static ForgeTypeId Number => new ForgeTypeId("autodesk.spec:spec.number-2.0.0");

        public static class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec.aec:bool-1.0.0");
        }

        public static class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec.aec:integer-1.0.0");
            public static ForgeTypeId NumberOfPoles => new ForgeTypeId("autodesk.spec.aec.electrical:numberOfPoles-1.0.0");
        }

        public static class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec.string:text-1.0.0");
            public static ForgeTypeId MultilineText => new ForgeTypeId("autodesk.spec.string:multilineText-1.0.0");
            public static ForgeTypeId Url => new ForgeTypeId("autodesk.spec.string:url-1.0.0");
        }

        public static class Reference
        {
            public static ForgeTypeId Image => new ForgeTypeId("autodesk.spec.reference:image-1.0.0");
            public static ForgeTypeId LoadClassification => new ForgeTypeId("autodesk.spec.reference:loadClassification-1.0.0");
            public static ForgeTypeId Material => new ForgeTypeId("autodesk.spec.reference:material-1.0.0");
        }
    }

    /// <summary>Units of the stand-in: lengths in feet inside, shown in millimetres.</summary>
    internal static class UnitTypeId
    {
        public static ForgeTypeId General => new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");

        /// <summary>How many of the unit make one internal unit (foot).</summary>
        public static double PerFoot(ForgeTypeId unit) => unit == Millimeters ? 304.8 : 1d;
    }

    public static class UnitUtils
    {
        /// <summary>
        /// Only millimetres convert, so 3048 mm gives 10 ft; every other unit passes through with
        /// factor 1, unlike Revit, which converts each unit it knows.
        /// </summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / UnitTypeId.PerFoot(unitTypeId);
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * UnitTypeId.PerFoot(unitTypeId);
    }

    public class Units
    {
        /// <summary>
        /// Fixed choice: lengths show in millimetres and every other spec in the general unit,
        /// whatever the project's settings, unlike Revit, which returns the project's format
        /// options.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            new FormatOptions(specTypeId == SpecTypeId.Length ? UnitTypeId.Millimeters : UnitTypeId.General);
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;

        internal FormatOptions(ForgeTypeId unitTypeId) { _unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }
}
