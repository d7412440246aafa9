// Stand-in for the Revit API (Autodesk.Revit.DB: parameters, definitions, bindings, categories enum, specs and units):
// only the members the VALVANIA add-ins call, with plain in-memory behaviour.
namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    /// <summary>A parameter value on an element; setting it needs an open transaction and is seen by the updaters.</summary>
    public class Parameter
    {
        private object _value;

        public Parameter(InternalDefinition definition, StorageType storageType, Guid guid = default, bool isReadOnly = false)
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
        public bool HasValue => _value != null;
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
        public void Initialize(object value) => _value = value;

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
        private readonly long _fixedId;
        internal ParameterElement Element;

        public InternalDefinition(string name, ForgeTypeId dataType, long fixedId = -1)
        {
            _name = name;
            _dataType = dataType;
            _fixedId = fixedId;
        }

        public override string Name => _name;
        public ElementId Id => Element?.Id ?? new ElementId(_fixedId);
        public override ForgeTypeId GetDataType() => _dataType;
    }

    /// <summary>A project parameter.</summary>
    public class ParameterElement : Element
    {
        public ParameterElement(InternalDefinition definition, StorageType storageType)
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
        public SharedParameterElement(InternalDefinition definition, StorageType storageType, Guid guid) : base(definition, storageType)
        {
            GuidValue = guid;
        }

        public Guid GuidValue { get; }
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        public CategorySet Categories { get; } = new CategorySet();
    }

    public class InstanceBinding : ElementBinding { }

    public class BindingMap
    {
        internal readonly List<KeyValuePair<Definition, Binding>> Items = new List<KeyValuePair<Definition, Binding>>();

        public bool Insert(Definition key, Binding item)
        {
            if (Items.Any(x => x.Key == key)) return false;
            Items.Add(new KeyValuePair<Definition, Binding>(key, item));
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(Items);
    }

    public class DefinitionBindingMapIterator
    {
        private readonly List<KeyValuePair<Definition, Binding>> _items;
        private int _index = -1;

        internal DefinitionBindingMapIterator(List<KeyValuePair<Definition, Binding>> items) { _items = items.ToList(); }

        public bool MoveNext() => ++_index < _items.Count;
        public void Reset() => _index = -1;
        public Definition Key => _index >= 0 && _index < _items.Count ? _items[_index].Key : null;
        public object Current => _index >= 0 && _index < _items.Count ? _items[_index].Value : null;
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
    }

    public enum ElementTypeGroup { CableTrayType, DuctType }

    /// <summary>The Revit categories the add-ins and the model files name, with Revit's ids.</summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_Furniture = -2000080,
        OST_Columns = -2000100,
        OST_Stairs = -2000120,
        OST_GenericAnnotation = -2000150,
        OST_GenericModel = -2000151,
        OST_Rooms = -2000160,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Views = -2000279,
        OST_TitleBlocks = -2000280,
        OST_Schedules = -2000573,
        OST_Casework = -2001000,
        OST_ElectricalEquipment = -2001040,
        OST_ElectricalFixtures = -2001060,
        OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140,
        OST_PlumbingFixtures = -2001160,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_SpecialityEquipment = -2001350,
        OST_Sheets = -2003100,
        OST_ProjectInformation = -2003101,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctTerminal = -2008013,
        OST_DuctAccessory = -2008016,
        OST_FlexDuctCurves = -2008020,
        OST_Wire = -2008039,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_FlexPipeCurves = -2008050,
        OST_PipeAccessory = -2008055,
        OST_SecurityDevices = -2008079,
        OST_CommunicationDevices = -2008081,
        OST_DataDevices = -2008083,
        OST_FireAlarmDevices = -2008085,
        OST_LightingDevices = -2008087,
        OST_Sprinklers = -2008099,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
    }

    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }

        public string TypeId { get; }

        public bool Equals(ForgeTypeId other) => !(other is null) && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Custom => new ForgeTypeId("autodesk.spec:custom-1.0.0");
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec.aec:number-2.0.0");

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
        public static ForgeTypeId Feet => new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Meters => new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");

        /// <summary>How many of the unit make one internal unit (foot).</summary>
        public static double PerFoot(ForgeTypeId unit) =>
            unit == Millimeters ? 304.8 : unit == Meters ? 0.3048 : 1d;
    }

    public static class UnitUtils
    {
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / UnitTypeId.PerFoot(unitTypeId);
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * UnitTypeId.PerFoot(unitTypeId);
    }

    public class Units
    {
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            new FormatOptions(specTypeId == SpecTypeId.Length ? UnitTypeId.Millimeters : UnitTypeId.General);
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId _unitTypeId;

        public FormatOptions(ForgeTypeId unitTypeId) { _unitTypeId = unitTypeId; }

        public ForgeTypeId GetUnitTypeId() => _unitTypeId;
    }
}
