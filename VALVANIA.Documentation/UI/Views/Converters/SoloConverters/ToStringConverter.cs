/*
 * Turns any bound value into text for WPF bindings: Convert calls ToString and yields an empty
 * string for null, while ConvertBack passes the value back untouched.
 */
using System;
using System.Windows.Data;

namespace VALVANIA.Documentation.UI.Views.Converters.SoloConverters
{
    [ValueConversion(typeof(object), typeof(string))]
    class ToStringConverter : IValueConverter
    {
        #region Commands

        #region Convert

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null becomes an empty string instead of null, so the target shows blank text.
            return value?.ToString() ?? string.Empty;
        }

        #endregion

        #region ConvertBack

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        #endregion

        #endregion
    }
}
