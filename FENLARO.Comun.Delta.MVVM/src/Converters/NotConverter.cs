/*
 * Negates a bool in both binding directions. A null or non-bool value makes the unboxing cast
 * throw, so it suits only bool sources and targets.
 */
#region

using System;
using System.Windows.Data;
using System.Globalization;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Converters
{
    public class NotConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((bool)value);
        }

        #endregion
    }
}
