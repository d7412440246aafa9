// Stand-in for the Revit API (Autodesk.Revit.DB.ExtensibleStorage): only the members the VALVANIA add-ins call.
// Schemas are session-wide (as in Revit); entities are stored per element and copied on Get/Set.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public enum AccessLevel { Public, Vendor }

    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> _schemas = new Dictionary<Guid, Schema>();
        internal readonly List<Field> Fields = new List<Field>();

        internal Schema(Guid guid, string name)
        {
            GUID = guid;
            SchemaName = name;
        }

        public Guid GUID { get; }
        internal string SchemaName { get; }

        public static Schema Lookup(Guid guid) => _schemas.TryGetValue(guid, out var schema) ? schema : null;

        public Field GetField(string fieldName) => Fields.FirstOrDefault(x => x.FieldName == fieldName);

        internal static Schema Register(Schema schema)
        {
            // A schema with the same GUID is kept as first registered.
            if (_schemas.TryGetValue(schema.GUID, out var existing)) return existing;
            _schemas[schema.GUID] = schema;
            return schema;
        }
    }

    public class Field
    {
        internal Field(string name) { FieldName = name; }

        internal string FieldName { get; }
    }

    public class FieldBuilder
    {
        internal FieldBuilder() { }
    }

    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly List<Field> _fields = new List<Field>();
        private string _name = "";

        public SchemaBuilder(Guid guid) { _guid = guid; }

        /// <summary>
        /// The access level is ignored in this stub; Revit records it.
        /// </summary>
        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel) => this;

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            _name = schemaName;
            return this;
        }

        /// <summary>
        /// The field type is ignored here, so Set takes any value for any field; Revit keeps the
        /// type and throws on a value of another type.
        /// </summary>
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new Field(fieldName));

        public FieldBuilder AddArrayField(string fieldName, Type fieldType) => Add(new Field(fieldName));

        public Schema Finish()
        {
            var schema = new Schema(_guid, _name);
            schema.Fields.AddRange(_fields);
            return Schema.Register(schema);
        }

        private FieldBuilder Add(Field field)
        {
            _fields.Add(field);
            return new FieldBuilder();
        }
    }

    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>An invalid entity (what GetEntity returns for an element without one).</summary>
        internal Entity() { }

        public Entity(Schema schema) { Schema = schema; }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public void Set<FieldType>(Field field, FieldType value)
        {
            if (!IsValid() || Schema.GetField(field.FieldName) == null) throw new ArgumentException("The field does not belong to the entity's schema.");
            _values[field.FieldName] = value is System.Collections.IEnumerable list && !(value is string)
                ? list.Cast<object>().ToList() : (object)value;
        }

        public FieldType Get<FieldType>(Field field)
        {
            if (!IsValid()) throw new Exceptions.InvalidOperationException("The entity is not valid.");
            if (!_values.TryGetValue(field.FieldName, out var value)) return default;
            if (value is List<object> items && !(typeof(FieldType) == typeof(object)))
            {
                var itemType = typeof(FieldType).IsGenericType ? typeof(FieldType).GetGenericArguments()[0] : typeof(object);
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (var item in items) list.Add(item);
                return (FieldType)list;
            }
            return (FieldType)value;
        }

        internal Entity Copy()
        {
            var copy = IsValid() ? new Entity(Schema) : new Entity();
            foreach (var pair in _values) copy._values[pair.Key] = pair.Value is List<object> l ? l.ToList() : pair.Value;
            return copy;
        }

        public override string ToString() =>
            string.Join("; ", _values.Select(x => x.Key + "=" + (x.Value is List<object> l ? "[" + string.Join(", ", l) + "]" : x.Value)));
    }
}
