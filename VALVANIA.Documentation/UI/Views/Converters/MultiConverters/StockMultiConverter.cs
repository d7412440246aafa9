/*
 * Computes a quantity with a stock margin added, from three bound values: a percent text, a double
 * quantity and a unit type. The margin is the quantity times the percent over a hundred. Countable
 * units round up to whole numbers and measured units round up to two decimals. Any unusable input
 * gives the plain quantity instead.
 */
using VALVANIA.Documentation.BLL.Contracts.Enums;
using System;
using System.Windows.Data;

namespace VALVANIA.Documentation.UI.Views.Converters.MultiConverters
{
    internal class StockMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result;
            string strStockPercent = values[0] as string;
            // Commas become dots and the text is parsed invariantly, so "5,5" and "5.5" both give
            // 5.5 whatever the culture.
            if (strStockPercent != null
                && double.TryParse(strStockPercent.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double deStockPercent)
                && values[1] is double deQuantity
                && values[2] is ScheduleUnitTypeEnum enUnitType)
            {
                switch (enUnitType)
                {
                    case ScheduleUnitTypeEnum.Pieces:
                    case ScheduleUnitTypeEnum.Packaging:
                    {
                        // Example: 7 pieces at 10% give 7.7, which the ceiling turns into "8".
                        double deTotal = Math.Round(deQuantity + deQuantity * deStockPercent * 0.01, 9);
                        double deCeiling = Math.Ceiling(deTotal);
                        result = deCeiling.ToString();
                        break;
                    }
                    case ScheduleUnitTypeEnum.Length:
                    case ScheduleUnitTypeEnum.Mass:
                    {
                        // Calculation noise (1.1 m at 10% gives 1.2100000000000002) is dropped
                        // first in both cases, so an exact total is not rounded up.
                        double deTotal = Math.Round(deQuantity + deQuantity * deStockPercent * 0.01, 9);
                        double deRounded = Math.Round(deTotal, 2);
                        // Math.Round went down here, so a hundredth is added and the f2 format
                        // settles it: 1.234 rounds to 1.23, becomes 1.244 and shows as "1.24".
                        if (deRounded < deTotal)
                        {
                            deRounded = deTotal + 0.01;
                        }
                        result = string.Format("{0:f2}", deRounded);
                        break;
                    }
                    // Any other unit type keeps the quantity unchanged.
                    default:
                        result = values[1].ToString();
                        break;
                }
            }
            else
            {
                // A percent that is not a string or does not parse, or a quantity or unit of the
                // wrong type, falls back to the quantity text.
                result = values[1].ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns the edited value as a single element without removing the margin.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value };
        }
    }
}
