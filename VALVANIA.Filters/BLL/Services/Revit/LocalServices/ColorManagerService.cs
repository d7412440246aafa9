using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System.Linq;
using Autodesk.Revit.UI;
using System.Runtime.InteropServices;
using System;
namespace VALVANIA.Filters.BLL.Services.Revit.LocalServices;

/// <summary>
/// ColorManager Service.
/// </summary>
internal class ColorManagerService
{
    /// <summary>
    /// Schema string.
    /// </summary>
    public static string schemaGuid = "d5cf1542-c80b-425d-9ed5-3f8c63455878";

    /// <summary>
    /// Create Schema.
    /// </summary>
    public void SchemaCreate()
    {
        // The schema identity is fixed by this GUID; setting and reading the colour look the
        // schema up by the same value, so this must run before either.
        SchemaBuilder schemaBuilder = CreateSchemaBuilder(new Guid(schemaGuid));

        // Each channel is stored as int, and reading casts it back to byte, so values outside 0 to
        // 255 wrap on read.
        schemaBuilder.AddSimpleField("Red", typeof(int));
        schemaBuilder.AddSimpleField("Green", typeof(int));
        schemaBuilder.AddSimpleField("Blue", typeof(int));

        schemaBuilder.SetSchemaName("ValvaniaFiltersColorSettings");

        // Finish registers the schema; building a second schema with the same GUID in one session
        // may be rejected, so this should run once.
        schemaBuilder.Finish();
    }

    /// <summary>
    /// Set color.
    /// </summary>
    /// <param name="element">ParameterFilterElement.</param>
    /// <param name="red">Red.</param>
    /// <param name="green">Green.</param>
    /// <param name="blue">Blue.</param>
    public void SetColor(Element element, int red, int green, int blue)
    {
        // Lookup returns null if SchemaCreate has not run, and creating the entity would then
        // fail.
        Schema schema = Schema.Lookup(new Guid(schemaGuid));
        Entity entity = new Entity(schema);

        Field redField = schema.GetField("Red");
        Field greenField = schema.GetField("Green");
        Field blueField = schema.GetField("Blue");

        entity.Set(redField, red);
        entity.Set(greenField, green);
        entity.Set(blueField, blue);

        // Writing the entity replaces any earlier colour stored on the element under this schema,
        // and needs an open transaction.
        element.SetEntity(entity);
    }

    /// <summary>
    /// Get Color.
    /// </summary>
    /// <param name="filter">ParameterFilterElement.</param>
    /// <returns>Stored color.</returns>
    public Color GetColor(ParameterFilterElement filter)
    {
        // A filter that never had a colour set has no valid entity; it reads as black.
        if (!CheckStorageExists(filter, new Guid(schemaGuid)))
            return new Color(0, 0, 0);
        Schema schema = Schema.Lookup(new Guid(schemaGuid));
        Entity entity = filter.GetEntity(schema);
        Field redField = schema.GetField("Red");
        Field greenField = schema.GetField("Green");
        Field blueField = schema.GetField("Blue");
        // The byte casts truncate, so a stored 300 reads back as 44.
        return new Color((byte)entity.Get<int>(redField), (byte)entity.Get<int>(greenField), (byte)entity.Get<int>(blueField));
    }

    /// <summary>
    /// Create SchemaBuilder.
    /// </summary>
    /// <param name="guid">GUID.</param>
    /// <returns>SchemaBuilder.</returns>
    private SchemaBuilder CreateSchemaBuilder(Guid guid)
    {
        SchemaBuilder builder = new SchemaBuilder(guid);
        // Read access is public (a vendor level would need a vendor id); write access is left at
        // the builder's default.
        builder.SetReadAccessLevel(AccessLevel.Public);
        return builder;
    }

    /// <summary>
    /// Check for availability.
    /// </summary>
    private bool CheckStorageExists(Element elem, Guid guid)
    {
        // Any failure during lookup or read, including a missing schema, is treated as no storage.
        try
        {
            Schema schema = Schema.Lookup(guid);
            Entity storage = elem.GetEntity(schema);

            if (storage.Schema != null)
                return true;
        }
        catch
        {
        }

        return false;
    }
}
