/*
 * Reads and writes single fields of Revit extensible-storage entities stored on elements. SetValue
 * finds the named field, reuses the element's existing valid entity or builds a new one, sets the
 * field and writes the entity back. GetValue first checks the element's schema GUID list, then
 * reads the field. Any missing element, schema, field or entity makes SetValue do nothing and
 * GetValue return default(T).
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace VALVANIA.Documentation.BLL.Services.Revit
{
    internal class SchemaService
    {
        public void SetValue<T>(Element element, Schema schema, string fieldName, T value)
        {
            Field field = null;
            Entity entity = null;

            if (schema is null)
                return;

            if (element is null)
                return;

            // A null value returns before anything is written, so this method cannot clear a
            // field.
            if (value is null) // check incoming parameter
                return;

            field = schema.GetField(fieldName);

            if (field is null)
                return;

            entity = element.GetEntity(schema); 
            
            // An element with no data for this schema gives an entity that fails IsValid, so a
            // fresh entity is built for it.
            if (entity is null || !entity.IsValid()) // check and create entity for element
            {
                entity = new Entity(schema);
                entity.Set<T>(field, value);

                element.SetEntity(entity);
                return;
            }

            entity.Set<T>(field, value);
            // Changes to the entity are only stored once it is written back to the element, which
            // Revit allows only inside an open transaction.
            element.SetEntity(entity);
        }

        public T GetValue<T>(Element element, Schema schema, string fieldName)
        {
            Entity entity = null;
            Field field = null;

            // A null schema passes a null GUID here, which ElementHasEntity treats as absent, so
            // the result is default.
            if (!ElementHasEntity(element, schema?.GUID))
                return default;

            entity = element.GetEntity(schema);

            if (entity is null || !entity.IsValid())
                return default;

            field = schema.GetField(fieldName);

            if (field is null)
                return default;

            return entity.Get<T>(field);
        }

        public Schema GetSchema(Guid guid) => Schema.Lookup(guid);

        private static bool RemoveEntity(Element element, Schema schema)
        {
            if (element is null)
                return false;

            if (schema is null)
                return false;

            // Returns false for a null element or schema, otherwise what DeleteEntity reports.
            return element.DeleteEntity(schema);
        }

        public bool ElementHasEntity(Element element, Guid? schemeGuid)
        {
            if (element is null)
                return false;

            if (schemeGuid is null)
                return false;

            return element.GetEntitySchemaGuids().Contains((Guid)schemeGuid);
        }
    }
}
