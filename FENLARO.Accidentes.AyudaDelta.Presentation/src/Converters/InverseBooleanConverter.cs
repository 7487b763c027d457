/*
 * Negates a boolean for a WPF binding, so a true source shows as false on the target and a false
 * source shows as true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Boolean))]
    public class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target type other than boolean throws instead of returning a value.
            if (targetType != typeof(Boolean))
                throw new InvalidOperationException("The target must be a boolean");

            // A null or non-boolean value fails this cast and throws.
            return !(Boolean)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("ConvertBack");
        }

        #endregion
    }
}
