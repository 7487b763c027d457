using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Converters
{
    /// <summary>
    /// Convertidor de valor de CIF/NIF/NIE: letra, número y carácter de control sin guiones. El texto vacío es
    /// null (no informado)
    /// </summary>
    [ValueConversion(typeof(CIF), typeof(String))]
    public class CIFConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return string.Empty;
            return ((CIF)value).ToStringSinGuiones();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Como en la importación CSV: un primer carácter que no es dígito es la letra, un último carácter
            // que no es dígito es el de control y los dígitos son el número (el cálculo del control lo separa).
            string cif = System.Convert.ToString(value).Trim();
            if (string.IsNullOrEmpty(cif)) return null;
            Func<char, bool> esDigito = c => c >= '0' && c <= '9';
            string numero = new string(cif.Where(esDigito).ToArray());
            // Un número que no cabe en un Int32 no se puede formatear (CIF.ToString): no es un CIF.
            if (numero.Length > 9) return null;
            return new CIF
            {
                Letra = esDigito(cif[0]) ? (char?)null : cif[0],
                Numero = numero,
                DigitoControl = esDigito(cif[cif.Length - 1]) ? (char?)null : cif[cif.Length - 1]
            };
        }

        #endregion
    }
}
