/*
 * Summary of one relation of accident reports for a company, keyed by RelacionSBKey and described
 * by month, year, company name, CCC, NAFSS number, headcount and remittance data. The constructor
 * creates the key, the CCC and the NAFSS, so all three start non-null. Error messages can be
 * attached to properties from outside through SetPropertyError, which stores them in a Hashtable.
 * GetValidationError checks that table before its own switch, so a stored message is what the
 * entity reports for that name. Ccc and CccConsulta share one field.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB
{
    /// <summary>
    /// Representa una relación de partes de accidente asociados a una empresa
    /// </summary> 
    [Serializable]
    [DataContract]
    public class RelacionSBSnapshot : EntityBase
    {
        public RelacionSBSnapshot()
            : base()
        {
            this.claveRelacion = new RelacionSBKey();
            this.ccc = new Comunes.CCC();
            // Mes, Anio, Plantilla, RazonSocial, the remittance fields and the error table are not
            // set here and start null.
            this.naff = new  NAFSS();
        }

        #region Propiedades

        /// <summary>
        /// Lista de mensajes de error en propiedades
        /// </summary> 
        public System.Collections.Hashtable ListaMensajesErrorEnPropiedades { get; set; }


        #endregion Public Overrides

        #region Propiedades
        private RelacionSBKey claveRelacion;
        
        private bool impreso;
        private string estado;
        /// <summary>
        /// Month, year and headcount are nullable, and no range check on them is made in the shown
        /// code.
        /// </summary>
        private int? mes;
        private int? anio;
        private string razonSocial;
        private CCC ccc;
        private NAFSS naff;
        private int? plantilla;
        private DateTime? fechaRemesa;
        private string mutua;
        private string codigoRemesa;
        private string formatoRemesa;
        
       
        [DataMember]
        public RelacionSBKey ClaveRelacion
        {
            get { return claveRelacion; }
            set
            {
                if (value == this.claveRelacion) return;
                claveRelacion = value; RaisePropertyChanged("ClaveRelacion");
            }
        }
        [DataMember]
        public bool Impreso
        {
            get { return impreso; }
            set
            {
                if (value == this.impreso) return;
                impreso = value; RaisePropertyChanged("Impreso");
            }
        }

        [DataMember]
        public string Estado
        {
            get { return estado; }
            set
            {
                if (value == this.estado) return;
                estado = value; RaisePropertyChanged("Estado");
            }
        }

        [DataMember]
        /// <summary>
        /// Mes del parte de accidente
        /// </summary> 
        public int? Mes
        {
            get { return mes; }
            set
            {
                if (value == this.mes) return;
                // Mes, Anio, RazonSocial, Naff, Plantilla and FormatoRemesa also raise the
                // validation notification; the other setters raise only the plain change
                // notification.
                mes = value; RaisePropertyChanged("Mes"); RaiseValidarPropertyChanged("Mes");
            }
        }

        [DataMember]
        /// <summary>
        /// Año del parte de accidente
        /// </summary> 
        public int? Anio
        {
            get { return anio; }
            set
            {
                if (value == this.anio) return;
                anio = value; RaisePropertyChanged("Anio"); RaiseValidarPropertyChanged("Anio");
            }
        }

        [DataMember]
        public string RazonSocial
        {
            get { return razonSocial; }
            set
            {
                if (value == this.razonSocial) return;
                razonSocial = value; RaisePropertyChanged("RazonSocial"); RaiseValidarPropertyChanged("RazonSocial");
            }
        }

        [DataMember]
        public Comunes.CCC Ccc
        {
            get
            {
                return ccc;
            }
            set
            {
                if (value == this.ccc) return;
                ccc = value; RaisePropertyChanged("Ccc");
            }
        }

        
        [DataMember]
        public Comunes.CCC CccConsulta
        {
            // Both Ccc and CccConsulta read and write the same ccc field. A change through either
            // raises a notification only under the name of the property used, and the other
            // property changes with it.
            get { return ccc; }
            set
            {
                if (value == this.ccc) return;
                ccc = value; RaisePropertyChanged("CccConsulta");
            }
        }



        [DataMember]
        public NAFSS Naff
        {
            get { return naff; }
            set
            {
                if (value == this.naff) return;
                naff = value; RaisePropertyChanged("Naff"); RaiseValidarPropertyChanged("Naff");
            }
        }


        [DataMember]
        /// <summary>
        /// Número de trabajadores
        /// </summary> 
        public int? Plantilla
        {
            get { return plantilla; }
            set
            {
                if (value == this.plantilla) return;
                plantilla = value; RaisePropertyChanged("Plantilla"); RaiseValidarPropertyChanged("Plantilla");
            }
        }

        [DataMember]
        public DateTime? FechaRemesa
        {
            get { return fechaRemesa; }
            set
            {
                if (value == this.fechaRemesa) return;
                fechaRemesa = value; RaisePropertyChanged("FechaRemesa");
            }
        }

        [DataMember]
        public string Mutua
        {
            get { return mutua; }
            set
            {
                if (value == this.mutua) return;
                mutua = value; RaisePropertyChanged("Mutua");
            }
        }

        [DataMember]
        public string CodigoRemesa
        {
            get { return codigoRemesa; }
            set
            {
                if (value == this.codigoRemesa) return;
                codigoRemesa = value; RaisePropertyChanged("CodigoRemesa");
            }
        }

        [DataMember]
        public string FormatoRemesa
        {
            get { return formatoRemesa; }
            set
            {
                if (value == this.formatoRemesa) return;
                formatoRemesa = value; RaisePropertyChanged("FormatoRemesa"); RaiseValidarPropertyChanged("FormatoRemesa");
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // This list is what the class returns for PropertyNames; it mixes property names
                // of this class with the names that GetValidationError and SetPropertyError are
                // queried with.
                return new string[]{
                    "ClaveRelacion",
                    "Mes",
                    "Anio",
                    "Impreso",
                    "Estado",
                    "RazonSocial",
                    "Ccc",
                    "Mutua",
                    "FechaRemesa",
                    "CodigoRemesa",
                    "FormatoRemesa",
                    "Plantilla",
                     "FechaExpedicion",
                     "Naff"
                     
                   };
            }
        }


        #endregion
        #region Miembros de EntityBase

        protected override string GetValidationError(string propertyName)
        {
            // The blank check runs before the table lookup, so a null name never reaches
            // Hashtable.ContainsKey, which would throw on a null key.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;
            #region Mensajes de error en propiedades
            // A Hashtable created with its default comparer matches keys case-sensitively, so a
            // message stored for "Mes" is not found when asked for "mes". An entry whose value is
            // null is treated like a missing entry.
            if (ListaMensajesErrorEnPropiedades != null && ListaMensajesErrorEnPropiedades.ContainsKey(propertyName) && ListaMensajesErrorEnPropiedades[propertyName] != null)
            {

                // The stored value is turned into a string and trimmed; for example
                // SetPropertyError("Mes", " Mes no válido ") makes this return "Mes no válido".
                return ListaMensajesErrorEnPropiedades[propertyName].ToString().Trim();
            }
            #endregion Mensajes de error en propiedades

            // Every case only breaks, so once no stored message applies, the result is
            // string.Empty whatever the name.
            switch (propertyName)
            {
                case "claveRelacion":

               
                    break;

               
                case "mes":
                    break;
                case "anio":
                    break;
                case "impreso":
                    break;
                case "estado":
                    break;
                case "razonsocial":
                    break;
                case "ccc":
                    break;
                case "mutua":
                    break;
                case "fechaRemesa":
                    break;
                case "codigoRemesa":
                    break;
                case "formatoRemesa":
                    break;
                case "plantilla":
                    break;
            }

            return string.Empty;
        }

        /// <summary>
        /// Establece un mensaje de error en una propiedad
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="ErrorMsg"></param>
        public void SetPropertyError(string propertyName, string ErrorMsg)
        {
            // The table is created lazily on the first stored message; it is not a data member, so
            // data-contract serialization leaves it out.
            if (ListaMensajesErrorEnPropiedades == null)
                ListaMensajesErrorEnPropiedades = new System.Collections.Hashtable();
            // Hashtable.Add throws on a key that already exists, so an existing entry is
            // overwritten through the indexer instead. A null propertyName throws
            // ArgumentNullException here. Passing a null ErrorMsg stores null, which
            // GetValidationError then treats as no message.
            if (ListaMensajesErrorEnPropiedades.ContainsKey(propertyName))
                ListaMensajesErrorEnPropiedades[propertyName] = ErrorMsg;
            else
                ListaMensajesErrorEnPropiedades.Add(propertyName, ErrorMsg);
            // The notification is raised under the same name the message was stored under, so the
            // change is signalled for that property after its message changes.
            RaisePropertyChanged(propertyName);
        }

        public static RelacionSBSnapshot Clonar(RelacionSBSnapshot detalle)
        {
            RelacionSBSnapshot copia = new RelacionSBSnapshot();
            copia.Anio = detalle.Anio;
           

            return copia;
        }

        #endregion
    }
}
