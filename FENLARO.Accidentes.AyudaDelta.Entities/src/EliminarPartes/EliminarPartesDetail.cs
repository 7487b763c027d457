/*
 * Holds the filter for deleting partes: a date range, two selection flags, a parte type and a
 * code, each raising change and validation notifications when it actually changes. Only the two
 * dates are listed as validated properties. GetValidationError checks each date for presence, for
 * not being in the future and for order, but a message stored for that name through
 * SetPropertyError takes precedence over those rules. GetError exposes the per-property result to
 * callers, and ValidarEntidad exposes the whole-entity result through the base class's IsValid and
 * Error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes
{
    [Serializable]
    [DataContract]
    public class EliminarPartesDetail : EntityBase
    {
        /// <summary>
        /// Both range ends start null, so a new instance fails each date with the D0015 message
        /// until it is set.
        /// </summary>
        private DateTime? fechadesde;
        private DateTime? fechahasta;
        private bool parteSeleccionado;
        private bool relacionSeleccionado;
        private TipoParte tipoParte;
        private long codparte;

        public EliminarPartesDetail()
        { 
        }

        /// <summary>
        /// Mensajes de los errores de validacion de una propiedad
        /// </summary>
        public System.Collections.Hashtable ListaMensajesErrorEnPropiedades { get; set; }

        [DataMember]
        public DateTime? FechaDesde
        {
            get { return fechadesde; }
            set
            {
                // Comparing with the stored value makes re-assigning the same date a no-op, so
                // neither notification fires; null compared with null also counts as unchanged.
                if (value == fechadesde)
                    return;
                fechadesde = value;
                RaisePropertyChanged("FechaDesde");
                // entidad validable
                RaiseValidarPropertyChanged("FechaDesde");
            }
        }

        [DataMember]
        public DateTime? FechaHasta
        {
            get { return fechahasta; }
            set
            {
                if (value == fechahasta)
                    return;
                fechahasta = value;
                RaisePropertyChanged("FechaHasta");
                // entidad validable
                RaiseValidarPropertyChanged("FechaHasta");
            }
        }

        [DataMember]
        public bool ParteSeleccionado
        {
            get { return parteSeleccionado; }
            set
            {
                if (value == parteSeleccionado)
                    return;
                parteSeleccionado = value;
                RaisePropertyChanged("ParteSeleccionado");
                // entidad validable
                RaiseValidarPropertyChanged("ParteSeleccionado");
            }
        }

        [DataMember]
        public bool RelacionSeleccionado
        {
            get { return relacionSeleccionado; }
            set
            {
                if (value == relacionSeleccionado)
                    return;
                relacionSeleccionado = value;
                RaisePropertyChanged("RelacionSeleccionado");
                // entidad validable
                RaiseValidarPropertyChanged("RelacionSeleccionado");
            }
        }

        [DataMember]
        public TipoParte TipoParteSeleccionado
        {
            get { return tipoParte; }
            set
            {
                if (value == tipoParte)
                    return;
                tipoParte = value;
                // This setter announces the name "TipoParteSeleccionado".
                RaisePropertyChanged("TipoParteSeleccionado");
                // entidad validable
                RaiseValidarPropertyChanged("TipoParteSeleccionado");
            }
        }

        [DataMember]
        public long CodParte
        {
            get { return codparte; }
            set
            {
                if (value == codparte)
                    return;
                codparte = value;
                RaisePropertyChanged("CodParte");
                // entidad validable
                RaiseValidarPropertyChanged("CodParte");
            }
        }
        /// <summary>
        /// Devuelve el mensaje de error de la validación de la propiedad informada.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public string GetError(string propertyName)
        {
            // Public wrapper over the protected override. It returns null for a blank name,
            // string.Empty when there is no error, and otherwise the message.
            return GetValidationError(propertyName);
        }

        /// <summary>
        /// Obtiene las propiedades a validar de la clase.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // A new array is built on every read. CodParte, TipoParteSeleccionado and the two
                // flags are not listed, even though their setters raise validation notifications.
                return new string[]
                {
                    "FechaDesde", 
                    "FechaHasta"
                };
            }
        }

        /// <summary>
        /// Realiza la validación de la propiedad indicada y recupera el mensaje de usuario indicado en caso de error.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected override string GetValidationError(string propertyName)
        {
            // A blank or null name returns null, which is distinct from the string.Empty returned
            // for a property without error.
            if (string.IsNullOrWhiteSpace(propertyName))
                return null;

            // A stored non-null message wins over the date rules and is returned trimmed. A name
            // stored with a null message fails the last test, so storing null through
            // SetPropertyError lets the normal rules apply again.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();

            switch (propertyName)
            {
                case "FechaDesde":
                    // Checks run in order and stop at the first failure: missing, then later than
                    // the local DateTime.Now (time of day included), then order. Example:
                    // FechaDesde 10 March and FechaHasta 5 March, both past, returns AD158 here
                    // and again for FechaHasta, so both fields report the range error.
                    if (!fechadesde.HasValue)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("D0015", "La Fecha Desde");
                    if (fechadesde.Value > DateTime.Now)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("AD159");
                    // A missing FechaHasta is not a range error for FechaDesde; it is reported
                    // only under FechaHasta, through D0015.
                    if (fechahasta.HasValue && fechadesde > fechahasta)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("AD158");
                    break;
                case "FechaHasta":
                    if (!fechahasta.HasValue)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("D0015", "La Fecha Hasta");
                    if (fechahasta.Value > DateTime.Now)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("AD159");
                    if (fechadesde.HasValue && fechadesde > fechahasta)
                        return MensajesUsuario.Current.ObtenerMensajeFuncional("AD158");
                    break;
                // Any other name, including CodParte and the two flags, falls through to
                // string.Empty, meaning no error.
                default:
                    break;
            }
            return string.Empty;
        }
        /// <summary>
        ///Setear el mensaje de error de la propiedad indicada.
        /// </summary>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="ErrorMsg">Mensaje de error.</param>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created lazily on first use. propertyName must not be null, because
            // Hashtable throws ArgumentNullException for a null key.
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new System.Collections.Hashtable();

            // Overwriting an existing key avoids Add, which would throw on a duplicate key.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);

            // Only the change notification is raised for the name; RaiseValidarPropertyChanged is
            // not called here.
            RaisePropertyChanged(propertyName);
        }
        /// <summary>
        /// Obtiene si el objeto es válido para las reglas de validación de la entidad.
        /// </summary>
        /// <returns></returns>
        public string ValidarEntidad()
        {
            // Returns string.Empty when the base IsValid holds, otherwise the base Error text, so
            // callers test for an empty result.
            var retorno = string.Empty;
            if (!IsValid)
                retorno = Error;

            return retorno;
        }

    }
}
