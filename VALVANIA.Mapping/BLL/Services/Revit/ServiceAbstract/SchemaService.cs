using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract
{
    /// <summary>
    /// Сервис для управления расширяемыми хранилищами данных Revit
    /// </summary>
    internal partial class SchemaService
    {
        /// <summary>
        /// Возвращает зарегистрированную схему или null
        /// </summary>
        /// <param name="guid">Идентификатор схемы</param>
        public Schema GetSchema(Guid guid) => Schema.Lookup(guid);

        /// <summary>
        /// Проверяет, хранит ли элемент данные указанной схемы
        /// </summary>
        /// <param name="element">Элемент Revit</param>
        /// <param name="guid">Идентификатор схемы</param>
        public bool ElementHasEntity(Element element, Guid? guid)
            => guid.HasValue && element.GetEntitySchemaGuids().Contains(guid.Value);

        /// <summary>
        /// Устанавливает значение в хранилище данных для указанного элемента
        /// </summary>
        /// <typeparam name="T">Тип значения</typeparam>
        /// <param name="element">Элемент Revit</param>
        /// <param name="schema">Схема данных</param>
        /// <param name="fieldName">Имя поля</param>
        /// <param name="value">Значение для сохранения</param>
        public void SetValue<T>(Element element, Schema schema, String fieldName, T value)
        {
            // Nothing is written when the element, schema or value is null; the call returns
            // silently and the caller gets no signal that the value was not stored.
            if (element is not null && schema is not null && value is not null)
            {
                Field field = schema.GetField(fieldName);
                // A field name absent from the schema is ignored rather than raising, so a
                // misspelled name silently stores nothing.
                if (field is not null)
                {
                    // An existing valid entity is reused so that other fields already stored under
                    // this schema keep their values; only the named field changes.
                    Entity entity = element.GetEntity(schema);
                    if (entity != null && entity.IsValid())
                    {
                        entity.Set<T>(field, value);
                        element.SetEntity(entity);
                    }
                    else
                    {
                        // With no valid entity yet on the element, a fresh one holds only this
                        // field; SetEntity must still run inside an open Revit transaction.
                        entity = new Entity(schema);
                        entity.Set<T>(field, value);
                        element.SetEntity(entity);
                    }
                }

            }
        }

        /// <summary>
        /// Получает значение из хранилища данных для указанного элемента
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого значения</typeparam>
        /// <param name="element">Элемент Revit</param>
        /// <param name="schema">Схема данных</param>
        /// <param name="fieldName">Имя поля</param>
        /// <returns>Значение из хранилища данных или default(T), если значение не найдено</returns>
        public T GetValue<T>(Element element, Schema schema, String fieldName)
        {
            T value = default;
            // The null-conditional GUID lets a null schema reach ElementHasEntity instead of
            // throwing here, so a null schema yields default(T).
            if (element != null && ElementHasEntity(element, schema?.GUID))
            {
                Entity entity = element.GetEntity(schema);
                if (entity != null && entity.IsValid())
                {
                    Field field = schema.GetField(fieldName);
                    if (field != null)
                    {
                        // T must match the field's declared value type, otherwise Revit rejects
                        // the read.
                        value = entity.Get<T>(field);
                    }
                }
            }
            // default(T) cannot be told apart from a stored zero, false or null, so callers
            // needing that distinction must check the entity separately.
            return value;
        }

        /// <summary>
        /// Удаляет хранилище данных с указанного элемента
        /// </summary>
        /// <param name="element">Элемент Revit</param>
        /// <param name="schema">Схема данных для удаления</param>
        /// <returns>True, если удаление успешно, иначе False</returns>
        public Boolean DeleteEntity(Element element, Schema schema)
        {
            // Short-circuiting keeps nulls away from the Revit call and reports them as false.
            return element is not null && schema is not null && element.DeleteEntity(schema);
        }
    }
}
