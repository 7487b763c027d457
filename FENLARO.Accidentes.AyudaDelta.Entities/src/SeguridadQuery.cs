/*
 * Carries user and name criteria for a security search, raising change and validation
 * notifications on each change.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities
{
    [Serializable, DataContract]
    public class SeguridadQuery : Comunes.EntityBase
    {

        string usuario;
        [DataMember]
        public string Usuario
        {
            get { return usuario; }
            set
            {
                if (value == usuario) return;
                usuario = value;
                RaisePropertyChanged("Usuario");
                RaiseValidarPropertyChanged("Usuario");
            }
        }

        string nombre;
        [DataMember]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                if (value == nombre) return;
                nombre = value;
                RaisePropertyChanged("Nombre");
                RaiseValidarPropertyChanged("Nombre");
            }

        }

        protected override IEnumerable<string> PropertyNames
        {
            get { yield return "Nombre"; yield return "Usuario"; }
        }

        /// <summary>
        /// A null or blank name returns null. Every other name, Usuario included, falls through the
        /// empty case and returns an empty string, so this override never reports an error.
        /// </summary>
        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName)) return null;

            switch (propertyName)
            {
                case "Usuario":
                    {
                    }; break;
                

            }
            return string.Empty;
        }
    }
}
