/*
 * Converts between an object and a delimited string for WPF bindings, driven by a named entry in
 * CodigoConverterConfiguration passed as ConverterParameter. Convert reads the entry's listed
 * properties by reflection and joins them with the separator. ConvertBack splits the text, creates
 * the configured type and sets each property through its TypeDescriptor converter. Both look the
 * entry up through ObtenerCodigo.
 */
#region

using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

using Fenlaro.Comun.Delta.MVVM.Converters.Configuration;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Converters
{
    public class CodigoConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Example: with Format "Serie-Numero" and FormatSeparator "-", a value whose Serie is "A"
        /// and Numero is 12 becomes "A-12". A null value yields an empty string before the
        /// parameter is checked.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // if null valueconverter Convert return empty string
            if (value == null)
            {
                return string.Empty;
            }
            else
            {
                // throw argumentnullexception if parameter null or empty
                if (parameter == null || string.IsNullOrWhiteSpace(System.Convert.ToString(parameter)))
                {
                    throw new ArgumentNullException("parameter");
                }

                Codigo codigo = ObtenerCodigo(parameter.ToString());
                string[] formatSplit = codigo.Format.Split(codigo.FormatSeparator.ToCharArray());
                string[] propertiesValues = new string[formatSplit.Length];
                Type typeValue = value.GetType();
                int index = 0;

                foreach (string propertyName in formatSplit)
                {
                    // Each name must be a public property of the value's runtime type; a null
                    // property value becomes an empty piece.
                    propertiesValues[index] = System.Convert.ToString(typeValue.GetProperty(propertyName).GetValue(value, null));
                    index++;
                }

                return string.Join(codigo.FormatSeparator, propertiesValues);
            }
        }

        /// <summary>
        /// Blank text returns null. Tracing "A-12" with the same entry: pieces "A" and "12" set
        /// Serie to "A" and Numero to 12.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // if empty retorna null
            if (string.IsNullOrWhiteSpace(System.Convert.ToString(value)))
            {
                return null;
            }
            else
            {
                // throw argumentnullexception if parameter null or empty
                if (parameter == null || string.IsNullOrWhiteSpace(System.Convert.ToString(parameter)))
                {
                    throw new ArgumentNullException("parameter");
                }

                Codigo codigo = ObtenerCodigo(parameter.ToString());
                string[] formatSplit = codigo.Format.Split(codigo.FormatSeparator.ToCharArray());
                // Split treats every character of the separator as a delimiter, and the text needs
                // at least as many pieces as the format has names, since both arrays share one
                // index.
                string[] values = value.ToString().Split(codigo.FormatSeparator.ToCharArray());
                // The type name must resolve, and the type needs a public parameterless
                // constructor for Activator.CreateInstance.
                Type objectType = Type.GetType(codigo.Type);
                object newObject = System.Activator.CreateInstance(objectType);
                int index = 0;

                foreach (string propertyName in formatSplit)
                {
                    // Empty pieces are skipped, so that property keeps the new instance's default.
                    if (!string.IsNullOrWhiteSpace(values[index]))
                    {
                        PropertyInfo property = objectType.GetProperty(propertyName);
                        property.SetValue(newObject, TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(values[index]), null);
                    }
                    index++;
                }

                return newObject;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// An unknown key throws ArgumentException; a key mapped to null throws
        /// NullReferenceException.
        /// </summary>
        private Codigo ObtenerCodigo(string codigo)
        {
            if (CodigoConverterConfiguration.Codigos.ContainsKey(codigo))
            {
                Codigo sectionCodigo = CodigoConverterConfiguration.Codigos[codigo];

                // throws nullreferenceexception if null
                if (sectionCodigo == null)
                {
                    throw new NullReferenceException(string.Format("No existen atributos de informacion de configuracion para el codigo con key=\"{0}\"", codigo));
                }

                return sectionCodigo;
            }
            else
            {
                throw new ArgumentException(string.Format("No existe ningun elemento de configuracion definido para el codigo con key=\"{0}\"", codigo), "codigo");
            }
        }

        #endregion
    }
}
