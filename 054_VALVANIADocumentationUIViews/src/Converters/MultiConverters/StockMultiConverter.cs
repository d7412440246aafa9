using VALVANIA.Documentation.BLL.Contracts.Enums;
using System;
using System.Windows.Data;

namespace VALVANIA.Documentation.UI.Views.Converters.MultiConverters
{
    /// <summary>
    /// Expects values as [stock percent string, quantity as double, unit type]; if any slot fails
    /// its check, the quantity is returned unchanged as text.
    /// </summary>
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
                        // Adds the reserve and rounds up to a whole count, e.g. 10 pieces at 15%
                        // gives 11.5, shown as 12. Calculation noise is dropped before rounding.
                        double deTotal = deQuantity + deQuantity * deStockPercent * 0.01;
                        double deCeiling = Math.Ceiling(Math.Round(deTotal, 9));
                        result = deCeiling.ToString();
                        break;
                    }
                    case ScheduleUnitTypeEnum.Length:
                    case ScheduleUnitTypeEnum.Mass:
                    {
                        // Rounds up to hundredths; calculation noise (1.1 m at 10% gives
                        // 1.2100000000000002) is dropped first, so it is not rounded up to 1.22.
                        double deTotal = deQuantity + deQuantity * deStockPercent * 0.01;
                        double deRounded = Math.Ceiling(Math.Round(deTotal * 100, 9)) / 100;
                        result = string.Format("{0:f2}", deRounded);
                        break;
                    }
                    default:
                        result = values[1].ToString();
                        break;
                }
            }
            else
            {
                // values[1] must be non-null here, or ToString throws.
                result = values[1].ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns the shown text as is; the stock percent and unit type are not recovered.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { value };
        }
    }
}
