using System;
using System.Globalization;
using System.Windows.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    /// <summary>
    /// Convertidor de valor de NAF: sus 12 dígitos sin barras. El texto vacío es null (no informado)
    /// </summary>
    [ValueConversion(typeof(NAFSS), typeof(String))]
    public class NAFSSConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            return ((NAFSS)value).ToStringSinBarras();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Un texto que no son 12 dígitos llega como null y lo señala la validación del modelo de vista.
            string naf = System.Convert.ToString(value).Trim();
            if (naf.Length != 12) return null;
            try
            {
                return new NAFSS(naf);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        #endregion
    }
}
