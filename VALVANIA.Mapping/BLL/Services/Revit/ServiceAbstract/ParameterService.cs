/*
 * Reads a Revit parameter's value as a boxed object picked by its storage type, and writes values
 * through four Set overloads, one for each storage kind that GetValue reads.
 */
using Autodesk.Revit.DB;

namespace VALVANIA.Mapping.BLL.Services.Revit.ServiceAbstract
{
    /// <summary>
    /// Сервис чтения и записи значений параметров
    /// </summary>
    internal class ParameterService
    {
        /// <summary>
        /// Возвращает значение параметра по типу его хранения: string, double, int или ElementId
        /// </summary>
        /// <param name="parameter">Параметр</param>
        public object GetValue(Parameter parameter)
        {
            switch (parameter.StorageType)
            {
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.Double:
                    // AsDouble gives the value in Revit's internal units, not the display units.
                    return parameter.AsDouble();
                case StorageType.Integer:
                    return parameter.AsInteger();
                case StorageType.ElementId:
                    return parameter.AsElementId();
                // StorageType.None, or any other kind, returns null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each overload is chosen by the static type of value, and all of them must run inside an
        /// open Revit transaction.
        /// </summary>
        public void SetValue(Parameter parameter, string value) => parameter.Set(value);

        public void SetValue(Parameter parameter, double value) => parameter.Set(value);

        public void SetValue(Parameter parameter, int value) => parameter.Set(value);

        public void SetValue(Parameter parameter, ElementId value) => parameter.Set(value);
    }
}
