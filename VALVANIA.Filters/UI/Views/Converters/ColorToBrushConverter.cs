/*
 * Converts a System.Drawing.Color filter colour into an opaque WPF SolidColorBrush for one-way
 * bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace VALVANIA.Filters.UI.Views.Converters
{
    /// <summary>
    /// Shows a filter colour (System.Drawing.Color) as a brush.
    /// </summary>
    [ValueConversion(typeof(System.Drawing.Color), typeof(SolidColorBrush))]
    public class ColorToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing a null or non-Color value throws here.
            var color = (System.Drawing.Color)value;
            // FromRgb drops the alpha channel, so a colour with A = 0 still paints fully opaque.
            return new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings may use this converter.
            throw new NotSupportedException();
        }
    }
}
