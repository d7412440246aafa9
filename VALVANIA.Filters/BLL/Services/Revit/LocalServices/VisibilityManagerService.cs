/*
 * Stores a per-element "Visible" flag in Revit extensible storage under a fixed schema GUID.
 * SchemaCreate has to register the schema before SetVisible writes, because SetVisible looks the
 * schema up by that GUID. GetVisible reads the flag back and treats an element that carries no
 * entity for the schema as visible. Writes change the document, so they run inside an open
 * transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices;

internal class VisibilityManagerService
{
    public static string schemaGuid = "f97f7a5b-0fd0-4d4e-8963-8bca76017ac8";

    /// <summary>
    /// The field name "Visible" must stay the same as the name that SetVisible and GetVisible pass
    /// to GetField.
    /// </summary>
    public void SchemaCreate()
    {
        var schemaBuilder = CreateSchemaBuilder(new Guid(schemaGuid));
        schemaBuilder.AddSimpleField("Visible", typeof(bool));
        schemaBuilder.SetSchemaName("ValvaniaFiltersVisibilitySettings");
        schemaBuilder.Finish();
    }

    public void SetVisible(Element element, bool visibility)
    {
        var schema = Schema.Lookup(new Guid(schemaGuid));
        var entity = new Entity(schema);
        var field = schema.GetField("Visible");
        entity.Set(field, visibility);
        element.SetEntity(entity);
    }

    public bool GetVisible(ParameterFilterElement filter)
    {
        // A filter that was never written has no valid entity for this schema; it reads as
        // visible.
        if (!CheckStorageExists(filter, new Guid(schemaGuid))) return true;
        var schema = Schema.Lookup(new Guid(schemaGuid));
        var entity = filter.GetEntity(schema);
        var field = schema.GetField("Visible");
        return entity.Get<bool>(field);
    }

    private SchemaBuilder CreateSchemaBuilder(Guid guid)
    {
        var builder = new SchemaBuilder(guid);
        // Only read access is set explicitly; write access keeps the builder's default.
        builder.SetReadAccessLevel(AccessLevel.Public);
        return builder;
    }

    private bool CheckStorageExists(Element elem, Guid guid)
    {
        try
        {
            var schema = Schema.Lookup(guid);
            var entity = elem.GetEntity(schema);
            // An element with no data for the schema returns an entity whose Schema is null; an
            // unregistered schema makes GetEntity throw, and the catch turns that into false as
            // well.
            if (entity.Schema != null) return true;
        }
        catch
        {
            // ignored
        }

        return false;
    }
}
