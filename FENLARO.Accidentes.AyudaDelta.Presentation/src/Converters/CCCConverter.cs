using System;
using System.Globalization;
using System.Windows.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    /// <summary>
    /// Convertidor de valor de CCC: sus 11 dígitos sin barras. El texto vacío es null (no informado)
    /// </summary>
    [ValueConversion(typeof(CCC), typeof(String))]
    public class CCCConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            return ((CCC)value).ToStringSinBarras();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Un texto que no son 11 dígitos llega como null y lo señala la validación del modelo de vista.
            try
            {
                return CCC.StringToCCC(System.Convert.ToString(value).Trim());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        #endregion
    }
}
