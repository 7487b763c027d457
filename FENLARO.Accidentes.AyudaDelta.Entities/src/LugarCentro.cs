/*
 * Holds the accident location and the details of the work centre as bindable properties that
 * report changes and validation errors. Each setter stores the value, then raises PropertyChanged
 * and then ValidarPropertyChanged from EntityBase. Validation messages are not computed here: they
 * are pushed in through SetPropertyError, kept in a Hashtable and read back through the indexer,
 * Error and IsValid of the base class, which walk the property list in order. CamposCorrectos runs
 * a separate check on the lookup fields and the CCC, and Clonar builds a copy field by field.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Collections.Generic;
using System.Collections;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable()]
    [System.Runtime.Serialization.DataContract]
    public class LugarCentro : EntityBase
    {
        #region Constantes

        #endregion

        #region Atributos
        private string lugar;
        private bool accidenteTrafico;
        /// <summary>
        /// Lookup values; the constructor creates each one with its TiposCodigoDescripcion tag, so
        /// they start non-null.
        /// </summary>
        private CodigoDescripcionDetail pais;
        private CodigoDescripcionDetail provincia;
        private CodigoDescripcionDetail municipio;
        private string calleNumero;
        private string viaPublica;
        private string otroLugar;
        private string perteneceEmpresa;
        /// <summary>
        /// Three states: null means not answered yet, which is distinct from false.
        /// </summary>
        private bool? coincideDatosEmpresa;
        private string perteneceOtraEmpresa;
        /// <summary>
        /// CIF and CCC are composite values built from separately set parts; Clonar copies those
        /// parts, not the objects.
        /// </summary>
        private CIF cIFOtraEmpresa;
        private CCC cccCentro;
        private string razonSocialCentro;
        private string domicilioCentro;
        private CodigoDescripcionDetail provinciaCentro;
        private CodigoDescripcionDetail municipioCentro;
        private string codigoPostalCentro;
        private string telefonoCentro;
        /// <summary>
        /// Null means no headcount was given; 0 is a real value.
        /// </summary>
        private int? plantillaCentro;
        private string desCNAECentro;
        private CodigoDescripcionDetail codCNAECentro;
        #endregion
        #region Propiedades Cliente

        /// <summary>
        /// Error messages keyed by property name, filled through SetPropertyError and read by
        /// GetValidationError. It has no DataMember, so it is not part of the data contract, and it
        /// stays null until the first message is set.
        /// </summary>
        public Hashtable ListaMensajesErrorEnPropiedades { get; set; }
        #endregion
        #region Constructor
        /// <summary>
        /// The base constructor runs first and marks the instance Nuevo with the current time and
        /// user; then each composite and lookup field gets a fresh object, which CamposCorrectos
        /// and Clonar rely on.
        /// </summary>
        public LugarCentro()
        {
            cccCentro = new CCC();
            cIFOtraEmpresa = new CIF();
            // The tag fixes which catalogue each lookup belongs to; both address blocks reuse the
            // PROVINCIAS and MUNICIPIOS types.
            provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
            municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
            pais = new CodigoDescripcionDetail(TiposCodigoDescripcion.PAISES);
            provinciaCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
            municipioCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
            codCNAECentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);
        }
        #endregion
        #region Getters/Setters

        [System.Runtime.Serialization.DataMember]
        public string Lugar
        {
            get { return lugar; }
            set
            {
                // Equal values return early, so reassigning the same value raises no event and the
                // validation handlers do not rerun.
                if (value == lugar) return;
                lugar = value;
                RaisePropertyChanged("Lugar");
                // Raised after PropertyChanged and after the field is written, so a handler that
                // reads the property sees the new value.
                RaiseValidarPropertyChanged("Lugar");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public bool AccidenteTrafico
        {
            get { return accidenteTrafico; }
            set
            {
                if (value == accidenteTrafico) return;
                accidenteTrafico = value;
                RaisePropertyChanged("AccidenteTrafico");
                RaiseValidarPropertyChanged("AccidenteTrafico");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail Pais
        {
            get { return pais; }
            set
            {
                // For this reference type the test uses ==; unless CodigoDescripcionDetail defines
                // its own operator, that compares references, so a different object with the same
                // code still counts as a change.
                if (value == pais) return;
                pais = value;
                RaisePropertyChanged("Pais");
                RaiseValidarPropertyChanged("Pais");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail Provincia
        {
            get { return provincia; }
            set
            {
                if (value == provincia) return;
                provincia = value;
                RaisePropertyChanged("Provincia");
                RaiseValidarPropertyChanged("Provincia");
            }
        }

        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail Municipio
        {
            get { return municipio; }
            set
            {
                if (value == municipio) return;
                municipio = value;
                RaisePropertyChanged("Municipio");
                RaiseValidarPropertyChanged("Municipio");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string CalleNumero
        {
            get { return calleNumero; }
            set
            {
                if (value == calleNumero) return;
                calleNumero = value;
                RaisePropertyChanged("CalleNumero");
                RaiseValidarPropertyChanged("CalleNumero");
            }
        }

        [System.Runtime.Serialization.DataMember]
        public String ViaPublica
        {
            get { return viaPublica; }
            set
            {
                if (value == viaPublica) return;
                viaPublica = value;
                RaisePropertyChanged("ViaPublica");
                RaiseValidarPropertyChanged("ViaPublica");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string OtroLugar
        {
            get { return otroLugar; }
            set
            {
                if (value == otroLugar) return;
                otroLugar = value;
                RaisePropertyChanged("OtroLugar");
                RaiseValidarPropertyChanged("OtroLugar");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string PerteneceEmpresa
        {
            get { return perteneceEmpresa; }
            set
            {
                if (value == perteneceEmpresa) return;
                perteneceEmpresa = value;
                RaisePropertyChanged("PerteneceEmpresa");
                RaiseValidarPropertyChanged("PerteneceEmpresa");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public bool? CoincideDatosEmpresa
        {
            get { return coincideDatosEmpresa; }
            set
            {
                // Nullable comparison: null equals only null, so moving from null to false is a
                // change and raises both events.
                if (value == coincideDatosEmpresa) return;
                coincideDatosEmpresa = value;
                RaisePropertyChanged("CoincideDatosEmpresa");
                RaiseValidarPropertyChanged("CoincideDatosEmpresa");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string PerteneceOtraEmpresa
        {
            get { return perteneceOtraEmpresa; }
            set
            {
                if (value == perteneceOtraEmpresa) return;
                perteneceOtraEmpresa = value;
                RaisePropertyChanged("PerteneceOtraEmpresa");
                RaiseValidarPropertyChanged("PerteneceOtraEmpresa");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CIF CIFOtraEmpresa
        {
            get { return cIFOtraEmpresa; }
            set
            {
                // Null is accepted here; Clonar handles a null CIF by leaving the copy's own empty
                // instance in place.
                if (value == cIFOtraEmpresa) return;
                cIFOtraEmpresa = value;
                RaisePropertyChanged("CIFOtraEmpresa");
                RaiseValidarPropertyChanged("CIFOtraEmpresa");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CCC CccCentro
        {
            get { return cccCentro; }
            set
            {
                // Null is accepted; CamposCorrectos treats a null CCC the same as an empty one and
                // passes it.
                if (value == cccCentro) return;
                cccCentro = value;
                RaisePropertyChanged("CccCentro");
                RaiseValidarPropertyChanged("CccCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string RazonSocialCentro
        {
            get { return razonSocialCentro; }
            set
            {
                if (value == razonSocialCentro) return;
                razonSocialCentro = value;
                RaisePropertyChanged("RazonSocialCentro");
                RaiseValidarPropertyChanged("RazonSocialCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string DomicilioCentro
        {
            get { return domicilioCentro; }
            set
            {
                if (value == domicilioCentro) return;
                domicilioCentro = value;
                RaisePropertyChanged("DomicilioCentro");
                RaiseValidarPropertyChanged("DomicilioCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail ProvinciaCentro
        {
            get { return provinciaCentro; }
            set
            {
                if (value == provinciaCentro) return;
                provinciaCentro = value;
                RaisePropertyChanged("ProvinciaCentro");
                RaiseValidarPropertyChanged("ProvinciaCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail MunicipioCentro
        {
            get { return municipioCentro; }
            set
            {
                if (value == municipioCentro) return;
                municipioCentro = value;
                RaisePropertyChanged("MunicipioCentro");
                RaiseValidarPropertyChanged("MunicipioCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string CodigoPostalCentro
        {
            get { return codigoPostalCentro; }
            set
            {
                if (value == codigoPostalCentro) return;
                codigoPostalCentro = value;
                RaisePropertyChanged("CodigoPostalCentro");
                RaiseValidarPropertyChanged("CodigoPostalCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string TelefonoCentro
        {
            get { return telefonoCentro; }
            set
            {
                if (value == telefonoCentro) return;
                telefonoCentro = value;
                RaisePropertyChanged("TelefonoCentro");
                RaiseValidarPropertyChanged("TelefonoCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public int? PlantillaCentro
        {
            get { return plantillaCentro; }
            set
            {
                // Null and 0 are different values here, so setting 0 on an empty headcount raises
                // both events.
                if (value == plantillaCentro) return;
                plantillaCentro = value;
                RaisePropertyChanged("PlantillaCentro");
                RaiseValidarPropertyChanged("PlantillaCentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public string DesCNAECentro
        {
            get { return desCNAECentro; }
            set
            {
                if (value == desCNAECentro) return;
                desCNAECentro = value;
                RaisePropertyChanged("DesCNAECentro");
                RaiseValidarPropertyChanged("DesCNAECentro");
            }
        }
        [System.Runtime.Serialization.DataMember]
        public CodigoDescripcionDetail CodCNAECentro
        {
            get { return codCNAECentro; }
            set
            {
                if (value == codCNAECentro) return;
                codCNAECentro = value;
                RaisePropertyChanged("CodCNAECentro");
                RaiseValidarPropertyChanged("CodCNAECentro");
            }
        }

        #endregion
        #region IDataErrorInfo

        /// <summary>
        /// Public entry to the protected GetValidationError, giving the same result as the base
        /// indexer.
        /// </summary>
        public String GetError(string propertyName)
        {
            return GetValidationError(propertyName);
        }

        /// <summary>
        /// Order matters: the base Error property walks these names in sequence and returns the
        /// first non-empty message, so the earliest listed property with a message wins. The 22
        /// names match the 22 bindable properties.
        /// </summary>
        private static readonly string[] _validatedProperties =
        {
            "Lugar",
            "AccidenteTrafico",
            "Pais",
            "Provincia",
            "Municipio",
            "CalleNumero",
            "ViaPublica",
            "OtroLugar",
            "PerteneceEmpresa",
            "CoincideDatosEmpresa",
            "PerteneceOtraEmpresa",
            "CIFOtraEmpresa",
            "CccCentro",
            "RazonSocialCentro",
            "DomicilioCentro",
            "ProvinciaCentro",
            "MunicipioCentro",
            "CodigoPostalCentro",
            "TelefonoCentro",
            "PlantillaCentro",
            "DesCNAECentro",
            "CodCNAECentro"
        };
        /// <summary>
        /// Returns a sequence of property name strings.
        /// </summary>
        protected override IEnumerable<string> PropertyNames
        {
            // Returning a list switches the base Error from its String.Empty default to scanning
            // these names; when none has a message the scan yields null, which IsValid still
            // treats as valid.
            get { return _validatedProperties; }
        }

        /// <summary>
        /// Returns a validation error message for the specified property.
        /// </summary>
        protected override string GetValidationError(String propertyName)
        {
            // Blank or null names yield null instead of String.Empty; both count as no error under
            // IsNullOrEmpty.
            if (String.IsNullOrWhiteSpace(propertyName)) return null;

            // The non-null check makes a property whose message was set to null behave as if it
            // had no entry, so SetPropertyError(name, null) clears the error.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {
                // Trim turns a whitespace-only message into an empty string, which Error and
                // IsValid treat as no error; a stored "  Obligatorio " comes back as
                // "Obligatorio".
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            // Every case, and any unlisted name, falls through to String.Empty, so without a
            // stored message no property reports an error.
            switch (propertyName)
            {

                case "Lugar": break;
                case "AccidenteTrafico": break;
                case "Pais": break;
                case "Provincia": break;
                case "Municipio": break;
                case "CalleNumero": break;
                case "ViaPublica": break;
                case "OtroLugar": break;
                case "PerteneceEmpresa": break;
                case "CoincideDatosEmpresa": break;
                case "PerteneceOtraEmpresa": break;
                case "CIFOtraEmpresa": break;
                case "CccCentro": break;
                case "RazonSocialCentro": break;
                case "DomicilioCentro": break;
                case "ProvinciaCentro": break;
                case "MunicipioCentro": break;
                case "CodigoPostalCentro": break;
                case "TelefonoCentro": break;
                case "PlantillaCentro": break;
                case "DesCNAECentro": break;
                case "CodCNAECentro": break;
            }
            return String.Empty;
        }
        /// <summary>
        /// Stores or replaces the message for one property and notifies bindings so they re-read
        /// the indexer. String keys are compared case-sensitively and must match the names in the
        /// property list for Error to see them; a null propertyName throws from
        /// Hashtable.ContainsKey.
        /// </summary>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // Created lazily, so the first call on a new or deserialized instance allocates the
            // table.
            if (ListaMensajesErrorEnPropiedades == null) ListaMensajesErrorEnPropiedades = new Hashtable();
            // Replacing instead of always calling Add avoids the ArgumentException that
            // Hashtable.Add throws on a duplicate key.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName)) ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);
            // Only PropertyChanged is raised here, not ValidarPropertyChanged, so storing a
            // message does not trigger the validation handlers again.
            RaisePropertyChanged(propertyName);
        }
        #endregion

        /// <summary>
        /// Checks the lookup fields and the CCC independently of the stored messages, so it can
        /// return false while IsValid is true, or the reverse. Free-text fields, the CIF and the
        /// other scalar fields are not checked. Each lookup field must be non-null, as the
        /// constructor leaves them, or this throws.
        /// </summary>
        public bool CamposCorrectos()
        {
            // The CCC step passes when cccCentro is null or none of Provincia, Control and
            // Secuencia has a value; otherwise the joined digits go to CCC.ValidarCCCAyudaDelta. A
            // CCC with only Provincia filled is therefore not treated as empty and is sent to the
            // validator. The && chain stops at the first failure, so later lookups are not
            // evaluated.
            return (pais.IsValid && provincia.IsValid && municipio.IsValid) &&
                ((cccCentro == null || (!cccCentro.Provincia.HasValue && !cccCentro.Control.HasValue && !cccCentro.Secuencia.HasValue)) ?
                    true : CCC.ValidarCCCAyudaDelta(cccCentro.ToStringSinBarras())) &&
                    provinciaCentro.IsValid && municipioCentro.IsValid && codCNAECentro.IsValid;
        }

        /// <summary>
        /// Builds a copy whose CIF and CCC objects are not shared with the source, unlike Clone,
        /// which copies references. Fields are written directly, so no PropertyChanged or
        /// ValidarPropertyChanged is raised. The stored error messages and the base state, date and
        /// user are not carried over: the copy keeps the Nuevo state, current time and user set by
        /// its constructor. A null detalle throws on the first field read.
        /// </summary>
        public static LugarCentro Clonar(LugarCentro detalle)
        {
            LugarCentro copiaDetalleCentro = new LugarCentro();
            copiaDetalleCentro.lugar = detalle.lugar;
            copiaDetalleCentro.accidenteTrafico = detalle.accidenteTrafico;
            // The lookup objects created by the constructor are replaced by whatever
            // CodigoDescripcionDetail.Clonar returns.
            copiaDetalleCentro.pais = CodigoDescripcionDetail.Clonar(detalle.pais);
            copiaDetalleCentro.provincia = CodigoDescripcionDetail.Clonar(detalle.provincia);
            copiaDetalleCentro.municipio = CodigoDescripcionDetail.Clonar(detalle.municipio);
            copiaDetalleCentro.calleNumero = detalle.calleNumero;
            copiaDetalleCentro.viaPublica = detalle.viaPublica;
            copiaDetalleCentro.otroLugar = detalle.otroLugar;
            copiaDetalleCentro.perteneceEmpresa = detalle.perteneceEmpresa;
            copiaDetalleCentro.coincideDatosEmpresa = detalle.coincideDatosEmpresa;
            copiaDetalleCentro.perteneceOtraEmpresa = detalle.perteneceOtraEmpresa;
            // The copy keeps the CCC object from its own constructor and receives only the three
            // parts; when the source CCC is null, the copy still has an empty, non-null CCC, which
            // CamposCorrectos passes.
            if (detalle.cccCentro != null)
            {
                copiaDetalleCentro.cccCentro.Control = detalle.cccCentro.Control;
                copiaDetalleCentro.cccCentro.Provincia = detalle.cccCentro.Provincia;
                copiaDetalleCentro.cccCentro.Secuencia = detalle.cccCentro.Secuencia;
            }
            // Same pattern for the CIF: the parts are copied into the copy's own instance, and a
            // null source leaves that instance empty.
            if (detalle.cIFOtraEmpresa != null)
            {
                copiaDetalleCentro.cIFOtraEmpresa.DigitoControl = detalle.cIFOtraEmpresa.DigitoControl;
                copiaDetalleCentro.cIFOtraEmpresa.Numero = detalle.cIFOtraEmpresa.Numero;
                copiaDetalleCentro.cIFOtraEmpresa.Letra = detalle.cIFOtraEmpresa.Letra;
            }

            copiaDetalleCentro.razonSocialCentro = detalle.razonSocialCentro;
            copiaDetalleCentro.domicilioCentro = detalle.domicilioCentro;
            copiaDetalleCentro.provinciaCentro = CodigoDescripcionDetail.Clonar(detalle.provinciaCentro);
            copiaDetalleCentro.municipioCentro = CodigoDescripcionDetail.Clonar(detalle.municipioCentro);
            copiaDetalleCentro.codigoPostalCentro = detalle.codigoPostalCentro;
            copiaDetalleCentro.telefonoCentro = detalle.telefonoCentro;
            // Nullable values such as the headcount are copied as they are, null included.
            copiaDetalleCentro.plantillaCentro = detalle.plantillaCentro;
            copiaDetalleCentro.desCNAECentro = detalle.desCNAECentro;
            copiaDetalleCentro.codCNAECentro = CodigoDescripcionDetail.Clonar(detalle.codCNAECentro);
            return copiaDetalleCentro;
        }
    }
}
