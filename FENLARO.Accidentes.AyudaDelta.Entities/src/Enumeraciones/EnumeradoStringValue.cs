using System;
using System.Reflection;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    /// <summary>
    /// Clase de Operaciones (Extensiones) del tipo Enumerado
    /// Ejemplo:
    /// Enumerado.StringValue()
    /// </summary>
    public static class EnumeradoStringValue
    {
        /// <summary>
        /// Obtiene el valor en forma de texto de un tipo enumerado que tenga en su composicion valoes de tipo StringValue
        /// </summary>
        /// <param name="value">Tipo Enumerado</param>
        /// <returns>Cadena con el valor</returns>
        public static string GetStringValue(this Enum value)
        {
            // Null is returned both when the value has no matching field and when the field
            // carries no StringValue attribute, so callers must handle null.
            string stringValue = null;
            // Obtiene el tipo de la enumeracion
            Type enumType = value.GetType();

            // Obiente el campo de la enumeracion que corresponde con el valor de dicho tipo enumerado
            FieldInfo fi = enumType.GetField(value.ToString());
            // GetField finds nothing for combined flag values or numbers with no declared member,
            // because ToString then yields a comma list or digits instead of a single member name.
            if (fi == null)
                return stringValue;

            // Obtiene si existen atributos de tipo StringValue
            StringValue[] attrs = fi.GetCustomAttributes(
                typeof(StringValue), false) as StringValue[];


            //Comprueba que el array devuelto con el tipo [StringValue] no este vacio
            if (attrs.Length > 0)
            {
                // Si contiene elementos se almacena el valor del tipo StringValue dentro del elemento
                stringValue = attrs[0].Value;
            }
            // Devuelve un string con el valor almacenado o null
            return stringValue;
        }
    }
}
