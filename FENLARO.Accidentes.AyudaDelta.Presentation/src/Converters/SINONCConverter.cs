using System;
using System.Globalization;
using System.Windows.Data;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    /// <summary>
    /// Convertidor de valor de SINO o No contestado
    /// </summary>
    public class SINONCConverter : IValueConverter
    {

        #region IValueConverter Members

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
            // Null means "not answered" and shows as empty text. Any other value that is not bool
            // throws on the cast.
            if (value == null) return string.Empty;
            return (bool)value ? "SÍ" : "NO";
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
            // A null or empty value maps back to null, meaning "not answered". Both "SÍ" and the
            // unaccented "SI" read as true. Anything else, including lowercase "sí", becomes
            // false.
            if (System.Convert.ToString(value) == string.Empty) return null;
            return System.Convert.ToString(value) == "SÍ" || System.Convert.ToString(value) == "SI";
        }

        #endregion
    }
}
