/*
 * Holds one user's security record: the user name, a display name and four permission flags, each
 * setter raising only a change notification. Messages set from outside through SetPropertyError
 * are kept in a private table and take priority over the built-in check that Usuario is not empty.
 * ValidarEntidad folds the inherited IsValid and Error into one string that is empty when nothing
 * is wrong.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities
{
    [Serializable, DataContract]
    public class SeguridadSnapshot : EntityBase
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
            }

        }

        bool admu;
        [DataMember]
        public bool Administracion
        {
            get { return admu; }
            set
            {
                if (value == admu) return;
                admu = value;
                RaisePropertyChanged("Administracion");
            }

        }

        bool confp;
        [DataMember]
        public bool Configuracion
        {
            get { return confp; }
            set
            {
                if (value == confp ) return;
                confp = value;
                RaisePropertyChanged("Configuracion");
            }

        }

        bool borr;
        [DataMember]
        public bool Borrado
        {
            get { return borr; }
            set
            {
                if (value == borr) return;
                borr = value;
                RaisePropertyChanged("Borrado");
            }

        }

        bool gest;
        [DataMember]
        public bool Gestion
        {
            get { return gest; }
            set
            {
                if (value == gest) return;
                gest = value;

                RaisePropertyChanged("Gestion");
            }

        }


        Hashtable listaMensajesErrorEnPropiedades;
        /// <summary>
        /// Adds or replaces the message for a property, creating the table on first use, then
        /// raises a change notification under that property name. A null name makes the Hashtable
        /// throw. Storing a blank message removes the override for Usuario, because blank messages
        /// are skipped when read.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            if (listaMensajesErrorEnPropiedades == null) listaMensajesErrorEnPropiedades = new Hashtable();
            if (listaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                listaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                listaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            RaisePropertyChanged(propertyName);

        }

        /// <summary>
        /// Returns the inherited Error text when IsValid is false, and an empty string otherwise.
        /// </summary>
        public string ValidarEntidad()
        {
            string error = string.Empty;

            if (!this.IsValid)
                error = this.Error;

            return error;
        }


        /// <summary>
        /// Only Usuario and Administracion are listed. GetValidationError has a rule only for
        /// Usuario, so Administracion always yields an empty string.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                yield return "Usuario";
                yield return "Administracion";
            }
        }

        protected override string GetValidationError(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName)) return null;

            switch (propertyName)
            {
                case "Usuario":
                    {
                        // A stored message is returned trimmed when it is non-null and not blank
                        // after trimming. For example, "  taken " returns "taken", while "   "
                        // falls through to the empty-user check.
                        if (listaMensajesErrorEnPropiedades != null  && listaMensajesErrorEnPropiedades.ContainsKey(propertyName) && listaMensajesErrorEnPropiedades[propertyName] != null && !string.IsNullOrEmpty(listaMensajesErrorEnPropiedades[propertyName].ToString().Trim()))

                            return listaMensajesErrorEnPropiedades[propertyName].ToString().Trim();

                        // IsNullOrEmpty lets a whitespace-only user name such as " " pass. A null
                        // or empty name returns the functional message looked up by code through
                        // the shared user-messages facade.
                        if (string.IsNullOrEmpty(this.Usuario))
                            return FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario.Current.ObtenerMensajeFuncional("D0015", new string[] {"El Usuario"});

                    }; break;

            }
            return string.Empty;
        }



    }
}
