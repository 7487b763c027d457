using System;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones
{
    /// <summary>
    /// Clase para crear atributos personalizados
    /// Ejemplo:
    /// [StringValue("Nombre del atributo")]
    /// </summary>
    public class StringValue : Attribute
    {
        /// <summary>
        /// Variable de atributo
        /// </summary>
        private string _value;
        /// <summary>
        /// Creacion del constructor de la clase StringValue
        /// </summary>
        /// <param name="value"></param>
        public StringValue(string value)
        {
            // The attribute only stores this text; it is never checked, so null or empty labels
            // are kept as given.
            _value = value;
        }
        /// <summary>
        /// Propiedad del valor de texto del atributo
        /// </summary>
        public string Value
        {
            // Read-only, so a label set on an enum member cannot change at runtime.
            get { return _value; }
        }
    }
}
