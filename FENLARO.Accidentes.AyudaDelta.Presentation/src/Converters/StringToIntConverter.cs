using System;
using System.Globalization;
using System.Windows.Data;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    public class StringToIntConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and blank text both map to int.MinValue, which marks "no value". A real
            // int.MinValue therefore cannot be told apart from empty input.
            if (value == null) return int.MinValue;
            if(string.IsNullOrWhiteSpace(System.Convert.ToString(value))) return int.MinValue;
            // Text that is not numeric throws FormatException, and numbers outside the Int32 range
            // throw OverflowException. For example, "42" gives 42 and "4.2" throws.
            return System.Convert.ToInt32(value);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; any binding that writes back fails here.
            throw new NotImplementedException("ConvertBack");
        }
    }
}
