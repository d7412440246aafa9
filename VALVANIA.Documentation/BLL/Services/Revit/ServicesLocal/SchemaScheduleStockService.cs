namespace VALVANIA.Documentation.BLL.Services.Revit.ServicesLocal
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using VALVANIA.Documentation.BLL.Services.Localization.Resx;
    using VALVANIA.Documentation.BLL.Services.Revit.ServicesAbstract;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Сервис общения с моделью по теме "Схемы" 
    /// </summary>
    internal class SchemaScheduleStockService
    {
        /// <summary>
        /// Объект, взаимодействующий со Schema для хранения и чтения информации.
        /// </summary>
        private readonly SchemaService _schemaService;
        /// <summary>
        /// Идентификатор схемы для хранения.
        /// </summary>
        private readonly Guid _shemaMappingGuid;
        /// <summary>
        /// Наименование схемы.
        /// </summary>
        private readonly string _schemaName;
        /// <summary>
        /// Наименование поля для хранения.
        /// </summary>
        private readonly string _fieldName;

        public SchemaScheduleStockService(SchemaService schemaService)
        {
            _schemaService = schemaService;
            _shemaMappingGuid = new Guid("3B5E0C7A-9D41-4F26-8E1B-6A2D47C9F0E3");
            _schemaName = "VALVANIADocumentationStock";
            _fieldName = "Stocks";
        }

        /// <summary>
        /// Записывает значения в схему коэффициентов.
        /// </summary>
        /// <param name="document">Документ.</param>
        /// <param name="value">Значения для записи.</param>
        public void SaveStock(Document document, IEnumerable<(string Key, double Value)> value)
        {
            var schema = GetSchema();
            var element = SchemaElement(document);

            // The whole list is replaced. Keys with an empty name are dropped before writing, and
            // duplicate keys are stored as they are.
            _schemaService.SetValue<IList<string>>(element, schema, _fieldName, ConverIntoSchema(value).ToList());
        }

        /// <summary>
        /// Проверяет существование схемы.
        /// </summary>
        /// <value>
        /// <c>true</c> - схема создана.
        /// <c>false</c> - схема отсутствует.
        /// </value>
        private bool IsSchemaCreated
        {
            get
            {
                return _schemaService.GetSchema(_shemaMappingGuid) != null;
            }
        }

        /// <summary>
        /// Создает схему.
        /// </summary>
        /// <returns>Схема.</returns>
        private Schema CreateSchema()
        {
            var builder = new SchemaBuilder(_shemaMappingGuid);
            // The field can be read by any add-in.
            _ = builder.SetReadAccessLevel(AccessLevel.Public);
            _ = builder.SetSchemaName(_schemaName);
            // The field holds an array of strings. Its name and type must match what SetValue and
            // GetValue use for IList<string>.
            _ = builder.AddArrayField(_fieldName, typeof(string));

            return builder.Finish();
        }

        /// <summary>
        /// Проверяет заполнение трассировки в элементе.
        /// </summary>
        /// <param name="document">Документ.</param>
        /// <returns>
        /// <c>true</c> - трассировка заполнена.
        /// <c>false</c> - трассировка не заполнена.
        /// </returns>
        /// <remarks>
        /// Проверят заполнение любой схемы с указанным идентификатором.
        /// </remarks>
        private bool IsElementHasTraceEntity(Document document)
        {
            var element = SchemaElement(document);
            // Only the schema GUID is compared, so an entity from any schema with this identifier
            // counts.
            return _schemaService.ElementHasEntity(element, _shemaMappingGuid);
        }

        /// <summary>
        /// Получает элемент проектной информации.
        /// </summary>
        /// <param name="document">Документ.</param>
        /// <returns>Элемент проектной информации.</returns>
        private Element SchemaElement(Document document)
        {
            return document.ProjectInformation;
        }

        /// <summary>
        /// Конвертирует данные из схемы.
        /// </summary>
        /// <param name="readedData">Прочитанные данные.</param>
        /// <returns>Сформированный список.</returns>
        private IEnumerable<(string Key, double Value)> ConverFromSchema(IEnumerable<string> readedData)
        {
            //пример 1234;0,21
            var result = new List<(string Key, double Value)>();

            foreach (var item in readedData)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                // The parts are trimmed, so "1234 ; 0,21" yields the key "1234".
                var array = item.Split(';').Select(part => part.Trim()).ToArray();
                // Entries that split into anything other than exactly two parts are skipped. A key
                // that itself contains ';' therefore does not survive the round trip.
                if (array.Count() != 2)
                {
                    continue;
                }

                var key = array[0];
                var value = 0d;
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                try
                {
                    // Commas are turned into dots and the invariant culture is used, so both
                    // "0,21" and "0.21" read as 0.21 whatever the machine's culture is.
                    value = double.Parse(array[1].Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Нечисловое значение остается нулевым и пропускается.
                }

                // Zero is also the fallback value when parsing fails, so a stored zero is dropped
                // the same way as an unreadable number.
                if (value == 0d)
                {
                    continue;
                }

                result.Add((key, value));
            }

            return result;
        }

        /// <summary>
        /// Конвертирует данные в схему.
        /// </summary>
        /// <param name="value">Данные для конвертации.</param>
        /// <returns>Сформированный список.</returns>
        private IEnumerable<string> ConverIntoSchema(IEnumerable<(string Key, double Value)> value)
        {
            // Each pair is written as "key;value" with the current culture's default formatting.
            // On a machine whose decimal separator is a comma, 0.21 is stored as "1234;0,21", and
            // the read side accepts that through its comma replacement.
            return value
                .Where(item => !string.IsNullOrEmpty(item.Key))
                .Select(item => $"{item.Key};{item.Value}");
        }

        /// <summary>
        /// Возвращает прочитанные данные.
        /// </summary>
        /// <param name="document">Дкоумент.</param>
        /// <returns>Прочитанные данные.</returns>
        public IEnumerable<(string Key, double Stock)> GetSavedStockForVALVANIASchedule(Document document)
        {
            // Checking first keeps a read from creating the schema as a side effect of GetSchema.
            if (!IsSchemaCreated)
            {
                return Array.Empty<(string Key, double Stock)>();
            }

            var schema = GetSchema();
            // The schema can exist in the session while the project information element has no
            // entity for it, so this check must come before the read.
            if (!IsElementHasTraceEntity(document))
            {
                return Array.Empty<(string Key, double Stock)>();
            }

            var element = SchemaElement(document);
            var values = _schemaService.GetValue<IList<string>>(element, schema, _fieldName);
            if (values == null)
            {
                return Array.Empty<(string Key, double Stock)>();
            }

            return ConverFromSchema(values);
        }

        /// <summary>
        /// Получает схему через сервис, создавая ее при отсутствии.
        /// </summary>
        /// <returns>Схема.</returns>
        /// <exception cref="System.ArgumentNullException">Ошибка при получении схемы</exception>
        private Schema GetSchema()
        {
            if (!IsSchemaCreated)
            {
                // The schema is built here when it is missing, so the first write creates it in
                // the session.
                return CreateSchema();
            }

            var schema = _schemaService.GetSchema(_shemaMappingGuid);
            if (schema == null)
            {
                throw new ArgumentNullException(Translation.ErrorSchemaNotFound);
            }

            return schema;
        }
    }
}
