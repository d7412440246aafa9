/*
 * Reads, writes and converts the values of Revit parameters. SetValue and GetValue branch on the
 * parameter's StorageType, and GetEmptyValue gives each storage type a default value. The lookup
 * helpers wrap the Element parameter lookups by GUID, name or BuiltInParameter. ConvertFromRevit
 * and ConvertToRevit map between stored and displayed values using a ConversionParameter id. No
 * state is shared between calls.
 */
using System;

using Autodesk.Revit.DB;

using VALVANIA.Filters.BLL.Contracts.Enums;
using VALVANIA.Filters.BLL.Services.Revit.Extensions;

namespace VALVANIA.Filters.BLL.Services.Revit.Utils
{
    internal static class ParameterInteractionUtils
    {
        /// <summary>
        /// Попытаться установить значение в параметре
        /// </summary>
        /// <param name="parameter">Параметр</param>
        /// <param name="value">Значение</param>
        public static bool SetValue(Parameter parameter, dynamic value)
        {
            // A read-only parameter reports false before anything is converted or written.
            if (parameter.IsReadOnly)
            {
                return false;
            }

            switch (parameter.StorageType)
            {
                case StorageType.Integer:
                    // The dynamic value is converted with Convert.ToInt32, so the string "12"
                    // becomes 12. A value that cannot be converted throws here instead of
                    // returning false.
                    parameter.Set(Convert.ToInt32(value));
                    break;
                case StorageType.ElementId:
                    // The value is read as a 64-bit id number and wrapped in a new ElementId.
                    parameter.Set(new ElementId(Convert.ToInt64(value)));
                    break;
                case StorageType.Double:
                    parameter.Set(Convert.ToDouble(value));
                    break;
                case StorageType.String:
                    // Any value, including a number, is written as its text form.
                    parameter.Set(value.ToString());
                    break;
                default:
                    // Storage types other than the four handled ones are rejected without writing.
                    return false;
            }

            // True means one of the four Set calls ran.
            return true;
        }

        public static object? GetValue(
            this Parameter parameter
        ) {
            // A null parameter, such as from a failed lookup, yields null instead of throwing, so
            // lookups can be chained straight into this call.
            if (parameter is null)
            {
                return null;
            }

            // ElementId values go through InvariantValue, and the other storage types return plain
            // .NET values. Unknown storage types fall back to AsString.
            return parameter.StorageType switch
            {
                StorageType.ElementId => parameter.AsElementId().InvariantValue(),
                StorageType.Double => parameter.AsDouble(),
                StorageType.Integer => parameter.AsInteger(),
                StorageType.String => parameter.AsString(),
                _ => parameter.AsString(),
            };
        }

        public static object? GetEmptyValue(
            this Parameter parameter
        ) {
            if (parameter is null)
            {
                return null;
            }

            // The ElementId default is the plain int -1, which is Revit's invalid-id number. It
            // matches GetValue in returning a number rather than an ElementId.
            return parameter.StorageType switch
            {
                StorageType.ElementId => -1,
                StorageType.Double => 0d,
                StorageType.Integer => 0,
                StorageType.String => string.Empty,
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Получить параметр по GUID
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="parameterGuid">GUID параметра</param>
        public static Parameter GetParameterByGuid(this Element element, Guid parameterGuid)
            => element.get_Parameter(parameterGuid);

        /// <summary>
        /// Получить параметр по имени
        /// </summary>
        /// <param name="element">Элемент, из которого запрашивается параметр</param>
        /// <param name="parameterName">Имя параметра</param>
        public static Parameter GetParameterByName(this Element element, string parameterName)
            => element.LookupParameter(parameterName);

        /// <summary>
        /// Получить параметр по категории
        /// </summary>
        /// <param name="element">Элемент</param>
        /// <param name="parameterCategory">Категория параметра</param>
        public static Parameter GetParameterByCategory(Element element, BuiltInParameter parameterCategory)
            => element.get_Parameter(parameterCategory);

        /// <summary>
        /// Конвертировать значение параметра ревит в отображаемое
        /// </summary>
        /// <param name="value">Значение параметра</param>
        /// <param name="valueConversionId">Id вида конвертации</param>
        public static object ConvertFromRevit(dynamic value, int valueConversionId)
        {
            // A valueConversionId that is not a defined ConversionParameter member returns the
            // value unchanged.
            if (!Enum.IsDefined(typeof(ConversionParameter), valueConversionId))
            {
                return value;
            }

            var conversionType = (ConversionParameter)valueConversionId;

            switch (conversionType)
            {
                case ConversionParameter.None:
                    return value;
                // The ToMm result is rounded to whole units, while MmToInternal keeps one decimal.
                // For example, 304.8 from ToMm becomes 305 here and stays 304.8 below.
                case ConversionParameter.MetricToInternal:
                    var fMetric = (double)Convert.ToDouble(value);
                    return Math.Round(fMetric.ToMm(), 0);
                case ConversionParameter.MmToInternal:
                    var fMm = (double)Convert.ToDouble(value);
                    return Math.Round(fMm.ToMm(), 1);
                case ConversionParameter.DegreeToInternal:
                    var fDegree = (double)Convert.ToDouble(value);
                    return Math.Round(fDegree.ToDegree(), 1);
            }

            // A defined enum member that has no case above also passes through unchanged.
            return value;
        }

        /// <summary>
        /// Конвертировать значение отображаемого параметра в параметр ревит
        /// </summary>
        /// <param name="value">Значение параметра</param>
        /// <param name="valueConversionId">Id вида конвертации</param>
        public static object ConvertToRevit(dynamic value, int valueConversionId)
        {
            // The same id check as ConvertFromRevit, so both directions ignore the same ids.
            if (!Enum.IsDefined(typeof(ConversionParameter), valueConversionId))
            {
                return value;
            }

            var conversionType = (ConversionParameter)valueConversionId;

            switch (conversionType)
            {
                case ConversionParameter.None:
                    return value;
                case ConversionParameter.MetricToInternal:
                    var fMetric = (double)Convert.ToDouble(value);
                    // The reverse direction rounds to 10 decimals, which keeps nearly full
                    // precision for the stored internal value.
                    return Math.Round(fMetric.ToFt(), 10);
                case ConversionParameter.MmToInternal:
                    var fMm = (double)Convert.ToDouble(value);
                    return Math.Round(fMm.ToFt(), 10);
                case ConversionParameter.DegreeToInternal:
                    var fDegree = (double)Convert.ToDouble(value);
                    return Math.Round(fDegree.ToRadian(), 10);
            }

            // A defined member without a case returns the value as given.
            return value;
        }
    }
}
